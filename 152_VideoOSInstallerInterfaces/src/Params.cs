/*
 * Gathers installer parameter names as string constants, so readers and writers of a parameter can
 * share one key text. Lookups match the string value, not the member name. Several values differ
 * from their member names, so a key should be referenced through its constant rather than retyped
 * from the name. Nested static classes group the keys for license updates, boolean values, IIS and
 * SQL page data, and server log settings.
 */
namespace VideoOS.Installer.Interfaces
{
    /// <summary>
    /// This list with params is an overview of parameter supplied to the installer. 
    /// Not all params are used in the new C# installer code
    /// </summary>
    public static class Params
    {
        public const string VERSION_MAJOR = "VERSION_MAJOR";

        public const string VERSION_MINOR = "VERSION_MINOR";

        /// <summary>
        /// The value is "VERSION_REVISION", without the LETTER of the member name, so typing the
        /// member name as text would miss the key.
        /// </summary>
        public const string VERSION_REVISIONLETTER = "VERSION_REVISION";

        public const string PRODUCT_SKU = "PRODUCT-SKU";

        public const string PRODUCT_KEY = "PRODUCT-KEY";

        public const string LICENSE = "LICENSE";

        public const string LICENSETYPE = "LICENSETYPE";

        public const string TARGETDIR = "TARGETDIR";

        /// <summary>
        /// The key text is just "LANGUAGE"; the _ID suffix exists only in the member name.
        /// </summary>
        public const string LANGUAGE_ID = "LANGUAGE";

        public const string PARTNER_ID = "PARTNER_ID";

        public const string IDM_ID = "IDM_ID";

        public const string ARP_COMPONENT = "ARPSYSTEMCOMPONENT";

        public const string ACCEPTSTATISTICS = "ACCEPTSTATISTICS";

        public const string COMPONENTS = "COMPONENTS";

        /// <summary>
        /// This key and the three after it contain spaces and mixed case, unlike the upper-case
        /// keys around them, so they match only when written exactly as shown.
        /// </summary>
        public const string RUNAPP = "Run Application";

        public const string RUNAPP_TITLE = "Run Application Title";

        public const string GETTING_STARTED = "Getting Started";

        public const string INSTALLATION_CONTEXT = "Installation Context";

        public const string INSTALLATION_MODE = "INSTALLATION_MODE";

        public const string WHY_UNSTALLING = "Why Uninstalling";

        public const string SQL_SERVER_LOCAL = "SQL-SERVER-LOCAL";

        public const string SQL_LOG_LINECOUNT = "SQL-LOG-LINECOUNT";

        public const string SQL_SETUP_NAME_X86 = "SQL-SETUP-NAME-X86";
        /// <summary>
        /// The member name has no X86 suffix but the value does; it pairs with SQL_SETUP_NAME_X86
        /// the way SQL_SETUP_CONFIG_X64 pairs with SQL_SETUP_NAME_X64.
        /// </summary>
        public const string SQL_SETUP_CONFIG = "SQL-SETUP-CONFIG-X86";

        public const string SQL_SETUP_NAME_X64 = "SQL-SETUP-NAME-X64";
        public const string SQL_SETUP_CONFIG_X64 = "SQL-SETUP-CONFIG-X64";

        public const string SQL_AUTHORITY_NAME = "SQL-AUTHORITY-NAME";

        public const string SQL_AUTHORITY_SID = "SQL-AUTHORITY-SID";

        public const string SQL_INSTALLER_SIZE = "SQL-INSTALLER-SIZE";

        public const string SQL_KEEP_DATA = "SQL-KEEP-DATA";
        /// <summary>
        /// The value keeps the SQL- prefix that the member name drops.
        /// </summary>
        public const string CREATE_DATABASE = "SQL-CREATE-DATABASE";
        /// <summary>
        /// The value is "PAGENAME", which shares no wording with the member name.
        /// </summary>
        public const string GOTOPAGE = "PAGENAME";

        /// <summary>
        /// From here the SQL keys use underscores instead of hyphens, so neighbouring keys differ
        /// in separator as well as in wording.
        /// </summary>
        public const string SQL_CONFIRM_OVERWRITE = "SQL_CONFIRM_OVERWRITE";

        public const string SQL_CONNECTION_STRING_MS = "SQL_CONNECTION_STRING_MS";

        public const string SQL_CONNECTION_STRING_IDP = "SQL_CONNECTION_STRING_IDP";

        public const string SQL_CONNECTION_STRING_IM = "SQL_CONNECTION_STRING_IM";

        public const string SQL_CONNECTION_STRING_ES = "SQL_CONNECTION_STRING_ES";

        public const string IS_EXTERNALLY_MANAGED = "IS_EXTERNALLY_MANAGED";

        public const string USER_ACTION = "USER_ACTION";

        public const string SSREGISTRATION_ACTION = "SSREGISTRATION";

        public const string SERVICEACCOUNT = "SERVICEACCOUNT";
        public const string SERVICEACCOUNT_NONLOC = "SERVICEACCOUNT_NONLOC";

        /// <summary>
        /// The stored key is "ENCRYPTEDPASSWORD", even though the member is named for the service
        /// account password.
        /// </summary>
        public const string SERVICEACCOUNTPASSWORD = "ENCRYPTEDPASSWORD";

        public const string INTERNALPASSWORD = "INTERNALPASSWORD";

        public const string USERACCOUNT = "USERACCOUNT";

