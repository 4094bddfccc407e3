using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to component handling failoverServer information.
    /// </summary>
    internal interface IFailoverServerComponent : IDisposable
    {
        /// <summary>
        /// Query associated recording server id.
        /// </summary>
        /// <param name="failoverId">The failoverpack id.</param>
        /// <returns>The associated recording server id.</returns>
        Guid QueryAssociatedRecorderId(string failoverId);

        /// <summary>
        /// Query failover servers.
        /// </summary>
        /// <param name="parentId">Serverpack id to get information for, and collect child serverpacks for.</param>
        /// <param name="useServerGroupFilter">Should the filter from ServerGroup be used where the enabled flag is used (color store)?</param>
        /// <returns>Array of failover servers.</returns>
        FailoverServer[] QueryFailoverServers(string parentId, bool useServerGroupFilter);

        /// <summary>
        /// Query failover server.
        /// </summary>
        /// <param name="id">The failoverpack id to query for.</param>
        /// <returns>Failover server information.</returns>
        FailoverServer QueryFailoverServer(string id);

        /// <summary>
        /// Query failover servers.
        /// </summary>
        /// <param name="failoverServerIds">FailoverServerIds to fetch</param>
        /// <returns>FailoverServers</returns>
        FailoverServer[] QueryFailoverServersByIds(string[] failoverServerIds);

        /// <summary>
        /// Create failover server.
        /// </summary>
        /// <param name="parentId">Serverpack id where the failover server is to be added under.</param>
        /// <param name="failoverServer">The failover server to create in store.</param>
        /// <returns>The created id.</returns>
        string CreateFailoverServer(string parentId, FailoverServer failoverServer);

        /// <summary>
        /// Update failover server.
        /// </summary>
        /// <param name="failoverServer">The failover server to update in store.</param>
        void UpdateFailoverServer(FailoverServer failoverServer);

        /// <summary>
        /// Delete failover server.
        /// </summary>
        /// <param name="failoverServerId">The failover server id to delete in store.</param>
        void DeleteFailoverServer(string failoverServerId);

        /// <summary>
        /// Move a failover server to another group.
        /// </summary>
        /// <param name="id">The id of the failover server to move.</param>
        /// <param name="targetGroupId">The id of the group to move the failover server to.</param>
        /// <param name="insertAtPosition">The position of the item - 0 meaning at the start, -1 meaning at the end</param>
        void MoveToGroup(string id, string targetGroupId, int insertAtPosition);

        /// <summary>
        /// Set if the item is enabled/disabled
        /// </summary>
        /// <param name="id">The id of the failover server to change</param>
        /// <param name="enabled">True if item should be enabled otherwise false</param>
        void SetEnabled(string id, bool enabled);

        /// <summary>
        /// Called to set information about the failover server that is sent from the failover server running its own WebServer
        /// </summary>
        /// <param name="id">The id of the recording server to change</param>
        /// <param name="clientEncryptionEnabled">Tell if the failover server is supporting client encryption</param>
        /// <param name="webserverHostName">The name of the webservice host</param>
        /// <param name="webserverPort">The port of the webserver</param>
        /// <param name="version">The version of the VMS software on the server</param>
        /// <param name="timeZone">TimeZone on the server</param>
        void SetRecorderInformation(string id, bool clientEncryptionEnabled, string webserverHostName,
            int webserverPort, string version, string timeZone);
    }
}
