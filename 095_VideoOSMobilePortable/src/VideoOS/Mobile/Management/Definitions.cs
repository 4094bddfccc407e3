using System;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// Statics used when sending or receiving data with the server
    /// </summary>
    public class Definitions
    {
        /// <summary>
        /// Administrator plugin id
        /// </summary>
        public static readonly Guid AdministratorPluginId = new Guid("73f41533-5612-459a-8c80-2a8e9511cb24");
        /// <summary>
        /// Administrator group kind
        /// </summary>
        public static readonly Guid AdministratorKind = new Guid("5ede108a-3b8f-47c6-8d81-e08fc695048e");
        /// <summary>
        /// Mobile plugin id
        /// </summary>
        public static readonly Guid MobilePluginId = new Guid("32c415c6-6ddb-4931-ae35-e971590dd8b6");
        /// <summary>
        /// Mobile group kind
        /// </summary>
        public static readonly Guid MobileKind = new Guid("9947f340-397c-483b-9e03-f27253f7f403");

        /// <summary>
        /// Password group Key
        /// </summary>
        public const string PasswordName = "Password";
        /// <summary>
        /// Mobile server group Key
        /// </summary>
        public const string ServerConfigurationId = "ConfigurationId";
        /// <summary>
        /// Value for enabled state
        /// </summary>
        public const string EnabledTrueName = "True";
        /// <summary>
        /// Value for disabled state
        /// </summary>
        public const string EnabledFalseName = "False";
        /// <summary>
        /// TCP connections need to be enabled
        /// </summary>
        public const string TcpEnabledName = "TcpEnabled";
        /// <summary>
        /// TCP connections port number used for meta data communication
        /// </summary>
        public const string TcpMetaPortName = "TcpMetaPort";
        /// <summary>
        /// TCP connections port number used for video data communication
        /// </summary>
        public const string TcpVideoPortName = "TcpVideoPort";
        /// <summary>
        /// HTTP connections need to be enabled
        /// </summary>
        public const string HttpEnabledName = "HttpEnabled";
        /// <summary>
        /// HTTP connections port number used for meta data communication
        /// </summary>
        public const string HttpMetaPortName = "HttpMetaPort";
        /// <summary>
        /// HTTP connections path name used for meta data communication
        /// </summary>
        public const string HttpMetaPathName = "HttpMetaPath";
        /// <summary>
        /// HTTP connections port number used for video data communication
        /// </summary>
        public const string HttpVideoPortName = "HttpVideoPort";
        /// <summary>
        /// HTTP connections path name used for video data communication
        /// </summary>
        public const string HttpVideoPathName = "HttpVideoPath";
        /// <summary>
        /// logging (debug trace) is enabled
        /// </summary>
        public const string LoggingEnabledName = "LoggingEnabled";
        /// <summary>
        /// file Path for logging in case logging is enabled
        /// </summary>
        public const string LoggingFilePathName = "LoggingFilePath";
        /// <summary>
        /// number of days to keep logged messages
        /// </summary>
        public const string LoggingDaysToKeep = "LoggingDaysToKeep";
        /// <summary>
        /// Logging message separator 
        /// </summary>
        public const string LoggingSeparator = "LoggingSeparator";
        /// <summary>
        /// CPU level for logging warnings
        /// </summary>
        public const string LoggingWarningCpuLvl = "LoggingWarningCpuLvl";
        /// <summary>
        /// set priority level where of the warning level of receiving speed bandwidth
        /// </summary>
        public const string LoggingWarningRsBand = "LoggingWarningRsBand";
        /// <summary>
        /// set priority level where of the warning level of remote server api gateway bandwith
        /// </summary>
        public const string LoggingWarningMuBand = "LoggingWarningMuBand";
        /// <summary>
        /// server communication time out 
        /// </summary>
        public const string WatchDogTimeOut = "WatchDogTimeOut";
        /// <summary>
        /// all cameras view allowed
        /// </summary>
        public const string AllCamerasView = "AllCamerasView";
        /// <summary>
        /// outputs and events allowed
        /// </summary>
        public const string OutputsAndEvents = "OutputsAndEvents";
        /// <summary>
        /// audio allowed
        /// </summary>
        public const string Audio = "Audio";
        /// <summary>
        /// incoming audio allowed 
        /// </summary>
        public const string IncomingAudio = "IncomingAudio";
        /// <summary>
        /// incoming audio allowed for playback 
        /// </summary>
        public const string IncomingAudioPlayback = "IncomingAudioPlayback";
        /// <summary>
        /// system info user name
        /// </summary>
        public const string SystemInfoUserName = "SystemInfoUserName";
        /// <summary>
        /// system info password
        /// </summary>
        public const string SystemInfoPassword = "SystemInfoPassword";

        /// <summary>
        /// server address
        /// </summary>
        public const string ServerAddress = "ServerAddress";
        /// <summary>
        /// server port
        /// </summary>
        public const string ServerPort = "ServerPort";
        /// <summary>
        /// server description
        /// </summary>
        public const string Description = "Description";
        /// <summary>
        /// server id
        /// </summary>
        public const string ServerId = "ServerId";
        /// <summary>
        /// server id name
        /// </summary>
        public const string ServerIdName = "ServerIdName";

        /// <summary>
        /// Name of server config item for allowing raw streaming
        /// </summary>
        public const string RawStreamingEnabledName = "RawStreaming";
        /// <summary>
        /// Name of server config item for allowing web client
        /// </summary>
        public const string WebClientEnabledName = "WebClient";

        /// <summary>
        /// Name of server config item for allowing transcoded streaming
        /// </summary>
        public const string TranscodedStreamingEnabledName = "TranscodeStreaming";

        /// <summary>
        /// Name of the server config item for data streaming method preferred by the server
        /// </summary>
        public const string SuggestStreamingTypeToClientsName = "SuggestStreamingType";

        /// <summary>
        /// Server version
        /// </summary>
        public const string MoSVersion = "MoSVersion";
        /// <summary>
        /// Deny admin login (service configuration mode)
        /// </summary>
        public const string DenyAdminLogin = "DenyAdminLogin";

        /// <summary>
        /// Version
        /// </summary>
        public const string Version = "Version";
        /// <summary>
        /// Direct streaming enabled config
        /// </summary>
        public const string DirectStreamingEnabled = "DirectStreamingEnabled";
        /// <summary>
        /// Adaptive streaming enabled config
        /// </summary>
        public const string AdaptiveStreamingEnabled = "AdaptiveStreamingEnabled";
        /// <summary>
        /// Adaptive streaming mode config
        /// </summary>
        public const string AdaptiveStreamingMode = "AdaptiveStreamingMode";

        /// <summary>
        /// Mobile server Bookmarks Key.
        /// </summary>
        public const string Bookmarks = "Bookmarks";
        /// <summary>
        /// Mobile server Config Key.
        /// </summary>
        public const string MobileServerName = "MobileName";
        /// <summary>
        /// Mobile server Config Key.
        /// </summary>
        public const string MobileServerIp = "MobileIp";
        /// <summary>
        /// Mobile server Config Key.
        /// </summary>
        public const string UpdateIntervalS = "UpdateIntervalS";

        /// <summary>
        ///  VideoUploaded Enabled Key.
        /// </summary>
        public const string VideoUploadEnbled = "VideoUploadEnbled";
        /// <summary>
        ///  VideoUploaded Camera Count Key.
        /// </summary>
        public const string VideoUploadCameraCount = "VideoUploadCameraCount";
        /// <summary>
        ///  VideoUploaded User name Key.
        /// </summary>
        public const string VideoUploadUsername = "VideoUploadUsername";
        /// <summary>
        ///  VideoUploaded Port Key.
        /// </summary>
        public const string VideoUploadPort = "VideoUploadPort";
        /// <summary>
        ///  VideoUploaded MAC Key.
        /// </summary>
        public const string VideoUploadMac = "VideoUploadMac";
        /// <summary>
        ///  VideoUploaded Camera Key.
        /// </summary>
        public const string VideoUploadCameraId = "VideoUploadCameraId";
        /// <summary>
        ///  VideoUploaded Config Id Key.
        /// </summary>
        public const string VideoUploadConfigId = "VideoUploadConfigId";
        /// <summary>
        ///  VideoUploaded DriverPassword Key.
        /// </summary>
        public const string VideoUploadDriverPassword = "VideoUploadDriverPassword";

        /// <summary>
        /// Number of limitation levels
        /// </summary>
        public const string LimitationsLevelCount = "LimitationsLevelCount";
        /// <summary>
        /// Limitations Of Level CPU
        /// </summary>
        public const string LimitationsLevelCPU = "LimitationsLevelCPU";
        /// <summary>
        /// Limitations Of Level Band
        /// </summary>
        public const string LimitationsLevelBandwidth = "LimitationsLevelBandwidth";
        /// <summary>
        /// Limitations Of Level FPS
        /// </summary>
        public const string LimitationsLevelFPS = "LimitationsLevelFPS";
        /// <summary>
        /// Limitations Of Level Active
        /// </summary>
        public const string LimitationsLevelActive = "LimitationsLevelActive";
        /// <summary>
        /// Limitations Of Level Name
        /// </summary>
        public const string LimitationsLevelName = "LimitationsLevelName";
        /// <summary>
        /// Limitations Of Level size
        /// </summary>
        public const string LimitationsLevelSize = "LimitationsLevelSize";

        /// <summary>
        /// Limitations Of Exports Enabled
        /// </summary>
        public const string ExportsEnabled = "ExportsEnabled";
        /// <summary>
        /// Exports include timestamps
        /// </summary>
        public const string ExportsIncludeTimestamps = "ExportsIncludeTimestamps";
        /// <summary>
        /// Limitations Of Export CODEC
        /// </summary>
        public const string ExportsAviCodec = "ExportsAviCodec";
        /// <summary>
        /// Limitations Of Export Bitrate
        /// </summary>
        public const string ExportsAviBitrate = "ExportsAviBitrate";
        /// <summary>
        /// Path where exports shall be located
        /// </summary>
        public const string ExportsLocation = "ExportsLocation";
        /// <summary>
        /// Action dependent upon export location has not is not enough disk space
        /// </summary>
        public const string ExportsActionNoDiskSpace = "ExportsActionNoDiskSpace";
        /// <summary>
        /// Limitations Of Export Limit Size 
        /// </summary>
        public const string ExportsLimitSizeEnabled = "ExportsLimitSizeEnabled";
        /// <summary>
        /// Export size limit in MB
        /// </summary>
        public const string ExportsLimitSizeMbValue = "ExportsLimitSizeMbValue";
        /// <summary>
        /// View exports of other users
        /// </summary>
        public const string ExportsViewOtherUsers = "ExportsViewOtherUsers";
        /// <summary>
        /// Limitations Of Export ENABLE AVI 
        /// </summary>
        public const string ExportsEnableAvi = "ExportsEnableAvi";
        /// <summary>
        /// Limitations Of Export ENABLE DB 
        /// </summary>
        public const string ExportsEnableDb = "ExportsEnableDb";
        /// <summary>
        /// Limitations Of Export ENABLE MKV
        /// </summary>
        public const string ExportsEnableMkv = "ExportsEnableMkv";

        /// <summary>
        /// Export Retention Policy Enables 
        /// </summary>
        public const string ExportsRetentionPolicyEnabled = "ExportsRetentionPolicyEnabled";
        /// <summary>
        /// Export Retention Policy Time Min
        /// </summary>
        public const string ExportsRetentionTime = "ExportsRetentionTime";

        /// <summary>
        /// Export Automatic Export Enable
        /// </summary>
        public const string ExportAutomaticEnabled = "ExportAutomaticEnabled";
        /// <summary>
        /// Name of list of parameters with export config settings
        /// </summary>
        public const string ExportMultipleEventsConfig = "ExportMultipleEventsConfig";
        /// <summary>
        /// Number of export rules
        /// </summary>
        public const string ExportRulesCount = "ExportRulesCount";

        /// <summary>
        /// name of the item
        /// </summary>
        public const string ExportRuleName = "ExportRuleName";
        /// <summary>
        /// event id of the rule
        /// </summary>
        public const string ExportRuleEventId = "ExportRuleEventId";

        /// <summary>
        /// event kind of the rule
        /// </summary>
        public const string ExportRuleEventKind = "ExportRuleEventKind";

        /// <summary>
        /// type of the export
        /// </summary>
        public const string ExportRuleEventType = "ExportRuleEventType";
        /// <summary>
        /// camera id of the rule
        /// </summary>
        public const string ExportRuleCameraId = "ExportRuleCameraId";
        /// <summary>
        /// duration in seconds of the rule
        /// </summary>
        public const string ExportRuleDurationS = "ExportRuleDurationS";
        /// <summary>
        /// export type of the rule
        /// </summary>
        public const string ExportRuleExportType = "ExportRuleExportType";

        /// <summary>
        /// General settings config group
        /// </summary>
        public const string GeneralSettingsConfigGroup = "GeneralSettings";
        /// <summary>
        /// List of AVI export rules
        /// </summary>
        public const string AviExportConfigSection = "AviExport";

        /// <summary>
        /// Branding enabled
        /// </summary>
        public const string BrandingEnabled = "BrandingEnabled";
        /// <summary>
        /// Branding large logo
        /// </summary>
        public const string BrandingLogoLarge = "BrandingLogoLarge";
        /// <summary>
        /// Branding small logo
        /// </summary>
        public const string BrandingLogoSmall = "BrandingLogoSmall";
        /// <summary>
        /// Public address
        /// </summary>
        public const string BrandingLink = "BrandingLink";

        /// <summary>
        /// Server name
        /// </summary>
        public const string BrandingServerName = "BrandingServerName";

        /// <summary>
        /// Branding web logo
        /// </summary>
        public const string BrandingLogoWeb = "BrandingLogoWeb";

        /// <summary>
        /// Push notifications enabled 
        /// </summary>
        public const string NotificationsEnabled = "NotificationsEnabled";

        /// <summary>
        /// Device push notifications enabled 
        /// </summary>
        public const string MaintainDeviceRegistration = "MaintainDeviceRegistration";

        /// <summary>
        /// Registered deviceId
        /// </summary>
        public const string RegisteredDeviceDeviceId = "RegisteredDeviceDeviceId";

        /// <summary>
        /// Registered deviceName
        /// </summary>
        public const string RegisteredDeviceDeviceName = "RegisteredDeviceDeviceName";

        /// <summary>
        /// Registered last logged in user
        /// </summary>
        public const string RegisteredDeviceLastLoggedUser = "RegisteredDeviceLastLoggedUser";

        /// <summary>
        /// Regisretered device timestamp (last update stamp)
        /// </summary>
        public const string RegisteredDeviceTimestamp = "RegisteredDeviceTimestamp";

        /// <summary>
        /// Registered device enabled state
        /// </summary>
        public const string RegisteredDeviceEnabled = "RegisteredDeviceEnabled";

        /// <summary>
        /// Number of registered devices
        /// </summary>
        public const string RegisteredDeviceCount = "RegisteredDeviceCount";

        /// <summary>
        /// Notified devices config group key
        /// </summary>
        public const string NotifiedDevicesConfigMask = "NotifiedDevicesConfig.";
        /// <summary>
        /// Security SID parameter name
        /// </summary>
        public const string NotifiedDevicesSId = "SID";

        // TwoStepsVerification
        /// <summary>
        /// Added providers
        /// </summary>
        public const string TwoStepsVerificationAddedProviders = "TwoStepsVerificationAddedProviders";
        /// <summary>
        /// Session time out in sec.
        /// </summary>
        public const string TwoStepsVerificationSessionTimeout = "TwoStepsVerificationSessionTimeOut";
        /// <summary>
        /// Allow login without TwoStepsVerification
        /// </summary>
        public const string TwoStepsVerificationAllowLoginWithoutTwoStepsVerification = "TwoStepsVerificationAllowLoginWithoutTwoStepsVerification";
        /// <summary>
        /// Reenter CODE.
        /// </summary>
        public const string TwoStepsVerificationMaxTokenRetries = "TwoStepsVerificationSessionNumTries";
        /// <summary>
        /// Token timeout in sec.
        /// </summary>
        public const string TwoStepsVerificationTokenTimeoutSec = "TwoStepsVerificationTokenTimeoutSec";

        /// <summary>
        /// User configs 
        /// </summary>
        public const string TwoStepsVerificationUsersConfigMask = "TwoStepsVerificationUserConfig.";
        /// <summary>
        /// Selected provider
        /// </summary>
        public const string TwoStepsVerificationUsersConfigSelectedProvider = "ProviderName";
        /// <summary>
        /// Parameter containing the user address for the selected provider
        /// </summary>
        public const string TwoStepsVerificationUsersConfigProviderData = "ProviderData";
        /// <summary>
        /// SID
        /// </summary>
        public const string TwoStepsVerificationUsersConfigSid = "Sid";
        /// <summary>
        /// User type
        /// </summary>
        public const string TwoStepsVerificationUsersConfigType = "UserType";

        /// <summary>
        /// Token symbols 
        /// </summary>
        public const string TwoStepsVerificationTokenSymbols = "TwoStepsVerificationTokenSymbols";
        /// <summary>
        /// How long in digits token shall be
        /// </summary>
        public const string TwoStepsVerificationTokenLength = "TwoStepsVerificationTokenLength";
        /// <summary>
        /// TwoStepVerification enabled
        /// </summary>
        public const string TwoStepsVerificationEnabled = "TwoStepsVerificationEnabled";
        /// <summary>
        /// TwoStepVerification config group
        /// </summary>
        public const string TwoStepsVerificationMask = "TwoStepsVerification";

        /// <summary>
        /// User types config group key
        /// </summary>
        public const string UserTypesConfigMask = "UserTypesConfig.";

    /// <summary>
    /// Product SMS provider config group
    /// </summary>
    public const string TwoStepsVerificationSMSProviderProductToken = "TwoStepsVerificationSMSProviderProductToken";

        /// <summary>
        /// URL for SMS provider's sending method
        /// </summary>
        public const string TwoStepsVerificationSMSProviderURL = "TwoStepsVerificationSMSProviderURL";
        /// <summary>
        /// SMS provider's sender
        /// </summary>
        public const string TwoStepsVerificationSMSProviderSender = "TwoStepsVerificationSMSProviderSender";

        /// <summary>
        /// Text for SMS message
        /// </summary>
        public const string TwoStepsVerificationSMSProviderText = "TwoStepsVerificationSMSProviderText";

        /// <summary>
        /// Configuration parameter definition for SMTP provider server parameter
        /// </summary>
        public const string TwoStepsVerificationEMailProviderSMTPServer = "TwoStepsVerificationEMailProviderSMTPServer";

        /// <summary>
        /// Configuration parameter definition for SMTP provider server port parameter
        /// </summary>
        public const string TwoStepsVerificationEMailProviderSMTPServerPort = "TwoStepsVerificationEMailProviderSMTPServerPort";

        /// <summary>
        /// Configuration parameter definition for SMTP provider username parameter
        /// </summary>
        public const string TwoStepsVerificationEMailProviderUserName = "TwoStepsVerificationEMailProviderUserName";

        /// <summary>
        /// Configuration parameter definition for SMTP provider password parameter
        /// </summary>
        public const string TwoStepsVerificationEMailProviderPassword = "TwoStepsVerificationEMailProviderPassword";


        /// <summary>
        /// Configuration parameter definition for SMTP provider use ssl parameter
        /// </summary>
        public const string TwoStepsVerificationEMailProviderUseSSL = "TwoStepsVerificationEMailProviderUseSSL";

        /// <summary>
        /// Configuration parameter for name of the sender used when sending emails
        /// </summary>
        public const string TwoStepsVerificationEMailProviderSenderEmail = "TwoStepsVerificationEMailProviderSenderEmail";
        /// <summary>
        /// Configuration parameter definition for SMTP provider use SPA parameter
        /// </summary>
        public const string TwoStepsVerificationEMailProviderUseSPA = "TwoStepsVerificationEMailProviderUseSPA";
        /// <summary>
        /// The email subject line used in the two-step email messages.
        /// </summary>
        public const string TwoStepsVerificationEMailProviderSubject = "TwoStepsVerificationEMailProviderSubject";
        /// <summary>
        /// The email body text used in the two-step email messages.
        /// </summary>
        public const string TwoStepsVerificationEMailProviderText = "TwoStepsVerificationEMailProviderText";

        /// <summary>
        /// AccessControlEnabled
        /// </summary>
        public const string AccessControlEnabled = "AccessControlEnabled";

        /// <summary>
        /// UpnpDiscoverabilityEnabled
        /// </summary>
        public static string UpnpDiscoverabilityEnabled = "UpnpDiscoverabilityEnabled";

        /// <summary>
        /// AccessCustomConfigEnabled
        /// </summary>
        public static string AccessCustomConfigEnabled = "AccessCustomConfigEnabled";

        /// <summary>
        /// AccessServerAddress
        /// </summary>
        public static string AccessServerIpName = "AccessServerIp";
        /// <summary>
        /// AccessServerPort
        /// </summary>
        public static string AccessServerPortName = "AccessServerPort";
        /// <summary>
        /// AccessHttpIsEnabled
        /// </summary>
        public static string AccessServerHttp = "AccessServerHttp";
        /// <summary>
        /// AccessHttpsIsEnabled
        /// </summary>
        public static string AccessServerHttps = "AccessServerHttps";

        /// <summary>
        /// StaticPortMapping
        /// </summary>
        public static string StaticPortMappingEnabled = "StaticPortMappingEnabled";
        /// <summary>
        /// SmartConnectEnabled
        /// </summary>
        public static string SmartConnectEnabledName = "SmartConnectEnabled";
        /// <summary>
        /// AccessDynamicIpEnabled
        /// </summary>
        public static string AccessDynamicIpEnabledName = "AccessDynamicIpEnabled";
        /// <summary>
        /// DisableDefaultAddress
        /// </summary>
        public static string AccessDisableDefaultAddressName = "AccessDisableDefaultAddress";

        /// <summary>
        /// Get ON/OFF values
        /// </summary>
        /// <param name="enabled"></param>
        public static string GetEnabledValue(bool enabled)
        {
            // Any false value maps to "False" and any true value to "True", so the stored text
            // always matches one of the two enabled-state constants and reads back through IsTrue.
            if (!enabled)
                return EnabledFalseName;
            return EnabledTrueName;
        }

        /// <summary>
        /// Get name of configuration ID of property belonging to the specified camera/microphone id
        /// </summary>
        /// <param name="param"></param>
        /// <param name="index">id</param>
        public static string GetVideoUpParamPerChannelName(string param, int index)
        {
            // The index is appended straight after the key with no separator, so key
            // "VideoUploadPort" and index 3 give "VideoUploadPort3". Keys whose names end in
            // digits can therefore collide, for example "A1" with 23 and "A12" with 3 both give
            // "A123".
            return param + (index).ToString();
        }

        /// <summary>
        /// Get name of configuration ID of property belonging to the specified camera/microphone id
        /// </summary>
        /// <param name="param"></param>
        /// <param name="index">id</param>
        public static string GetExportRulePerChannelName(string param, int index)
        {
            // This uses the same plain concatenation as the video upload names, so
            // "ExportRuleName" and index 0 give "ExportRuleName0". The index is formatted with the
            // current culture, so negative values depend on the culture's sign.
            return param + (index).ToString();
        }


        /// <summary>
        /// GUID used for unset values
        /// </summary>
        public static readonly Guid UnsetValue = new Guid("A21A37D5-48AF-47CE-BC2D-8D07397A84BF");

        /// <summary>
        /// OUTPUTS and EVENTS kind
        /// </summary>
        public static readonly Guid StatusPluginId = new Guid("2c101658-29e8-4dbc-a4e4-6556f0c8a329");
        /// <summary>
        /// OUTPUTS and EVENTS plugin kind
        /// </summary>
        public static readonly Guid StatusKind = new Guid("c19394f8-1b95-476d-b6cb-21d113f03e25");
    }
}
