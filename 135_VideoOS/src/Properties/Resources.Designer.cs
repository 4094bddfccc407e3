namespace VideoOS.Shared.Properties {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("VideoOS.Shared.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User "{0}" logged in on the recording server from client "{1}" but is registe....
        /// </summary>
        internal static string AuditLoginApplicationUnknownOnTheSystem {
            get {
                return ResourceManager.GetString("AuditLoginApplicationUnknownOnTheSystem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User "{0}" logged in successfully on the recording server from client "{1}" w....
        /// </summary>
        internal static string AuditLoginSuccessFromAdministration {
            get {
                return ResourceManager.GetString("AuditLoginSuccessFromAdministration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User "{0}" logged in successfully on the recording server from command API.
        /// </summary>
        internal static string AuditLoginSuccessFromCommandApi {
            get {
                return ResourceManager.GetString("AuditLoginSuccessFromCommandApi", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User "{0}" logged in successfully on the recording server from a client using....
        /// </summary>
        internal static string AuditLoginSuccessFromExternalSource {
            get {
                return ResourceManager.GetString("AuditLoginSuccessFromExternalSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User "{0}" logged in successfully on the recording server from HTTP source.
        /// </summary>
        internal static string AuditLoginSuccessFromHttpRequest {
            get {
                return ResourceManager.GetString("AuditLoginSuccessFromHttpRequest", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User "{0}" login with client access failed because it is not in the group all....
        /// </summary>
        internal static string AuditLoginUserNotAdminPriviligesOnTheSystem {
            get {
                return ResourceManager.GetString("AuditLoginUserNotAdminPriviligesOnTheSystem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to n/a: User "{0}" login with command API access failed because it is not in the....
        /// </summary>
        internal static string AuditLoginUserNotAllowedCommandApiAccess {
            get {
                return ResourceManager.GetString("AuditLoginUserNotAllowedCommandApiAccess", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to n/a: User "{0}" login with external access failed because it is not in the gr....
        /// </summary>
        internal static string AuditLoginUserNotAllowedExternalAccess {
            get {
                return ResourceManager.GetString("AuditLoginUserNotAllowedExternalAccess", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to n/a: User "{0}" login with HTTP access failed because it is not in the group ....
        /// </summary>
        internal static string AuditLoginUserNotAllowedHttpRequestAccess {
            get {
                return ResourceManager.GetString("AuditLoginUserNotAllowedHttpRequestAccess", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User "{0}" logged in on the recording server from client "{1}" but is registe....
        /// </summary>
        internal static string AuditLoginUserNotRegisteredOnTheSystem {
            get {
                return ResourceManager.GetString("AuditLoginUserNotRegisteredOnTheSystem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Codec "{0}" does not support "{1}" media stream.
        /// </summary>
        internal static string CodecDoesNotSupportThisMedia {
            get {
                return ResourceManager.GetString("CodecDoesNotSupportThisMedia", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The configuration could not be loaded from the server..
        /// </summary>
        internal static string CommandServiceLoadError {
            get {
                return ResourceManager.GetString("CommandServiceLoadError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The change could not be saved on the server..
        /// </summary>
        internal static string CommandServiceUpdateError {
            get {
                return ResourceManager.GetString("CommandServiceUpdateError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Unable to configure database table "{0}".
        /// </summary>
        internal static string ConfigureDatabaseTableFailed {
            get {
                return ResourceManager.GetString("ConfigureDatabaseTableFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Enterprise Server could not create Audio Video Interleave file "{0}".
        /// </summary>
        internal static string CreateAVIError {
            get {
                return ResourceManager.GetString("CreateAVIError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event: Media database Request delete event received.
        /// </summary>
        internal static string DatabaseRequestDelete {
            get {
                return ResourceManager.GetString("DatabaseRequestDelete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Device "{0}" Clear overflow mode on "{1}".
        /// </summary>
        internal static string DeviceClearOverflowMode {
            get {
                return ResourceManager.GetString("DeviceClearOverflowMode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Device "{0}". Communication error on "{1}" with error code "{2}" and....
        /// </summary>
        internal static string DeviceCommunicationError {
            get {
                return ResourceManager.GetString("DeviceCommunicationError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Device "{0}". Communication established with video hardware "{1}".
        /// </summary>
        internal static string DeviceCommunicationEstablished {
            get {
                return ResourceManager.GetString("DeviceCommunicationEstablished", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Device "{0}". Communication stopped with video hardware "{1}".
        /// </summary>
        internal static string DeviceCommunicationStopped {
            get {
                return ResourceManager.GetString("DeviceCommunicationStopped", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Enterprise Server unable to load device driver for device "{0}" of fam....
        /// </summary>
        internal static string DeviceDriverLoadFailed {
            get {
                return ResourceManager.GetString("DeviceDriverLoadFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Device "{0}" Set overflow mode "{1}" on "{2}".
        /// </summary>
        internal static string DeviceSetOverflowMode {
            get {
                return ResourceManager.GetString("DeviceSetOverflowMode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Device "{0}". "{1}" configuration are changed..
        /// </summary>
        internal static string DeviceSettingsChanged {
            get {
                return ResourceManager.GetString("DeviceSettingsChanged", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Device "{0}". Error on applying changed configuration to video hardwar....
        /// </summary>
        internal static string DeviceSettingsChangedError {
            get {
                return ResourceManager.GetString("DeviceSettingsChangedError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Error sending e-mail to "{0}" attempt "{1}". Exception "{2}".
        /// </summary>
        internal static string EMailError {
            get {
                return ResourceManager.GetString("EMailError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Enterprise server: distribution to "{0}" of actions from rule "{1}" fa....
        /// </summary>
        internal static string FailedToDistributeRuleActions {
            get {
                return ResourceManager.GetString("FailedToDistributeRuleActions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Alert "{0}", device "{1}" generated alert "{2}" in recorder "{3}".
        /// </summary>
        internal static string GenericAlertMessage {
            get {
                return ResourceManager.GetString("GenericAlertMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event: "{0}" Generic event "{1}" received by server from "{2}" on "{3}" sourc....
        /// </summary>
        internal static string GenericEventMessage {
            get {
                return ResourceManager.GetString("GenericEventMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Rule "{0}" on device "{1}" generated in recorder "{3}".
        /// </summary>
        internal static string GenericRuleMessage {
            get {
                return ResourceManager.GetString("GenericRuleMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        internal static string IdenticalItemName {
            get {
                return ResourceManager.GetString("IdenticalItemName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recording server:.
        /// </summary>
        internal static string IdenticalRecorder {
            get {
                return ResourceManager.GetString("IdenticalRecorder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Server:.
        /// </summary>
        internal static string IdenticalServer {
            get {
                return ResourceManager.GetString("IdenticalServer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Enterprise Server could not create image "{0}".
        /// </summary>
        internal static string ImageCreateError {
            get {
                return ResourceManager.GetString("ImageCreateError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Error while initializing Device configuration.
        /// </summary>
        internal static string InitializeApplyConfigurationFailed {
            get {
                return ResourceManager.GetString("InitializeApplyConfigurationFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing database.
        /// </summary>
        internal static string InitializeDatabaseFailed {
            get {
                return ResourceManager.GetString("InitializeDatabaseFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Creating list of drivers on disk. Server cannot be started!.
        /// </summary>
        internal static string InitializeDriverScanFailed {
            get {
                return ResourceManager.GetString("InitializeDriverScanFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing driver services.
        /// </summary>
        internal static string InitializeDriverServicesFailed {
            get {
                return ResourceManager.GetString("InitializeDriverServicesFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing license manager.
        /// </summary>
        internal static string InitializeLicenseManagerFailed {
            get {
                return ResourceManager.GetString("InitializeLicenseManagerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing video device live feed consumer.
        /// </summary>
        internal static string InitializeLivefeedConsumerFailed {
            get {
                return ResourceManager.GetString("InitializeLivefeedConsumerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Load cached configuration.
        /// </summary>
        internal static string InitializeLoadCachedConfigurationFailed {
            get {
                return ResourceManager.GetString("InitializeLoadCachedConfigurationFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Load cached security configuration.
        /// </summary>
        internal static string InitializeLoadCachedSecurityConfigurationFailed {
            get {
                return ResourceManager.GetString("InitializeLoadCachedSecurityConfigurationFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing log manager.
        /// </summary>
        internal static string InitializeLogManagerFailed {
            get {
                return ResourceManager.GetString("InitializeLogManagerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed configuring media database connections.
        /// </summary>
        internal static string InitializeMediaDbConfigureFailed {
            get {
                return ResourceManager.GetString("InitializeMediaDbConfigureFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing media database connection.
        /// </summary>
        internal static string InitializeMediaDbFailed {
            get {
                return ResourceManager.GetString("InitializeMediaDbFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing media database group consumer.
        /// </summary>
        internal static string InitializeMediaDbGroupConsumerFailed {
            get {
                return ResourceManager.GetString("InitializeMediaDbGroupConsumerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed to initialize patrolling controller.
        /// </summary>
        internal static string InitializePatrollingControllerFailed {
            get {
                return ResourceManager.GetString("InitializePatrollingControllerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing pipelines.
        /// </summary>
        internal static string InitializePipelinesFailed {
            get {
                return ResourceManager.GetString("InitializePipelinesFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing recorder command processor.
        /// </summary>
        internal static string InitializeRecorderCommandProcessorFailed {
            get {
                return ResourceManager.GetString("InitializeRecorderCommandProcessorFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing recorder communication.
        /// </summary>
        internal static string InitializeRecorderCommunicationFailed {
            get {
                return ResourceManager.GetString("InitializeRecorderCommunicationFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed configuring recorder rule processor.
        /// </summary>
        internal static string InitializeRecorderRuleProcessorConfigureFailed {
            get {
                return ResourceManager.GetString("InitializeRecorderRuleProcessorConfigureFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing recorder rule processor.
        /// </summary>
        internal static string InitializeRecorderRuleProcessorInitializeFailed {
            get {
                return ResourceManager.GetString("InitializeRecorderRuleProcessorInitializeFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed starting recorder rule processor.
        /// </summary>
        internal static string InitializeRecorderRuleProcessorStartFailed {
            get {
                return ResourceManager.GetString("InitializeRecorderRuleProcessorStartFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Retrieve cached configuration.
        /// </summary>
        internal static string InitializeRetrieveConfigurationFailed {
            get {
                return ResourceManager.GetString("InitializeRetrieveConfigurationFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Retrieve security configuration.
        /// </summary>
        internal static string InitializeRetrieveSecurityConfigurationFailed {
            get {
                return ResourceManager.GetString("InitializeRetrieveSecurityConfigurationFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Retrieving tokens.
        /// </summary>
        internal static string InitializeRetrieveTokensFailed {
            get {
                return ResourceManager.GetString("InitializeRetrieveTokensFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing security manager.
        /// </summary>
        internal static string InitializeSecurityManagerFailed {
            get {
                return ResourceManager.GetString("InitializeSecurityManagerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing server command processor.
        /// </summary>
        internal static string InitializeServerCommandProcessorFailed {
            get {
                return ResourceManager.GetString("InitializeServerCommandProcessorFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing server communication manager.
        /// </summary>
        internal static string InitializeServerCommunicationFailed {
            get {
                return ResourceManager.GetString("InitializeServerCommunicationFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed connecting to Enterprise Server database. Server cannot be started.
        /// </summary>
        internal static string InitializeServerConnectionFailed {
            get {
                return ResourceManager.GetString("InitializeServerConnectionFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing server proxy manager.
        /// </summary>
        internal static string InitializeServerProxyManagerFailed {
            get {
                return ResourceManager.GetString("InitializeServerProxyManagerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing the server rule processor.
        /// </summary>
        internal static string InitializeServerRuleProcessorFailed {
            get {
                return ResourceManager.GetString("InitializeServerRuleProcessorFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed initializing smart search manager.
        /// </summary>
        internal static string InitializeSmartSearchManagerFailed {
            get {
                return ResourceManager.GetString("InitializeSmartSearchManagerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed configuring Web server.
        /// </summary>
        internal static string InitializeWebServerFailed {
            get {
                return ResourceManager.GetString("InitializeWebServerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: The rule '{0}' defines a time profile with an invalid weekly schedule.....
        /// </summary>
        internal static string InvalidWeeklySchedule {
            get {
                return ResourceManager.GetString("InvalidWeeklySchedule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Device "{0}", "{1}" MAC Address has changed from "{2}" to "{3}" identified by....
        /// </summary>
        internal static string LicenseChangedMacAddressIdentified {
            get {
                return ResourceManager.GetString("LicenseChangedMacAddressIdentified", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Enterprise Server: Device "{0}" unlicensed.
        /// </summary>
        internal static string LicenseDeviceUnlicensed {
            get {
                return ResourceManager.GetString("LicenseDeviceUnlicensed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Enterprise Server: License failed.
        /// </summary>
        internal static string LicenseFailed {
            get {
                return ResourceManager.GetString("LicenseFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Enterprise Server could not read MAC address of the Enterprise Server ....
        /// </summary>
        internal static string LicenseGetHardwareMacAddressFailed {
            get {
                return ResourceManager.GetString("LicenseGetHardwareMacAddressFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Enterprise Server: Unlicensed device found on hardware with base MAC "....
        /// </summary>
        internal static string LicenseHardwareUnlicensed {
            get {
                return ResourceManager.GetString("LicenseHardwareUnlicensed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Enterprise Server: No license definition found for hardware on IP "{0}....
        /// </summary>
        internal static string LicenseNoDefinitionForHardware {
            get {
                return ResourceManager.GetString("LicenseNoDefinitionForHardware", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Enterprise Server: No license base MAC address found for using hardwar....
        /// </summary>
        internal static string LicenseNoMacAddressForHardware {
            get {
                return ResourceManager.GetString("LicenseNoMacAddressForHardware", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Enterprise Server: Unlicensed recording server "{0}" attempted connect....
        /// </summary>
        internal static string LicenseUnLicensedServer {
            get {
                return ResourceManager.GetString("LicenseUnLicensedServer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Enterprise Server: Unable to identify MAC address for device "{0}" ("{....
        /// </summary>
        internal static string LicenseUnknownDeviceType {
            get {
                return ResourceManager.GetString("LicenseUnknownDeviceType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Sending a mail to "{0}" resulted in error "{1}".
        /// </summary>
        internal static string Mail1 {
            get {
                return ResourceManager.GetString("Mail1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: SystemLog "{0}""{1}""{2}".
        /// </summary>
        internal static string Mail2 {
            get {
                return ResourceManager.GetString("Mail2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: SystemLog "{0}""{1}""{2}".
        /// </summary>
        internal static string Mail3 {
            get {
                return ResourceManager.GetString("Mail3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: MatrixLog "{0}""{1}""{2}""{3}""{4}""{5}""{6}".
        /// </summary>
        internal static string MatrixLog {
            get {
                return ResourceManager.GetString("MatrixLog", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Database archiving error in partition: "{0}" -current position: "{1}".
        /// </summary>
        internal static string MediaDatabaseArchivingError {
            get {
                return ResourceManager.GetString("MediaDatabaseArchivingError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Database archiving skipped partition: "{0}" because it was detached ....
        /// </summary>
        internal static string MediaDatabaseArchivingSkipped {
            get {
                return ResourceManager.GetString("MediaDatabaseArchivingSkipped", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Database archiving started on partition: "{0}" -Archive goal: "{1}" ....
        /// </summary>
        internal static string MediaDatabaseArchivingStart {
            get {
                return ResourceManager.GetString("MediaDatabaseArchivingStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Database archiving complete on partition: "{0}" -sequence count: "{1....
        /// </summary>
        internal static string MediaDatabaseArchivingSuccess {
            get {
                return ResourceManager.GetString("MediaDatabaseArchivingSuccess", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event: Media database has LOW DISKSPACE, Minimum requirement reached.
        /// </summary>
        internal static string MediaDatabaseMinimumDiskSpaceReached {
            get {
                return ResourceManager.GetString("MediaDatabaseMinimumDiskSpaceReached", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Database repair column: "{0}" -rows examined: "{1}" -rows fixed: "{2....
        /// </summary>
        internal static string MediaDatabaseRepairColumnCompleted {
            get {
                return ResourceManager.GetString("MediaDatabaseRepairColumnCompleted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Database repair error on column: "{0}".
        /// </summary>
        internal static string MediaDatabaseRepairColumnError {
            get {
                return ResourceManager.GetString("MediaDatabaseRepairColumnError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Database repair started on column: "{0}".
        /// </summary>
        internal static string MediaDatabaseRepairColumnStarted {
            get {
                return ResourceManager.GetString("MediaDatabaseRepairColumnStarted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Connection for database "{0}" at IP: "{1}" closed.
        /// </summary>
        internal static string MediaDatabaseServerConnectionClosed {
            get {
                return ResourceManager.GetString("MediaDatabaseServerConnectionClosed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Connection established for database "{0}" at IP: "{1}".
        /// </summary>
        internal static string MediaDatabaseServerConnectionEstablished {
            get {
                return ResourceManager.GetString("MediaDatabaseServerConnectionEstablished", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Error reading data on database "{0}" -error : "{1}" -current position:....
        /// </summary>
        internal static string MediaDatabaseServerErrorReadingData {
            get {
                return ResourceManager.GetString("MediaDatabaseServerErrorReadingData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Error writing data on database "{0}" -error : "{1}" -current position:....
        /// </summary>
        internal static string MediaDatabaseServerErrorWritingData {
            get {
                return ResourceManager.GetString("MediaDatabaseServerErrorWritingData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Database server is starting on "{0}".
        /// </summary>
        internal static string MediaDatabaseServerStartingServer {
            get {
                return ResourceManager.GetString("MediaDatabaseServerStartingServer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Database server is stopping on "{0}".
        /// </summary>
        internal static string MediaDatabaseServerStoppingServer {
            get {
                return ResourceManager.GetString("MediaDatabaseServerStoppingServer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Recorder "{0}". Failed.
        /// </summary>
        internal static string RecorderFailed {
            get {
                return ResourceManager.GetString("RecorderFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Recorder : "{0}". ActiveX plug-in "{1}" is not configured on machine.
        /// </summary>
        internal static string RecorderPluginNotConfigured {
            get {
                return ResourceManager.GetString("RecorderPluginNotConfigured", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Recorder "{0}". Is Started.
        /// </summary>
        internal static string RecorderStarted {
            get {
                return ResourceManager.GetString("RecorderStarted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Recorder "{0}". Is Stopped.
        /// </summary>
        internal static string RecorderStopped {
            get {
                return ResourceManager.GetString("RecorderStopped", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The restricted media operation failed for the device..
        /// </summary>
        internal static string RestrictedMediaFailedDeviceError {
            get {
                return ResourceManager.GetString("RestrictedMediaFailedDeviceError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Error sending notification via SMTP service. Exception "{0}".
        /// </summary>
        internal static string SendNotificationError {
            get {
                return ResourceManager.GetString("SendNotificationError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed.
        /// </summary>
        internal static string ServerFailed {
            get {
                return ResourceManager.GetString("ServerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to StatusEvent "Recording server started".
        /// </summary>
        internal static string ServerStatusServerStarted {
            get {
                return ResourceManager.GetString("ServerStatusServerStarted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The service '{0}' is down with the error message: {1}.
        /// </summary>
        internal static string ServiceChannelError {
            get {
                return ResourceManager.GetString("ServiceChannelError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Error shutting down command processor.
        /// </summary>
        internal static string ShutdownCommandProcessorError {
            get {
                return ResourceManager.GetString("ShutdownCommandProcessorError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed shutting down driver services.
        /// </summary>
        internal static string ShutdownDriverServicesFailed {
            get {
                return ResourceManager.GetString("ShutdownDriverServicesFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed shutting down engine.
        /// </summary>
        internal static string ShutdownEngineFailed {
            get {
                return ResourceManager.GetString("ShutdownEngineFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed shutting down video device live feed consumer.
        /// </summary>
        internal static string ShutdownLivefeedConsumerFailed {
            get {
                return ResourceManager.GetString("ShutdownLivefeedConsumerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed shutting down media database.
        /// </summary>
        internal static string ShutdownMediaDbFailed {
            get {
                return ResourceManager.GetString("ShutdownMediaDbFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed shutting down media database group consumer.
        /// </summary>
        internal static string ShutdownMediaDbGroupConsumerFailed {
            get {
                return ResourceManager.GetString("ShutdownMediaDbGroupConsumerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed while shutting down patrolling controller.
        /// </summary>
        internal static string ShutdownPatrollingControllerFailed {
            get {
                return ResourceManager.GetString("ShutdownPatrollingControllerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed while shutting down Performance counter handling.
        /// </summary>
        internal static string ShutdownPerformanceCounterFailed {
            get {
                return ResourceManager.GetString("ShutdownPerformanceCounterFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed shutting down recorder command pipeline.
        /// </summary>
        internal static string ShutdownRecorderCommandProcessorFailed {
            get {
                return ResourceManager.GetString("ShutdownRecorderCommandProcessorFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed shutting down recorder rule processor.
        /// </summary>
        internal static string ShutdownRecorderRuleProcessorFailed {
            get {
                return ResourceManager.GetString("ShutdownRecorderRuleProcessorFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed shutting down server Communication Manager.
        /// </summary>
        internal static string ShutdownServerCommunicationManagerFailed {
            get {
                return ResourceManager.GetString("ShutdownServerCommunicationManagerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message: Recording server shutdown complete.
        /// </summary>
        internal static string ShutdownServerComplete {
            get {
                return ResourceManager.GetString("ShutdownServerComplete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed shutting down server proxy manager.
        /// </summary>
        internal static string ShutdownServerProxyManagerFailed {
            get {
                return ResourceManager.GetString("ShutdownServerProxyManagerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed shutting down the server rule processor.
        /// </summary>
        internal static string ShutdownServerRuleProcessorFailed {
            get {
                return ResourceManager.GetString("ShutdownServerRuleProcessorFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed while shutting down smart search manager.
        /// </summary>
        internal static string ShutdownSmartSearchManagerFailed {
            get {
                return ResourceManager.GetString("ShutdownSmartSearchManagerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Failed shutting down Web server.
        /// </summary>
        internal static string ShutdownWebServerFailed {
            get {
                return ResourceManager.GetString("ShutdownWebServerFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (unknown).
        /// </summary>
        internal static string Undefined {
            get {
                return ResourceManager.GetString("Undefined", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The server {0} reported {1} exceptions during a Command session..
        /// </summary>
        internal static string VMOCommandError {
            get {
                return ResourceManager.GetString("VMOCommandError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The server {0} reported {1} exceptions during a Load session..
        /// </summary>
        internal static string VMOLoadError {
            get {
                return ResourceManager.GetString("VMOLoadError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The server {0} reported {1} exceptions during a Update session..
        /// </summary>
        internal static string VMOUpdateError {
            get {
                return ResourceManager.GetString("VMOUpdateError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Enterprise Server could not find codec "{0}".
        /// </summary>
        internal static string VideoCodecError {
            get {
                return ResourceManager.GetString("VideoCodecError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: Enterprise Server could not clear old video data.
        /// </summary>
        internal static string VideoCreateError {
            get {
                return ResourceManager.GetString("VideoCreateError", resourceCulture);
            }
        }
    }
}
