using System.Runtime.Serialization;

namespace VideoOS.Mobile.TrayIconComm
{
    /// <summary>
    /// What the mobile server's tray icon service (ITrayIconService, over WCF) and the tray controller share:
    /// the results of the service's operations and the server's connection state.
    /// </summary>
    public static class TrayComm
    {
        /// <summary>The web client's shortcut that the installer puts on the desktop and in the start menu.</summary>
        public const string WEB_CLIENT_SHORTCUT_NAME = "MeltaLio Web client.url";

        /// <summary>The web client's address on this machine: {0} the scheme, {1} the port.</summary>
        public const string WEB_CLIENT_URL = "{0}://localhost:{1}/";

        /// <summary>The company's folder of the common start menu.</summary>
        public const string START_MENU_COMPANY_FOLDER = @"Programs\Contoso";

        /// <summary>Result of a tray icon service operation.</summary>
        [DataContract]
        public enum CommonReturnCode
        {
            [EnumMember] Ok,
            [EnumMember] NeedsConnection,
            [EnumMember] ServiceNotInitialized,
            [EnumMember] FeatureNotEnabled,
            [EnumMember] TemporaryNotSupported,
            [EnumMember] InternalError,
            [EnumMember] ExportMissingSettings,
            [EnumMember] LoggingDisabled,
            [EnumMember] ErrorObtainingLogDir,
            [EnumMember] PasswordBackupInProgress,
        }

        /// <summary>The mobile server's connection to the surveillance (management) server.</summary>
        [DataContract]
        public enum MobileServerState
        {
            [EnumMember] Initializing,
            [EnumMember] Connected,
            [EnumMember] NotConnected,
            [EnumMember] Failure,
        }

        /// <summary>Result of a change of the server's ports or connection settings.</summary>
        [DataContract]
        public enum PortChangeReturnCode
        {
            [EnumMember] Successful,
            [EnumMember] Error,
        }

        [DataContract]
        public enum ValidationResult
        {
            [EnumMember] Valid,
            [EnumMember] InvalidURI,
            [EnumMember] InvalidUsername,
            [EnumMember] CouldNotLogin,
            [EnumMember] ServerNoFound,
        }

        /// <summary>
        /// The mobile server's login to the management server, as the tray shows and changes it.
        /// </summary>
        [DataContract]
        public class ServerCredentials
        {
            [DataMember] public string ServerURL { get; set; }
            [DataMember] public string Username { get; set; }
            [DataMember] public string Password { get; set; }
        }
    }
}
