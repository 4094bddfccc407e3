namespace VideoOS.Management.Server.Properties {
    using System;
    
    
    internal partial class ConfigurationApiResources {

        /// <summary>
        ///   Looks up a localized string similar to Port Number.
        /// </summary>
        internal static string PropertyPublicWebServerPort {
            get {
                return ResourceManager.GetString("PropertyPublicWebServerPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HTTP address for communication from mobile server.
        /// </summary>
        internal static string PropertyPublicWebServerPortToolTip {
            get {
                return ResourceManager.GetString("PropertyPublicWebServerPortToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Date of activation.
        /// </summary>
        internal static string PropertyPurchaseActivationDate {
            get {
                return ResourceManager.GetString("PropertyPurchaseActivationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Server URI.
        /// </summary>
        internal static string PropertyRecordingServerActiveWebServerUri {
            get {
                return ResourceManager.GetString("PropertyRecordingServerActiveWebServerUri", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server service web address.
        /// </summary>
        internal static string PropertyRecordingServerActiveWebServerUriToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingServerActiveWebServerUriToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Validate hardware.
        /// </summary>
        internal static string PropertyRecordingServerHardwareScanValidated {
            get {
                return ResourceManager.GetString("PropertyRecordingServerHardwareScanValidated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validate hardware after boot in order to maintain device states.
        /// </summary>
        internal static string PropertyRecordingServerHardwareScanValidatedToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingServerHardwareScanValidatedToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Host name.
        /// </summary>
        internal static string PropertyRecordingServerHostName {
            get {
                return ResourceManager.GetString("PropertyRecordingServerHostName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to S/FQDN, including domain where server was installed. Does not include &apos;http...&apos;.&lt;/p&gt;&lt;p&gt;Example: &lt;b&gt;recorder&lt;/b&gt;.&lt;b&gt;mycompany&lt;/b&gt;.&lt;b&gt;com&lt;/b&gt;.
        /// </summary>
        internal static string PropertyRecordingServerHostNameToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingServerHostNameToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Id.
        /// </summary>
        internal static string PropertyRecordingServerId {
            get {
                return ResourceManager.GetString("PropertyRecordingServerId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mac Address.
        /// </summary>
        internal static string PropertyRecordingServerMacAddress {
            get {
                return ResourceManager.GetString("PropertyRecordingServerMacAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate server mac addresses.
        /// </summary>
        internal static string PropertyRecordingServerMacAddressExistsGlobal {
            get {
                return ResourceManager.GetString("PropertyRecordingServerMacAddressExistsGlobal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server Mac Addresses are set as invalid or not unique. Change the mac addresses to valid values..
        /// </summary>
        internal static string PropertyRecordingServerMacAddressExistsGlobalToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingServerMacAddressExistsGlobalToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate server mac addresses.
        /// </summary>
        internal static string PropertyRecordingServerMacAddressExistsLocal {
            get {
                return ResourceManager.GetString("PropertyRecordingServerMacAddressExistsLocal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hardware Server Mac Addresses are set as duplicates.
        /// </summary>
        internal static string PropertyRecordingServerMacAddressExistsLocalToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingServerMacAddressExistsLocalToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mac address of Recording Server network card.
        /// </summary>
        internal static string PropertyRecordingServerMacAddressToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingServerMacAddressToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multicast IP Address end.
        /// </summary>
        internal static string PropertyRecordingServerMulticastIPAddressEnd {
            get {
                return ResourceManager.GetString("PropertyRecordingServerMulticastIPAddressEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multicast IP Address start.
        /// </summary>
        internal static string PropertyRecordingServerMulticastIPAddressStart {
            get {
                return ResourceManager.GetString("PropertyRecordingServerMulticastIPAddressStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multicast Maximum Transmission Unit.
        /// </summary>
        internal static string PropertyRecordingServerMulticastMTU {
            get {
                return ResourceManager.GetString("PropertyRecordingServerMulticastMTU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Must be between 500 and 9000.
        /// </summary>
        internal static string PropertyRecordingServerMulticastMTUTooltip {
            get {
                return ResourceManager.GetString("PropertyRecordingServerMulticastMTUTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multicast port range end.
        /// </summary>
        internal static string PropertyRecordingServerMulticastPortRangeEnd {
            get {
                return ResourceManager.GetString("PropertyRecordingServerMulticastPortRangeEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multicast port range start.
        /// </summary>
        internal static string PropertyRecordingServerMulticastPortRangeStart {
            get {
                return ResourceManager.GetString("PropertyRecordingServerMulticastPortRangeStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP address of multicast recorder.
        /// </summary>
        internal static string PropertyRecordingServerMulticastRecorderAddress {
            get {
                return ResourceManager.GetString("PropertyRecordingServerMulticastRecorderAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP address to use for multicast recorder address.
        /// </summary>
        internal static string PropertyRecordingServerMulticastRecorderAddressTooltip {
            get {
                return ResourceManager.GetString("PropertyRecordingServerMulticastRecorderAddressTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multicast Time To Live.
        /// </summary>
        internal static string PropertyRecordingServerMulticastTTL {
            get {
                return ResourceManager.GetString("PropertyRecordingServerMulticastTTL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Must be between 1 and 255.
        /// </summary>
        internal static string PropertyRecordingServerMulticastTTLTooltip {
            get {
                return ResourceManager.GetString("PropertyRecordingServerMulticastTTLTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port Number.
        /// </summary>
        internal static string PropertyRecordingServerPortNumber {
            get {
                return ResourceManager.GetString("PropertyRecordingServerPortNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HTTP address for communication from services in general.
        /// </summary>
        internal static string PropertyRecordingServerPortNumberToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingServerPortNumberToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize time.
        /// </summary>
        internal static string PropertyRecordingServerSynchronizationTime {
            get {
                return ResourceManager.GetString("PropertyRecordingServerSynchronizationTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize time between this recording server and servers/devices after boot.
        /// </summary>
        internal static string PropertyRecordingServerSynchronizationTimeToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingServerSynchronizationTimeToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use default credentials.
        /// </summary>
        internal static string PropertyRecordingServerUseDefaultCredentials {
            get {
                return ResourceManager.GetString("PropertyRecordingServerUseDefaultCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use default credentials for acquiring streams.
        /// </summary>
        internal static string PropertyRecordingServerUseDefaultCredentialsToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingServerUseDefaultCredentialsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use secure port connection.
        /// </summary>
        internal static string PropertyRecordingServerUseSecurePort {
            get {
                return ResourceManager.GetString("PropertyRecordingServerUseSecurePort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use secure port connection when communicating with this recording server on https.
        /// </summary>
        internal static string PropertyRecordingServerUseSecurePortToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingServerUseSecurePortToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Server URI.
        /// </summary>
        internal static string PropertyRecordingServerWebServerUri {
            get {
                return ResourceManager.GetString("PropertyRecordingServerWebServerUri", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional server service web address override.
        /// </summary>
        internal static string PropertyRecordingServerWebServerUriToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingServerWebServerUriToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disk path.
        /// </summary>
        internal static string PropertyRecordingStorageDiskPath {
            get {
                return ResourceManager.GetString("PropertyRecordingStorageDiskPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disk letter where likely evidence is found.
        /// </summary>
        internal static string PropertyRecordingStorageDiskPathToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingStorageDiskPathToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encryption.
        /// </summary>
        internal static string PropertyRecordingStorageEncryption {
            get {
                return ResourceManager.GetString("PropertyRecordingStorageEncryption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encryption applied to recorded data.
        /// </summary>
        internal static string PropertyRecordingStorageEncryptionToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingStorageEncryptionToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default for Device.
        /// </summary>
        internal static string PropertyRecordingStorageIsDefault {
            get {
                return ResourceManager.GetString("PropertyRecordingStorageIsDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default storage path for devices.
        /// </summary>
        internal static string PropertyRecordingStorageIsDefaultToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingStorageIsDefaultToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max storage size.
        /// </summary>
        internal static string PropertyRecordingStorageMaxSize {
            get {
                return ResourceManager.GetString("PropertyRecordingStorageMaxSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total size of recorded data that likely contains evidence. xx GB.
        /// </summary>
        internal static string PropertyRecordingStorageMaxSizeToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingStorageMaxSizeToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Storage path.
        /// </summary>
        internal static string PropertyRecordingStoragePath {
            get {
                return ResourceManager.GetString("PropertyRecordingStoragePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path to folder where likely evidence is found.
        /// </summary>
        internal static string PropertyRecordingStoragePathToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingStoragePathToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retain Minutes.
        /// </summary>
        internal static string PropertyRecordingStorageRetainMinutes {
            get {
                return ResourceManager.GetString("PropertyRecordingStorageRetainMinutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum time to retain recorded data xx minutes.
        /// </summary>
        internal static string PropertyRecordingStorageRetainMinutesToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingStorageRetainMinutesToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Signing.
        /// </summary>
        internal static string PropertyRecordingStorageSigning {
            get {
                return ResourceManager.GetString("PropertyRecordingStorageSigning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Signing applied to recorded data.
        /// </summary>
        internal static string PropertyRecordingStorageSigningToolTip {
            get {
                return ResourceManager.GetString("PropertyRecordingStorageSigningToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Storage space available.
        /// </summary>
        internal static string PropertyRecordingStorageSpaceAvailable {
            get {
                return ResourceManager.GetString("PropertyRecordingStorageSpaceAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Storage space used.
        /// </summary>
        internal static string PropertyRecordingStorageSpaceUsed {
            get {
                return ResourceManager.GetString("PropertyRecordingStorageSpaceUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Record on related devices if present.
        /// </summary>
        internal static string PropertyRecordOnRelatedDevices {
            get {
                return ResourceManager.GetString("PropertyRecordOnRelatedDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Claims is Case Sensitive.
        /// </summary>
        internal static string PropertyRegisteredClaimCaseSensitive {
            get {
                return ResourceManager.GetString("PropertyRegisteredClaimCaseSensitive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picking this claim will not force any claim value to be with a particular case.
        /// </summary>
        internal static string PropertyRegisteredClaimCaseSensitiveTooltip {
            get {
                return ResourceManager.GetString("PropertyRegisteredClaimCaseSensitiveTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Related devices.
        /// </summary>
        internal static string PropertyRelatedDevices {
            get {
                return ResourceManager.GetString("PropertyRelatedDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Devices that are related to this device.
        /// </summary>
        internal static string PropertyRelatedDevicesTip {
            get {
                return ResourceManager.GetString("PropertyRelatedDevicesTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove alarm definition.
        /// </summary>
        internal static string PropertyRemoveAlarmDefinition {
            get {
                return ResourceManager.GetString("PropertyRemoveAlarmDefinition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove analytics event.
        /// </summary>
        internal static string PropertyRemoveAnalyticsEvent {
            get {
                return ResourceManager.GetString("PropertyRemoveAnalyticsEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove appointment.
        /// </summary>
        internal static string PropertyRemoveAppointment {
            get {
                return ResourceManager.GetString("PropertyRemoveAppointment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove appointment variance.
        /// </summary>
        internal static string PropertyRemoveAppointmentVariance {
            get {
                return ResourceManager.GetString("PropertyRemoveAppointmentVariance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove archive storage.
        /// </summary>
        internal static string PropertyRemoveArchiveStorage {
            get {
                return ResourceManager.GetString("PropertyRemoveArchiveStorage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove audio message.
        /// </summary>
        internal static string PropertyRemoveAudioMessage {
            get {
                return ResourceManager.GetString("PropertyRemoveAudioMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove basic user.
        /// </summary>
        internal static string PropertyRemoveBasicUser {
            get {
                return ResourceManager.GetString("PropertyRemoveBasicUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove client profile.
        /// </summary>
        internal static string PropertyRemoveClientProfile {
            get {
                return ResourceManager.GetString("PropertyRemoveClientProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Custom properties.
        /// </summary>
        internal static string PropertyRemoveCustomProperties {
            get {
                return ResourceManager.GetString("PropertyRemoveCustomProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove evidence lock profile.
        /// </summary>
        internal static string PropertyRemoveEvidenceLockProfile {
            get {
                return ResourceManager.GetString("PropertyRemoveEvidenceLockProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove failover group.
        /// </summary>
        internal static string PropertyRemoveFailoverGroup {
            get {
                return ResourceManager.GetString("PropertyRemoveFailoverGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove generic event.
        /// </summary>
        internal static string PropertyRemoveGenericEvent {
            get {
                return ResourceManager.GetString("PropertyRemoveGenericEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove generic event data source.
        /// </summary>
        internal static string PropertyRemoveGenericEventDataSource {
            get {
                return ResourceManager.GetString("PropertyRemoveGenericEventDataSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Gis map location.
        /// </summary>
        internal static string PropertyRemoveGisMapLocation {
            get {
                return ResourceManager.GetString("PropertyRemoveGisMapLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove layout.
        /// </summary>
        internal static string PropertyRemoveLayout {
            get {
                return ResourceManager.GetString("PropertyRemoveLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove matrix.
        /// </summary>
        internal static string PropertyRemoveMatrix {
            get {
                return ResourceManager.GetString("PropertyRemoveMatrix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove DRARIVEL item.
        /// </summary>
        internal static string PropertyRemoveDRARIVELItem {
            get {
                return ResourceManager.GetString("PropertyRemoveDRARIVELItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove DRARIVEL kind.
        /// </summary>
        internal static string PropertyRemoveDRARIVELKind {
            get {
                return ResourceManager.GetString("PropertyRemoveDRARIVELKind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove monitor.
        /// </summary>
        internal static string PropertyRemoveMonitor {
            get {
                return ResourceManager.GetString("PropertyRemoveMonitor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove notification profile.
        /// </summary>
        internal static string PropertyRemoveNotificationProfile {
            get {
                return ResourceManager.GetString("PropertyRemoveNotificationProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove patrolling entry.
        /// </summary>
        internal static string PropertyRemovePatrollingEntry {
            get {
                return ResourceManager.GetString("PropertyRemovePatrollingEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove patrolling profile.
        /// </summary>
        internal static string PropertyRemovePatrollingProfile {
            get {
                return ResourceManager.GetString("PropertyRemovePatrollingProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove PTZ preset.
        /// </summary>
        internal static string PropertyRemovePtzPreset {
            get {
                return ResourceManager.GetString("PropertyRemovePtzPreset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove recording server.
        /// </summary>
        internal static string PropertyRemoveRecordingServer {
            get {
                return ResourceManager.GetString("PropertyRemoveRecordingServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data is locked.
        /// </summary>
        internal static string PropertyRemoveRecordingServerHasMarkedData {
            get {
                return ResourceManager.GetString("PropertyRemoveRecordingServerHasMarkedData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recordings with the server contains locked data and will be deleted.
        /// </summary>
        internal static string PropertyRemoveRecordingServerLockedData {
            get {
                return ResourceManager.GetString("PropertyRemoveRecordingServerLockedData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recordings with the server contains locked data but they could not be found.
        /// </summary>
        internal static string PropertyRemoveRecordingServerLockedDataToolTip {
            get {
                return ResourceManager.GetString("PropertyRemoveRecordingServerLockedDataToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No recording server action is taken.
        /// </summary>
        internal static string PropertyRemoveRecordingServerNoMarkedData {
            get {
                return ResourceManager.GetString("PropertyRemoveRecordingServerNoMarkedData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recordings by other applications on this server will be marked for deletion.
        /// </summary>
        internal static string PropertyRemoveRecordingServerReadyHasOther {
            get {
                return ResourceManager.GetString("PropertyRemoveRecordingServerReadyHasOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recordings with the server is ready for marked deletion.
        /// </summary>
        internal static string PropertyRemoveRecordingServerReadyStorage {
            get {
                return ResourceManager.GetString("PropertyRemoveRecordingServerReadyStorage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recordings by other applications on this server might be deleted.
        /// </summary>
        internal static string PropertyRemoveRecordingServerWarningHasOther {
            get {
                return ResourceManager.GetString("PropertyRemoveRecordingServerWarningHasOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recordings with the server have not been uploaded and will be deleted.
        /// </summary>
        internal static string PropertyRemoveRecordingServerWarningStorage {
            get {
                return ResourceManager.GetString("PropertyRemoveRecordingServerWarningStorage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove recurring appointment.
        /// </summary>
        internal static string PropertyRemoveRecurringAppointment {
            get {
                return ResourceManager.GetString("PropertyRemoveRecurringAppointment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove role.
        /// </summary>
        internal static string PropertyRemoveRole {
            get {
                return ResourceManager.GetString("PropertyRemoveRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove role member.
        /// </summary>
        internal static string PropertyRemoveRoleMember {
            get {
                return ResourceManager.GetString("PropertyRemoveRoleMember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove state group.
        /// </summary>
        internal static string PropertyRemoveStateGroup {
            get {
                return ResourceManager.GetString("PropertyRemoveStateGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove storage.
        /// </summary>
        internal static string PropertyRemoveStorage {
            get {
                return ResourceManager.GetString("PropertyRemoveStorage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove time profile.
        /// </summary>
        internal static string PropertyRemoveTimeProfile {
            get {
                return ResourceManager.GetString("PropertyRemoveTimeProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove user defined event.
        /// </summary>
        internal static string PropertyRemoveUserDefinedEvent {
            get {
                return ResourceManager.GetString("PropertyRemoveUserDefinedEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove video wall.
        /// </summary>
        internal static string PropertyRemoveVideoWall {
            get {
                return ResourceManager.GetString("PropertyRemoveVideoWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove video wall preset.
        /// </summary>
        internal static string PropertyRemoveVideoWallPreset {
            get {
                return ResourceManager.GetString("PropertyRemoveVideoWallPreset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace Hardware Address (URL).
        /// </summary>
        internal static string PropertyReplaceHardwareAddress {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwareAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Host prefix (http:// or https:// plus address).
        /// </summary>
        internal static string PropertyReplaceHardwareAddressToolTip {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwareAddressToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow Deletion.
        /// </summary>
        internal static string PropertyReplaceHardwareAllowDeletingDisabledDevices {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwareAllowDeletingDisabledDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow the deletion of those or all devices on this device&apos;s hardware device that are disabled.
        /// </summary>
        internal static string PropertyReplaceHardwareAllowDeletingDisabledDevicesToolTip {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwareAllowDeletingDisabledDevicesToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace Custom Driver Data.
        /// </summary>
        internal static string PropertyReplaceHardwareCustomDriverData {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwareCustomDriverData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device specific construct that is send to this device&apos;s hardware device.
        /// </summary>
        internal static string PropertyReplaceHardwareCustomDriverDataToolTip {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwareCustomDriverDataToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace Driver Number.
        /// </summary>
        internal static string PropertyReplaceHardwareDriver {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwareDriver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a driver to replace the driver on the hardware.
        /// </summary>
        internal static string PropertyReplaceHardwareDriverToolTip {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwareDriverToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace Https Port.
        /// </summary>
        internal static string PropertyReplaceHardwareHttpsPort {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwareHttpsPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TCP port of device when using https. Zero (0) is interpreted a device specific value.
        /// </summary>
        internal static string PropertyReplaceHardwareHttpsPortToolTip {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwareHttpsPortToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace Password.
        /// </summary>
        internal static string PropertyReplaceHardwarePassword {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwarePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non-empty string sets the password of device on this device&apos;s hardware device.
        /// </summary>
        internal static string PropertyReplaceHardwarePasswordToolTip {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwarePasswordToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace Port.
        /// </summary>
        internal static string PropertyReplaceHardwarePort {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwarePort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TCP port of device. Zero (0) is interpreted a device specific value.
        /// </summary>
        internal static string PropertyReplaceHardwarePortToolTip {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwarePortToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace Use https.
        /// </summary>
        internal static string PropertyReplaceHardwareUseHttps {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwareUseHttps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If true, device will use https with port &apos;Https Port&apos;. If false, device will use http with port &apos;Port&apos;..
        /// </summary>
        internal static string PropertyReplaceHardwareUseHttpsToolTip {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwareUseHttpsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace User Name.
        /// </summary>
        internal static string PropertyReplaceHardwareUserName {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwareUserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non-empty string sets the user name used to login on this device&apos;s hardware device.
        /// </summary>
        internal static string PropertyReplaceHardwareUserNameToolTip {
            get {
                return ResourceManager.GetString("PropertyReplaceHardwareUserNameToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reserved for future use.
        /// </summary>
        internal static string PropertyReservedForFutureUse {
            get {
                return ResourceManager.GetString("PropertyReservedForFutureUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow mobile client log on.
        /// </summary>
        internal static string PropertyRoleAllowMobileClientLogOn {
            get {
                return ResourceManager.GetString("PropertyRoleAllowMobileClientLogOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set whether members can log in to the Smart_Client.
        /// </summary>
        internal static string PropertyRoleAllowMobileClientLogOnToolTip {
            get {
                return ResourceManager.GetString("PropertyRoleAllowMobileClientLogOnToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smart Client Login Allowed.
        /// </summary>
        internal static string PropertyRoleAllowSmartClientLogOn {
            get {
                return ResourceManager.GetString("PropertyRoleAllowSmartClientLogOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set whether members can log in to the Smart_Client.
        /// </summary>
        internal static string PropertyRoleAllowSmartClientLogOnToolTip {
            get {
                return ResourceManager.GetString("PropertyRoleAllowSmartClientLogOnToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow web client login.
        /// </summary>
        internal static string PropertyRoleAllowWebClientLogOn {
            get {
                return ResourceManager.GetString("PropertyRoleAllowWebClientLogOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set whether members can log in to the Smart_Client.
        /// </summary>
        internal static string PropertyRoleAllowWebClientLogOnToolTip {
            get {
                return ResourceManager.GetString("PropertyRoleAllowWebClientLogOnToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dual authorization required.
        /// </summary>
        internal static string PropertyRoleDualAuthorizationRequired {
            get {
                return ResourceManager.GetString("PropertyRoleDualAuthorizationRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make users anonymous during PTZ session.
        /// </summary>
        internal static string PropertyRoleMakeUsersAnonymousDuringPTZSession {
            get {
                return ResourceManager.GetString("PropertyRoleMakeUsersAnonymousDuringPTZSession", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account Name.
        /// </summary>
        internal static string PropertyRoleMemberAccountName {
            get {
                return ResourceManager.GetString("PropertyRoleMemberAccountName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display Name.
        /// </summary>
        internal static string PropertyRoleMemberDisplayName {
            get {
                return ResourceManager.GetString("PropertyRoleMemberDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distinguished Name.
        /// </summary>
        internal static string PropertyRoleMemberDistinguishedName {
            get {
                return ResourceManager.GetString("PropertyRoleMemberDistinguishedName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain Name.
        /// </summary>
        internal static string PropertyRoleMemberDomain {
            get {
                return ResourceManager.GetString("PropertyRoleMemberDomain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain Account Name.
        /// </summary>
        internal static string PropertyRoleMemberDomainAccountName {
            get {
                return ResourceManager.GetString("PropertyRoleMemberDomainAccountName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        internal static string PropertyRoleMemberIdentityType {
            get {
                return ResourceManager.GetString("PropertyRoleMemberIdentityType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direct Member Of.
        /// </summary>
        internal static string PropertyRoleMemberMemberOfGroups {
            get {
                return ResourceManager.GetString("PropertyRoleMemberMemberOfGroups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shows groups where this member is a direct member..
        /// </summary>
        internal static string PropertyRoleMemberMemberOfGroupsToolTip {
            get {
                return ResourceManager.GetString("PropertyRoleMemberMemberOfGroupsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Member Of.
        /// </summary>
        internal static string PropertyRoleMemberMemberOfRoles {
            get {
                return ResourceManager.GetString("PropertyRoleMemberMemberOfRoles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shows all groups and roles this member is a direct or nested member of.
        /// </summary>
        internal static string PropertyRoleMemberMemberOfRolesToolTip {
            get {
                return ResourceManager.GetString("PropertyRoleMemberMemberOfRolesToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direct Members.
        /// </summary>
        internal static string PropertyRoleMemberMembers {
            get {
                return ResourceManager.GetString("PropertyRoleMemberMembers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shows direct members. The list includes also members that have been marked as not having a valid domain link..
        /// </summary>
        internal static string PropertyRoleMemberMembersToolTip {
            get {
                return ResourceManager.GetString("PropertyRoleMemberMembersToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Role Type.
        /// </summary>
        internal static string PropertyRoleType {
            get {
                return ResourceManager.GetString("PropertyRoleType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Always.
        /// </summary>
        internal static string PropertyRuleAlways {
            get {
                return ResourceManager.GetString("PropertyRuleAlways", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to daily frequency.
        /// </summary>
        internal static string PropertyRuleDailyFrequency {
            get {
                return ResourceManager.GetString("PropertyRuleDailyFrequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ending at {0}.
        /// </summary>
        internal static string PropertyRuleDailyFrequencyEndTime {
            get {
                return ResourceManager.GetString("PropertyRuleDailyFrequencyEndTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to recurring every {0} {1}.
        /// </summary>
        internal static string PropertyRuleDailyFrequencyRecurringEvery {
            get {
                return ResourceManager.GetString("PropertyRuleDailyFrequencyRecurringEvery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to starting at {0}.
        /// </summary>
        internal static string PropertyRuleDailyFrequencyStartTime {
            get {
                return ResourceManager.GetString("PropertyRuleDailyFrequencyStartTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to day of week.
        /// </summary>
        internal static string PropertyRuleDaysOfWeek {
            get {
                return ResourceManager.GetString("PropertyRuleDaysOfWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to on {0}.
        /// </summary>
        internal static string PropertyRuleDaysOfWeekSelectedDays {
            get {
                return ResourceManager.GetString("PropertyRuleDaysOfWeekSelectedDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access control category.
        /// </summary>
        internal static string PropertyRuleEventGroupAccessControlCategory {
            get {
                return ResourceManager.GetString("PropertyRuleEventGroupAccessControlCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access control event.
        /// </summary>
        internal static string PropertyRuleEventGroupAccessControlEvent {
            get {
                return ResourceManager.GetString("PropertyRuleEventGroupAccessControlEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analyric event.
        /// </summary>
        internal static string PropertyRuleEventGroupAnalyticsEvent {
            get {
                return ResourceManager.GetString("PropertyRuleEventGroupAnalyticsEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device events (configurable).
        /// </summary>
        internal static string PropertyRuleEventGroupDeviceConfigurable {
            get {
                return ResourceManager.GetString("PropertyRuleEventGroupDeviceConfigurable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device events (predefined).
        /// </summary>
        internal static string PropertyRuleEventGroupDevicePredefined {
            get {
                return ResourceManager.GetString("PropertyRuleEventGroupDevicePredefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to External events - Generic events.
        /// </summary>
        internal static string PropertyRuleEventGroupGenericEvents {
            get {
                return ResourceManager.GetString("PropertyRuleEventGroupGenericEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hardware events (configurable).
        /// </summary>
        internal static string PropertyRuleEventGroupHardwareConfigurable {
            get {
                return ResourceManager.GetString("PropertyRuleEventGroupHardwareConfigurable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hardware events (predefined).
        /// </summary>
        internal static string PropertyRuleEventGroupHardwarePredefined {
            get {
                return ResourceManager.GetString("PropertyRuleEventGroupHardwarePredefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        internal static string PropertyRuleEventGroupOther {
            get {
                return ResourceManager.GetString("PropertyRuleEventGroupOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Predefined events.
        /// </summary>
        internal static string PropertyRuleEventGroupPredefinedEvents {
            get {
                return ResourceManager.GetString("PropertyRuleEventGroupPredefinedEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recording server (legacy).
        /// </summary>
        internal static string PropertyRuleEventGroupRecordingServers {
            get {
                return ResourceManager.GetString("PropertyRuleEventGroupRecordingServers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Devices.
        /// </summary>
        internal static string PropertyRuleEventGroupSystemDashboardCamera {
            get {
                return ResourceManager.GetString("PropertyRuleEventGroupSystemDashboardCamera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disks.
        /// </summary>
        internal static string PropertyRuleEventGroupSystemDashboardDisk {
            get {
                return ResourceManager.GetString("PropertyRuleEventGroupSystemDashboardDisk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Servers.
        /// </summary>
        internal static string PropertyRuleEventGroupSystemDashboardServer {
            get {
                return ResourceManager.GetString("PropertyRuleEventGroupSystemDashboardServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Storage (legacy).
        /// </summary>
        internal static string PropertyRuleEventGroupSystemDashboardStorage {
            get {
                return ResourceManager.GetString("PropertyRuleEventGroupSystemDashboardStorage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User defined events.
        /// </summary>
        internal static string PropertyRuleEventGroupUserDefinedEvents {
            get {
                return ResourceManager.GetString("PropertyRuleEventGroupUserDefinedEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to while failover recording server for {0} is running due to {1}.
        /// </summary>
        internal static string PropertyRuleFailoverActive {
            get {
                return ResourceManager.GetString("PropertyRuleFailoverActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to while recording server for {0} is running normally.
        /// </summary>
        internal static string PropertyRuleFailoverInactive {
            get {
                return ResourceManager.GetString("PropertyRuleFailoverInactive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to frequency.
        /// </summary>
        internal static string PropertyRuleFrequency {
            get {
                return ResourceManager.GetString("PropertyRuleFrequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to daily, {0} {1}.
        /// </summary>
        internal static string PropertyRuleFrequencyDailyEvery {
            get {
                return ResourceManager.GetString("PropertyRuleFrequencyDailyEvery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to on day {0}, in month {1}.
        /// </summary>
        internal static string PropertyRuleFrequencyMonthlyDay {
            get {
                return ResourceManager.GetString("PropertyRuleFrequencyMonthlyDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to on a monthly basis every {0} month.
        /// </summary>
        internal static string PropertyRuleFrequencyMonthlyEvery {
            get {
                return ResourceManager.GetString("PropertyRuleFrequencyMonthlyEvery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to on day {0} {1} in month {2}.
        /// </summary>
        internal static string PropertyRuleFrequencyMonthlyRelativeDay {
            get {
                return ResourceManager.GetString("PropertyRuleFrequencyMonthlyRelativeDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to and month every {0} month.
        /// </summary>
        internal static string PropertyRuleFrequencyMonthlyRelativeEvery {
            get {
                return ResourceManager.GetString("PropertyRuleFrequencyMonthlyRelativeEvery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to on {0} of {1}.
        /// </summary>
        internal static string PropertyRuleFrequencyMonthlyRelativeOffset {
            get {
                return ResourceManager.GetString("PropertyRuleFrequencyMonthlyRelativeOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to on {0} every week.
        /// </summary>
        internal static string PropertyRuleFrequencyWeeklyDays {
            get {
                return ResourceManager.GetString("PropertyRuleFrequencyWeeklyDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to weekly, {0} {1}.
        /// </summary>
        internal static string PropertyRuleFrequencyWeeklyEvery {
            get {
                return ResourceManager.GetString("PropertyRuleFrequencyWeeklyEvery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to outside of the selected time profile.
        /// </summary>
        internal static string PropertyRuleOutsideSelectedTimeProfile {
            get {
                return ResourceManager.GetString("PropertyRuleOutsideSelectedTimeProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to outside of time profile.
        /// </summary>
        internal static string PropertyRuleOutsideTimeProfile {
            get {
                return ResourceManager.GetString("PropertyRuleOutsideTimeProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to start actions.
        /// </summary>
        internal static string PropertyRuleStartActions {
            get {
                return ResourceManager.GetString("PropertyRuleStartActions", resourceCulture);
            }
        }
    }
}
