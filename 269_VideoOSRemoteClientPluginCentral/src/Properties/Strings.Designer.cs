namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties.Strings", typeof(Strings).Assembly);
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
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string ActionBarClearSelectionsButtonTooltip {
            get {
                return ResourceManager.GetString("ActionBarClearSelectionsButtonTooltip", resourceCulture);
            }
        }
        
        public static string ActionBarOverflowButtonToolTip {
            get {
                return ResourceManager.GetString("ActionBarOverflowButtonToolTip", resourceCulture);
            }
        }
        
        public static string ActionBarSelectedSearchResultsMultiple {
            get {
                return ResourceManager.GetString("ActionBarSelectedSearchResultsMultiple", resourceCulture);
            }
        }
        
        public static string ActionBarSelectedSearchResultsSingle {
            get {
                return ResourceManager.GetString("ActionBarSelectedSearchResultsSingle", resourceCulture);
            }
        }
        
        public static string AddCameraWarningMaxReachedMultiple {
            get {
                return ResourceManager.GetString("AddCameraWarningMaxReachedMultiple", resourceCulture);
            }
        }
        
        public static string AddCameraWarningMaxReachedSingle {
            get {
                return ResourceManager.GetString("AddCameraWarningMaxReachedSingle", resourceCulture);
            }
        }
        
        public static string AddCameraWarningTitle {
            get {
                return ResourceManager.GetString("AddCameraWarningTitle", resourceCulture);
            }
        }
        
        public static string AndSearchResults {
            get {
                return ResourceManager.GetString("AndSearchResults", resourceCulture);
            }
        }
        
        public static string AttributeEditorWinFormsHost_CloseButton {
            get {
                return ResourceManager.GetString("AttributeEditorWinFormsHost_CloseButton", resourceCulture);
            }
        }
        
        public static string AttributeEditorWinFormsHost_Title {
            get {
                return ResourceManager.GetString("AttributeEditorWinFormsHost_Title", resourceCulture);
            }
        }
        
        public static string AuditMoreCameras {
            get {
                return ResourceManager.GetString("AuditMoreCameras", resourceCulture);
            }
        }
        
        public static string AuditSourceName {
            get {
                return ResourceManager.GetString("AuditSourceName", resourceCulture);
            }
        }
        
        public static string BoundingBoxesDropdownHide {
            get {
                return ResourceManager.GetString("BoundingBoxesDropdownHide", resourceCulture);
            }
        }
        
        public static string BoundingBoxesDropdownShow {
            get {
                return ResourceManager.GetString("BoundingBoxesDropdownShow", resourceCulture);
            }
        }
        
        public static string BoundingBoxesShowHideTitle {
            get {
                return ResourceManager.GetString("BoundingBoxesShowHideTitle", resourceCulture);
            }
        }
        
        public static string CompositeSearchAgentCategory_People {
            get {
                return ResourceManager.GetString("CompositeSearchAgentCategory_People", resourceCulture);
            }
        }
        
        public static string CompositeSearchAgentCategory_Vehicles {
            get {
                return ResourceManager.GetString("CompositeSearchAgentCategory_Vehicles", resourceCulture);
            }
        }
        
        public static string CompositeSearchAgentResultWarning {
            get {
                return ResourceManager.GetString("CompositeSearchAgentResultWarning", resourceCulture);
            }
        }
        
        public static string CompositeSearchAgentResultWarning_ItemFormat {
            get {
                return ResourceManager.GetString("CompositeSearchAgentResultWarning_ItemFormat", resourceCulture);
            }
        }
        
        public static string CompositeSearchWarningHideResultsButton {
            get {
                return ResourceManager.GetString("CompositeSearchWarningHideResultsButton", resourceCulture);
            }
        }
        
        public static string CompositeSearchWarningMessageFilterFullStop {
            get {
                return ResourceManager.GetString("CompositeSearchWarningMessageFilterFullStop", resourceCulture);
            }
        }
        
        public static string CompositeSearchWarningMessageFilterSeperator {
            get {
                return ResourceManager.GetString("CompositeSearchWarningMessageFilterSeperator", resourceCulture);
            }
        }
        
        public static string CompositeSearchWarningMessageFormat {
            get {
                return ResourceManager.GetString("CompositeSearchWarningMessageFormat", resourceCulture);
            }
        }
        
        public static string CompositeSearchWarningMessageTextMultipleFiltersResultsDisplayed {
            get {
                return ResourceManager.GetString("CompositeSearchWarningMessageTextMultipleFiltersResultsDisplayed", resourceCulture);
            }
        }
        
        public static string CompositeSearchWarningMessageTextMultipleFiltersResultsHidden {
            get {
                return ResourceManager.GetString("CompositeSearchWarningMessageTextMultipleFiltersResultsHidden", resourceCulture);
            }
        }
        
        public static string CompositeSearchWarningMessageTextSingleFilterResultDisplayed {
            get {
                return ResourceManager.GetString("CompositeSearchWarningMessageTextSingleFilterResultDisplayed", resourceCulture);
            }
        }
        
        public static string CompositeSearchWarningMessageTextSingleFilterResultHidden {
            get {
                return ResourceManager.GetString("CompositeSearchWarningMessageTextSingleFilterResultHidden", resourceCulture);
            }
        }
        
        public static string CompositeSearchWarningShowResultsButton {
            get {
                return ResourceManager.GetString("CompositeSearchWarningShowResultsButton", resourceCulture);
            }
        }
        
        public static string CriteriaView_AndOrQuestionMark {
            get {
                return ResourceManager.GetString("CriteriaView_AndOrQuestionMark", resourceCulture);
            }
        }
        
        public static string CriteriaView_AndRadioButtonText {
            get {
                return ResourceManager.GetString("CriteriaView_AndRadioButtonText", resourceCulture);
            }
        }
        
        public static string CriteriaView_NoCriteriasSelected {
            get {
                return ResourceManager.GetString("CriteriaView_NoCriteriasSelected", resourceCulture);
            }
        }
        
        public static string CriteriaView_OrRadioButtonText {
            get {
                return ResourceManager.GetString("CriteriaView_OrRadioButtonText", resourceCulture);
            }
        }
        
        public static string DialogAttributeEditor_ConfigureButton {
            get {
                return ResourceManager.GetString("DialogAttributeEditor_ConfigureButton", resourceCulture);
            }
        }
        
        public static string EditSearchDefinitionPopupClearButtonText {
            get {
                return ResourceManager.GetString("EditSearchDefinitionPopupClearButtonText", resourceCulture);
            }
        }
        
        public static string EditSearchDefinitionPopupClearButtonTooltip {
            get {
                return ResourceManager.GetString("EditSearchDefinitionPopupClearButtonTooltip", resourceCulture);
            }
        }
        
        public static string EditSearchDefinitionPopupCloseButtonToolTip {
            get {
                return ResourceManager.GetString("EditSearchDefinitionPopupCloseButtonToolTip", resourceCulture);
            }
        }
        
        public static string ErrorMessageDeviceError {
            get {
                return ResourceManager.GetString("ErrorMessageDeviceError", resourceCulture);
            }
        }
        
        public static string ErrorMessageDuplicateResultIds {
            get {
                return ResourceManager.GetString("ErrorMessageDuplicateResultIds", resourceCulture);
            }
        }
        
        public static string ErrorMessageInvalidCriterionValue {
            get {
                return ResourceManager.GetString("ErrorMessageInvalidCriterionValue", resourceCulture);
            }
        }
        
        public static string ErrorMessageNoItemsSupported {
            get {
                return ResourceManager.GetString("ErrorMessageNoItemsSupported", resourceCulture);
            }
        }
        
        public static string ErrorMessageSearchResultsActionExportDeviceNotAvailable {
            get {
                return ResourceManager.GetString("ErrorMessageSearchResultsActionExportDeviceNotAvailable", resourceCulture);
            }
        }
        
        public static string ErrorMessageServerNotAvailable {
            get {
                return ResourceManager.GetString("ErrorMessageServerNotAvailable", resourceCulture);
            }
        }
        
        public static string ErrorMessageUnauthorizedDeviceAccess {
            get {
                return ResourceManager.GetString("ErrorMessageUnauthorizedDeviceAccess", resourceCulture);
            }
        }
        
        public static string ErrorMessageUnknownErrorLoggingDisabled {
            get {
                return ResourceManager.GetString("ErrorMessageUnknownErrorLoggingDisabled", resourceCulture);
            }
        }
        
        public static string ErrorMessageUnknownErrorLoggingEnabled {
            get {
                return ResourceManager.GetString("ErrorMessageUnknownErrorLoggingEnabled", resourceCulture);
            }
        }
        
        public static string ExportCancelledDueToDisallowedEncryption {
            get {
                return ResourceManager.GetString("ExportCancelledDueToDisallowedEncryption", resourceCulture);
            }
        }
        
        public static string ExportCancelledDueToDisallowedEncryptionCaption {
            get {
                return ResourceManager.GetString("ExportCancelledDueToDisallowedEncryptionCaption", resourceCulture);
            }
        }
        
        public static string IncludedSearchFiltersCategoriesDisplay_IncludedFilters_CameraCount {
            get {
                return ResourceManager.GetString("IncludedSearchFiltersCategoriesDisplay_IncludedFilters_CameraCount", resourceCulture);
            }
        }
        
        public static string IncludedSearchFiltersCategoriesDisplay_SearchFilters {
            get {
                return ResourceManager.GetString("IncludedSearchFiltersCategoriesDisplay_SearchFilters", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_ButtonCancel {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_ButtonCancel", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_ButtonDelete {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_ButtonDelete", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_ButtonDeleteConfirm {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_ButtonDeleteConfirm", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_ButtonDiscardChanges {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_ButtonDiscardChanges", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_ButtonOpen {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_ButtonOpen", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_ButtonSave {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_ButtonSave", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_CameraCountWarningMultiple {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_CameraCountWarningMultiple", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_CameraCountWarningSingle {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_CameraCountWarningSingle", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_CameraNotAvailableWarningMultiple {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_CameraNotAvailableWarningMultiple", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_CameraNotAvailableWarningSingle {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_CameraNotAvailableWarningSingle", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_ColumnPrivateSearchTooltip {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_ColumnPrivateSearchTooltip", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_ColumnTemplateName {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_ColumnTemplateName", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_DeleteConfirmation_Text {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_DeleteConfirmation_Text", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_DeleteConfirmation_TextActive {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_DeleteConfirmation_TextActive", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_DeleteConfirmation_Title {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_DeleteConfirmation_Title", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_DeleteInProgress {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_DeleteInProgress", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_DeleteSuccess {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_DeleteSuccess", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_DeleteTitle {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_DeleteTitle", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_Description {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_Description", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_DeserializeError {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_DeserializeError", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_DiscardChanges_Text {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_DiscardChanges_Text", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_DiscardChanges_Title {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_DiscardChanges_Title", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_DiscardChangesSaveNotPossible_Text {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_DiscardChangesSaveNotPossible_Text", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_Header {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_Header", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_HeaderFallback {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_HeaderFallback", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_Loading {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_Loading", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_MissingFeature {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_MissingFeature", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_Name {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_Name", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_NoSearchTemplates {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_NoSearchTemplates", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_NoSearchTemplatesMatchesFilter {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_NoSearchTemplatesMatchesFilter", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_PrivateOnlyCheckBox {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_PrivateOnlyCheckBox", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_SaveInProgress {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_SaveInProgress", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_SaveSuccess {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_SaveSuccess", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_SaveTitle {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_SaveTitle", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_SearchWatermark {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_SearchWatermark", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_Title {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_Title", resourceCulture);
            }
        }
        
        public static string ManageSearchTemplatesDialog_UnableToLoadTemplates {
            get {
                return ResourceManager.GetString("ManageSearchTemplatesDialog_UnableToLoadTemplates", resourceCulture);
            }
        }
        
        public static string OrderResultsByNewestStartTime {
            get {
                return ResourceManager.GetString("OrderResultsByNewestStartTime", resourceCulture);
            }
        }
        
        public static string OrderResultsByNewestTriggerTime {
            get {
                return ResourceManager.GetString("OrderResultsByNewestTriggerTime", resourceCulture);
            }
        }
        
        public static string OrderResultsByOldestStartTime {
            get {
                return ResourceManager.GetString("OrderResultsByOldestStartTime", resourceCulture);
            }
        }
        
        public static string OrderResultsByOldestTriggerTime {
            get {
                return ResourceManager.GetString("OrderResultsByOldestTriggerTime", resourceCulture);
            }
        }
        
        public static string OrderResultsByRelevance {
            get {
                return ResourceManager.GetString("OrderResultsByRelevance", resourceCulture);
            }
        }
        
        public static string OrderResultsByTitle {
            get {
                return ResourceManager.GetString("OrderResultsByTitle", resourceCulture);
            }
        }
        
        public static string OrSearchResults {
            get {
                return ResourceManager.GetString("OrSearchResults", resourceCulture);
            }
        }
        
        public static string PreviewPlayer_TooltipMarkerFormat {
            get {
                return ResourceManager.GetString("PreviewPlayer_TooltipMarkerFormat", resourceCulture);
            }
        }
        
        public static string PreviewPlayerControlBrowseNotAllowed {
            get {
                return ResourceManager.GetString("PreviewPlayerControlBrowseNotAllowed", resourceCulture);
            }
        }
        
        public static string PreviewPlayerControlNoSearchResultsAvailable {
            get {
                return ResourceManager.GetString("PreviewPlayerControlNoSearchResultsAvailable", resourceCulture);
            }
        }
        
        public static string PreviewPlayerControlNoSearchResultSelected {
            get {
                return ResourceManager.GetString("PreviewPlayerControlNoSearchResultSelected", resourceCulture);
            }
        }
        
        public static string RegionSelectionAttributeEditControlHeaderTextDefault {
            get {
                return ResourceManager.GetString("RegionSelectionAttributeEditControlHeaderTextDefault", resourceCulture);
            }
        }
        
        public static string RegionSelectionAttributeEditControlHideMaskButton {
            get {
                return ResourceManager.GetString("RegionSelectionAttributeEditControlHideMaskButton", resourceCulture);
            }
        }
        
        public static string RegionSelectionAttributeEditControlHideMaskButtonTooltip {
            get {
                return ResourceManager.GetString("RegionSelectionAttributeEditControlHideMaskButtonTooltip", resourceCulture);
            }
        }
        
        public static string RegionSelectionAttributeEditControlHintTextDefault {
            get {
                return ResourceManager.GetString("RegionSelectionAttributeEditControlHintTextDefault", resourceCulture);
            }
        }
        
        public static string RegionSelectionAttributeEditControlMaskAddSelection {
            get {
                return ResourceManager.GetString("RegionSelectionAttributeEditControlMaskAddSelection", resourceCulture);
            }
        }
        
        public static string RegionSelectionAttributeEditControlMaskSubtractSelection {
            get {
                return ResourceManager.GetString("RegionSelectionAttributeEditControlMaskSubtractSelection", resourceCulture);
            }
        }
        
        public static string RegionSelectionAttributeEditControlResetButton {
            get {
                return ResourceManager.GetString("RegionSelectionAttributeEditControlResetButton", resourceCulture);
            }
        }
        
        public static string RegionSelectionAttributeEditControlSelectionText {
            get {
                return ResourceManager.GetString("RegionSelectionAttributeEditControlSelectionText", resourceCulture);
            }
        }
        
        public static string RegionSelectionAttributeEditControlSelectionWarning {
            get {
                return ResourceManager.GetString("RegionSelectionAttributeEditControlSelectionWarning", resourceCulture);
            }
        }
        
        public static string RegionSelectionAttributeEditControlWatermark {
            get {
                return ResourceManager.GetString("RegionSelectionAttributeEditControlWatermark", resourceCulture);
            }
        }
        
        public static string ResultPaneProgressTextNoResults_Main {
            get {
                return ResourceManager.GetString("ResultPaneProgressTextNoResults_Main", resourceCulture);
            }
        }
        
        public static string ResultPaneProgressTextNoResults_Sub {
            get {
                return ResourceManager.GetString("ResultPaneProgressTextNoResults_Sub", resourceCulture);
            }
        }
        
        public static string ResultPaneProgressTextSearching {
            get {
                return ResourceManager.GetString("ResultPaneProgressTextSearching", resourceCulture);
            }
        }
        
        public static string ResultsPaneTitleMultipleResults {
            get {
                return ResourceManager.GetString("ResultsPaneTitleMultipleResults", resourceCulture);
            }
        }
        
        public static string ResultsPaneTitleOneResult {
            get {
                return ResourceManager.GetString("ResultsPaneTitleOneResult", resourceCulture);
            }
        }
        
        public static string ResultsPaneTitleZeroResults {
            get {
                return ResourceManager.GetString("ResultsPaneTitleZeroResults", resourceCulture);
            }
        }
        
        public static string ResultViewTypeList {
            get {
                return ResourceManager.GetString("ResultViewTypeList", resourceCulture);
            }
        }
        
        public static string ResultViewTypeTiles {
            get {
                return ResourceManager.GetString("ResultViewTypeTiles", resourceCulture);
            }
        }
        
        public static string SaveSearchTemplateDialog_ButtonCancel {
            get {
                return ResourceManager.GetString("SaveSearchTemplateDialog_ButtonCancel", resourceCulture);
            }
        }
        
        public static string SaveSearchTemplateDialog_ButtonSave {
            get {
                return ResourceManager.GetString("SaveSearchTemplateDialog_ButtonSave", resourceCulture);
            }
        }
        
        public static string SaveSearchTemplateDialog_Description {
            get {
                return ResourceManager.GetString("SaveSearchTemplateDialog_Description", resourceCulture);
            }
        }
        
        public static string SaveSearchTemplateDialog_Name {
            get {
                return ResourceManager.GetString("SaveSearchTemplateDialog_Name", resourceCulture);
            }
        }
        
        public static string SaveSearchTemplateDialog_PrivateOnlyCheckBox {
            get {
                return ResourceManager.GetString("SaveSearchTemplateDialog_PrivateOnlyCheckBox", resourceCulture);
            }
        }
        
        public static string SaveSearchTemplateDialog_PrivateOnlyCheckBox_ToolTip {
            get {
                return ResourceManager.GetString("SaveSearchTemplateDialog_PrivateOnlyCheckBox_ToolTip", resourceCulture);
            }
        }
        
        public static string SaveSearchTemplateDialog_SaveInProgress {
            get {
                return ResourceManager.GetString("SaveSearchTemplateDialog_SaveInProgress", resourceCulture);
            }
        }
        
        public static string SaveSearchTemplateDialog_SaveSuccess {
            get {
                return ResourceManager.GetString("SaveSearchTemplateDialog_SaveSuccess", resourceCulture);
            }
        }
        
        public static string SaveSearchTemplateDialog_SaveTitle {
            get {
                return ResourceManager.GetString("SaveSearchTemplateDialog_SaveTitle", resourceCulture);
            }
        }
        
        public static string SaveSearchTemplateDialog_Title {
            get {
                return ResourceManager.GetString("SaveSearchTemplateDialog_Title", resourceCulture);
            }
        }
        
        public static string ScopeAddCriteriaGroupButton {
            get {
                return ResourceManager.GetString("ScopeAddCriteriaGroupButton", resourceCulture);
            }
        }
        
        public static string ScopeDuration {
            get {
                return ResourceManager.GetString("ScopeDuration", resourceCulture);
            }
        }
        
        public static string ScopeDuration12Hours {
            get {
                return ResourceManager.GetString("ScopeDuration12Hours", resourceCulture);
            }
        }
        
        public static string ScopeDuration24Hours {
            get {
                return ResourceManager.GetString("ScopeDuration24Hours", resourceCulture);
            }
        }
        
        public static string ScopeDuration2Hours {
            get {
                return ResourceManager.GetString("ScopeDuration2Hours", resourceCulture);
            }
        }
        
        public static string ScopeDuration6Hours {
            get {
                return ResourceManager.GetString("ScopeDuration6Hours", resourceCulture);
            }
        }
        
        public static string ScopeDurationCustomInterval {
            get {
                return ResourceManager.GetString("ScopeDurationCustomInterval", resourceCulture);
            }
        }
        
        public static string ScopeDurationDay {
            get {
                return ResourceManager.GetString("ScopeDurationDay", resourceCulture);
            }
        }
        
        public static string ScopeDurationDays {
            get {
                return ResourceManager.GetString("ScopeDurationDays", resourceCulture);
            }
        }
        
        public static string ScopeDurationHour {
            get {
                return ResourceManager.GetString("ScopeDurationHour", resourceCulture);
            }
        }
        
        public static string ScopeDurationHours {
            get {
                return ResourceManager.GetString("ScopeDurationHours", resourceCulture);
            }
        }
        
        public static string ScopeDurationLast7Days {
            get {
                return ResourceManager.GetString("ScopeDurationLast7Days", resourceCulture);
            }
        }
        
        public static string ScopeDurationLessThanOneMinute {
            get {
                return ResourceManager.GetString("ScopeDurationLessThanOneMinute", resourceCulture);
            }
        }
        
        public static string ScopeDurationMinute {
            get {
                return ResourceManager.GetString("ScopeDurationMinute", resourceCulture);
            }
        }
        
        public static string ScopeDurationMinutes {
            get {
                return ResourceManager.GetString("ScopeDurationMinutes", resourceCulture);
            }
        }
        
        public static string ScopeDurationYesterday {
            get {
                return ResourceManager.GetString("ScopeDurationYesterday", resourceCulture);
            }
        }
        
        public static string ScopeFrom {
            get {
                return ResourceManager.GetString("ScopeFrom", resourceCulture);
            }
        }
        
        public static string ScopeRemoveCamera {
            get {
                return ResourceManager.GetString("ScopeRemoveCamera", resourceCulture);
            }
        }
        
        public static string ScopeSelectedCamerasClearLink {
            get {
                return ResourceManager.GetString("ScopeSelectedCamerasClearLink", resourceCulture);
            }
        }
        
        public static string ScopeSelectedCamerasTitle {
            get {
                return ResourceManager.GetString("ScopeSelectedCamerasTitle", resourceCulture);
            }
        }
        
        public static string ScopeTitle {
            get {
                return ResourceManager.GetString("ScopeTitle", resourceCulture);
            }
        }
        
        public static string ScopeTo {
            get {
                return ResourceManager.GetString("ScopeTo", resourceCulture);
            }
        }
        
        public static string SearchAdHocPlugin {
            get {
                return ResourceManager.GetString("SearchAdHocPlugin", resourceCulture);
            }
        }
        
        public static string SearchAttributeEditControlMissing {
            get {
                return ResourceManager.GetString("SearchAttributeEditControlMissing", resourceCulture);
            }
        }
        
        public static string SearchAttributeEditControlSearchTextBoxWatermark {
            get {
                return ResourceManager.GetString("SearchAttributeEditControlSearchTextBoxWatermark", resourceCulture);
            }
        }
        
        public static string SearchAttributeValueNotSet {
            get {
                return ResourceManager.GetString("SearchAttributeValueNotSet", resourceCulture);
            }
        }
        
        public static string SearchAttributeViewRemoveAttribute {
            get {
                return ResourceManager.GetString("SearchAttributeViewRemoveAttribute", resourceCulture);
            }
        }
        
        public static string SearchCategoryHeaderEditGroupTooltip {
            get {
                return ResourceManager.GetString("SearchCategoryHeaderEditGroupTooltip", resourceCulture);
            }
        }
        
        public static string SearchCategoryHeaderRemoveGroupTooltip {
            get {
                return ResourceManager.GetString("SearchCategoryHeaderRemoveGroupTooltip", resourceCulture);
            }
        }
        
        public static string SearchDefinitionView_NoFiltersAvailable {
            get {
                return ResourceManager.GetString("SearchDefinitionView_NoFiltersAvailable", resourceCulture);
            }
        }
        
        public static string SearchDefinitionView_NoFiltersSelected {
            get {
                return ResourceManager.GetString("SearchDefinitionView_NoFiltersSelected", resourceCulture);
            }
        }
        
        public static string SearchPreviewPlayerPauseButton {
            get {
                return ResourceManager.GetString("SearchPreviewPlayerPauseButton", resourceCulture);
            }
        }
        
        public static string SearchPreviewPlayerPlayButton {
            get {
                return ResourceManager.GetString("SearchPreviewPlayerPlayButton", resourceCulture);
            }
        }
        
        public static string SearchPreviewPlayerRepeatButton {
            get {
                return ResourceManager.GetString("SearchPreviewPlayerRepeatButton", resourceCulture);
            }
        }
        
        public static string SearchReportMultipleItemsInReport {
            get {
                return ResourceManager.GetString("SearchReportMultipleItemsInReport", resourceCulture);
            }
        }
        
        public static string SearchReportNoImageAvailable {
            get {
                return ResourceManager.GetString("SearchReportNoImageAvailable", resourceCulture);
            }
        }
        
        public static string SearchReportPrintedBy {
            get {
                return ResourceManager.GetString("SearchReportPrintedBy", resourceCulture);
            }
        }
        
        public static string SearchReportPrintTime {
            get {
                return ResourceManager.GetString("SearchReportPrintTime", resourceCulture);
            }
        }
        
        public static string SearchReportSingleItemInReport {
            get {
                return ResourceManager.GetString("SearchReportSingleItemInReport", resourceCulture);
            }
        }
        
        public static string SearchReportSubHeader {
            get {
                return ResourceManager.GetString("SearchReportSubHeader", resourceCulture);
            }
        }
        
        public static string SearchReportUserNote {
            get {
                return ResourceManager.GetString("SearchReportUserNote", resourceCulture);
            }
        }
        
        public static string SearchReportUserNoteContinued {
            get {
                return ResourceManager.GetString("SearchReportUserNoteContinued", resourceCulture);
            }
        }
        
        public static string SearchReportViewModel_UnableToSaveReport_Text {
            get {
                return ResourceManager.GetString("SearchReportViewModel_UnableToSaveReport_Text", resourceCulture);
            }
        }
        
        public static string SearchReportViewModel_UnableToSaveReport_Title {
            get {
                return ResourceManager.GetString("SearchReportViewModel_UnableToSaveReport_Title", resourceCulture);
            }
        }
        
        public static string SearchResultActionCreateReportBrowseDialogDescription {
            get {
                return ResourceManager.GetString("SearchResultActionCreateReportBrowseDialogDescription", resourceCulture);
            }
        }
        
        public static string SearchResultActionCreateReportCancelButton {
            get {
                return ResourceManager.GetString("SearchResultActionCreateReportCancelButton", resourceCulture);
            }
        }
        
        public static string SearchResultActionCreateReportCreateButton {
            get {
                return ResourceManager.GetString("SearchResultActionCreateReportCreateButton", resourceCulture);
            }
        }
        
        public static string SearchResultActionCreateReportMessageBarButtonCancel {
            get {
                return ResourceManager.GetString("SearchResultActionCreateReportMessageBarButtonCancel", resourceCulture);
            }
        }
        
        public static string SearchResultActionCreateReportMessageBarButtonDetails {
            get {
                return ResourceManager.GetString("SearchResultActionCreateReportMessageBarButtonDetails", resourceCulture);
            }
        }
        
        public static string SearchResultActionCreateReportMessageBarCancelled {
            get {
                return ResourceManager.GetString("SearchResultActionCreateReportMessageBarCancelled", resourceCulture);
            }
        }
        
        public static string SearchResultActionCreateReportMessageBarCompleted {
            get {
                return ResourceManager.GetString("SearchResultActionCreateReportMessageBarCompleted", resourceCulture);
            }
        }
        
        public static string SearchResultActionCreateReportMessageBarCreateReportFailed {
            get {
                return ResourceManager.GetString("SearchResultActionCreateReportMessageBarCreateReportFailed", resourceCulture);
            }
        }
        
        public static string SearchResultActionCreateReportMessageBarCreatingReport {
            get {
                return ResourceManager.GetString("SearchResultActionCreateReportMessageBarCreatingReport", resourceCulture);
            }
        }
        
        public static string SearchResultActionCreateReportMessageBarFailed {
            get {
                return ResourceManager.GetString("SearchResultActionCreateReportMessageBarFailed", resourceCulture);
            }
        }
        
        public static string SearchResultActionCreateReportMessageBarSaveFailed {
            get {
                return ResourceManager.GetString("SearchResultActionCreateReportMessageBarSaveFailed", resourceCulture);
            }
        }
        
        public static string SearchResultActionCreateReportMessageBarTitle {
            get {
                return ResourceManager.GetString("SearchResultActionCreateReportMessageBarTitle", resourceCulture);
            }
        }
        
        public static string SearchResultActionCreateReportTitle {
            get {
                return ResourceManager.GetString("SearchResultActionCreateReportTitle", resourceCulture);
            }
        }
        
        public static string SearchResultActionCreateReportTooltip {
            get {
                return ResourceManager.GetString("SearchResultActionCreateReportTooltip", resourceCulture);
            }
        }
        
        public static string SearchResultActionToolTipWarningSuffix {
            get {
                return ResourceManager.GetString("SearchResultActionToolTipWarningSuffix", resourceCulture);
            }
        }
        
        public static string SearchResultDetailsTitleBeginTime {
            get {
                return ResourceManager.GetString("SearchResultDetailsTitleBeginTime", resourceCulture);
            }
        }
        
        public static string SearchResultDetailsTitleEndTime {
            get {
                return ResourceManager.GetString("SearchResultDetailsTitleEndTime", resourceCulture);
            }
        }
        
        public static string SearchResultDetailsTitleItemName {
            get {
                return ResourceManager.GetString("SearchResultDetailsTitleItemName", resourceCulture);
            }
        }
        
        public static string SearchResultPreviewDetailsPane {
            get {
                return ResourceManager.GetString("SearchResultPreviewDetailsPane", resourceCulture);
            }
        }
        
        public static string SearchResultPreviewLocationPane {
            get {
                return ResourceManager.GetString("SearchResultPreviewLocationPane", resourceCulture);
            }
        }
        
        public static string SearchResultsActionCreateBookmarkTitle {
            get {
                return ResourceManager.GetString("SearchResultsActionCreateBookmarkTitle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionCreateBookmarkTooltip {
            get {
                return ResourceManager.GetString("SearchResultsActionCreateBookmarkTooltip", resourceCulture);
            }
        }
        
        public static string SearchResultsActionCreateEvidenceLockTitle {
            get {
                return ResourceManager.GetString("SearchResultsActionCreateEvidenceLockTitle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionCreateEvidenceLockTooltip {
            get {
                return ResourceManager.GetString("SearchResultsActionCreateEvidenceLockTooltip", resourceCulture);
            }
        }
        
        public static string SearchResultsActionCreateReportDefaultReportName {
            get {
                return ResourceManager.GetString("SearchResultsActionCreateReportDefaultReportName", resourceCulture);
            }
        }
        
        public static string SearchResultsActionCreateReportGridEndTimeColumn {
            get {
                return ResourceManager.GetString("SearchResultsActionCreateReportGridEndTimeColumn", resourceCulture);
            }
        }
        
        public static string SearchResultsActionCreateReportGridSearchResultColumn {
            get {
                return ResourceManager.GetString("SearchResultsActionCreateReportGridSearchResultColumn", resourceCulture);
            }
        }
        
        public static string SearchResultsActionCreateReportGridStartTimeColumn {
            get {
                return ResourceManager.GetString("SearchResultsActionCreateReportGridStartTimeColumn", resourceCulture);
            }
        }
        
        public static string SearchResultsActionCreateReportPrintedBy {
            get {
                return ResourceManager.GetString("SearchResultsActionCreateReportPrintedBy", resourceCulture);
            }
        }
        
        public static string SearchResultsActionCreateReportPrintTime {
            get {
                return ResourceManager.GetString("SearchResultsActionCreateReportPrintTime", resourceCulture);
            }
        }
        
        public static string SearchResultsActionCreateReportReportDestination {
            get {
                return ResourceManager.GetString("SearchResultsActionCreateReportReportDestination", resourceCulture);
            }
        }
        
        public static string SearchResultsActionCreateReportReportName {
            get {
                return ResourceManager.GetString("SearchResultsActionCreateReportReportName", resourceCulture);
            }
        }
        
        public static string SearchResultsActionCreateReportTitleMultiResults {
            get {
                return ResourceManager.GetString("SearchResultsActionCreateReportTitleMultiResults", resourceCulture);
            }
        }
        
        public static string SearchResultsActionCreateReportTitleSingleResult {
            get {
                return ResourceManager.GetString("SearchResultsActionCreateReportTitleSingleResult", resourceCulture);
            }
        }
        
        public static string SearchResultsActionCreateReportUserNotes {
            get {
                return ResourceManager.GetString("SearchResultsActionCreateReportUserNotes", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkConfirmDialogTextMultiple {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkConfirmDialogTextMultiple", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkConfirmDialogTextSingle {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkConfirmDialogTextSingle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkConfirmDialogTitleMultiple {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkConfirmDialogTitleMultiple", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkConfirmDialogTitleSingle {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkConfirmDialogTitleSingle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkFailureTextMultiple {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkFailureTextMultiple", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkFailureTextMultipleButSomeSucceeded {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkFailureTextMultipleButSomeSucceeded", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkFailureTextSingle {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkFailureTextSingle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkFailureTextSingleButSomeSucceeded {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkFailureTextSingleButSomeSucceeded", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkFailureTitleMultiple {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkFailureTitleMultiple", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkFailureTitleSingle {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkFailureTitleSingle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkProgressDialogStatusTextMultiple {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkProgressDialogStatusTextMultiple", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkProgressDialogStatusTextSingle {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkProgressDialogStatusTextSingle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkProgressDialogSuccessTextMultiple {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkProgressDialogSuccessTextMultiple", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkProgressDialogSuccesTextSingle {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkProgressDialogSuccesTextSingle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkProgressDialogTitleMultiple {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkProgressDialogTitleMultiple", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkProgressDialogTitleSingle {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkProgressDialogTitleSingle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkTitle {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkTitle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionDeleteBookmarkTooltip {
            get {
                return ResourceManager.GetString("SearchResultsActionDeleteBookmarkTooltip", resourceCulture);
            }
        }
        
        public static string SearchResultsActionEditBookmarkErrorText {
            get {
                return ResourceManager.GetString("SearchResultsActionEditBookmarkErrorText", resourceCulture);
            }
        }
        
        public static string SearchResultsActionEditBookmarkErrorTitle {
            get {
                return ResourceManager.GetString("SearchResultsActionEditBookmarkErrorTitle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionEditBookmarkTitle {
            get {
                return ResourceManager.GetString("SearchResultsActionEditBookmarkTitle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionEditBookmarkTooltip {
            get {
                return ResourceManager.GetString("SearchResultsActionEditBookmarkTooltip", resourceCulture);
            }
        }
        
        public static string SearchResultsActionExportTitle {
            get {
                return ResourceManager.GetString("SearchResultsActionExportTitle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionExportTooltip {
            get {
                return ResourceManager.GetString("SearchResultsActionExportTooltip", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSendToFloatingWindowMaxCamerasWarningText {
            get {
                return ResourceManager.GetString("SearchResultsActionSendToFloatingWindowMaxCamerasWarningText", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSendToFloatingWindowMaxCamerasWarningTitle {
            get {
                return ResourceManager.GetString("SearchResultsActionSendToFloatingWindowMaxCamerasWarningTitle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSendToFloatingWindowTitle {
            get {
                return ResourceManager.GetString("SearchResultsActionSendToFloatingWindowTitle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSendToFloatingWindowTooltip {
            get {
                return ResourceManager.GetString("SearchResultsActionSendToFloatingWindowTooltip", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotErrorMessageImageNotAvailable {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotErrorMessageImageNotAvailable", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotErrorMessageInvalidPath {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotErrorMessageInvalidPath", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotErrorMessageNoPlaybackAuthorization {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotErrorMessageNoPlaybackAuthorization", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotErrorMessageNoWritePermissionOnDirectory {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotErrorMessageNoWritePermissionOnDirectory", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotErrorMessagePathTooLong {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotErrorMessagePathTooLong", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotErrorMessageUnauthorizedCameraAccess {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotErrorMessageUnauthorizedCameraAccess", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotErrorMessageUnexpectedErrorOnRetrieving {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotErrorMessageUnexpectedErrorOnRetrieving", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotErrorMessageUnexpectedErrorOnSaving {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotErrorMessageUnexpectedErrorOnSaving", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotFailedSnaphotTitle {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotFailedSnaphotTitle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotFailureMessageMulti {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotFailureMessageMulti", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotFailureMessageSingle {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotFailureMessageSingle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotFailureTitle {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotFailureTitle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotProgressDialogTextMulti {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotProgressDialogTextMulti", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotProgressDialogTextNoSnapshotCreated {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotProgressDialogTextNoSnapshotCreated", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotProgressDialogTextSingle {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotProgressDialogTextSingle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotProgressDialogTextSuccessMulti {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotProgressDialogTextSuccessMulti", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotProgressDialogTextSuccessSingle {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotProgressDialogTextSuccessSingle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotProgressDialogTitle {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotProgressDialogTitle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotTitle {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotTitle", resourceCulture);
            }
        }
        
        public static string SearchResultsActionSnapshotTooltip {
            get {
                return ResourceManager.GetString("SearchResultsActionSnapshotTooltip", resourceCulture);
            }
        }
        
        public static string SearchResultsHintPanelText {
            get {
                return ResourceManager.GetString("SearchResultsHintPanelText", resourceCulture);
            }
        }
        
        public static string SearchResultsHintPanelTitle {
            get {
                return ResourceManager.GetString("SearchResultsHintPanelTitle", resourceCulture);
            }
        }
        
        public static string SearchResultStateLoading {
            get {
                return ResourceManager.GetString("SearchResultStateLoading", resourceCulture);
            }
        }
        
        public static string SearchResultsTimelineTooltipMultipleResultsFromMultipleCameras {
            get {
                return ResourceManager.GetString("SearchResultsTimelineTooltipMultipleResultsFromMultipleCameras", resourceCulture);
            }
        }
        
        public static string SearchResultsTimelineTooltipMultipleResultsFromSingleCamera {
            get {
                return ResourceManager.GetString("SearchResultsTimelineTooltipMultipleResultsFromSingleCamera", resourceCulture);
            }
        }
        
        public static string SearchResultsTimelineTooltipSingleResultFromSingleCamera {
            get {
                return ResourceManager.GetString("SearchResultsTimelineTooltipSingleResultFromSingleCamera", resourceCulture);
            }
        }
        
        public static string SearchResultTriggerTimeTextMultiple {
            get {
                return ResourceManager.GetString("SearchResultTriggerTimeTextMultiple", resourceCulture);
            }
        }
        
        public static string SearchResultTriggerTimeTextSingle {
            get {
                return ResourceManager.GetString("SearchResultTriggerTimeTextSingle", resourceCulture);
            }
        }
        
        public static string SearchShortcutToPlaybackTooltip {
            get {
                return ResourceManager.GetString("SearchShortcutToPlaybackTooltip", resourceCulture);
            }
        }
        
        public static string SearchTemplateHamburgerMenu_ClearActiveSearch {
            get {
                return ResourceManager.GetString("SearchTemplateHamburgerMenu_ClearActiveSearch", resourceCulture);
            }
        }
        
        public static string SearchTemplateHamburgerMenu_OpenAndManage {
            get {
                return ResourceManager.GetString("SearchTemplateHamburgerMenu_OpenAndManage", resourceCulture);
            }
        }
        
        public static string SearchTemplateHamburgerMenu_Save {
            get {
                return ResourceManager.GetString("SearchTemplateHamburgerMenu_Save", resourceCulture);
            }
        }
        
        public static string SearchTemplateHamburgerMenu_SaveAs {
            get {
                return ResourceManager.GetString("SearchTemplateHamburgerMenu_SaveAs", resourceCulture);
            }
        }
        
        public static string SearchTemplateHamburgerMenu_Tooltip {
            get {
                return ResourceManager.GetString("SearchTemplateHamburgerMenu_Tooltip", resourceCulture);
            }
        }
        
        public static string SearchTemplateManager_CommunicationError {
            get {
                return ResourceManager.GetString("SearchTemplateManager_CommunicationError", resourceCulture);
            }
        }
        
        public static string SearchTemplateManager_DeleteFailed {
            get {
                return ResourceManager.GetString("SearchTemplateManager_DeleteFailed", resourceCulture);
            }
        }
        
        public static string SearchTemplateManager_FindFailed {
            get {
                return ResourceManager.GetString("SearchTemplateManager_FindFailed", resourceCulture);
            }
        }
        
        public static string SearchTemplateManager_NotAuthorizedError {
            get {
                return ResourceManager.GetString("SearchTemplateManager_NotAuthorizedError", resourceCulture);
            }
        }
        
        public static string SearchTemplateManager_NotFoundError {
            get {
                return ResourceManager.GetString("SearchTemplateManager_NotFoundError", resourceCulture);
            }
        }
        
        public static string SearchTemplateManager_NotSupportedError {
            get {
                return ResourceManager.GetString("SearchTemplateManager_NotSupportedError", resourceCulture);
            }
        }
        
        public static string SearchTemplateManager_SaveFailed {
            get {
                return ResourceManager.GetString("SearchTemplateManager_SaveFailed", resourceCulture);
            }
        }
        
        public static string SearchTemplateManager_TimeoutError {
            get {
                return ResourceManager.GetString("SearchTemplateManager_TimeoutError", resourceCulture);
            }
        }
        
        public static string SearchTemplateManager_UnknownError {
            get {
                return ResourceManager.GetString("SearchTemplateManager_UnknownError", resourceCulture);
            }
        }
        
        public static string SearchThumbnail_FailedToRetrieveImage {
            get {
                return ResourceManager.GetString("SearchThumbnail_FailedToRetrieveImage", resourceCulture);
            }
        }
        
        public static string SearchThumbnail_NoImageAvailable {
            get {
                return ResourceManager.GetString("SearchThumbnail_NoImageAvailable", resourceCulture);
            }
        }
        
        public static string SearchThumbnail_UnknownResult {
            get {
                return ResourceManager.GetString("SearchThumbnail_UnknownResult", resourceCulture);
            }
        }
        
        public static string SelectSearchCategoryLayout_AddToSearchButton {
            get {
                return ResourceManager.GetString("SelectSearchCategoryLayout_AddToSearchButton", resourceCulture);
            }
        }
        
        public static string SelectSearchCategoryLayout_NewSearchButton {
            get {
                return ResourceManager.GetString("SelectSearchCategoryLayout_NewSearchButton", resourceCulture);
            }
        }
        
        public static string SmartMapPreview_CameraNotOnMap {
            get {
                return ResourceManager.GetString("SmartMapPreview_CameraNotOnMap", resourceCulture);
            }
        }
        
        public static string SmartSearchFilterEditControlHeaderText {
            get {
                return ResourceManager.GetString("SmartSearchFilterEditControlHeaderText", resourceCulture);
            }
        }
        
        public static string SmartSearchFilterEditControlHideMaskButton {
            get {
                return ResourceManager.GetString("SmartSearchFilterEditControlHideMaskButton", resourceCulture);
            }
        }
        
        public static string SmartSearchFilterEditControlHideMaskButtonTooltip {
            get {
                return ResourceManager.GetString("SmartSearchFilterEditControlHideMaskButtonTooltip", resourceCulture);
            }
        }
        
        public static string SmartSearchFilterEditControlHintText {
            get {
                return ResourceManager.GetString("SmartSearchFilterEditControlHintText", resourceCulture);
            }
        }
        
        public static string SmartSearchFilterEditControlMaskAddSelection {
            get {
                return ResourceManager.GetString("SmartSearchFilterEditControlMaskAddSelection", resourceCulture);
            }
        }
        
        public static string SmartSearchFilterEditControlMaskSubtractSelection {
            get {
                return ResourceManager.GetString("SmartSearchFilterEditControlMaskSubtractSelection", resourceCulture);
            }
        }
        
        public static string SmartSearchFilterEditControlMotionThreshold {
            get {
                return ResourceManager.GetString("SmartSearchFilterEditControlMotionThreshold", resourceCulture);
            }
        }
        
        public static string SmartSearchFilterEditControlMotionThresholdHigh {
            get {
                return ResourceManager.GetString("SmartSearchFilterEditControlMotionThresholdHigh", resourceCulture);
            }
        }
        
        public static string SmartSearchFilterEditControlMotionThresholdLow {
            get {
                return ResourceManager.GetString("SmartSearchFilterEditControlMotionThresholdLow", resourceCulture);
            }
        }
        
        public static string SmartSearchFilterEditControlResetButton {
            get {
                return ResourceManager.GetString("SmartSearchFilterEditControlResetButton", resourceCulture);
            }
        }
        
        public static string SmartSearchFilterEditControlSelectionText {
            get {
                return ResourceManager.GetString("SmartSearchFilterEditControlSelectionText", resourceCulture);
            }
        }
        
        public static string SmartSearchFilterEditControlWarningNoSmartSearchRights {
            get {
                return ResourceManager.GetString("SmartSearchFilterEditControlWarningNoSmartSearchRights", resourceCulture);
            }
        }
        
        public static string SmartSearchFilterEditControlWatermark {
            get {
                return ResourceManager.GetString("SmartSearchFilterEditControlWatermark", resourceCulture);
            }
        }
        
        public static string ThumbnailOverlayAfterRecordings {
            get {
                return ResourceManager.GetString("ThumbnailOverlayAfterRecordings", resourceCulture);
            }
        }
        
        public static string ThumbnailOverlayBeforeRecordings {
            get {
                return ResourceManager.GetString("ThumbnailOverlayBeforeRecordings", resourceCulture);
            }
        }
        
        public static string ThumbnailSliderTitle {
            get {
                return ResourceManager.GetString("ThumbnailSliderTitle", resourceCulture);
            }
        }
        
        public static string TimeScopeDisplay_AbsoluteTimespan {
            get {
                return ResourceManager.GetString("TimeScopeDisplay_AbsoluteTimespan", resourceCulture);
            }
        }
        
        public static string TimeScopeDisplay_AbsoluteTimespanDuration {
            get {
                return ResourceManager.GetString("TimeScopeDisplay_AbsoluteTimespanDuration", resourceCulture);
            }
        }
        
        public static string TimeScopeDisplay_AbsoluteTimespanFrom {
            get {
                return ResourceManager.GetString("TimeScopeDisplay_AbsoluteTimespanFrom", resourceCulture);
            }
        }
        
        public static string TimeScopeDisplay_AbsoluteTimespanTo {
            get {
                return ResourceManager.GetString("TimeScopeDisplay_AbsoluteTimespanTo", resourceCulture);
            }
        }
        
        public static string TimeScopeDisplay_RelativeTimespan {
            get {
                return ResourceManager.GetString("TimeScopeDisplay_RelativeTimespan", resourceCulture);
            }
        }
    }
}
