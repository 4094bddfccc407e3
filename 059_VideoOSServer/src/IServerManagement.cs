/*
 * Declares the management server's service surface, grouped into regions. These cover local
 * command processing through proxies, security configuration and change notifications, logging and
 * log queries, file reads from the log server, licensing, navigation XML, hosted devices and
 * generic database reads. Most generic reads match a Load member of IConfigurationDataLoader by
 * name. They return a ConfigurationManagerDataTransferObject instead of a ConfigurationDataSet.
 */
using System;
using System.Globalization;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.AviConfig;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Integration.Security;
using VideoOS.Licensing;

namespace VideoOS.Server
{
    public interface IServerManagement
    {
        #region Local command processing
        /// <summary>
        /// A command is sent under a proxy id. GetResponses then returns the responses gathered for
        /// that same proxy id within the timeout, and ReleaseGetResponses takes the same id.
        /// </summary>
        void SendCommand(Guid proxyId, CommandBase command, BasicCallContextInfo basicCallContextInfo);
        ResponseBase[] GetResponses(Guid proxyId, TimeSpan timeout);
        void ReleaseGetResponses(Guid proxyId);
        #endregion

        #region Security Configuration

        /// <summary>
        /// Security data is returned as a transfer object, selected either by role id or by table
        /// names.
        /// </summary>
        SecurityManagerDataTransferObject GetSecurityConfigurationDtoByRole(Guid roleId);
        SecurityManagerDataTransferObject GetSecurityConfigurationDtoByTables(string[] tableNames);
        void RefreshIdentityCache();

        void ServerRegistrationChanged();

        /// <summary>
        /// Notify server about position change
        /// </summary>
        /// <param name="fqid"></param>
        /// <param name="newPosition"></param>
        void DrarivelItemPositionChanged(string fqid, string newPosition);

        /// <summary>
        /// Notify server about DRARIVEL item change (ex. Matrix, Hotspot, Smart Map)
        /// </summary>
        /// <param name="fqid"></param>
        /// <param name="changeType"></param>
        void DrarivelItemChanged(string fqid, int changeType);

        AviCodec64[] GetInstalledCodecs();
        string SendMail(MailGeneratorData mailGeneratorData);
        /// <summary>
        /// Raises a custom event by name with a data string, under the caller's context.
        /// </summary>
        void FireCustomEvent(string eventName, string eventData, BasicCallContextInfo basicCallContextInfo);
        /// <summary>
        /// Both queries return the ids of roles linked to the given time profile: one through a
        /// default time profile, the other through permissions.
        /// </summary>
        Guid[] QueryRolesForDefaultTimeProfile(Guid timeProfileId);
        Guid[] QueryRolesForPermissionsWithTimeProfile(Guid timeProfileId);

        #endregion

        #region Log
        /// <summary>
        /// Log accepts a single entry or an array. QueryLog, QueryLogExport and QueryLogFilter read
        /// entries back.
        /// </summary>
        void Log(LogEntry logEntry);
        void Log(LogEntry[] logEntries);
        LogQueryResult QueryLog(LogQuery logQuery);
        /// <summary>
        /// The export comes back as a byte array built with the given code page and culture.
        /// </summary>
        byte[] QueryLogExport(LogQuery logQuery, int codePage, CultureInfo culture);
        LogEntryField[] QueryLogFilter(LogFilter logFilter);
        void LogServerChanged();
        #endregion

        #region Transfer Files from the Log Server
        /// <summary>
        /// Reads the part of the named file given by index and count, so a larger file can be
        /// fetched in pieces by advancing index.
        /// </summary>
        GetFileResult ReadFile(string fileName, long index, long count);
        #endregion

        #region Licenses

