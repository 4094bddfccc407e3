namespace VideoOS.LogViewer.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings()
        {
        }

        /// <summary>
        ///   Returns the Strings ResourceManager that is used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.LogViewer.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string ApplyButtonContent
        {
            get
            {
                return ResourceManager.GetString("ApplyButtonContent", resourceCulture);
            }
        }

        public static string AuditLogCategoryExport
        {
            get
            {
                return ResourceManager.GetString("AuditLogCategoryExport", resourceCulture);
            }
        }

        public static string AuditLogs
        {
            get
            {
                return ResourceManager.GetString("AuditLogs", resourceCulture);
            }
        }

        public static string AuditLogSourceTypeAudit
        {
            get
            {
                return ResourceManager.GetString("AuditLogSourceTypeAudit", resourceCulture);
            }
        }

        public static string AuditLogSourceTypeRule
        {
            get
            {
                return ResourceManager.GetString("AuditLogSourceTypeRule", resourceCulture);
            }
        }

        public static string AuditLogSourceTypeSystem
        {
            get
            {
                return ResourceManager.GetString("AuditLogSourceTypeSystem", resourceCulture);
            }
        }

        public static string CancelButtonContent
        {
            get
            {
                return ResourceManager.GetString("CancelButtonContent", resourceCulture);
            }
        }

        public static string CategoryColumn
        {
            get
            {
                return ResourceManager.GetString("CategoryColumn", resourceCulture);
            }
        }

        public static string CategoryFilterTitle
        {
            get
            {
                return ResourceManager.GetString("CategoryFilterTitle", resourceCulture);
            }
        }

        public static string ClearFiltersButtonContent
        {
            get
            {
                return ResourceManager.GetString("ClearFiltersButtonContent", resourceCulture);
            }
        }

        public static string CloseButtonContent
        {
            get
            {
                return ResourceManager.GetString("CloseButtonContent", resourceCulture);
            }
        }

        public static string CommunicationExceptionMessage_ConnectionCommunicationError
        {
            get
            {
                return ResourceManager.GetString("CommunicationExceptionMessage_ConnectionCommunicationError", resourceCulture);
            }
        }

        public static string CommunicationExceptionMessage_ConnectionFaultError
        {
            get
            {
                return ResourceManager.GetString("CommunicationExceptionMessage_ConnectionFaultError", resourceCulture);
            }
        }

        public static string CommunicationExceptionMessage_ConnectionTimeoutError
        {
            get
            {
                return ResourceManager.GetString("CommunicationExceptionMessage_ConnectionTimeoutError", resourceCulture);
            }
        }

        public static string CommunicationExceptionMessage_FailedToObtainRegisteredServices
        {
            get
            {
                return ResourceManager.GetString("CommunicationExceptionMessage_FailedToObtainRegisteredServices", resourceCulture);
            }
        }

        public static string CommunicationExceptionMessage_InvalidLogServerAddress
        {
            get
            {
                return ResourceManager.GetString("CommunicationExceptionMessage_InvalidLogServerAddress", resourceCulture);
            }
        }

        public static string CommunicationExceptionMessage_LogServerNotRegistered
        {
            get
            {
                return ResourceManager.GetString("CommunicationExceptionMessage_LogServerNotRegistered", resourceCulture);
            }
        }

        public static string CommunicationExceptionMessage_QueryTimeoutError
        {
            get
            {
                return ResourceManager.GetString("CommunicationExceptionMessage_QueryTimeoutError", resourceCulture);
            }
        }

        public static string CommunicationExceptionMessage_SessionExpiredError
        {
            get
            {
                return ResourceManager.GetString("CommunicationExceptionMessage_SessionExpiredError", resourceCulture);
            }
        }

        public static string CommunicationExceptionMessage_UnknownErrorMessage
        {
            get
            {
                return ResourceManager.GetString("CommunicationExceptionMessage_UnknownErrorMessage", resourceCulture);
            }
        }

        public static string CommunicationExceptionMessage_UserValidationError
        {
            get
            {
                return ResourceManager.GetString("CommunicationExceptionMessage_UserValidationError", resourceCulture);
            }
        }

        public static string CustomTimeFilter
        {
            get
            {
                return ResourceManager.GetString("CustomTimeFilter", resourceCulture);
            }
        }

        public static string CustomTimeSelectionWindowTitle
        {
            get
            {
                return ResourceManager.GetString("CustomTimeSelectionWindowTitle", resourceCulture);
            }
        }

        public static string DateRangeExportFormat
        {
            get
            {
                return ResourceManager.GetString("DateRangeExportFormat", resourceCulture);
            }
        }

        public static string DisplayAllFiltersTooltip
        {
            get
            {
                return ResourceManager.GetString("DisplayAllFiltersTooltip", resourceCulture);
            }
        }

        public static string DisplayAppliedFiltersOnlyTooltip
        {
            get
            {
                return ResourceManager.GetString("DisplayAppliedFiltersOnlyTooltip", resourceCulture);
            }
        }

        public static string DisplayingAppliedFiltersOnly
        {
            get
            {
                return ResourceManager.GetString("DisplayingAppliedFiltersOnly", resourceCulture);
            }
        }

        public static string DUMMY_TEST_STRING
        {
            get
            {
                return ResourceManager.GetString("DUMMY_TEST_STRING", resourceCulture);
            }
        }

        public static string EmptyFilter
        {
            get
            {
                return ResourceManager.GetString("EmptyFilter", resourceCulture);
            }
        }

        public static string ErrorFilterItemResults2Many
        {
            get
            {
                return ResourceManager.GetString("ErrorFilterItemResults2Many", resourceCulture);
            }
        }

        public static string ErrorVersionsOutOfSync
        {
            get
            {
                return ResourceManager.GetString("ErrorVersionsOutOfSync", resourceCulture);
            }
        }

        public static string EventTypeColumn
        {
            get
            {
                return ResourceManager.GetString("EventTypeColumn", resourceCulture);
            }
        }

        public static string EventTypeFilterTitle
        {
            get
            {
                return ResourceManager.GetString("EventTypeFilterTitle", resourceCulture);
            }
        }

        public static string ExportButtonContent
        {
            get
            {
                return ResourceManager.GetString("ExportButtonContent", resourceCulture);
            }
        }

        public static string ExportCanceledAuditLogMessage
        {
            get
            {
                return ResourceManager.GetString("ExportCanceledAuditLogMessage", resourceCulture);
            }
        }

        public static string ExportCompletedAuditLogMessage
        {
            get
            {
                return ResourceManager.GetString("ExportCompletedAuditLogMessage", resourceCulture);
            }
        }

        public static string ExportStartedAuditLogMessage
        {
            get
            {
                return ResourceManager.GetString("ExportStartedAuditLogMessage", resourceCulture);
            }
        }

        public static string ExportWindow_Destination
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_Destination", resourceCulture);
            }
        }

        public static string ExportWindow_ExportButtonContent
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_ExportButtonContent", resourceCulture);
            }
        }

        public static string ExportWindow_ExportCompleted
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_ExportCompleted", resourceCulture);
            }
        }

        public static string ExportWindow_ExportFailed
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_ExportFailed", resourceCulture);
            }
        }

        public static string ExportWindow_Exporting
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_Exporting", resourceCulture);
            }
        }

        public static string ExportWindow_ExportPathIsIllegal
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_ExportPathIsIllegal", resourceCulture);
            }
        }

        public static string ExportWindow_ExportPathIsInvalid
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_ExportPathIsInvalid", resourceCulture);
            }
        }

        public static string ExportWindow_ExportPathIsTooLong
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_ExportPathIsTooLong", resourceCulture);
            }
        }

        public static string ExportWindow_FileLocation
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_FileLocation", resourceCulture);
            }
        }

        public static string ExportWindow_FileNameAlreadyExists
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_FileNameAlreadyExists", resourceCulture);
            }
        }

        public static string ExportWindow_FolderBrowserInstruction
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_FolderBrowserInstruction", resourceCulture);
            }
        }

        public static string ExportWindow_Include
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_Include", resourceCulture);
            }
        }

        public static string ExportWindow_IncludeDateRange
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_IncludeDateRange", resourceCulture);
            }
        }

        public static string ExportWindow_IncludeFilterCriteria
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_IncludeFilterCriteria", resourceCulture);
            }
        }

        public static string ExportWindow_LostConnectionToTheLogServerErrorMessage
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_LostConnectionToTheLogServerErrorMessage", resourceCulture);
            }
        }

        public static string ExportWindow_Name
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_Name", resourceCulture);
            }
        }

        public static string ExportWindow_NameCannotContainAnyOfTheFollowingCharacters
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_NameCannotContainAnyOfTheFollowingCharacters", resourceCulture);
            }
        }

        public static string ExportWindow_NameFieldCannotBeEmpty
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_NameFieldCannotBeEmpty", resourceCulture);
            }
        }

        public static string ExportWindow_NotEnoughSpaceOnTheDiskErrorMessage
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_NotEnoughSpaceOnTheDiskErrorMessage", resourceCulture);
            }
        }

        public static string ExportWindow_Title
        {
            get
            {
                return ResourceManager.GetString("ExportWindow_Title", resourceCulture);
            }
        }

        public static string FromTimeExportFormat
        {
            get
            {
                return ResourceManager.GetString("FromTimeExportFormat", resourceCulture);
            }
        }

        public static string LastDayTimeFilter
        {
            get
            {
                return ResourceManager.GetString("LastDayTimeFilter", resourceCulture);
            }
        }

        public static string LastHourTimeFilter
        {
            get
            {
                return ResourceManager.GetString("LastHourTimeFilter", resourceCulture);
            }
        }

        public static string LastMonthTimeFilter
        {
            get
            {
                return ResourceManager.GetString("LastMonthTimeFilter", resourceCulture);
            }
        }

        public static string LastSevenDaysTimeFilter
        {
            get
            {
                return ResourceManager.GetString("LastSevenDaysTimeFilter", resourceCulture);
            }
        }

        public static string LastThreeDaysTimeFilter
        {
            get
            {
                return ResourceManager.GetString("LastThreeDaysTimeFilter", resourceCulture);
            }
        }

        public static string Loading
        {
            get
            {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }

        public static string LocalTimeColumn
        {
            get
            {
                return ResourceManager.GetString("LocalTimeColumn", resourceCulture);
            }
        }

        public static string LogExportFileNamePrefix
        {
            get
            {
                return ResourceManager.GetString("LogExportFileNamePrefix", resourceCulture);
            }
        }

        public static string LogExportFolder
        {
            get
            {
                return ResourceManager.GetString("LogExportFolder", resourceCulture);
            }
        }

        public static string LogLevelColumn
        {
            get
            {
                return ResourceManager.GetString("LogLevelColumn", resourceCulture);
            }
        }

        public static string LogLevelDebug
        {
            get
            {
                return ResourceManager.GetString("LogLevelDebug", resourceCulture);
            }
        }

        public static string LogLevelError
        {
            get
            {
                return ResourceManager.GetString("LogLevelError", resourceCulture);
            }
        }

        public static string LogLevelFilterTitle
        {
            get
            {
                return ResourceManager.GetString("LogLevelFilterTitle", resourceCulture);
            }
        }

        public static string LogLevelInfo
        {
            get
            {
                return ResourceManager.GetString("LogLevelInfo", resourceCulture);
            }
        }

        public static string LogLevelWarning
        {
            get
            {
                return ResourceManager.GetString("LogLevelWarning", resourceCulture);
            }
        }

        public static string LogMessageNotRegistered
        {
            get
            {
                return ResourceManager.GetString("LogMessageNotRegistered", resourceCulture);
            }
        }

        public static string MessageTextColumn
        {
            get
            {
                return ResourceManager.GetString("MessageTextColumn", resourceCulture);
            }
        }

        public static string MultipleEntries
        {
            get
            {
                return ResourceManager.GetString("MultipleEntries", resourceCulture);
            }
        }

        public static string NoDataToExportTooltip
        {
            get
            {
                return ResourceManager.GetString("NoDataToExportTooltip", resourceCulture);
            }
        }

        public static string NotAllSystemComponentsRegisteredLogMessages
        {
            get
            {
                return ResourceManager.GetString("NotAllSystemComponentsRegisteredLogMessages", resourceCulture);
            }
        }

        public static string PermissionDenied
        {
            get
            {
                return ResourceManager.GetString("PermissionDenied", resourceCulture);
            }
        }

        public static string PermissionGranted
        {
            get
            {
                return ResourceManager.GetString("PermissionGranted", resourceCulture);
            }
        }

        public static string PermissionTypeColumn
        {
            get
            {
                return ResourceManager.GetString("PermissionTypeColumn", resourceCulture);
            }
        }

        public static string PermissionTypeFilterTitle
        {
            get
            {
                return ResourceManager.GetString("PermissionTypeFilterTitle", resourceCulture);
            }
        }

        public static string PlusMultipleFilters
        {
            get
            {
                return ResourceManager.GetString("PlusMultipleFilters", resourceCulture);
            }
        }

        public static string PlusSingleFilter
        {
            get
            {
                return ResourceManager.GetString("PlusSingleFilter", resourceCulture);
            }
        }

        public static string RuleNameColumn
        {
            get
            {
                return ResourceManager.GetString("RuleNameColumn", resourceCulture);
            }
        }

        public static string RuleNameFilterTitle
        {
            get
            {
                return ResourceManager.GetString("RuleNameFilterTitle", resourceCulture);
            }
        }

        public static string RuleTriggeredLogs
        {
            get
            {
                return ResourceManager.GetString("RuleTriggeredLogs", resourceCulture);
            }
        }

        public static string SearchHint
        {
            get
            {
                return ResourceManager.GetString("SearchHint", resourceCulture);
            }
        }

        public static string ServiceNameColumn
        {
            get
            {
                return ResourceManager.GetString("ServiceNameColumn", resourceCulture);
            }
        }

        public static string ServiceNameFilterTitle
        {
            get
            {
                return ResourceManager.GetString("ServiceNameFilterTitle", resourceCulture);
            }
        }

        public static string SingleEntry
        {
            get
            {
                return ResourceManager.GetString("SingleEntry", resourceCulture);
            }
        }

        public static string SourceNameColumn
        {
            get
            {
                return ResourceManager.GetString("SourceNameColumn", resourceCulture);
            }
        }

        public static string SourceNameFilterTitle
        {
            get
            {
                return ResourceManager.GetString("SourceNameFilterTitle", resourceCulture);
            }
        }

        public static string SourceTypeColumn
        {
            get
            {
                return ResourceManager.GetString("SourceTypeColumn", resourceCulture);
            }
        }

        public static string SourceTypeFilterTitle
        {
            get
            {
                return ResourceManager.GetString("SourceTypeFilterTitle", resourceCulture);
            }
        }

        public static string SystemLogs
        {
            get
            {
                return ResourceManager.GetString("SystemLogs", resourceCulture);
            }
        }

        public static string TodayButtonContent
        {
            get
            {
                return ResourceManager.GetString("TodayButtonContent", resourceCulture);
            }
        }

        public static string ToTimeExportFormat
        {
            get
            {
                return ResourceManager.GetString("ToTimeExportFormat", resourceCulture);
            }
        }

        public static string UserColumn
        {
            get
            {
                return ResourceManager.GetString("UserColumn", resourceCulture);
            }
        }

        public static string UserFilterTitle
        {
            get
            {
                return ResourceManager.GetString("UserFilterTitle", resourceCulture);
            }
        }

        public static string UserLocationColumn
        {
            get
            {
                return ResourceManager.GetString("UserLocationColumn", resourceCulture);
            }
        }

        public static string UserLocationFilterTitle
        {
            get
            {
                return ResourceManager.GetString("UserLocationFilterTitle", resourceCulture);
            }
        }
    }
}
