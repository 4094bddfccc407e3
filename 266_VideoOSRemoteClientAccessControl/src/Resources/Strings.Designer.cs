// The access control part's strings: written from their callers (this part and 240's access
// control views), with texts that say what each caller shows.
namespace VideoOS.RemoteClient.AccessControl.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("VideoOS.RemoteClient.AccessControl.Resources.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string ACCESS_CONTROL_COMMAND_FAILED_DUE_TO_OUTDATED_CONFIGURATION_MESSAGE {
            get {
                return ResourceManager.GetString("ACCESS_CONTROL_COMMAND_FAILED_DUE_TO_OUTDATED_CONFIGURATION_MESSAGE", resourceCulture);
            }
        }

        public static string ACCESS_CONTROL_COMMAND_FAILED_FORMAT {
            get {
                return ResourceManager.GetString("ACCESS_CONTROL_COMMAND_FAILED_FORMAT", resourceCulture);
            }
        }

        public static string ACCESS_CONTROL_COMMUNICATION_FAILED {
            get {
                return ResourceManager.GetString("ACCESS_CONTROL_COMMUNICATION_FAILED", resourceCulture);
            }
        }

        public static string ACCESS_CONTROL_CONFIGURATION_OUTDATED_MESSAGE {
            get {
                return ResourceManager.GetString("ACCESS_CONTROL_CONFIGURATION_OUTDATED_MESSAGE", resourceCulture);
            }
        }

        public static string ACCESS_CONTROL_CONFIG_UPDATE_FAILED {
            get {
                return ResourceManager.GetString("ACCESS_CONTROL_CONFIG_UPDATE_FAILED", resourceCulture);
            }
        }

        public static string ACCESS_CONTROL_NONBREAKING_SYSTEM_UPDATE {
            get {
                return ResourceManager.GetString("ACCESS_CONTROL_NONBREAKING_SYSTEM_UPDATE", resourceCulture);
            }
        }

        public static string ACCESS_CONTROL_OPTION_TITLE {
            get {
                return ResourceManager.GetString("ACCESS_CONTROL_OPTION_TITLE", resourceCulture);
            }
        }

        public static string ACCESS_CONTROL_SYSTEM_UPDATE {
            get {
                return ResourceManager.GetString("ACCESS_CONTROL_SYSTEM_UPDATE", resourceCulture);
            }
        }

        public static string ACCESS_CONTROL_SYSTEM_WORK_SPACE_TOOLBAR_PLUGIN_EXTERNAL_COMMAND_FAILED_FORMAT {
            get {
                return ResourceManager.GetString("ACCESS_CONTROL_SYSTEM_WORK_SPACE_TOOLBAR_PLUGIN_EXTERNAL_COMMAND_FAILED_FORMAT", resourceCulture);
            }
        }

        public static string ACCESS_CONTROL_SYSTEM_WORK_SPACE_TOOLBAR_PLUGIN_EXTERNAL_COMMAND_NOT_SUPPORTED_FORMAT {
            get {
                return ResourceManager.GetString("ACCESS_CONTROL_SYSTEM_WORK_SPACE_TOOLBAR_PLUGIN_EXTERNAL_COMMAND_NOT_SUPPORTED_FORMAT", resourceCulture);
            }
        }

        public static string ACCESS_CONTROL_SYSTEM_WORK_SPACE_TOOLBAR_PLUGIN_NO_COMMANDS_AVAILABLE {
            get {
                return ResourceManager.GetString("ACCESS_CONTROL_SYSTEM_WORK_SPACE_TOOLBAR_PLUGIN_NO_COMMANDS_AVAILABLE", resourceCulture);
            }
        }

        public static string ACCESS_CONTROL_SYSTEM_WORK_SPACE_TOOLBAR_PLUGIN_TITLE {
            get {
                return ResourceManager.GetString("ACCESS_CONTROL_SYSTEM_WORK_SPACE_TOOLBAR_PLUGIN_TITLE", resourceCulture);
            }
        }

        public static string ACCESS_CONTROL_TITLE {
            get {
                return ResourceManager.GetString("ACCESS_CONTROL_TITLE", resourceCulture);
            }
        }

        public static string ACCESS_CONTROL_UNKNOWN_SYSTEM {
            get {
                return ResourceManager.GetString("ACCESS_CONTROL_UNKNOWN_SYSTEM", resourceCulture);
            }
        }

        public static string ACCESS_REQUEST_OPTION_TITLE {
            get {
                return ResourceManager.GetString("ACCESS_REQUEST_OPTION_TITLE", resourceCulture);
            }
        }

        public static string ACCESS_REQUEST_TITLE_FORMAT {
            get {
                return ResourceManager.GetString("ACCESS_REQUEST_TITLE_FORMAT", resourceCulture);
            }
        }

        public static string ALL_DOORS {
            get {
                return ResourceManager.GetString("ALL_DOORS", resourceCulture);
            }
        }

        public static string ALL_EVENTS {
            get {
                return ResourceManager.GetString("ALL_EVENTS", resourceCulture);
            }
        }

        public static string ALL_SYSTEMS {
            get {
                return ResourceManager.GetString("ALL_SYSTEMS", resourceCulture);
            }
        }

        public static string AccessControlReportManager_CreateReportDialogDataTypeDisplayName {
            get {
                return ResourceManager.GetString("AccessControlReportManager_CreateReportDialogDataTypeDisplayName", resourceCulture);
            }
        }

        public static string AccessControlReportManager_CreateReportDialogPropertiesLabel {
            get {
                return ResourceManager.GetString("AccessControlReportManager_CreateReportDialogPropertiesLabel", resourceCulture);
            }
        }

        public static string AccessControlReportManager_CreateReportDialogTitle {
            get {
                return ResourceManager.GetString("AccessControlReportManager_CreateReportDialogTitle", resourceCulture);
            }
        }

        public static string AccessControlReportManager_DowntimeHeader {
            get {
                return ResourceManager.GetString("AccessControlReportManager_DowntimeHeader", resourceCulture);
            }
        }

        public static string AccessControlReportManager_DowntimeValueFormat {
            get {
                return ResourceManager.GetString("AccessControlReportManager_DowntimeValueFormat", resourceCulture);
            }
        }

        public static string AccessControlReportManager_FailedAccessControlSystemsHeader {
            get {
                return ResourceManager.GetString("AccessControlReportManager_FailedAccessControlSystemsHeader", resourceCulture);
            }
        }

        public static string AccessControlReportManager_FailedAccessControlSystemsKey {
            get {
                return ResourceManager.GetString("AccessControlReportManager_FailedAccessControlSystemsKey", resourceCulture);
            }
        }

        public static string AccessControlReportManager_FailedToGetEventsFromAllACSystems {
            get {
                return ResourceManager.GetString("AccessControlReportManager_FailedToGetEventsFromAllACSystems", resourceCulture);
            }
        }

        public static string AccessControlReportManager_FailedToGetEventsFromSomeACSystems {
            get {
                return ResourceManager.GetString("AccessControlReportManager_FailedToGetEventsFromSomeACSystems", resourceCulture);
            }
        }

        public static string AccessControlReportManager_ReportEventDetailCardholder {
            get {
                return ResourceManager.GetString("AccessControlReportManager_ReportEventDetailCardholder", resourceCulture);
            }
        }

        public static string AccessControlReportManager_ReportEventDetailDoor {
            get {
                return ResourceManager.GetString("AccessControlReportManager_ReportEventDetailDoor", resourceCulture);
            }
        }

        public static string AccessControlReportManager_ReportEventDetailEvent {
            get {
                return ResourceManager.GetString("AccessControlReportManager_ReportEventDetailEvent", resourceCulture);
            }
        }

        public static string AccessControlReportManager_ReportEventDetailReason {
            get {
                return ResourceManager.GetString("AccessControlReportManager_ReportEventDetailReason", resourceCulture);
            }
        }

        public static string AccessControlReportManager_ReportEventDetailSource {
            get {
                return ResourceManager.GetString("AccessControlReportManager_ReportEventDetailSource", resourceCulture);
            }
        }

        public static string AccessControlReportManager_ReportEventDetailSystem {
            get {
                return ResourceManager.GetString("AccessControlReportManager_ReportEventDetailSystem", resourceCulture);
            }
        }

        public static string AccessControlReportManager_ReportEventDetailTime {
            get {
                return ResourceManager.GetString("AccessControlReportManager_ReportEventDetailTime", resourceCulture);
            }
        }

        public static string AccessControlReportManager_ReportFileName {
            get {
                return ResourceManager.GetString("AccessControlReportManager_ReportFileName", resourceCulture);
            }
        }

        public static string AccessControlReportManager_ReportFolderName {
            get {
                return ResourceManager.GetString("AccessControlReportManager_ReportFolderName", resourceCulture);
            }
        }

        public static string AccessControlReportManager_ReportTitle {
            get {
                return ResourceManager.GetString("AccessControlReportManager_ReportTitle", resourceCulture);
            }
        }

        public static string AccessControlReportManager_RetrievingEventsProgressText {
            get {
                return ResourceManager.GetString("AccessControlReportManager_RetrievingEventsProgressText", resourceCulture);
            }
        }

        public static string CUSTOM_EVENTS_PICKER_TITLE {
            get {
                return ResourceManager.GetString("CUSTOM_EVENTS_PICKER_TITLE", resourceCulture);
            }
        }

        public static string CUSTOM_OPERATIONABLE_TYPES_PICKER_TITLE {
            get {
                return ResourceManager.GetString("CUSTOM_OPERATIONABLE_TYPES_PICKER_TITLE", resourceCulture);
            }
        }

        public static string CUSTOM_STATE_TYPES_PICKER_TITLE {
            get {
                return ResourceManager.GetString("CUSTOM_STATE_TYPES_PICKER_TITLE", resourceCulture);
            }
        }

        public static string CUSTOM_TIME_INTERVAL_FORMAT {
            get {
                return ResourceManager.GetString("CUSTOM_TIME_INTERVAL_FORMAT", resourceCulture);
            }
        }

        public static string DRARIVEL_PLUGINS_NAME {
            get {
                return ResourceManager.GetString("DRARIVEL_PLUGINS_NAME", resourceCulture);
            }
        }

        public static string EXPORT_COMMENT {
            get {
                return ResourceManager.GetString("EXPORT_COMMENT", resourceCulture);
            }
        }

        public static string EXPORT_MULTIPLE_EVENTS {
            get {
                return ResourceManager.GetString("EXPORT_MULTIPLE_EVENTS", resourceCulture);
            }
        }

        public static string EXPORT_MULTIPLE_SYSTEMS {
            get {
                return ResourceManager.GetString("EXPORT_MULTIPLE_SYSTEMS", resourceCulture);
            }
        }

        public static string EXPORT_MULTIPLE_UNITS {
            get {
                return ResourceManager.GetString("EXPORT_MULTIPLE_UNITS", resourceCulture);
            }
        }

        public static string LOGIN_FAULTED_CONFIGURATION {
            get {
                return ResourceManager.GetString("LOGIN_FAULTED_CONFIGURATION", resourceCulture);
            }
        }

        public static string MORE_OPTIONS {
            get {
                return ResourceManager.GetString("MORE_OPTIONS", resourceCulture);
            }
        }

        public static string OPTION_NO {
            get {
                return ResourceManager.GetString("OPTION_NO", resourceCulture);
            }
        }

        public static string OPTION_YES {
            get {
                return ResourceManager.GetString("OPTION_YES", resourceCulture);
            }
        }

        public static string OTHER_MENU_ITEM {
            get {
                return ResourceManager.GetString("OTHER_MENU_ITEM", resourceCulture);
            }
        }

        public static string SupportedServerRequired {
            get {
                return ResourceManager.GetString("SupportedServerRequired", resourceCulture);
            }
        }

        public static string UNKNOWN_SYSTEM {
            get {
                return ResourceManager.GetString("UNKNOWN_SYSTEM", resourceCulture);
            }
        }

        public static string VIEWITEM_NAME {
            get {
                return ResourceManager.GetString("VIEWITEM_NAME", resourceCulture);
            }
        }
    }
}
