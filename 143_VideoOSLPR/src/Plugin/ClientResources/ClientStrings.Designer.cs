namespace VideoOS.LPR.ClientResources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ClientStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ClientStrings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.LPR.Plugin.ClientResources.ClientStrings", typeof(ClientStrings).Assembly);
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
        
        public static string AddLicensePlateItemsWindow_WindowTitle {
            get {
                return ResourceManager.GetString("AddLicensePlateItemsWindow_WindowTitle", resourceCulture);
            }
        }
        
        public static string AddToListDialogAdd {
            get {
                return ResourceManager.GetString("AddToListDialogAdd", resourceCulture);
            }
        }
        
        public static string AddToListDialogCancel {
            get {
                return ResourceManager.GetString("AddToListDialogCancel", resourceCulture);
            }
        }
        
        public static string AddToListDialogText {
            get {
                return ResourceManager.GetString("AddToListDialogText", resourceCulture);
            }
        }
        
        public static string AddToListDialogTitle {
            get {
                return ResourceManager.GetString("AddToListDialogTitle", resourceCulture);
            }
        }
        
        public static string CameraUserControl_CameraNotAvailable {
            get {
                return ResourceManager.GetString("CameraUserControl_CameraNotAvailable", resourceCulture);
            }
        }
        
        public static string ChangeLicensePlateListContentsWindow_AddButton {
            get {
                return ResourceManager.GetString("ChangeLicensePlateListContentsWindow_AddButton", resourceCulture);
            }
        }
        
        public static string ChangeLicensePlateListContentsWindow_CancelButton {
            get {
                return ResourceManager.GetString("ChangeLicensePlateListContentsWindow_CancelButton", resourceCulture);
            }
        }
        
        public static string ChangeLicensePlateListContentsWindow_DeleteButton {
            get {
                return ResourceManager.GetString("ChangeLicensePlateListContentsWindow_DeleteButton", resourceCulture);
            }
        }
        
        public static string ChangeLicensePlateListContentsWindow_EditButton {
            get {
                return ResourceManager.GetString("ChangeLicensePlateListContentsWindow_EditButton", resourceCulture);
            }
        }
        
        public static string ChangeLicensePlateListContentsWindow_ErrorPopupMessage {
            get {
                return ResourceManager.GetString("ChangeLicensePlateListContentsWindow_ErrorPopupMessage", resourceCulture);
            }
        }
        
        public static string ChangeLicensePlateListContentsWindow_ErrorPopupTitle {
            get {
                return ResourceManager.GetString("ChangeLicensePlateListContentsWindow_ErrorPopupTitle", resourceCulture);
            }
        }
        
        public static string ChangeLicensePlateListContentsWindow_OkButton {
            get {
                return ResourceManager.GetString("ChangeLicensePlateListContentsWindow_OkButton", resourceCulture);
            }
        }
        
        public static string ChooseExportDestinationPage_DirectoryLabel {
            get {
                return ResourceManager.GetString("ChooseExportDestinationPage_DirectoryLabel", resourceCulture);
            }
        }
        
        public static string ChooseExportDestinationPage_ExportFileCreationFailedMessage {
            get {
                return ResourceManager.GetString("ChooseExportDestinationPage_ExportFileCreationFailedMessage", resourceCulture);
            }
        }
        
        public static string ChooseExportDestinationPage_ExportFileCreationFailedMessageboxTitle {
            get {
                return ResourceManager.GetString("ChooseExportDestinationPage_ExportFileCreationFailedMessageboxTitle", resourceCulture);
            }
        }
        
        public static string ChooseExportDestinationPage_FileNameLabel {
            get {
                return ResourceManager.GetString("ChooseExportDestinationPage_FileNameLabel", resourceCulture);
            }
        }
        
        public static string ChooseExportFilePage_Title {
            get {
                return ResourceManager.GetString("ChooseExportFilePage_Title", resourceCulture);
            }
        }
        
        public static string ChooseImportFilePage_AppendRadioButton {
            get {
                return ResourceManager.GetString("ChooseImportFilePage_AppendRadioButton", resourceCulture);
            }
        }
        
        public static string ChooseImportFilePage_FileLocationLabel {
            get {
                return ResourceManager.GetString("ChooseImportFilePage_FileLocationLabel", resourceCulture);
            }
        }
        
        public static string ChooseImportFilePage_ImportTypeLabel {
            get {
                return ResourceManager.GetString("ChooseImportFilePage_ImportTypeLabel", resourceCulture);
            }
        }
        
        public static string ChooseImportFilePage_ReplaceRadioButton {
            get {
                return ResourceManager.GetString("ChooseImportFilePage_ReplaceRadioButton", resourceCulture);
            }
        }
        
        public static string ChooseImportFilePage_Title {
            get {
                return ResourceManager.GetString("ChooseImportFilePage_Title", resourceCulture);
            }
        }
        
        public static string ComboBoxWithSearch_GenericSearch {
            get {
                return ResourceManager.GetString("ComboBoxWithSearch_GenericSearch", resourceCulture);
            }
        }
        
        public static string CountryModule_A {
            get {
                return ResourceManager.GetString("CountryModule_A", resourceCulture);
            }
        }
        
        public static string CountryModule_AL {
            get {
                return ResourceManager.GetString("CountryModule_AL", resourceCulture);
            }
        }
        
        public static string CountryModule_AM {
            get {
                return ResourceManager.GetString("CountryModule_AM", resourceCulture);
            }
        }
        
        public static string CountryModule_AND {
            get {
                return ResourceManager.GetString("CountryModule_AND", resourceCulture);
            }
        }
        
        public static string CountryModule_ANG {
            get {
                return ResourceManager.GetString("CountryModule_ANG", resourceCulture);
            }
        }
        
        public static string CountryModule_AUS {
            get {
                return ResourceManager.GetString("CountryModule_AUS", resourceCulture);
            }
        }
        
        public static string CountryModule_AUS_ACT {
            get {
                return ResourceManager.GetString("CountryModule_AUS_ACT", resourceCulture);
            }
        }
        
        public static string CountryModule_AUS_FI {
            get {
                return ResourceManager.GetString("CountryModule_AUS_FI", resourceCulture);
            }
        }
        
        public static string CountryModule_AUS_NSW {
            get {
                return ResourceManager.GetString("CountryModule_AUS_NSW", resourceCulture);
            }
        }
        
        public static string CountryModule_AUS_NT {
            get {
                return ResourceManager.GetString("CountryModule_AUS_NT", resourceCulture);
            }
        }
        
        public static string CountryModule_AUS_QLD {
            get {
                return ResourceManager.GetString("CountryModule_AUS_QLD", resourceCulture);
            }
        }
        
        public static string CountryModule_AUS_SA {
            get {
                return ResourceManager.GetString("CountryModule_AUS_SA", resourceCulture);
            }
        }
        
        public static string CountryModule_AUS_TAS {
            get {
                return ResourceManager.GetString("CountryModule_AUS_TAS", resourceCulture);
            }
        }
        
        public static string CountryModule_AUS_VIC {
            get {
                return ResourceManager.GetString("CountryModule_AUS_VIC", resourceCulture);
            }
        }
        
        public static string CountryModule_AUS_WA {
            get {
                return ResourceManager.GetString("CountryModule_AUS_WA", resourceCulture);
            }
        }
        
        public static string CountryModule_AW {
            get {
                return ResourceManager.GetString("CountryModule_AW", resourceCulture);
            }
        }
        
        public static string CountryModule_AZ {
            get {
                return ResourceManager.GetString("CountryModule_AZ", resourceCulture);
            }
        }
        
        public static string CountryModule_B {
            get {
                return ResourceManager.GetString("CountryModule_B", resourceCulture);
            }
        }
        
        public static string CountryModule_BD {
            get {
                return ResourceManager.GetString("CountryModule_BD", resourceCulture);
            }
        }
        
        public static string CountryModule_BF {
            get {
                return ResourceManager.GetString("CountryModule_BF", resourceCulture);
            }
        }
        
        public static string CountryModule_BG {
            get {
                return ResourceManager.GetString("CountryModule_BG", resourceCulture);
            }
        }
        
        public static string CountryModule_BIH {
            get {
                return ResourceManager.GetString("CountryModule_BIH", resourceCulture);
            }
        }
        
        public static string CountryModule_BM {
            get {
                return ResourceManager.GetString("CountryModule_BM", resourceCulture);
            }
        }
        
        public static string CountryModule_BOL {
            get {
                return ResourceManager.GetString("CountryModule_BOL", resourceCulture);
            }
        }
        
        public static string CountryModule_BQ {
            get {
                return ResourceManager.GetString("CountryModule_BQ", resourceCulture);
            }
        }
        
        public static string CountryModule_BR {
            get {
                return ResourceManager.GetString("CountryModule_BR", resourceCulture);
            }
        }
        
        public static string CountryModule_BRN {
            get {
                return ResourceManager.GetString("CountryModule_BRN", resourceCulture);
            }
        }
        
        public static string CountryModule_BRU {
            get {
                return ResourceManager.GetString("CountryModule_BRU", resourceCulture);
            }
        }
        
        public static string CountryModule_BS {
            get {
                return ResourceManager.GetString("CountryModule_BS", resourceCulture);
            }
        }
        
        public static string CountryModule_BU {
            get {
                return ResourceManager.GetString("CountryModule_BU", resourceCulture);
            }
        }
        
        public static string CountryModule_BUR {
            get {
                return ResourceManager.GetString("CountryModule_BUR", resourceCulture);
            }
        }
        
        public static string CountryModule_BW {
            get {
                return ResourceManager.GetString("CountryModule_BW", resourceCulture);
            }
        }
        
        public static string CountryModule_BY {
            get {
                return ResourceManager.GetString("CountryModule_BY", resourceCulture);
            }
        }
        
        public static string CountryModule_BZ {
            get {
                return ResourceManager.GetString("CountryModule_BZ", resourceCulture);
            }
        }
        
        public static string CountryModule_CDN {
            get {
                return ResourceManager.GetString("CountryModule_CDN", resourceCulture);
            }
        }
        
        public static string CountryModule_CDN_AB {
            get {
                return ResourceManager.GetString("CountryModule_CDN_AB", resourceCulture);
            }
        }
        
        public static string CountryModule_CDN_BC {
            get {
                return ResourceManager.GetString("CountryModule_CDN_BC", resourceCulture);
            }
        }
        
        public static string CountryModule_CDN_MB {
            get {
                return ResourceManager.GetString("CountryModule_CDN_MB", resourceCulture);
            }
        }
        
        public static string CountryModule_CDN_NB {
            get {
                return ResourceManager.GetString("CountryModule_CDN_NB", resourceCulture);
            }
        }
        
        public static string CountryModule_CDN_NL {
            get {
                return ResourceManager.GetString("CountryModule_CDN_NL", resourceCulture);
            }
        }
        
        public static string CountryModule_CDN_NS {
            get {
                return ResourceManager.GetString("CountryModule_CDN_NS", resourceCulture);
            }
        }
        
        public static string CountryModule_CDN_NT {
            get {
                return ResourceManager.GetString("CountryModule_CDN_NT", resourceCulture);
            }
        }
        
        public static string CountryModule_CDN_NU {
            get {
                return ResourceManager.GetString("CountryModule_CDN_NU", resourceCulture);
            }
        }
        
        public static string CountryModule_CDN_ON {
            get {
                return ResourceManager.GetString("CountryModule_CDN_ON", resourceCulture);
            }
        }
        
        public static string CountryModule_CDN_PE {
            get {
                return ResourceManager.GetString("CountryModule_CDN_PE", resourceCulture);
            }
        }
        
        public static string CountryModule_CDN_QC {
            get {
                return ResourceManager.GetString("CountryModule_CDN_QC", resourceCulture);
            }
        }
        
        public static string CountryModule_CDN_SK {
            get {
                return ResourceManager.GetString("CountryModule_CDN_SK", resourceCulture);
            }
        }
        
        public static string CountryModule_CDN_YT {
            get {
                return ResourceManager.GetString("CountryModule_CDN_YT", resourceCulture);
            }
        }
        
        public static string CountryModule_CGO {
            get {
                return ResourceManager.GetString("CountryModule_CGO", resourceCulture);
            }
        }
        
        public static string CountryModule_CH {
            get {
                return ResourceManager.GetString("CountryModule_CH", resourceCulture);
            }
        }
        
        public static string CountryModule_CI {
            get {
                return ResourceManager.GetString("CountryModule_CI", resourceCulture);
            }
        }
        
        public static string CountryModule_CL {
            get {
                return ResourceManager.GetString("CountryModule_CL", resourceCulture);
            }
        }
        
        public static string CountryModule_CMR {
            get {
                return ResourceManager.GetString("CountryModule_CMR", resourceCulture);
            }
        }
        
        public static string CountryModule_CN {
            get {
                return ResourceManager.GetString("CountryModule_CN", resourceCulture);
            }
        }
        
        public static string CountryModule_CO {
            get {
                return ResourceManager.GetString("CountryModule_CO", resourceCulture);
            }
        }
        
        public static string CountryModule_CR {
            get {
                return ResourceManager.GetString("CountryModule_CR", resourceCulture);
            }
        }
        
        public static string CountryModule_CW {
            get {
                return ResourceManager.GetString("CountryModule_CW", resourceCulture);
            }
        }
        
        public static string CountryModule_CY {
            get {
                return ResourceManager.GetString("CountryModule_CY", resourceCulture);
            }
        }
        
        public static string CountryModule_CZ {
            get {
                return ResourceManager.GetString("CountryModule_CZ", resourceCulture);
            }
        }
        
        public static string CountryModule_D {
            get {
                return ResourceManager.GetString("CountryModule_D", resourceCulture);
            }
        }
        
        public static string CountryModule_DJI {
            get {
                return ResourceManager.GetString("CountryModule_DJI", resourceCulture);
            }
        }
        
        public static string CountryModule_DK {
            get {
                return ResourceManager.GetString("CountryModule_DK", resourceCulture);
            }
        }
        
        public static string CountryModule_DOM {
            get {
                return ResourceManager.GetString("CountryModule_DOM", resourceCulture);
            }
        }
        
        public static string CountryModule_DZ {
            get {
                return ResourceManager.GetString("CountryModule_DZ", resourceCulture);
            }
        }
        
        public static string CountryModule_E {
            get {
                return ResourceManager.GetString("CountryModule_E", resourceCulture);
            }
        }
        
        public static string CountryModule_EAK {
            get {
                return ResourceManager.GetString("CountryModule_EAK", resourceCulture);
            }
        }
        
        public static string CountryModule_EAT {
            get {
                return ResourceManager.GetString("CountryModule_EAT", resourceCulture);
            }
        }
        
        public static string CountryModule_EAU {
            get {
                return ResourceManager.GetString("CountryModule_EAU", resourceCulture);
            }
        }
        
        public static string CountryModule_EC {
            get {
                return ResourceManager.GetString("CountryModule_EC", resourceCulture);
            }
        }
        
        public static string CountryModule_ES {
            get {
                return ResourceManager.GetString("CountryModule_ES", resourceCulture);
            }
        }
        
        public static string CountryModule_EST {
            get {
                return ResourceManager.GetString("CountryModule_EST", resourceCulture);
            }
        }
        
        public static string CountryModule_ET {
            get {
                return ResourceManager.GetString("CountryModule_ET", resourceCulture);
            }
        }
        
        public static string CountryModule_EU {
            get {
                return ResourceManager.GetString("CountryModule_EU", resourceCulture);
            }
        }
        
        public static string CountryModule_F {
            get {
                return ResourceManager.GetString("CountryModule_F", resourceCulture);
            }
        }
        
        public static string CountryModule_FIN {
            get {
                return ResourceManager.GetString("CountryModule_FIN", resourceCulture);
            }
        }
        
        public static string CountryModule_FL {
            get {
                return ResourceManager.GetString("CountryModule_FL", resourceCulture);
            }
        }
        
        public static string CountryModule_FO {
            get {
                return ResourceManager.GetString("CountryModule_FO", resourceCulture);
            }
        }
        
        public static string CountryModule_GB {
            get {
                return ResourceManager.GetString("CountryModule_GB", resourceCulture);
            }
        }
        
        public static string CountryModule_GBZ {
            get {
                return ResourceManager.GetString("CountryModule_GBZ", resourceCulture);
            }
        }
        
        public static string CountryModule_GCA {
            get {
                return ResourceManager.GetString("CountryModule_GCA", resourceCulture);
            }
        }
        
        public static string CountryModule_GE {
            get {
                return ResourceManager.GetString("CountryModule_GE", resourceCulture);
            }
        }
        
        public static string CountryModule_GH {
            get {
                return ResourceManager.GetString("CountryModule_GH", resourceCulture);
            }
        }
        
        public static string CountryModule_GR {
            get {
                return ResourceManager.GetString("CountryModule_GR", resourceCulture);
            }
        }
        
        public static string CountryModule_GUY {
            get {
                return ResourceManager.GetString("CountryModule_GUY", resourceCulture);
            }
        }
        
        public static string CountryModule_H {
            get {
                return ResourceManager.GetString("CountryModule_H", resourceCulture);
            }
        }
        
        public static string CountryModule_HK {
            get {
                return ResourceManager.GetString("CountryModule_HK", resourceCulture);
            }
        }
        
        public static string CountryModule_HKJ {
            get {
                return ResourceManager.GetString("CountryModule_HKJ", resourceCulture);
            }
        }
        
        public static string CountryModule_HON {
            get {
                return ResourceManager.GetString("CountryModule_HON", resourceCulture);
            }
        }
        
        public static string CountryModule_HR {
            get {
                return ResourceManager.GetString("CountryModule_HR", resourceCulture);
            }
        }
        
        public static string CountryModule_I {
            get {
                return ResourceManager.GetString("CountryModule_I", resourceCulture);
            }
        }
        
        public static string CountryModule_IL {
            get {
                return ResourceManager.GetString("CountryModule_IL", resourceCulture);
            }
        }
        
        public static string CountryModule_IND {
            get {
                return ResourceManager.GetString("CountryModule_IND", resourceCulture);
            }
        }
        
        public static string CountryModule_IR {
            get {
                return ResourceManager.GetString("CountryModule_IR", resourceCulture);
            }
        }
        
        public static string CountryModule_IRL {
            get {
                return ResourceManager.GetString("CountryModule_IRL", resourceCulture);
            }
        }
        
        public static string CountryModule_IRQ {
            get {
                return ResourceManager.GetString("CountryModule_IRQ", resourceCulture);
            }
        }
        
        public static string CountryModule_IS {
            get {
                return ResourceManager.GetString("CountryModule_IS", resourceCulture);
            }
        }
        
        public static string CountryModule_J {
            get {
                return ResourceManager.GetString("CountryModule_J", resourceCulture);
            }
        }
        
        public static string CountryModule_JA {
            get {
                return ResourceManager.GetString("CountryModule_JA", resourceCulture);
            }
        }
        
        public static string CountryModule_KS {
            get {
                return ResourceManager.GetString("CountryModule_KS", resourceCulture);
            }
        }
        
        public static string CountryModule_KSA {
            get {
                return ResourceManager.GetString("CountryModule_KSA", resourceCulture);
            }
        }
        
        public static string CountryModule_KWT {
            get {
                return ResourceManager.GetString("CountryModule_KWT", resourceCulture);
            }
        }
        
        public static string CountryModule_KZ {
            get {
                return ResourceManager.GetString("CountryModule_KZ", resourceCulture);
            }
        }
        
        public static string CountryModule_L {
            get {
                return ResourceManager.GetString("CountryModule_L", resourceCulture);
            }
        }
        
        public static string CountryModule_LAR {
            get {
                return ResourceManager.GetString("CountryModule_LAR", resourceCulture);
            }
        }
        
        public static string CountryModule_LS {
            get {
                return ResourceManager.GetString("CountryModule_LS", resourceCulture);
            }
        }
        
        public static string CountryModule_LT {
            get {
                return ResourceManager.GetString("CountryModule_LT", resourceCulture);
            }
        }
        
        public static string CountryModule_LV {
            get {
                return ResourceManager.GetString("CountryModule_LV", resourceCulture);
            }
        }
        
        public static string CountryModule_M {
            get {
                return ResourceManager.GetString("CountryModule_M", resourceCulture);
            }
        }
        
        public static string CountryModule_MA {
            get {
                return ResourceManager.GetString("CountryModule_MA", resourceCulture);
            }
        }
        
        public static string CountryModule_MAL {
            get {
                return ResourceManager.GetString("CountryModule_MAL", resourceCulture);
            }
        }
        
        public static string CountryModule_MC {
            get {
                return ResourceManager.GetString("CountryModule_MC", resourceCulture);
            }
        }
        
        public static string CountryModule_MCO {
            get {
                return ResourceManager.GetString("CountryModule_MCO", resourceCulture);
            }
        }
        
        public static string CountryModule_MD {
            get {
                return ResourceManager.GetString("CountryModule_MD", resourceCulture);
            }
        }
        
        public static string CountryModule_MEX {
            get {
                return ResourceManager.GetString("CountryModule_MEX", resourceCulture);
            }
        }
        
        public static string CountryModule_MEX_NL {
            get {
                return ResourceManager.GetString("CountryModule_MEX_NL", resourceCulture);
            }
        }
        
        public static string CountryModule_MGL {
            get {
                return ResourceManager.GetString("CountryModule_MGL", resourceCulture);
            }
        }
        
        public static string CountryModule_MK {
            get {
                return ResourceManager.GetString("CountryModule_MK", resourceCulture);
            }
        }
        
        public static string CountryModule_MNE {
            get {
                return ResourceManager.GetString("CountryModule_MNE", resourceCulture);
            }
        }
        
        public static string CountryModule_MOC {
            get {
                return ResourceManager.GetString("CountryModule_MOC", resourceCulture);
            }
        }
        
        public static string CountryModule_MS {
            get {
                return ResourceManager.GetString("CountryModule_MS", resourceCulture);
            }
        }
        
        public static string CountryModule_N {
            get {
                return ResourceManager.GetString("CountryModule_N", resourceCulture);
            }
        }
        
        public static string CountryModule_NAM {
            get {
                return ResourceManager.GetString("CountryModule_NAM", resourceCulture);
            }
        }
        
        public static string CountryModule_NIC {
            get {
                return ResourceManager.GetString("CountryModule_NIC", resourceCulture);
            }
        }
        
        public static string CountryModule_NL {
            get {
                return ResourceManager.GetString("CountryModule_NL", resourceCulture);
            }
        }
        
        public static string CountryModule_NZ {
            get {
                return ResourceManager.GetString("CountryModule_NZ", resourceCulture);
            }
        }
        
        public static string CountryModule_OM {
            get {
                return ResourceManager.GetString("CountryModule_OM", resourceCulture);
            }
        }
        
        public static string CountryModule_P {
            get {
                return ResourceManager.GetString("CountryModule_P", resourceCulture);
            }
        }
        
        public static string CountryModule_PA {
            get {
                return ResourceManager.GetString("CountryModule_PA", resourceCulture);
            }
        }
        
        public static string CountryModule_PE {
            get {
                return ResourceManager.GetString("CountryModule_PE", resourceCulture);
            }
        }
        
        public static string CountryModule_PK {
            get {
                return ResourceManager.GetString("CountryModule_PK", resourceCulture);
            }
        }
        
        public static string CountryModule_PL {
            get {
                return ResourceManager.GetString("CountryModule_PL", resourceCulture);
            }
        }
        
        public static string CountryModule_PNG {
            get {
                return ResourceManager.GetString("CountryModule_PNG", resourceCulture);
            }
        }
        
        public static string CountryModule_PR {
            get {
                return ResourceManager.GetString("CountryModule_PR", resourceCulture);
            }
        }
        
        public static string CountryModule_PS {
            get {
                return ResourceManager.GetString("CountryModule_PS", resourceCulture);
            }
        }
        
        public static string CountryModule_PY {
            get {
                return ResourceManager.GetString("CountryModule_PY", resourceCulture);
            }
        }
        
        public static string CountryModule_Q {
            get {
                return ResourceManager.GetString("CountryModule_Q", resourceCulture);
            }
        }
        
        public static string CountryModule_RA {
            get {
                return ResourceManager.GetString("CountryModule_RA", resourceCulture);
            }
        }
        
        public static string CountryModule_RB {
            get {
                return ResourceManager.GetString("CountryModule_RB", resourceCulture);
            }
        }
        
        public static string CountryModule_RC {
            get {
                return ResourceManager.GetString("CountryModule_RC", resourceCulture);
            }
        }
        
        public static string CountryModule_RCB {
            get {
                return ResourceManager.GetString("CountryModule_RCB", resourceCulture);
            }
        }
        
        public static string CountryModule_RCH {
            get {
                return ResourceManager.GetString("CountryModule_RCH", resourceCulture);
            }
        }
        
        public static string CountryModule_RI {
            get {
                return ResourceManager.GetString("CountryModule_RI", resourceCulture);
            }
        }
        
        public static string CountryModule_RKS {
            get {
                return ResourceManager.GetString("CountryModule_RKS", resourceCulture);
            }
        }
        
        public static string CountryModule_RMM {
            get {
                return ResourceManager.GetString("CountryModule_RMM", resourceCulture);
            }
        }
        
        public static string CountryModule_RO {
            get {
                return ResourceManager.GetString("CountryModule_RO", resourceCulture);
            }
        }
        
        public static string CountryModule_ROK {
            get {
                return ResourceManager.GetString("CountryModule_ROK", resourceCulture);
            }
        }
        
        public static string CountryModule_ROU {
            get {
                return ResourceManager.GetString("CountryModule_ROU", resourceCulture);
            }
        }
        
        public static string CountryModule_RP {
            get {
                return ResourceManager.GetString("CountryModule_RP", resourceCulture);
            }
        }
        
        public static string CountryModule_RUS {
            get {
                return ResourceManager.GetString("CountryModule_RUS", resourceCulture);
            }
        }
        
        public static string CountryModule_RWA {
            get {
                return ResourceManager.GetString("CountryModule_RWA", resourceCulture);
            }
        }
        
        public static string CountryModule_S {
            get {
                return ResourceManager.GetString("CountryModule_S", resourceCulture);
            }
        }
        
        public static string CountryModule_SA {
            get {
                return ResourceManager.GetString("CountryModule_SA", resourceCulture);
            }
        }
        
        public static string CountryModule_SD {
            get {
                return ResourceManager.GetString("CountryModule_SD", resourceCulture);
            }
        }
        
        public static string CountryModule_SGP {
            get {
                return ResourceManager.GetString("CountryModule_SGP", resourceCulture);
            }
        }
        
        public static string CountryModule_SK {
            get {
                return ResourceManager.GetString("CountryModule_SK", resourceCulture);
            }
        }
        
        public static string CountryModule_SLO {
            get {
                return ResourceManager.GetString("CountryModule_SLO", resourceCulture);
            }
        }
        
        public static string CountryModule_SME {
            get {
                return ResourceManager.GetString("CountryModule_SME", resourceCulture);
            }
        }
        
        public static string CountryModule_SN {
            get {
                return ResourceManager.GetString("CountryModule_SN", resourceCulture);
            }
        }
        
        public static string CountryModule_SRB {
            get {
                return ResourceManager.GetString("CountryModule_SRB", resourceCulture);
            }
        }
        
        public static string CountryModule_T {
            get {
                return ResourceManager.GetString("CountryModule_T", resourceCulture);
            }
        }
        
        public static string CountryModule_TG {
            get {
                return ResourceManager.GetString("CountryModule_TG", resourceCulture);
            }
        }
        
        public static string CountryModule_TJ {
            get {
                return ResourceManager.GetString("CountryModule_TJ", resourceCulture);
            }
        }
        
        public static string CountryModule_TM {
            get {
                return ResourceManager.GetString("CountryModule_TM", resourceCulture);
            }
        }
        
        public static string CountryModule_TN {
            get {
                return ResourceManager.GetString("CountryModule_TN", resourceCulture);
            }
        }
        
        public static string CountryModule_TR {
            get {
                return ResourceManager.GetString("CountryModule_TR", resourceCulture);
            }
        }
        
        public static string CountryModule_TT {
            get {
                return ResourceManager.GetString("CountryModule_TT", resourceCulture);
            }
        }
        
        public static string CountryModule_UA {
            get {
                return ResourceManager.GetString("CountryModule_UA", resourceCulture);
            }
        }
        
        public static string CountryModule_UAE {
            get {
                return ResourceManager.GetString("CountryModule_UAE", resourceCulture);
            }
        }
        
        public static string CountryModule_UAE_AJ {
            get {
                return ResourceManager.GetString("CountryModule_UAE_AJ", resourceCulture);
            }
        }
        
        public static string CountryModule_UAE_AZ {
            get {
                return ResourceManager.GetString("CountryModule_UAE_AZ", resourceCulture);
            }
        }
        
        public static string CountryModule_UAE_DU {
            get {
                return ResourceManager.GetString("CountryModule_UAE_DU", resourceCulture);
            }
        }
        
        public static string CountryModule_UAE_FU {
            get {
                return ResourceManager.GetString("CountryModule_UAE_FU", resourceCulture);
            }
        }
        
        public static string CountryModule_UAE_RK {
            get {
                return ResourceManager.GetString("CountryModule_UAE_RK", resourceCulture);
            }
        }
        
        public static string CountryModule_UAE_SH {
            get {
                return ResourceManager.GetString("CountryModule_UAE_SH", resourceCulture);
            }
        }
        
        public static string CountryModule_UAE_UQ {
            get {
                return ResourceManager.GetString("CountryModule_UAE_UQ", resourceCulture);
            }
        }
        
        public static string CountryModule_USA {
            get {
                return ResourceManager.GetString("CountryModule_USA", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_AK {
            get {
                return ResourceManager.GetString("CountryModule_USA_AK", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_AL {
            get {
                return ResourceManager.GetString("CountryModule_USA_AL", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_AR {
            get {
                return ResourceManager.GetString("CountryModule_USA_AR", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_AZ {
            get {
                return ResourceManager.GetString("CountryModule_USA_AZ", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_CA {
            get {
                return ResourceManager.GetString("CountryModule_USA_CA", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_CO {
            get {
                return ResourceManager.GetString("CountryModule_USA_CO", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_CT {
            get {
                return ResourceManager.GetString("CountryModule_USA_CT", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_DC {
            get {
                return ResourceManager.GetString("CountryModule_USA_DC", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_DE {
            get {
                return ResourceManager.GetString("CountryModule_USA_DE", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_FL {
            get {
                return ResourceManager.GetString("CountryModule_USA_FL", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_GA {
            get {
                return ResourceManager.GetString("CountryModule_USA_GA", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_GS {
            get {
                return ResourceManager.GetString("CountryModule_USA_GS", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_HI {
            get {
                return ResourceManager.GetString("CountryModule_USA_HI", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_IA {
            get {
                return ResourceManager.GetString("CountryModule_USA_IA", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_ID {
            get {
                return ResourceManager.GetString("CountryModule_USA_ID", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_IL {
            get {
                return ResourceManager.GetString("CountryModule_USA_IL", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_IN {
            get {
                return ResourceManager.GetString("CountryModule_USA_IN", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_KS {
            get {
                return ResourceManager.GetString("CountryModule_USA_KS", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_KY {
            get {
                return ResourceManager.GetString("CountryModule_USA_KY", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_LA {
            get {
                return ResourceManager.GetString("CountryModule_USA_LA", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_MA {
            get {
                return ResourceManager.GetString("CountryModule_USA_MA", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_MD {
            get {
                return ResourceManager.GetString("CountryModule_USA_MD", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_ME {
            get {
                return ResourceManager.GetString("CountryModule_USA_ME", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_MI {
            get {
                return ResourceManager.GetString("CountryModule_USA_MI", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_MN {
            get {
                return ResourceManager.GetString("CountryModule_USA_MN", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_MO {
            get {
                return ResourceManager.GetString("CountryModule_USA_MO", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_MS {
            get {
                return ResourceManager.GetString("CountryModule_USA_MS", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_MT {
            get {
                return ResourceManager.GetString("CountryModule_USA_MT", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_NC {
            get {
                return ResourceManager.GetString("CountryModule_USA_NC", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_ND {
            get {
                return ResourceManager.GetString("CountryModule_USA_ND", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_NE {
            get {
                return ResourceManager.GetString("CountryModule_USA_NE", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_NH {
            get {
                return ResourceManager.GetString("CountryModule_USA_NH", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_NJ {
            get {
                return ResourceManager.GetString("CountryModule_USA_NJ", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_NM {
            get {
                return ResourceManager.GetString("CountryModule_USA_NM", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_NV {
            get {
                return ResourceManager.GetString("CountryModule_USA_NV", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_NY {
            get {
                return ResourceManager.GetString("CountryModule_USA_NY", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_OH {
            get {
                return ResourceManager.GetString("CountryModule_USA_OH", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_OK {
            get {
                return ResourceManager.GetString("CountryModule_USA_OK", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_OR {
            get {
                return ResourceManager.GetString("CountryModule_USA_OR", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_PA {
            get {
                return ResourceManager.GetString("CountryModule_USA_PA", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_RI {
            get {
                return ResourceManager.GetString("CountryModule_USA_RI", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_SC {
            get {
                return ResourceManager.GetString("CountryModule_USA_SC", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_SD {
            get {
                return ResourceManager.GetString("CountryModule_USA_SD", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_TN {
            get {
                return ResourceManager.GetString("CountryModule_USA_TN", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_TX {
            get {
                return ResourceManager.GetString("CountryModule_USA_TX", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_UT {
            get {
                return ResourceManager.GetString("CountryModule_USA_UT", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_VA {
            get {
                return ResourceManager.GetString("CountryModule_USA_VA", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_VT {
            get {
                return ResourceManager.GetString("CountryModule_USA_VT", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_WA {
            get {
                return ResourceManager.GetString("CountryModule_USA_WA", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_WI {
            get {
                return ResourceManager.GetString("CountryModule_USA_WI", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_WV {
            get {
                return ResourceManager.GetString("CountryModule_USA_WV", resourceCulture);
            }
        }
        
        public static string CountryModule_USA_WY {
            get {
                return ResourceManager.GetString("CountryModule_USA_WY", resourceCulture);
            }
        }
        
        public static string CountryModule_UZ {
            get {
                return ResourceManager.GetString("CountryModule_UZ", resourceCulture);
            }
        }
        
        public static string CountryModule_VN {
            get {
                return ResourceManager.GetString("CountryModule_VN", resourceCulture);
            }
        }
        
        public static string CountryModule_WAN {
            get {
                return ResourceManager.GetString("CountryModule_WAN", resourceCulture);
            }
        }
        
        public static string CountryModule_X_AUS {
            get {
                return ResourceManager.GetString("CountryModule_X_AUS", resourceCulture);
            }
        }
        
        public static string CountryModule_X_BIC {
            get {
                return ResourceManager.GetString("CountryModule_X_BIC", resourceCulture);
            }
        }
        
        public static string CountryModule_X_DG {
            get {
                return ResourceManager.GetString("CountryModule_X_DG", resourceCulture);
            }
        }
        
        public static string CountryModule_X_EE {
            get {
                return ResourceManager.GetString("CountryModule_X_EE", resourceCulture);
            }
        }
        
        public static string CountryModule_X_EU {
            get {
                return ResourceManager.GetString("CountryModule_X_EU", resourceCulture);
            }
        }
        
        public static string CountryModule_X_NR {
            get {
                return ResourceManager.GetString("CountryModule_X_NR", resourceCulture);
            }
        }
        
        public static string CountryModule_X_USA {
            get {
                return ResourceManager.GetString("CountryModule_X_USA", resourceCulture);
            }
        }
        
        public static string CountryModule_X_XX {
            get {
                return ResourceManager.GetString("CountryModule_X_XX", resourceCulture);
            }
        }
        
        public static string CountryModule_YV {
            get {
                return ResourceManager.GetString("CountryModule_YV", resourceCulture);
            }
        }
        
        public static string CountryModule_ZA {
            get {
                return ResourceManager.GetString("CountryModule_ZA", resourceCulture);
            }
        }
        
        public static string CountryModule_ZA_EC {
            get {
                return ResourceManager.GetString("CountryModule_ZA_EC", resourceCulture);
            }
        }
        
        public static string CountryModule_ZA_FS {
            get {
                return ResourceManager.GetString("CountryModule_ZA_FS", resourceCulture);
            }
        }
        
        public static string CountryModule_ZA_GP {
            get {
                return ResourceManager.GetString("CountryModule_ZA_GP", resourceCulture);
            }
        }
        
        public static string CountryModule_ZA_LP {
            get {
                return ResourceManager.GetString("CountryModule_ZA_LP", resourceCulture);
            }
        }
        
        public static string CountryModule_ZA_MP {
            get {
                return ResourceManager.GetString("CountryModule_ZA_MP", resourceCulture);
            }
        }
        
        public static string CountryModule_ZA_NC {
            get {
                return ResourceManager.GetString("CountryModule_ZA_NC", resourceCulture);
            }
        }
        
        public static string CountryModule_ZA_NW {
            get {
                return ResourceManager.GetString("CountryModule_ZA_NW", resourceCulture);
            }
        }
        
        public static string CountryModule_ZA_WC {
            get {
                return ResourceManager.GetString("CountryModule_ZA_WC", resourceCulture);
            }
        }
        
        public static string CountryModule_ZA_ZN {
            get {
                return ResourceManager.GetString("CountryModule_ZA_ZN", resourceCulture);
            }
        }
        
        public static string CountryModule_ZW {
            get {
                return ResourceManager.GetString("CountryModule_ZW", resourceCulture);
            }
        }
        
        public static string CsvImportExport_CommaRadioButtonContent {
            get {
                return ResourceManager.GetString("CsvImportExport_CommaRadioButtonContent", resourceCulture);
            }
        }
        
        public static string CsvImportExport_RecordDelimiterLabel {
            get {
                return ResourceManager.GetString("CsvImportExport_RecordDelimiterLabel", resourceCulture);
            }
        }
        
        public static string CsvImportExport_SemicolonRadioButtonContent {
            get {
                return ResourceManager.GetString("CsvImportExport_SemicolonRadioButtonContent", resourceCulture);
            }
        }
        
        public static string CvsFileDialog_AllFiles {
            get {
                return ResourceManager.GetString("CvsFileDialog_AllFiles", resourceCulture);
            }
        }
        
        public static string CvsFileDialog_CsvFiles {
            get {
                return ResourceManager.GetString("CvsFileDialog_CsvFiles", resourceCulture);
            }
        }
        
        public static string CvsFileDialog_TextFiles {
            get {
                return ResourceManager.GetString("CvsFileDialog_TextFiles", resourceCulture);
            }
        }
        
        public static string DeleteLicensePlatesWindow_ConfirmationMessageBoxTitle {
            get {
                return ResourceManager.GetString("DeleteLicensePlatesWindow_ConfirmationMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string DeleteLicensePlatesWindow_Title {
            get {
                return ResourceManager.GetString("DeleteLicensePlatesWindow_Title", resourceCulture);
            }
        }
        
        public static string EditLicenePlatesWindow_Title {
            get {
                return ResourceManager.GetString("EditLicenePlatesWindow_Title", resourceCulture);
            }
        }
        
        public static string EditLicensePlatesWindow_DuplicateRegistrationNumbersDetected {
            get {
                return ResourceManager.GetString("EditLicensePlatesWindow_DuplicateRegistrationNumbersDetected", resourceCulture);
            }
        }
        
        public static string ErrorDialogCaption {
            get {
                return ResourceManager.GetString("ErrorDialogCaption", resourceCulture);
            }
        }
        
        public static string ErrorDialogEventServerConnectionFailed {
            get {
                return ResourceManager.GetString("ErrorDialogEventServerConnectionFailed", resourceCulture);
            }
        }
        
        public static string ErrorDialogEventServerNotRegistered {
            get {
                return ResourceManager.GetString("ErrorDialogEventServerNotRegistered", resourceCulture);
            }
        }
        
        public static string ErrorDialogImageServerConnectionFailed {
            get {
                return ResourceManager.GetString("ErrorDialogImageServerConnectionFailed", resourceCulture);
            }
        }
        
        public static string ErrorDialogInternalError {
            get {
                return ResourceManager.GetString("ErrorDialogInternalError", resourceCulture);
            }
        }
        
        public static string EventGroup_Lists {
            get {
                return ResourceManager.GetString("EventGroup_Lists", resourceCulture);
            }
        }
        
        public static string EventGroup_Status {
            get {
                return ResourceManager.GetString("EventGroup_Status", resourceCulture);
            }
        }
        
        public static string EventItemUserControl_AddToListToolTip {
            get {
                return ResourceManager.GetString("EventItemUserControl_AddToListToolTip", resourceCulture);
            }
        }
        
        public static string EventItemUserControl_LabelDecoratorFormat {
            get {
                return ResourceManager.GetString("EventItemUserControl_LabelDecoratorFormat", resourceCulture);
            }
        }
        
        public static string EventItemUserControl_RemoveFromListToolTip {
            get {
                return ResourceManager.GetString("EventItemUserControl_RemoveFromListToolTip", resourceCulture);
            }
        }
        
        public static string EventItemUserControl_SearchToolTip {
            get {
                return ResourceManager.GetString("EventItemUserControl_SearchToolTip", resourceCulture);
            }
        }
        
        public static string EventsViewItemPropertiesUserControl_ListOrderLabel {
            get {
                return ResourceManager.GetString("EventsViewItemPropertiesUserControl_ListOrderLabel", resourceCulture);
            }
        }
        
        public static string EventsViewItemPropertiesUserControl_ListOrderNormal {
            get {
                return ResourceManager.GetString("EventsViewItemPropertiesUserControl_ListOrderNormal", resourceCulture);
            }
        }
        
        public static string EventsViewItemPropertiesUserControl_ListOrderReverse {
            get {
                return ResourceManager.GetString("EventsViewItemPropertiesUserControl_ListOrderReverse", resourceCulture);
            }
        }
        
        public static string EventsViewItemPropertiesUserControl_SelectVideoSourceButton {
            get {
                return ResourceManager.GetString("EventsViewItemPropertiesUserControl_SelectVideoSourceButton", resourceCulture);
            }
        }
        
        public static string EventsViewItemPropertiesUserControl_ShowListPropertiesCheckBox {
            get {
                return ResourceManager.GetString("EventsViewItemPropertiesUserControl_ShowListPropertiesCheckBox", resourceCulture);
            }
        }
        
        public static string EventsViewItemPropertiesUserControl_VideoSourceLabel {
            get {
                return ResourceManager.GetString("EventsViewItemPropertiesUserControl_VideoSourceLabel", resourceCulture);
            }
        }
        
        public static string EventsViewItemUserControl_LPRListIsLiveOnly {
            get {
                return ResourceManager.GetString("EventsViewItemUserControl_LPRListIsLiveOnly", resourceCulture);
            }
        }
        
        public static string EventsViewItemUserControl_NoLPREntries {
            get {
                return ResourceManager.GetString("EventsViewItemUserControl_NoLPREntries", resourceCulture);
            }
        }
        
        public static string EventsViewItemUserControl_VideoSourceNotAvailable {
            get {
                return ResourceManager.GetString("EventsViewItemUserControl_VideoSourceNotAvailable", resourceCulture);
            }
        }
        
        public static string EventsViewItemUserControl_VideoSourceNotSelected {
            get {
                return ResourceManager.GetString("EventsViewItemUserControl_VideoSourceNotSelected", resourceCulture);
            }
        }
        
        public static string EventType_ServerError {
            get {
                return ResourceManager.GetString("EventType_ServerError", resourceCulture);
            }
        }
        
        public static string EventType_ServerRunning {
            get {
                return ResourceManager.GetString("EventType_ServerRunning", resourceCulture);
            }
        }
        
        public static string EventType_VideoSourceError {
            get {
                return ResourceManager.GetString("EventType_VideoSourceError", resourceCulture);
            }
        }
        
        public static string EventType_VideoSourceRunning {
            get {
                return ResourceManager.GetString("EventType_VideoSourceRunning", resourceCulture);
            }
        }
        
        public static string ExportLicensePlatesCompletePage_Title {
            get {
                return ResourceManager.GetString("ExportLicensePlatesCompletePage_Title", resourceCulture);
            }
        }
        
        public static string ExportLicensePlatesPage_HelpText {
            get {
                return ResourceManager.GetString("ExportLicensePlatesPage_HelpText", resourceCulture);
            }
        }
        
        public static string ExportLicensePlatesPage_NoLicensePlatesReturned {
            get {
                return ResourceManager.GetString("ExportLicensePlatesPage_NoLicensePlatesReturned", resourceCulture);
            }
        }
        
        public static string ExportLicensePlatesPage_ProgressTextExportFailed {
            get {
                return ResourceManager.GetString("ExportLicensePlatesPage_ProgressTextExportFailed", resourceCulture);
            }
        }
        
        public static string ExportLicensePlatesPage_Title {
            get {
                return ResourceManager.GetString("ExportLicensePlatesPage_Title", resourceCulture);
            }
        }
        
        public static string ExportLicensePlatesWizard_Title {
            get {
                return ResourceManager.GetString("ExportLicensePlatesWizard_Title", resourceCulture);
            }
        }
        
        public static string FromToTimePicker_CancelButton {
            get {
                return ResourceManager.GetString("FromToTimePicker_CancelButton", resourceCulture);
            }
        }
        
        public static string FromToTimePicker_FromLabel {
            get {
                return ResourceManager.GetString("FromToTimePicker_FromLabel", resourceCulture);
            }
        }
        
        public static string FromToTimePicker_SetButton {
            get {
                return ResourceManager.GetString("FromToTimePicker_SetButton", resourceCulture);
            }
        }
        
        public static string FromToTimePicker_ToLabel {
            get {
                return ResourceManager.GetString("FromToTimePicker_ToLabel", resourceCulture);
            }
        }
        
        public static string ImportLicensePlatesCompletePage_Title {
            get {
                return ResourceManager.GetString("ImportLicensePlatesCompletePage_Title", resourceCulture);
            }
        }
        
        public static string ImportLicensePlatesPage_HelpText {
            get {
                return ResourceManager.GetString("ImportLicensePlatesPage_HelpText", resourceCulture);
            }
        }
        
        public static string ImportLicensePlatesPage_ProgressTextImportFailed {
            get {
                return ResourceManager.GetString("ImportLicensePlatesPage_ProgressTextImportFailed", resourceCulture);
            }
        }
        
        public static string ImportLicensePlatesPage_ProgressTextImportFailedReplaceNotSupported {
            get {
                return ResourceManager.GetString("ImportLicensePlatesPage_ProgressTextImportFailedReplaceNotSupported", resourceCulture);
            }
        }
        
        public static string ImportLicensePlatesPage_Title {
            get {
                return ResourceManager.GetString("ImportLicensePlatesPage_Title", resourceCulture);
            }
        }
        
        public static string ImportLicensePlatesWizard_ErrorReadingFromFile {
            get {
                return ResourceManager.GetString("ImportLicensePlatesWizard_ErrorReadingFromFile", resourceCulture);
            }
        }
        
        public static string ImportLicensePlatesWizard_Title {
            get {
                return ResourceManager.GetString("ImportLicensePlatesWizard_Title", resourceCulture);
            }
        }
        
        public static string ListUnlisted {
            get {
                return ResourceManager.GetString("ListUnlisted", resourceCulture);
            }
        }
        
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        public static string LPREventDetailsView_PlateStyle {
            get {
                return ResourceManager.GetString("LPREventDetailsView_PlateStyle", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleAliasesTabAliases {
            get {
                return ResourceManager.GetString("LPRPlateStyleAliasesTabAliases", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleAliasesTabStyles {
            get {
                return ResourceManager.GetString("LPRPlateStyleAliasesTabStyles", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleAliasesView_AddButton {
            get {
                return ResourceManager.GetString("LPRPlateStyleAliasesView_AddButton", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleAliasesView_AliasColumnHeader {
            get {
                return ResourceManager.GetString("LPRPlateStyleAliasesView_AliasColumnHeader", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleAliasesView_CountryCodeColumnHeader {
            get {
                return ResourceManager.GetString("LPRPlateStyleAliasesView_CountryCodeColumnHeader", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleAliasesView_DeleteButton {
            get {
                return ResourceManager.GetString("LPRPlateStyleAliasesView_DeleteButton", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleAliasesView_DescriptionColumnHeader {
            get {
                return ResourceManager.GetString("LPRPlateStyleAliasesView_DescriptionColumnHeader", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleAliasesView_EditButton {
            get {
                return ResourceManager.GetString("LPRPlateStyleAliasesView_EditButton", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleAliasesView_Info {
            get {
                return ResourceManager.GetString("LPRPlateStyleAliasesView_Info", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleAliasesView_SearchHint {
            get {
                return ResourceManager.GetString("LPRPlateStyleAliasesView_SearchHint", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleAliasesView_SubTitle {
            get {
                return ResourceManager.GetString("LPRPlateStyleAliasesView_SubTitle", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleAliasesView_SubTitleHyperlink {
            get {
                return ResourceManager.GetString("LPRPlateStyleAliasesView_SubTitleHyperlink", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleAliasesView_SummaryHeadingAllPlateStyleAliases {
            get {
                return ResourceManager.GetString("LPRPlateStyleAliasesView_SummaryHeadingAllPlateStyleAliases", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleAliasesView_TabTitle {
            get {
                return ResourceManager.GetString("LPRPlateStyleAliasesView_TabTitle", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleAliasesView_UnselectedAlias {
            get {
                return ResourceManager.GetString("LPRPlateStyleAliasesView_UnselectedAlias", resourceCulture);
            }
        }
        
        public static string LPRPlateStylesAliasesView_Title {
            get {
                return ResourceManager.GetString("LPRPlateStylesAliasesView_Title", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleStylesView_AliasColumnHeader {
            get {
                return ResourceManager.GetString("LPRPlateStyleStylesView_AliasColumnHeader", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleStylesView_LicensePlateStyleColumnHeader {
            get {
                return ResourceManager.GetString("LPRPlateStyleStylesView_LicensePlateStyleColumnHeader", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleStylesView_SearchHint {
            get {
                return ResourceManager.GetString("LPRPlateStyleStylesView_SearchHint", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleStylesView_SubTitle {
            get {
                return ResourceManager.GetString("LPRPlateStyleStylesView_SubTitle", resourceCulture);
            }
        }
        
        public static string LPRPlateStyleStylesView_SubTitleHyperlink {
            get {
                return ResourceManager.GetString("LPRPlateStyleStylesView_SubTitleHyperlink", resourceCulture);
            }
        }
        
        public static string LPRPlateStylesView_Title {
            get {
                return ResourceManager.GetString("LPRPlateStylesView_Title", resourceCulture);
            }
        }
        
        public static string LPRReportManager_CreateReportDialogDataTypeDisplayName {
            get {
                return ResourceManager.GetString("LPRReportManager_CreateReportDialogDataTypeDisplayName", resourceCulture);
            }
        }
        
        public static string LPRReportManager_CreateReportDialogPropertiesLabel {
            get {
                return ResourceManager.GetString("LPRReportManager_CreateReportDialogPropertiesLabel", resourceCulture);
            }
        }
        
        public static string LPRReportManager_CreateReportDialogTitle {
            get {
                return ResourceManager.GetString("LPRReportManager_CreateReportDialogTitle", resourceCulture);
            }
        }
        
        public static string LPRReportManager_FailedLPRCamerasHeader {
            get {
                return ResourceManager.GetString("LPRReportManager_FailedLPRCamerasHeader", resourceCulture);
            }
        }
        
        public static string LPRReportManager_FailedLPRCamerasKey {
            get {
                return ResourceManager.GetString("LPRReportManager_FailedLPRCamerasKey", resourceCulture);
            }
        }
        
        public static string LPRReportManager_FailedToGetEventsFromAllLPRCameras {
            get {
                return ResourceManager.GetString("LPRReportManager_FailedToGetEventsFromAllLPRCameras", resourceCulture);
            }
        }
        
        public static string LPRReportManager_FailedToGetEventsFromSomeLPRCameras {
            get {
                return ResourceManager.GetString("LPRReportManager_FailedToGetEventsFromSomeLPRCameras", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyComment {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyComment", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyLicensePlate {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyLicensePlate", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyNameColors {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyNameColors", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyNameCountryCodes {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyNameCountryCodes", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyNameLists {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyNameLists", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyNameMakes {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyNameMakes", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyNameModels {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyNameModels", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyNamePeriod {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyNamePeriod", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyNameSides {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyNameSides", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyNameStyles {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyNameStyles", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyNameTypes {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyNameTypes", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyNameVideoSources {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyNameVideoSources", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyValueAllCountryCodes {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyValueAllCountryCodes", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyValueAllLists {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyValueAllLists", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyValueAllVideoSources {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyValueAllVideoSources", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyValueMultipleColors {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyValueMultipleColors", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyValueMultipleCountryCodes {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyValueMultipleCountryCodes", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyValueMultipleLists {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyValueMultipleLists", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyValueMultipleMakes {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyValueMultipleMakes", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyValueMultipleModels {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyValueMultipleModels", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyValueMultipleSides {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyValueMultipleSides", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyValueMultipleStyles {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyValueMultipleStyles", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyValueMultipleTypes {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyValueMultipleTypes", resourceCulture);
            }
        }
        
        public static string LPRReportManager_PropertyValueMultipleVideoSources {
            get {
                return ResourceManager.GetString("LPRReportManager_PropertyValueMultipleVideoSources", resourceCulture);
            }
        }
        
        public static string LPRReportManager_ReportEventDetailCountryCode {
            get {
                return ResourceManager.GetString("LPRReportManager_ReportEventDetailCountryCode", resourceCulture);
            }
        }
        
        public static string LPRReportManager_ReportEventDetailLicensePlate {
            get {
                return ResourceManager.GetString("LPRReportManager_ReportEventDetailLicensePlate", resourceCulture);
            }
        }
        
        public static string LPRReportManager_ReportEventDetailLicensePlateStyle {
            get {
                return ResourceManager.GetString("LPRReportManager_ReportEventDetailLicensePlateStyle", resourceCulture);
            }
        }
        
        public static string LPRReportManager_ReportEventDetailList {
            get {
                return ResourceManager.GetString("LPRReportManager_ReportEventDetailList", resourceCulture);
            }
        }
        
        public static string LPRReportManager_ReportEventDetailTime {
            get {
                return ResourceManager.GetString("LPRReportManager_ReportEventDetailTime", resourceCulture);
            }
        }
        
        public static string LPRReportManager_ReportEventDetailVideoSource {
            get {
                return ResourceManager.GetString("LPRReportManager_ReportEventDetailVideoSource", resourceCulture);
            }
        }
        
        public static string LPRReportManager_ReportFileName {
            get {
                return ResourceManager.GetString("LPRReportManager_ReportFileName", resourceCulture);
            }
        }
        
        public static string LPRReportManager_ReportFolderName {
            get {
                return ResourceManager.GetString("LPRReportManager_ReportFolderName", resourceCulture);
            }
        }
        
        public static string LPRReportManager_ReportTitle {
            get {
                return ResourceManager.GetString("LPRReportManager_ReportTitle", resourceCulture);
            }
        }
        
        public static string LPRReportManager_RetrievingEventsProgressText {
            get {
                return ResourceManager.GetString("LPRReportManager_RetrievingEventsProgressText", resourceCulture);
            }
        }
        
        public static string LPRSelectAliasComboBox_SearchHint {
            get {
                return ResourceManager.GetString("LPRSelectAliasComboBox_SearchHint", resourceCulture);
            }
        }
        
        public static string LPRViewItemTitle {
            get {
                return ResourceManager.GetString("LPRViewItemTitle", resourceCulture);
            }
        }
        
        public static string LPRWorkspaceTitle {
            get {
                return ResourceManager.GetString("LPRWorkspaceTitle", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_ClearToolTip {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_ClearToolTip", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_CountryCodeRestOfUS {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_CountryCodeRestOfUS", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_CountryCodeUnknownName {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_CountryCodeUnknownName", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_CountryCodeUnknownToolTip {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_CountryCodeUnknownToolTip", resourceCulture);
            }
        }
        
        public static string LPRWorkspaceView_Error {
            get {
                return ResourceManager.GetString("LPRWorkspaceView_Error", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_FilterAllColors {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_FilterAllColors", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_FilterAllCountries {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_FilterAllCountries", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_FilterAllLicensePlateStyles {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_FilterAllLicensePlateStyles", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_FilterAllLists {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_FilterAllLists", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_FilterAllMakes {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_FilterAllMakes", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_FilterAllModels {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_FilterAllModels", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_FilterAllSides {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_FilterAllSides", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_FilterAllSources {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_FilterAllSources", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_FilterAllTypes {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_FilterAllTypes", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_FilterByThis {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_FilterByThis", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_FilterNoLicensePlateStyles {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_FilterNoLicensePlateStyles", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_FilterNoMakesSelected {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_FilterNoMakesSelected", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_FilterNoModelsSelected {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_FilterNoModelsSelected", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_HideVehicleProperties {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_HideVehicleProperties", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_NextPageToolTip {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_NextPageToolTip", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_NoSearchResults {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_NoSearchResults", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_PreviousPageToolTip {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_PreviousPageToolTip", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_RefreshSearchButton {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_RefreshSearchButton", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_ReportButton {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_ReportButton", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_ResultsContextMenuAddToList {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_ResultsContextMenuAddToList", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_ResultsContextMenuRemoveFromList {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_ResultsContextMenuRemoveFromList", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_ResultsGridHeaderColor {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_ResultsGridHeaderColor", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_ResultsGridHeaderCountry {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_ResultsGridHeaderCountry", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_ResultsGridHeaderList {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_ResultsGridHeaderList", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_ResultsGridHeaderMake {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_ResultsGridHeaderMake", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_ResultsGridHeaderModel {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_ResultsGridHeaderModel", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_ResultsGridHeaderNumber {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_ResultsGridHeaderNumber", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_ResultsGridHeaderSide {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_ResultsGridHeaderSide", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_ResultsGridHeaderSource {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_ResultsGridHeaderSource", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_ResultsGridHeaderStyles {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_ResultsGridHeaderStyles", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_ResultsGridHeaderTime {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_ResultsGridHeaderTime", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_ResultsGridHeaderType {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_ResultsGridHeaderType", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_SearchLabel {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_SearchLabel", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_ShowVehicleProperties {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_ShowVehicleProperties", resourceCulture);
            }
        }
        
        public static string LPRWorkSpaceView_UnknownName {
            get {
                return ResourceManager.GetString("LPRWorkSpaceView_UnknownName", resourceCulture);
            }
        }
        
        public static string ManageListsClose {
            get {
                return ResourceManager.GetString("ManageListsClose", resourceCulture);
            }
        }
        
        public static string ManageListsErrorAddCaption {
            get {
                return ResourceManager.GetString("ManageListsErrorAddCaption", resourceCulture);
            }
        }
        
        public static string ManageListsErrorAdding {
            get {
                return ResourceManager.GetString("ManageListsErrorAdding", resourceCulture);
            }
        }
        
        public static string ManageListsErrorRemove {
            get {
                return ResourceManager.GetString("ManageListsErrorRemove", resourceCulture);
            }
        }
        
        public static string ManageListsErrorRemoveCaption {
            get {
                return ResourceManager.GetString("ManageListsErrorRemoveCaption", resourceCulture);
            }
        }
        
        public static string ManageListsSearch {
            get {
                return ResourceManager.GetString("ManageListsSearch", resourceCulture);
            }
        }
        
        public static string ManageListsSearchLabel {
            get {
                return ResourceManager.GetString("ManageListsSearchLabel", resourceCulture);
            }
        }
        
        public static string ManageListsSelect {
            get {
                return ResourceManager.GetString("ManageListsSelect", resourceCulture);
            }
        }
        
        public static string ManageListsToolbarName {
            get {
                return ResourceManager.GetString("ManageListsToolbarName", resourceCulture);
            }
        }
        
        public static string PlateListLicensePlatesManagementUserControl_AddButton {
            get {
                return ResourceManager.GetString("PlateListLicensePlatesManagementUserControl_AddButton", resourceCulture);
            }
        }
        
        public static string PlateListLicensePlatesManagementUserControl_DeleteButton {
            get {
                return ResourceManager.GetString("PlateListLicensePlatesManagementUserControl_DeleteButton", resourceCulture);
            }
        }
        
        public static string PlateListLicensePlatesManagementUserControl_EditButton {
            get {
                return ResourceManager.GetString("PlateListLicensePlatesManagementUserControl_EditButton", resourceCulture);
            }
        }
        
        public static string PlateListLicensePlatesManagementUserControl_ExportButton {
            get {
                return ResourceManager.GetString("PlateListLicensePlatesManagementUserControl_ExportButton", resourceCulture);
            }
        }
        
        public static string PlateListLicensePlatesManagementUserControl_ImportButton {
            get {
                return ResourceManager.GetString("PlateListLicensePlatesManagementUserControl_ImportButton", resourceCulture);
            }
        }
        
        public static string PlateListLicensePlatesManagementUserControl_LicensePlateColumnName {
            get {
                return ResourceManager.GetString("PlateListLicensePlatesManagementUserControl_LicensePlateColumnName", resourceCulture);
            }
        }
        
        public static string PlateListLicensePlatesManagementUserControl_LoadingLabel {
            get {
                return ResourceManager.GetString("PlateListLicensePlatesManagementUserControl_LoadingLabel", resourceCulture);
            }
        }
        
        public static string PlateListLicensePlatesManagementUserControl_PageCount {
            get {
                return ResourceManager.GetString("PlateListLicensePlatesManagementUserControl_PageCount", resourceCulture);
            }
        }
        
        public static string PlateListLicensePlatesManagementUserControl_PageSizeLabel {
            get {
                return ResourceManager.GetString("PlateListLicensePlatesManagementUserControl_PageSizeLabel", resourceCulture);
            }
        }
        
        public static string PlateListLicensePlatesManagementUserControl_RegistrationNumber {
            get {
                return ResourceManager.GetString("PlateListLicensePlatesManagementUserControl_RegistrationNumber", resourceCulture);
            }
        }
        
        public static string PlateListLicensePlatesManagementUserControl_SearchHelpText {
            get {
                return ResourceManager.GetString("PlateListLicensePlatesManagementUserControl_SearchHelpText", resourceCulture);
            }
        }
        
        public static string PlateListLicensePlatesManagementUserControl_ValueTypeColumnName {
            get {
                return ResourceManager.GetString("PlateListLicensePlatesManagementUserControl_ValueTypeColumnName", resourceCulture);
            }
        }
        
        public static string PreviewImportDataPage_HelpText {
            get {
                return ResourceManager.GetString("PreviewImportDataPage_HelpText", resourceCulture);
            }
        }
        
        public static string PreviewImportDataPage_Title {
            get {
                return ResourceManager.GetString("PreviewImportDataPage_Title", resourceCulture);
            }
        }
        
        public static string RemoveFromListDialogNo {
            get {
                return ResourceManager.GetString("RemoveFromListDialogNo", resourceCulture);
            }
        }
        
        public static string RemoveFromListDialogText {
            get {
                return ResourceManager.GetString("RemoveFromListDialogText", resourceCulture);
            }
        }
        
        public static string RemoveFromListDialogTitle {
            get {
                return ResourceManager.GetString("RemoveFromListDialogTitle", resourceCulture);
            }
        }
        
        public static string RemoveFromListDialogYes {
            get {
                return ResourceManager.GetString("RemoveFromListDialogYes", resourceCulture);
            }
        }
        
        public static string SearchColumnCountry {
            get {
                return ResourceManager.GetString("SearchColumnCountry", resourceCulture);
            }
        }
        
        public static string SearchColumnNumber {
            get {
                return ResourceManager.GetString("SearchColumnNumber", resourceCulture);
            }
        }
        
        public static string SearchColumnSource {
            get {
                return ResourceManager.GetString("SearchColumnSource", resourceCulture);
            }
        }
        
        public static string SearchColumnTime {
            get {
                return ResourceManager.GetString("SearchColumnTime", resourceCulture);
            }
        }
        
        public static string SearchListMatch {
            get {
                return ResourceManager.GetString("SearchListMatch", resourceCulture);
            }
        }
        
        public static string SelectIntervalComboBox_TimeIntervalAll {
            get {
                return ResourceManager.GetString("SelectIntervalComboBox_TimeIntervalAll", resourceCulture);
            }
        }
        
        public static string SelectIntervalComboBox_TimeIntervalCustom {
            get {
                return ResourceManager.GetString("SelectIntervalComboBox_TimeIntervalCustom", resourceCulture);
            }
        }
        
        public static string SelectIntervalComboBox_TimeIntervalLast12Hours {
            get {
                return ResourceManager.GetString("SelectIntervalComboBox_TimeIntervalLast12Hours", resourceCulture);
            }
        }
        
        public static string SelectIntervalComboBox_TimeIntervalLast7Days {
            get {
                return ResourceManager.GetString("SelectIntervalComboBox_TimeIntervalLast7Days", resourceCulture);
            }
        }
        
        public static string SelectIntervalComboBox_TimeIntervalLastHour {
            get {
                return ResourceManager.GetString("SelectIntervalComboBox_TimeIntervalLastHour", resourceCulture);
            }
        }
        
        public static string SelectIntervalComboBox_TimeIntervalToday {
            get {
                return ResourceManager.GetString("SelectIntervalComboBox_TimeIntervalToday", resourceCulture);
            }
        }
        
        public static string SelectIntervalComboBox_TimeIntervalYesterday {
            get {
                return ResourceManager.GetString("SelectIntervalComboBox_TimeIntervalYesterday", resourceCulture);
            }
        }
        
        public static string SelectVideoSourceDialog_CancelButton {
            get {
                return ResourceManager.GetString("SelectVideoSourceDialog_CancelButton", resourceCulture);
            }
        }
        
        public static string SelectVideoSourceDialog_OKButton {
            get {
                return ResourceManager.GetString("SelectVideoSourceDialog_OKButton", resourceCulture);
            }
        }
        
        public static string SelectVideoSourceDialog_Title {
            get {
                return ResourceManager.GetString("SelectVideoSourceDialog_Title", resourceCulture);
            }
        }
        
        public static string ServiceStatusLicensePlatesPollError {
            get {
                return ResourceManager.GetString("ServiceStatusLicensePlatesPollError", resourceCulture);
            }
        }
        
        public static string ServiceStatusLPRServerRegisteredOnAnotherSystem {
            get {
                return ResourceManager.GetString("ServiceStatusLPRServerRegisteredOnAnotherSystem", resourceCulture);
            }
        }
        
        public static string ServiceStatusOK {
            get {
                return ResourceManager.GetString("ServiceStatusOK", resourceCulture);
            }
        }
        
        public static string ServiceStatusOKNoVideoSources {
            get {
                return ResourceManager.GetString("ServiceStatusOKNoVideoSources", resourceCulture);
            }
        }
        
        public static string ServiceStatusSurveillanceSystemConnectionError {
            get {
                return ResourceManager.GetString("ServiceStatusSurveillanceSystemConnectionError", resourceCulture);
            }
        }
        
        public static string ServiceStatusUnknown {
            get {
                return ResourceManager.GetString("ServiceStatusUnknown", resourceCulture);
            }
        }
        
        public static string ServiceStatusUnknownError {
            get {
                return ResourceManager.GetString("ServiceStatusUnknownError", resourceCulture);
            }
        }
        
        public static string ServiceStatusVideoSourceError {
            get {
                return ResourceManager.GetString("ServiceStatusVideoSourceError", resourceCulture);
            }
        }
        
        public static string ServiceStatusVideoSourceRunning {
            get {
                return ResourceManager.GetString("ServiceStatusVideoSourceRunning", resourceCulture);
            }
        }
        
        public static string ServiceStatusVideoSourcesRunning {
            get {
                return ResourceManager.GetString("ServiceStatusVideoSourcesRunning", resourceCulture);
            }
        }
        
        public static string ServiceStatusWebServiceError {
            get {
                return ResourceManager.GetString("ServiceStatusWebServiceError", resourceCulture);
            }
        }
        
        public static string ServiceStatusWebServiceNotRespondingError {
            get {
                return ResourceManager.GetString("ServiceStatusWebServiceNotRespondingError", resourceCulture);
            }
        }
        
        public static string StatusDetails_CpuUsage {
            get {
                return ResourceManager.GetString("StatusDetails_CpuUsage", resourceCulture);
            }
        }
        
        public static string StatusDetails_MemoryFree {
            get {
                return ResourceManager.GetString("StatusDetails_MemoryFree", resourceCulture);
            }
        }
        
        public static string StatusDetails_MemoryUsed {
            get {
                return ResourceManager.GetString("StatusDetails_MemoryUsed", resourceCulture);
            }
        }
        
        public static string StatusDetails_Status {
            get {
                return ResourceManager.GetString("StatusDetails_Status", resourceCulture);
            }
        }
        
        public static string UnregisteredPlate {
            get {
                return ResourceManager.GetString("UnregisteredPlate", resourceCulture);
            }
        }
        
        public static string VechiclePropertiesColor_Brown {
            get {
                return ResourceManager.GetString("VechiclePropertiesColor_Brown", resourceCulture);
            }
        }
        
        public static string VechiclePropertiesType_PickupTruck {
            get {
                return ResourceManager.GetString("VechiclePropertiesType_PickupTruck", resourceCulture);
            }
        }
        
        public static string VechiclePropertiesType_Trailer {
            get {
                return ResourceManager.GetString("VechiclePropertiesType_Trailer", resourceCulture);
            }
        }
        
        public static string VechiclePropertiesType_Trike {
            get {
                return ResourceManager.GetString("VechiclePropertiesType_Trike", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesColor_Black {
            get {
                return ResourceManager.GetString("VehiclePropertiesColor_Black", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesColor_Blue {
            get {
                return ResourceManager.GetString("VehiclePropertiesColor_Blue", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesColor_Gray {
            get {
                return ResourceManager.GetString("VehiclePropertiesColor_Gray", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesColor_Green {
            get {
                return ResourceManager.GetString("VehiclePropertiesColor_Green", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesColor_Red {
            get {
                return ResourceManager.GetString("VehiclePropertiesColor_Red", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesColor_White {
            get {
                return ResourceManager.GetString("VehiclePropertiesColor_White", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesColor_Yellow {
            get {
                return ResourceManager.GetString("VehiclePropertiesColor_Yellow", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesGeneric_Undetectable {
            get {
                return ResourceManager.GetString("VehiclePropertiesGeneric_Undetectable", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesGeneric_Unknown {
            get {
                return ResourceManager.GetString("VehiclePropertiesGeneric_Unknown", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesNotAvailableShort {
            get {
                return ResourceManager.GetString("VehiclePropertiesNotAvailableShort", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesSide_Front {
            get {
                return ResourceManager.GetString("VehiclePropertiesSide_Front", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesSide_Rear {
            get {
                return ResourceManager.GetString("VehiclePropertiesSide_Rear", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesType_Bus {
            get {
                return ResourceManager.GetString("VehiclePropertiesType_Bus", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesType_Motorcycle {
            get {
                return ResourceManager.GetString("VehiclePropertiesType_Motorcycle", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesType_PassengerCar {
            get {
                return ResourceManager.GetString("VehiclePropertiesType_PassengerCar", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesType_Truck {
            get {
                return ResourceManager.GetString("VehiclePropertiesType_Truck", resourceCulture);
            }
        }
        
        public static string VehiclePropertiesType_Van {
            get {
                return ResourceManager.GetString("VehiclePropertiesType_Van", resourceCulture);
            }
        }
        
        public static string VehiclePropertyKeyMissing {
            get {
                return ResourceManager.GetString("VehiclePropertyKeyMissing", resourceCulture);
            }
        }
        
        public static string VideoSourceStatusErrorCameraNotAvailable {
            get {
                return ResourceManager.GetString("VideoSourceStatusErrorCameraNotAvailable", resourceCulture);
            }
        }
        
        public static string VideoSourceStatusErrorCountryModuleLicenseExpired {
            get {
                return ResourceManager.GetString("VideoSourceStatusErrorCountryModuleLicenseExpired", resourceCulture);
            }
        }
        
        public static string VideoSourceStatusErrorCountryModuleLicenseInvalid {
            get {
                return ResourceManager.GetString("VideoSourceStatusErrorCountryModuleLicenseInvalid", resourceCulture);
            }
        }
        
        public static string VideoSourceStatusErrorFailedToStartIntradaProcess {
            get {
                return ResourceManager.GetString("VideoSourceStatusErrorFailedToStartIntradaProcess", resourceCulture);
            }
        }
        
        public static string VideoSourceStatusErrorFailedToStartIntradaProcessNoCountry {
            get {
                return ResourceManager.GetString("VideoSourceStatusErrorFailedToStartIntradaProcessNoCountry", resourceCulture);
            }
        }
        
        public static string VideoSourceStatusErrorIntradaProcessError {
            get {
                return ResourceManager.GetString("VideoSourceStatusErrorIntradaProcessError", resourceCulture);
            }
        }
        
        public static string VideoSourceStatusErrorUnspecified {
            get {
                return ResourceManager.GetString("VideoSourceStatusErrorUnspecified", resourceCulture);
            }
        }
        
        public static string VideoSourceStatusErrorVideoSourceLicenseExpired {
            get {
                return ResourceManager.GetString("VideoSourceStatusErrorVideoSourceLicenseExpired", resourceCulture);
            }
        }
        
        public static string VideoSourceStatusErrorVideoSourceLicenseInvalid {
            get {
                return ResourceManager.GetString("VideoSourceStatusErrorVideoSourceLicenseInvalid", resourceCulture);
            }
        }
        
        public static string VideoSourceStatusFPS {
            get {
                return ResourceManager.GetString("VideoSourceStatusFPS", resourceCulture);
            }
        }
        
        public static string VideoSourceStatusWarningIntradaProcessWarning {
            get {
                return ResourceManager.GetString("VideoSourceStatusWarningIntradaProcessWarning", resourceCulture);
            }
        }

        public static string VideoSourceStatusWarningUnspecified {
            get {
                return ResourceManager.GetString("VideoSourceStatusWarningUnspecified", resourceCulture);
            }
        }
    }
}
