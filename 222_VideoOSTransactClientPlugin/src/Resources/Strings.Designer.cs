namespace VideoOS.Transact.ClientPlugin.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Transact.ClientPlugin.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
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

        /// <summary>
        ///   Looks up a localized string similar to Fetching snapshot from camera...
        /// </summary>
        public static string CameraUserControl_CameraNotAvailable {
            get {
                return ResourceManager.GetString("CameraUserControl_CameraNotAvailable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transaction Receipt.
        /// </summary>
        public static string FooterDocumentPaginator_PrintedReceiptFooter {
            get {
                return ResourceManager.GetString("FooterDocumentPaginator_PrintedReceiptFooter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string FromToTimePicker_CancelButton {
            get {
                return ResourceManager.GetString("FromToTimePicker_CancelButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to From.
        /// </summary>
        public static string FromToTimePicker_FromLabel {
            get {
                return ResourceManager.GetString("FromToTimePicker_FromLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Set.
        /// </summary>
        public static string FromToTimePicker_SetButton {
            get {
                return ResourceManager.GetString("FromToTimePicker_SetButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string FromToTimePicker_ToLabel {
            get {
                return ResourceManager.GetString("FromToTimePicker_ToLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A task failed due to unknown source in client or server:\n\nClient: {0}\nServer: {1}\n\nMore details in log.
        /// </summary>
        public static string LiveDataAccess_UnknownSourceError {
            get {
                return ResourceManager.GetString("LiveDataAccess_UnknownSourceError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to read any files.
        /// </summary>
        public static string OfflineFileManager_FailedToReadFiles {
            get {
                return ResourceManager.GetString("OfflineFileManager_FailedToReadFiles", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to import files. OS error: \".
        /// </summary>
        public static string OfflineFileManager_ImportFailedOpeningFile {
            get {
                return ResourceManager.GetString("OfflineFileManager_ImportFailedOpeningFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Printed from Business Transaction Plugin.
        /// </summary>
        public static string Print_MessageText {
            get {
                return ResourceManager.GetString("Print_MessageText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Image not available.
        /// </summary>
        public static string Print_NoImage {
            get {
                return ResourceManager.GetString("Print_NoImage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Printed by {0}.
        /// </summary>
        public static string Print_PrintedBy {
            get {
                return ResourceManager.GetString("Print_PrintedBy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} at {1}.
        /// </summary>
        public static string Print_PrintTime {
            get {
                return ResourceManager.GetString("Print_PrintTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Retrieving {0} image of {1}.
        /// </summary>
        public static string Print_RetrievingImages {
            get {
                return ResourceManager.GetString("Print_RetrievingImages", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to **.
        /// </summary>
        public static string Print_SelectedLine {
            get {
                return ResourceManager.GetString("Print_SelectedLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} - {1}.
        /// </summary>
        public static string Print_SourceName {
            get {
                return ResourceManager.GetString("Print_SourceName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Printing completed.
        /// </summary>
        public static string Print_TaskCompleted {
            get {
                return ResourceManager.GetString("Print_TaskCompleted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Printing....
        /// </summary>
        public static string Print_TaskPrinting {
            get {
                return ResourceManager.GetString("Print_TaskPrinting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transaction Receipt Font Size.
        /// </summary>
        public static string ReceiptFontSizeToolbarPluginTitle {
            get {
                return ResourceManager.GetString("ReceiptFontSizeToolbarPluginTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Toggle between available font sizes for the transaction receipt.
        /// </summary>
        public static string ReceiptFontSizeToolbarPluginTooltip {
            get {
                return ResourceManager.GetString("ReceiptFontSizeToolbarPluginTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string SelectIntervalComboBox_TimeIntervalAll {
            get {
                return ResourceManager.GetString("SelectIntervalComboBox_TimeIntervalAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to From - To.
        /// </summary>
        public static string SelectIntervalComboBox_TimeIntervalCustom {
            get {
                return ResourceManager.GetString("SelectIntervalComboBox_TimeIntervalCustom", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Last 12 Hours.
        /// </summary>
        public static string SelectIntervalComboBox_TimeIntervalLast12Hours {
            get {
                return ResourceManager.GetString("SelectIntervalComboBox_TimeIntervalLast12Hours", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Last 7 Days.
        /// </summary>
        public static string SelectIntervalComboBox_TimeIntervalLast7Days {
            get {
                return ResourceManager.GetString("SelectIntervalComboBox_TimeIntervalLast7Days", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Last Hour.
        /// </summary>
        public static string SelectIntervalComboBox_TimeIntervalLastHour {
            get {
                return ResourceManager.GetString("SelectIntervalComboBox_TimeIntervalLastHour", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Today.
        /// </summary>
        public static string SelectIntervalComboBox_TimeIntervalToday {
            get {
                return ResourceManager.GetString("SelectIntervalComboBox_TimeIntervalToday", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Yesterday.
        /// </summary>
        public static string SelectIntervalComboBox_TimeIntervalYesterday {
            get {
                return ResourceManager.GetString("SelectIntervalComboBox_TimeIntervalYesterday", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Devices.
        /// </summary>
        public static string SourceItemNodeMultipleName {
            get {
                return ResourceManager.GetString("SourceItemNodeMultipleName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &lt;Unknown&gt;.
        /// </summary>
        public static string SourceItemNodeSingleName {
            get {
                return ResourceManager.GetString("SourceItemNodeSingleName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0}.
        /// </summary>
        public static string TransactDataFetchError {
            get {
                return ResourceManager.GetString("TransactDataFetchError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A task failed due to unknown source:\n\n{0}\n\nMore details in log.
        /// </summary>
        public static string TransactDataUnknownSourceError {
            get {
                return ResourceManager.GetString("TransactDataUnknownSourceError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A task failed due to unlicensed sources:\n\n{0}\n\nMore details in log..
        /// </summary>
        public static string TransactDataUnlicensedSourceError {
            get {
                return ResourceManager.GetString("TransactDataUnlicensedSourceError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export destination folder could not be created.
        /// </summary>
        public static string TransactExportManager_CreateDirectoryFailed {
            get {
                return ResourceManager.GetString("TransactExportManager_CreateDirectoryFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} export failed.
        /// </summary>
        public static string TransactExportManager_ExportFailed {
            get {
                return ResourceManager.GetString("TransactExportManager_ExportFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Live data is not available. No license available for this plugin..
        /// </summary>
        public static string TransactView_HeaderTextDisabled {
            get {
                return ResourceManager.GetString("TransactView_HeaderTextDisabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You need to select an event source.
        /// </summary>
        public static string TransactView_NoSourceSelectedHeader {
            get {
                return ResourceManager.GetString("TransactView_NoSourceSelectedHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select {0} devices for {1}.
        /// </summary>
        public static string TransactViewItemManager_ItemPickerTitle {
            get {
                return ResourceManager.GetString("TransactViewItemManager_ItemPickerTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Alignment:.
        /// </summary>
        public static string TransactViewPropertiesControl_Alignment {
            get {
                return ResourceManager.GetString("TransactViewPropertiesControl_Alignment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bottom.
        /// </summary>
        public static string TransactViewPropertiesControl_AlignmentBottom {
            get {
                return ResourceManager.GetString("TransactViewPropertiesControl_AlignmentBottom", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Left.
        /// </summary>
        public static string TransactViewPropertiesControl_AlignmentLeft {
            get {
                return ResourceManager.GetString("TransactViewPropertiesControl_AlignmentLeft", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Right.
        /// </summary>
        public static string TransactViewPropertiesControl_AlignmentRight {
            get {
                return ResourceManager.GetString("TransactViewPropertiesControl_AlignmentRight", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Top.
        /// </summary>
        public static string TransactViewPropertiesControl_AlignmentTop {
            get {
                return ResourceManager.GetString("TransactViewPropertiesControl_AlignmentTop", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to First Camera:.
        /// </summary>
        public static string TransactViewPropertiesControl_FirstCamera {
            get {
                return ResourceManager.GetString("TransactViewPropertiesControl_FirstCamera", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [No selection].
        /// </summary>
        public static string TransactViewPropertiesControl_NoSecondCamera {
            get {
                return ResourceManager.GetString("TransactViewPropertiesControl_NoSecondCamera", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Second Camera:.
        /// </summary>
        public static string TransactViewPropertiesControl_SecondCamera {
            get {
                return ResourceManager.GetString("TransactViewPropertiesControl_SecondCamera", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show Cameras.
        /// </summary>
        public static string TransactViewPropertiesControl_ShowCameras {
            get {
                return ResourceManager.GetString("TransactViewPropertiesControl_ShowCameras", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Source:.
        /// </summary>
        public static string TransactViewPropertiesControl_Source {
            get {
                return ResourceManager.GetString("TransactViewPropertiesControl_Source", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &lt;All Sources&gt;.
        /// </summary>
        public static string TransactWorkSpaceView_FilterAllSources {
            get {
                return ResourceManager.GetString("TransactWorkSpaceView_FilterAllSources", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Go to next page..
        /// </summary>
        public static string TransactWorkSpaceView_NextPageToolTip {
            get {
                return ResourceManager.GetString("TransactWorkSpaceView_NextPageToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Go to previous page..
        /// </summary>
        public static string TransactWorkSpaceView_PreviousPageToolTip {
            get {
                return ResourceManager.GetString("TransactWorkSpaceView_PreviousPageToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Print....
        /// </summary>
        public static string TransactWorkSpaceView_PrintButton {
            get {
                return ResourceManager.GetString("TransactWorkSpaceView_PrintButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Refresh Search.
        /// </summary>
        public static string TransactWorkSpaceView_RefreshSearchButton {
            get {
                return ResourceManager.GetString("TransactWorkSpaceView_RefreshSearchButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export to Report....
        /// </summary>
        public static string TransactWorkSpaceView_ReportButton {
            get {
                return ResourceManager.GetString("TransactWorkSpaceView_ReportButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Source.
        /// </summary>
        public static string TransactWorkSpaceView_ResultsGridHeaderSource {
            get {
                return ResourceManager.GetString("TransactWorkSpaceView_ResultsGridHeaderSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        public static string TransactWorkSpaceView_ResultsGridHeaderTime {
            get {
                return ResourceManager.GetString("TransactWorkSpaceView_ResultsGridHeaderTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data.
        /// </summary>
        public static string TransactWorkSpaceView_ResultsGridHeaderTransactionLine {
            get {
                return ResourceManager.GetString("TransactWorkSpaceView_ResultsGridHeaderTransactionLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search:.
        /// </summary>
        public static string TransactWorkspaceView_SearchLabel {
            get {
                return ResourceManager.GetString("TransactWorkspaceView_SearchLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The transaction search is taking too long. Only results that have been read are available right now..
        /// </summary>
        public static string TransactWorkspaceView_TimeoutError {
            get {
                return ResourceManager.GetString("TransactWorkspaceView_TimeoutError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string TransactWorkspaceView_UnknownSource {
            get {
                return ResourceManager.GetString("TransactWorkspaceView_UnknownSource", resourceCulture);
            }
        }
    }
}
