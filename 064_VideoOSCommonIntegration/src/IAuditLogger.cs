using System;
using VideoOS.Common;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Interface to log changes that may be interesting for auditing purposes.
    /// </summary>
    public interface IAuditLogger
    {
        /// <summary>
        /// Audit log basic owner info created message
        /// </summary>
        void AuditBasicOwnerInfoCreated(string id, string name, string details, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log basic owner info deleted message
        /// </summary>
        void AuditBasicOwnerInfoDelete(string id, string name, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log basic owner info edited message
        /// </summary>
        void AuditBasicOwnerInfoEdited(string id, string name, string details, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log basic user created message
        /// </summary>
        void AuditBasicUserCreated(string sid, string userName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log basic user deleted message
        /// </summary>
        void AuditBasicUserDelete(string sid, string userName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log basic user edited message
        /// </summary>
        void AuditBasicUserEdited(string sid, string userName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log basic user password changed message
        /// </summary>
        void AuditBasicUserPasswordChanged(string sid, string userName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log basic user renamed message
        /// </summary>
        void AuditBasicUserRenamed(string oldUserName, string newUserName, string sid, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log bookmark created message
        /// </summary>
        void AuditBookmarkCreated(string refId, string headline, DateTime beginTime, DateTime triggerTime, DateTime endTime, Guid deviceId, string deviceType, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log bookmark deleted message
        /// </summary>
        void AuditBookmarkDeleted(string refId, Guid deviceId, string deviceType, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log bookmark edited message
        /// </summary>
        void AuditBookmarkEdited(string refId, string headline, DateTime beginTime, DateTime triggerTime, DateTime endTime, Guid deviceId, string deviceType, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log bookmark viewed message
        /// </summary>
        void AuditBookmarkViewed(string refIds, Guid deviceId, string deviceType, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log client profile created message
        /// </summary>
        void AuditClientProfileCreated(Guid clientProfileId, string clientProfileName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log client profile deleted message
        /// </summary>
        void AuditClientProfileDelete(Guid clientProfileId, string clientProfileName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log client profile edited message
        /// </summary>
        void AuditClientProfileEdited(Guid clientProfileId, string clientProfileName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log client profile renamed message
        /// </summary>
        void AuditClientProfileRenamed(string oldClientProfileName, string newClientProfileName, Guid clientProfileId, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log configuration exported message
        /// </summary>
        void AuditConfigurationExported(string locationIPAddress, string userCredentials);

        /// <summary>
        /// Audit log configuration restored message
        /// </summary>
        void AuditConfigurationRestored(string locationIPAddress, string userCredentials);

        /// <summary>
        /// Audit log device 360 lens settings changed message
        /// </summary>
        void AuditDevice360LensSettingsChanged(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device 360 lens settings disabled message
        /// </summary>
        void AuditDevice360LensSettingsDisabled(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device 360 lens settings enabled message
        /// </summary>
        void AuditDevice360LensSettingsEnabled(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device added message
        /// </summary>
        void AuditDeviceAdded(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device database deleted message
        /// </summary>
        void AuditDeviceDatabaseDelete(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device database moved message
        /// </summary>
        void AuditDeviceDatabaseMove(Guid deviceID, string deviceName, string deviceType, string databaseBankName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device disabled message
        /// </summary>
        void AuditDeviceDisabled(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device enabled message
        /// </summary>
        void AuditDeviceEnabled(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device motion detection settings changed message
        /// </summary>
        void AuditDeviceMotionDetectionSettingsChanged(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device recording disabled message
        /// </summary>
        void AuditDeviceRecordingDisabled(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device recording edge storage disabled message
        /// </summary>
        void AuditDeviceRecordingEdgeStorageDisabled(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device recording edge storage enabled message
        /// </summary>
        void AuditDeviceRecordingEdgeStorageEnabled(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device recording edge storage playback disabled message
        /// </summary>
        void AuditDeviceRecordingEdgeStoragePlaybackDisabled(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device recording edge storage playback enabled message
        /// </summary>
        void AuditDeviceRecordingEdgeStoragePlaybackEnabled(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device recording enabled message
        /// </summary>
        void AuditDeviceRecordingEnabled(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device recording prebuffer disabled message
        /// </summary>
        void AuditDeviceRecordingPrebufferDisabled(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device recording prebuffer enabled message
        /// </summary>
        void AuditDeviceRecordingPrebufferEnabled(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device recording settings changed message
        /// </summary>
        void AuditDeviceRecordingSettingsChanged(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device recording storage selected message
        /// </summary>
        void AuditDeviceRecordingStorageSelected(Guid deviceId, string deviceName, string deviceType, string storageName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device removed message
        /// </summary>
        void AuditDeviceRemoved(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device renamed message
        /// </summary>
        void AuditDeviceRenamed(Guid deviceID, string oldDeviceName, string newDeviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device replaced message
        /// </summary>
        void AuditDeviceReplaced(Guid deviceID, string oldDeviceName, string newDeviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device edge storage retrieval requested message
        /// </summary>
        void AuditDeviceRequestEdgeStorageRetrieval(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device settings changed message
        /// </summary>
        void AuditDeviceSettingsChanged(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log device stream settings changed message
        /// </summary>
        void AuditDeviceStreamSettingsChanged(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log file uploaded to recorder message
        /// </summary>
        void AuditFileUploadToRecorder(string fileId, string recorderName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log hardware added message
        /// </summary>
        void AuditHardwareAdded(Guid hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log hardware disabled message
        /// </summary>
        void AuditHardwareDisabled(Guid hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log hardware enabled message
        /// </summary>
        void AuditHardwareEnabled(Guid hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log hardware removed message
        /// </summary>
        void AuditHardwareRemoved(Guid hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log hardware renamed message
        /// </summary>
        void AuditHardwareRenamed(Guid hardwareId, string newHardwareName, string oldHardwareName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log hardware replaced message
        /// </summary>
        void AuditHardwareReplaced(Guid hardwareId, string newHardwareName, string oldHardwareName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log hardware pre-configuration started message
        /// </summary>
        void AuditHardwarePreConfigurationStarted(string hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log hardware settings changed message
        /// </summary>
        void AuditHardwareSettingsChanged(Guid hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log hosted hardware added message
        /// </summary>
        void AuditHostedHardwareAdded(int hostedHardwareId, string hostedHardwareName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log hosted hardware deleted message
        /// </summary>
        void AuditHostedHardwareDeleted(int hostedHardwareId, string hostedHardwareName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log hosted hardware modified message
        /// </summary>
        void AuditHostedHardwareModified(int hostedHardwareId, string hostedHardwareName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log hosted hardware renamed message
        /// </summary>
        void AuditHostedHardwareRenamed(int hostedHardwareId, string newHostedHardwareName, string oldHostedHardwareName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log hosting server added message
        /// </summary>
        void AuditHostingServerAdded(int hostingServerId, string hostingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log hosting server deleted message
        /// </summary>
        void AuditHostingServerDeleted(int hostingServerId, string hostingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log hosting server modified message
        /// </summary>
        void AuditHostingServerModified(int hostingServerId, string hostingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log hosting server renamed message
        /// </summary>
        void AuditHostingServerRenamed(int hostingServerId, string newHostingServerName, string oldHostingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log logout by timeout message
        /// </summary>
        void AuditLoginLogoutTimeout(string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log login successful message
        /// </summary>
        /// <param name="loginFrom">which interface the user used for login</param>
        /// <param name="userCredentials">user account (domain name + account name or user account name) and authentication provider name</param>
        /// <param name="locationIPAddress">IP address from where the user is logging in</param>
         void AuditLoginSuccessfully(LogEntryAuditLogger.LoginFrom loginFrom, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log time based login message
        /// </summary>
        void AuditLoginTimeBased(string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log login denied due to incorrect password message
        /// </summary>
        void AuditLoginUnSuccessfulIncorrectPassword(string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log login denied message
        /// </summary>
        /// <param name="loginFrom">which interface the user used for login</param>
        /// <param name="userCredentials">user account (domain name + account name or user account name) and authentication provider name</param>
        /// <param name="locationIPAddress">IP address from where the user is logging in</param>
        void AuditLoginUnsuccessfullyInsufficientRights(LogEntryAuditLogger.LoginFrom loginFrom, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log login denied due to unknown user message
        /// </summary>
        void AuditLoginUnSuccessfulUnknownUser(string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log logout message
        /// </summary>
        void AuditLogout(string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log marked data created message
        /// </summary>
        void AuditMarkedDataCreated(string id, string name, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log marked data deleted message
        /// </summary>
        void AuditMarkedDataDelete(string id, string name, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log marked data updated message
        /// </summary>
        void AuditMarkedDataUpdated(string id, string name, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log recording server authorized message
        /// </summary>
        void AuditRecordingServerAuthorize(Guid recorderID, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log recording server removed message
        /// </summary>
        void AuditRecordingServerRemove(Guid recorderID, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log recording server renamed message
        /// </summary>
        void AuditRecordingServerRename(string oldRecordingServerName, string newRecordingServerName, Guid recorderID, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log retention option and role relation updated message
        /// </summary>
        void AuditRetentionOptionRoleRelationUpdated(string roleName, string retentionName, string userCredentials, string remoteIPAddress);

        /// <summary>
        /// Audit log login provider created message
        /// </summary>
        void AuditLoginProviderCreated(Guid loginProviderId, string loginProviderName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log login provider updated message
        /// </summary>
        void AuditLoginProviderUpdated(Guid loginProviderId, string loginProviderName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log login provider deleted message
        /// </summary>
        void AuditLoginProviderDeleted(Guid loginProviderId, string loginProviderName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log role created message
        /// </summary>
        void AuditRoleCreated(Guid roleID, string roleName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log role deleted message
        /// </summary>
        void AuditRoleDelete(Guid roleID, string roleName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log role edited message
        /// </summary>
        void AuditRoleEdited(Guid roleID, string roleName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log group added to role message
        /// </summary>
        void AuditRoleGroupAdded(string userGroupName, Guid roleID, string roleName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log group removed from role message
        /// </summary>
        void AuditRoleGroupRemoved(string userGroupName, Guid roleID, string roleName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log role renamed message
        /// </summary>
        void AuditRoleRenamed(string oldroleName, string newroleName, Guid roleID, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log user added to role message
        /// </summary>
        void AuditRoleUserAdded(string userName, Guid roleID, string roleName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log user removed from role message
        /// </summary>
        void AuditRoleUserRemoved(string userName, Guid roleID, string roleName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log rule created message
        /// </summary>
        void AuditRuleCreated(Guid ruleID, string ruleName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log rule deleted message
        /// </summary>
        void AuditRuleDelete(Guid ruleID, string ruleName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log rule disabled message
        /// </summary>
        void AuditRuleDisabled(Guid ruleID, string ruleName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log rule edited message
        /// </summary>
        void AuditRuleEdited(Guid ruleID, string ruleName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log rule enabled message
        /// </summary>
        void AuditRuleEnabled(Guid ruleID, string ruleName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log rule renamed message
        /// </summary>
        void AuditRuleRenamed(string oldruleName, string newruleName, Guid ruleID, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log master site authorized message
        /// </summary>
        void AuditSitesMasterSiteAuthorized(Guid masterSiteId, string masterSiteName, string masterSiteAddress, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log master site authorization denied message
        /// </summary>
        void AuditSitesMasterSiteAuthorizeDenied(Guid masterSiteId, string masterSiteName, string masterSiteAddress, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log master site deleted message
        /// </summary>
        void AuditSitesMasterSiteDeleted(Guid masterSiteId, string masterSiteName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log site renamed message
        /// </summary>
        void AuditSitesRenamed(Guid siteId, string newSiteName, string oldSiteName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log slave site created message
        /// </summary>
        void AuditSitesSlaveSiteCreated(Guid slaveSiteId, string slaveSiteName, string slaveSiteAddress, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log slave site deleted message
        /// </summary>
        void AuditSitesSlaveSiteDeleted(Guid slaveSiteId, string slaveSiteName, string slaveSiteAddress, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log storage archive created message
        /// </summary>
        void AuditStorageArchiveCreated(Guid storageId, string storageName, string archiveName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log storage archive deleted message
        /// </summary>
        void AuditStorageArchiveDeleted(Guid storageId, string storageName, string archiveName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log storage archive edited message
        /// </summary>
        void AuditStorageArchiveEdited(Guid storageId, string storageName, string archiveName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log storage archive moved message
        /// </summary>
        void AuditStorageArchiveMoved(Guid storageId, string storageName, string archiveName, string oldPath, string newPath, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log storage created message
        /// </summary>
        void AuditStorageCreated(Guid storageId, string storageName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log storage deleted message
        /// </summary>
        void AuditStorageDeleted(Guid storageId, string storageName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log storage edited message
        /// </summary>
        void AuditStorageEdited(Guid storageId, string storageName, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log storage moved message
        /// </summary>
        void AuditStorageMoved(Guid storageId, string storageName, string oldPath, string newPath, string recordingServerName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log time profile created message
        /// </summary>
        void AuditTimeProfileCreated(Guid timeProfileID, string timeProfileName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log time profile deleted message
        /// </summary>
        void AuditTimeProfileDelete(Guid timeProfileID, string timeProfileName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log time profile edited message
        /// </summary>
        void AuditTimeProfileEdited(Guid timeProfileID, string timeProfileName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log time profile renamed message
        /// </summary>
        void AuditTimeProfileRenamed(string oldtimeProfileName, string newtimeProfileName, Guid timeProfileID, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log user defined event activated message
        /// </summary>
        void AuditUserDefinedEventActivated(Guid eventId, string userDefinedEventName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall created message
        /// </summary>
        void AuditVideoWallCreated(Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall deleted message
        /// </summary>
        void AuditVideoWallDeleted(Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall monitor added message
        /// </summary>
        void AuditVideoWallMonitorAdded(Guid videoWallMonitorId, string videoWallMonitorName, Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall monitor deleted message
        /// </summary>
        void AuditVideoWallMonitorDeleted(Guid videoWallMonitorId, string videoWallMonitorName, Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall monitor edited message
        /// </summary>
        void AuditVideoWallMonitorEdited(Guid videoWallMonitorId, string videoWallMonitorName, Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log camera placed in video wall monitor layout message
        /// </summary>
        void AuditVideoWallMonitorLayoutCameraPlaced(string cameraName, string position, string videoWallMonitorName, Guid videoWallMonitorId, string videoWallName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall monitor layout changed message
        /// </summary>
        void AuditVideoWallMonitorLayoutChanged(string layoutName, string videoWallMonitorName, Guid videoWallMonitorId, string videoWallName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall monitor layout cleared message
        /// </summary>
        void AuditVideoWallMonitorLayoutCleared(Guid videoWallMonitorId, string videoWallMonitorName, Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log monitor applied to video wall monitor layout message
        /// </summary>
        void AuditVideoWallMonitorLayoutMonitorApplied(Guid videoWallMonitorId, string videoWallMonitorName, Guid videoWallId, string videoWallName, string sourceVideoWallMonitorName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall monitor layout position cleared message
        /// </summary>
        void AuditVideoWallMonitorLayoutPositionCleared(string position, string videoWallMonitorName, Guid videoWallMonitorId, string videoWallName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall monitor layout preset selected message
        /// </summary>
        void AuditVideoWallMonitorLayoutPresetSelected(string presetName, string videoWallMonitorName, Guid videoWallMonitorId, string videoWallName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log view applied to video wall monitor layout message
        /// </summary>
        void AuditVideoWallMonitorLayoutViewApplied(Guid videoWallMonitorId, string videoWallMonitorName, Guid videoWallId, string videoWallName, string sourceVideoWallViewName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall monitor preset edited message
        /// </summary>
        void AuditVideoWallMonitorPresetEdited(Guid videoWallPresetId, string videoWallPresetName, Guid videoWallMonitorId, string videoWallMonitorName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall monitor renamed message
        /// </summary>
        void AuditVideoWallMonitorRenamed(string newVideoWallMonitorName, string oldVideoWallMonitorName, Guid videoWallMonitorId, string videoWallName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall preset activated message
        /// </summary>
        void AuditVideoWallPresetActivated(Guid videoWallPresetId, string videoWallPresetName, Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall preset added message
        /// </summary>
        void AuditVideoWallPresetAdded(Guid videoWallPresetId, string videoWallPresetName, Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall preset deleted message
        /// </summary>
        void AuditVideoWallPresetDeleted(Guid videoWallPresetId, string videoWallPresetName, Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall preset renamed message
        /// </summary>
        void AuditVideoWallPresetRenamed(Guid videoWallPresetId, string oldVideoWallPresetName, string newVideoWallPresetName, Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall renamed message
        /// </summary>
        void AuditVideoWallRenamed(string newVideoWallName, string oldVideoWallName, Guid videoWallId, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Audit log video wall edited message
        /// </summary>
        void AuditVideoWallEdited(Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress);

        /// <summary>
        /// Writes a prepared audit log entry
        /// </summary>
        /// <param name="log">The audit log entry</param>
        void LogEntryAuditLog(LogEntryAudit log);
    }
}