        /// <summary>
        /// Builds a license request from the current configuration and returns it as bytes.
        /// </summary>
        byte[] GetLicenseRequestFromConfiguration();
        /// <summary>
        /// Returns license info about all devices on license for non-removed hardware.
        /// Entry on license can be QuickFix and Automatic license (or none if outside of grace period)
        /// </summary>
        /// <returns>XML about the information on all devices used</returns>
        string GetLicenseInformation();
        /// <summary>
        /// Returns a LicenseInformation object from a cache, whereas GetLicenseInformation returns
        /// XML.
        /// </summary>
        LicenseInformation GetLicenseInformationCache();

        string GetSystemInformationXml();
        /// <summary>
        /// Takes the license as encrypted bytes, with the owner and sites data as strings.
        /// </summary>
        void UpdateLicense(byte[] encryptedLicense, string ownerXml, string sitesInformation);
        /// <summary>
        /// Returns nothing. The last automatic activation failure is exposed separately through
        /// LastAutomaticActivationError.
        /// </summary>
        void QueueAutomaticActivation();
        LicenseException LastAutomaticActivationError { get; }

        #endregion

        #region Network XML Configuration

        string GetNavigationXml();

        #endregion

        #region Hosted Devices

        /// <summary>
        /// Returns the int ids of hosted hardware that has not been added.
        /// </summary>
        int[] QueryHostedHardwareIdsNotAdded();

        #endregion

        #region Generic Database access

        /// <summary>
        /// Every generic read returns a ConfigurationManagerDataTransferObject.
        /// GetConfigurationDataSetTables selects whole tables by name, and the others select by a
        /// single id, an id array or a digest.
        /// </summary>
        ConfigurationManagerDataTransferObject GetLicenseByLicenseId(Guid licenseId);
        ConfigurationManagerDataTransferObject GetHardwareDefinitionByDigest(string digest);
        ConfigurationManagerDataTransferObject GetHardwareByRecorderId(Guid recorderId);
        ConfigurationManagerDataTransferObject GetHardwareByHardwareId(Guid hardwareId);
        ConfigurationManagerDataTransferObject GetHardwareByHardwareIds(Guid[] hardwareId);
        ConfigurationManagerDataTransferObject GetHardwareByHostedHardwareId(int hostedHardwareId);
        ConfigurationManagerDataTransferObject GetHardwareByDeviceGroupId(Guid deviceGroupId);
        ConfigurationManagerDataTransferObject GetDevicesByHardwareId(Guid hardwareId);
        ConfigurationManagerDataTransferObject GetDevicesByRecorderId(Guid recorderId);
        ConfigurationManagerDataTransferObject GetDeviceByDeviceId(Guid deviceId);
        ConfigurationManagerDataTransferObject GetDevicesByDeviceIds(Guid[] deviceIds);
        ConfigurationManagerDataTransferObject GetDeviceGroupByDeviceGroupId(Guid deviceGroupId);
        ConfigurationManagerDataTransferObject GetDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId);
        ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId);
        ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceId(Guid deviceId);
        ConfigurationManagerDataTransferObject GetDeviceRecorderPlugin(Guid recorderPluginID, Guid deviceId);
        ConfigurationManagerDataTransferObject GetDeviceRecorderPlugins(Guid recorderPluginID, Guid[] deviceIds);
        ConfigurationManagerDataTransferObject GetDeviceRecorderPluginsByDeviceId(Guid deviceId);
        ConfigurationManagerDataTransferObject GetDevicePrivacyMaskByDeviceIds(Guid[] deviceIds);
        ConfigurationManagerDataTransferObject GetDeviceTracksByDeviceIds(Guid[] deviceIds);
        /// <summary>
        /// Hosted hardware and hosting servers use int ids, unlike the Guid ids above.
        /// </summary>
        ConfigurationManagerDataTransferObject GetHostedHardwareByIds(int[] hostedHardwareIds);
        ConfigurationManagerDataTransferObject GetHostingServersByIds(int[] hostingServerIds);
        ConfigurationManagerDataTransferObject GetConfigurationDataSetTables(string[] tableNames);
        #endregion
    }
}