        public const string MANAGEMENTAPPNAME = "MANAGEMENTAPPNAME";
        public const string MANAGEMENTAPPNAMESECURE = "MANAGEMENTAPPNAMESECURE";

        /// <summary>
        /// The value drops the underscores that appear in the member name.
        /// </summary>
        public const string LOCK_MANAGEMENT_SERVER = "LOCKMANAGEMENTSERVER";

        public const string MANAGEMENTSERVERURI = "MANAGEMENTSERVERURI";

        public const string IDPADDRESS = "IDPADDRESS";

        public const string TRECK_ID = "TRECK_ID";

        public const string GETTNG_STARTED_TITLE = "Getting Started Title";

        public const string IS_UPGRADE = "IS_UPGRADE";

        public const string PREREQUISITESTOSKIP = "PREREQUISITESTOSKIP";

        public const string DEBUG_MODE = "DEBUG_MODE";

        public const string HARDWARE_MANUFACTURER_MODE = "HARDWARE-MANUFACTURER-MODE";

        public const string FINALIZE_MODE = "FINALIZE-MODE";

        public const string QUIET_MODE = "QUIET-MODE";

        public const string PREPAREFINALIZE = "PREPAREFINALIZE";
        
        public const string REMOVEINSTALLLOG = "REMOVEINSTALLLOG";

        public const string WARNING_PAGE_ACTIVE_SUBSCRIPTIONS = "WARNING_PAGE_ACTIVE_SUBSCRIPTIONS";

        public const string REBOOTONPACKAGEID = "REBOOTONPACKAGEID";

        public const string SYSTEMPASSWORD = "SYSTEMPASSWORD";

        public const string CONNECTEDTOSERVER = "CONNECTEDTOSERVER";

        public const string ISCORPORATEINSTALLER = "ISCORPORATEINSTALLER";

        public const string AWSSECRET = "AWSSECRET";

        public const string LICENSEPATH = "LICENSEPATH";

        /// <summary>
        /// Nested class, so these keys are referenced as Params.LicUpdate followed by the member
        /// name.
        /// </summary>
        public static class LicUpdate
        {
            /// <summary>
            /// The value ends in PRODUCTNAME, without the FULL that appears in the member name.
            /// </summary>
            public const string UPDATE_TO_PRODUCTFULLNAME = "UPDATE_TO_PRODUCTNAME";
            public const string ENRYPTED_SLC = "ENRYPTED_SLC";
            public const string NEW_SLC_PATH = "NEW_SLC_PATH";
            public const string UPDATE_LECENSE_NOT_REQUIRED = "UPDATE_LECENSE_NOT_REQUIRED";
        }

        public const string SKIP_MS_FAILOVER_INSTALL = "SKIP_MS_FAILOVER_INSTALL";

        /// <summary>
        /// Parameter values are strings, so flags are stored as these lower-case texts;
        /// bool.ToString() yields "True", which does not equal "true" under an ordinal,
        /// case-sensitive comparison.
        /// </summary>
        public static class BoolValues
        {
            public const string True = "true";
            public const string False = "false";
        }

        /// <summary>
        /// Values for internal use (passing values between pages)
        /// SHOULD NOT BE USED AS INSTALLER PARAMS
        /// </summary>
        public static class IISValues
        {
            public const string WebSiteId = "WebSiteId";
            public const string WebSiteName = "WebSiteName";
            public const string WebSiteAddressName = "WebSiteAddress";
            public const string WebSitePortName = "WebSitePort";
            public const string WebSiteSecurePortName = "WebSiteSecurePort";
            /// <summary>
            /// The value is "ServerState", not "WebSiteState", so it is distinct from the other
            /// WebSite-prefixed keys.
            /// </summary>
            public const string WebSiteState = "ServerState";
            /// <summary>
            /// Its value has the same text as its member name, unlike the WebSite keys above, which
            /// drop the Name suffix.
            /// </summary>
            public const string ConfiguredSitesIds = "ConfiguredSitesIds";

            public const string IISManagementConsoleInstalled = "IISManagementConsoleInstalled";
        }

        /// <summary>
        /// Values for internal use (passing values between pages)
        /// SHOULD NOT BE USED AS INSTALLER PARAMS
        /// </summary>
        public static class SQLValues
        {
            public const string InstallNewServerChecked = "InstallNewServerChecked";
            /// <summary>
            /// The value is "InstallDatabaseExists", which is worded differently from the member
            /// name.
            /// </summary>
            public const string InstallUsingExistingLocalDB = "InstallDatabaseExists";
        }

        /// <summary>
        /// These logging keys carry no internal-use note, unlike the IIS and SQL groups above.
        /// </summary>
        public static class ServerLogsValues
        {
            public const string OtlpEndpoint = "OtlpEndpoint";
            public const string LogLanguage = "LogLanguage";
            public const string LogLevel = "LogLevel";
            public const string LogBackendEndpoint = "LogBackendEndpoint";
            public const string OtelConfigFileName = "OtelConfigFileName";
            /// <summary>
            /// The member adds a ConfigKey suffix, but its value is just "LogRetentionPeriod"; the
            /// three keys below append System, Audit and Rule to it and are spelled the same as
            /// their names.
            /// </summary>
            public const string LogRetentionPeriodConfigKey = "LogRetentionPeriod";
            public const string LogRetentionPeriodSystem = "LogRetentionPeriodSystem";
            public const string LogRetentionPeriodAudit = "LogRetentionPeriodAudit";
            public const string LogRetentionPeriodRule = "LogRetentionPeriodRule";
        }
    }
}
