using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Contract for creating, querying and updating recording servers and their service settings.
    /// Update methods take nullable values, and for UpdateRecordingServer a null leaves a field
    /// unchanged while an empty string removes it.
    /// </summary>
    interface IRecordingServerComponent : IDisposable
    {
        /// <summary>
        /// Creates a Recording Server and all its required information.
        /// </summary>
        /// <param name="id">Id used to set the registered server identity on registration.</param>
        /// <param name="name">The name of the Recording Server.</param>
        /// <param name="hostName">The host where the RecordingServer service is running.</param>
        /// <param name="webserverHostName">The host where the web service is running.</param>
        /// <param name="webserverPort">The port for the web service.</param>
        /// <param name="timeZoneName">The name of the timezone where the recording server is available</param>
        /// <param name="scanRanges">A string of ip addresses and ranges of addresses, separated by ';'</param>
        /// <param name="isMulticastLicensed">Boolean which indicates if this Recording server has Multicast licensed.</param>
        /// <param name="failoverUdpPort">The udp port for use for failover.</param>
        /// <returns>The id of the Recording Server that was created.</returns>
        string CreateRecordingServer(string id, string name, string hostName,
                                                 string webserverHostName, int webserverPort,
                                                 string timeZoneName, string scanRanges, bool isMulticastLicensed,
                                                 int failoverUdpPort);

        /// <summary>
        /// Query a <see cref="RecordingServer">RecordingServer</see> based on a given id, provided by a previous call to <see cref="CreateRecordingServer"/>.
        /// </summary>
        /// <param name="recordingServerId">The id of the Recording Server to query information for.</param>
        /// <returns>A Recording Server instance.</returns>
        RecordingServer QueryRecordingServer(string recordingServerId);

        /// <summary>
        /// Query the recording servers based upon a unique array of identifiers
        /// </summary>
        /// <param name="recorderIds">An array of unique identifiers</param>
        /// <returns>a list of recording server instances</returns>
        RecordingServer[] QueryRecordingServersByIds(string[] recorderIds);

        /// <summary>
        /// Get the full id from a shortened id (FQID format).
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        string GetIdFromDeviceId(string deviceId);

        /// <summary>
        /// Get Recording Servers from hosted hardware id (which is derived from connected softwareblock)
        /// </summary>
        /// <param name="hostedHardwareId">Hosted Hardware Id</param>
        /// <returns></returns>
        Guid? GetIdFromhostedHardwareId(int hostedHardwareId);

        /// <summary>
        /// Get Recording Servers from Hosting Server Id
        /// </summary>
        /// <param name="hostingServerId">Hosting Server Id</param>
        /// <returns></returns>
        Guid[] GetIdsFromHostingServerId(int hostingServerId);

        /// <summary>
        /// Query recording server disk usage
        /// </summary>
        /// <param name="recordingServerId">The id of the Recording Server to query information for.</param>
        /// <returns>The name.</returns>
        String QueryRecordingServerDiskUsage(string recordingServerId);

        /// <summary>
        /// Query the hostname of the Recording Server based on a given id.
        /// </summary>
        /// <param name="recordingServerId">The id of the Recording Server to query information for.</param>
        /// <returns>The name.</returns>
        string QueryRecordingServerHostName(string recordingServerId);

        /// <summary>
        /// Get the id of the record server based upon the unique id from the recording server service
        /// </summary>
        /// <param name="recordingServerServiceId"></param>
        /// <returns></returns>
        string QueryRecordingServerIdFromRecordingServerServiceId(string recordingServerServiceId);

        /// <summary>
        /// Query the id's of the recording servers.
        /// </summary>
        /// <returns></returns>
        string[] QueryRecordingServerIds();

        /// <summary>
        /// Query the id's of the recording servers based on the parent ServerGroup.
        /// </summary>
        /// <param name="serverGroupId"></param>
        /// <returns></returns>
        string[] QueryRecordingServerIds(string serverGroupId); 

        /// <summary>
        /// Returns the count of enabled recording servers based on recording server service registration instead of the recording servers.
        /// </summary>
        /// <returns></returns>
        int QueryEnabledRecordingServersCount();

        /// <summary>
        /// Update a RecordingServer.
        /// </summary>
        /// <param name="recordingServerId">The RecordingServer id to update.</param>
        /// <param name="name">The RecordingServer's new name. Null will do nothing, while an empty string will remove the property.</param>
        /// <param name="description">The RecordingServer's new description. Null will do nothing, while an empty string will remove the property.</param>
        /// <param name="synchronizationTime">The RecordingServer's new synchronizationTime. Null will do nothing.</param>
        /// <param name="customProperties">Custom specific properties for metadata</param>
        /// <param name="sessionId">The session identification.</param>
        /// <exception cref="InvalidArgumentDRARIVELException">If any of the arguments are invalid.</exception>
        /// <exception cref="OperationFailedDRARIVELException">If updateing the object fails.</exception>
        void UpdateRecordingServer(string recordingServerId, string name, string description, int? synchronizationTime, CustomProperty[] customProperties, Guid sessionId);

        /// <summary>
        /// Update a RecordingServer.
        /// </summary>
        /// <param name="recordingServerId">The RecordingServer id to update.</param>
        /// <param name="publicAccessEnabled">The RecordingServer's new set to true to enable, false to disable publication of video over the internet.</param>
        /// <param name="publicWebAddress">The RecordingServer's new value to specify the IP address the WebServer uses in URIs for content provided by the integration_role_reference.</param>
        /// <param name="publicWebPort">The RecordingServer's new value to specify the port used on the external address.</param>
        /// <param name="shutdownOnStorageFailure">The RecordingServer's new value to indicate whether the Recording Server will shut down when a storage unit (disk or network) becomes unavailable.</param>
        /// <param name="multicastServerAddress">The RecordingServer new IP address to use for multicast. Is set at RecordingServer level so that i's the same for all multicast enabled cameras on the recording server</param>
        void UpdateRecordingServerServiceConfigurable(string recordingServerId, bool? publicAccessEnabled, string publicWebAddress, int? publicWebPort, bool? shutdownOnStorageFailure, string multicastServerAddress);

        /// <summary>
        /// Update a RecordingServer with the multicastsettings.
        /// </summary>
        /// <param name="recordingServerId">The RecordingServer id to update.</param>
        /// <param name="multicastSettings">The multicast settings to update with</param>
        void UpdateRecordingServerMulticastSettings(string recordingServerId, string multicastSettings);

        /// <summary>
        /// Update a RecordingServer.
        /// </summary>
        /// <param name="recordingServerId">The RecordingServer id to update.</param>
        /// <param name="primaryFailoverGroupId">New primary failover group id for the recording server, used for updating the rs object with the primary failover group</param>
        /// <param name="secondaryFailoverGroupId">New secondary failover group id for the recording server, used for updating the rs object with the secondary failover group</param>
        /// <param name="failoverPorts">The number of recording servers for failover that are available (reserved) for this group</param>
        void UpdateRecordingServerFailoverSettings(string recordingServerId, string primaryFailoverGroupId, string secondaryFailoverGroupId, int failoverPorts);

        /// <summary>
        /// Query the RecordingServerService information based on its Id
        /// </summary>
        /// <param name="recordingServerServiceId">Id of the recording server service to retrieve</param>
        /// <returns>Recording server service info</returns>
        RecordingServerServiceInfo QueryRecordingServerServiceInfo(string recordingServerServiceId);
    }
}
