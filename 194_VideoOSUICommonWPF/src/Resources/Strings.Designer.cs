namespace VideoOS.UI.Common.WPF.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.UI.Common.WPF.Resources.Strings", typeof(Strings).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to Copied to clipboard.
        /// </summary>
        public static string ClipboardCopiedTooltip {
            get {
                return ResourceManager.GetString("ClipboardCopiedTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From:.
        /// </summary>
        public static string FromToTimePickerFromToModeFromLabelText {
            get {
                return ResourceManager.GetString("FromToTimePickerFromToModeFromLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The from time must be before the to time..
        /// </summary>
        public static string FromToTimePickerFromToModeSetButtonDisabledTooltip {
            get {
                return ResourceManager.GetString("FromToTimePickerFromToModeSetButtonDisabledTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To:.
        /// </summary>
        public static string FromToTimePickerFromToModeToLabelText {
            get {
                return ResourceManager.GetString("FromToTimePickerFromToModeToLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The time entered is not valid..
        /// </summary>
        public static string FromToTimePickerInvalidTimeSetButtonDisabledTooltip {
            get {
                return ResourceManager.GetString("FromToTimePickerInvalidTimeSetButtonDisabledTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start:.
        /// </summary>
        public static string FromToTimePickerStartEndModeFromLabelText {
            get {
                return ResourceManager.GetString("FromToTimePickerStartEndModeFromLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The start time must be before the end time..
        /// </summary>
        public static string FromToTimePickerStartEndModeSetButtonDisabledTooltip {
            get {
                return ResourceManager.GetString("FromToTimePickerStartEndModeSetButtonDisabledTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End:.
        /// </summary>
        public static string FromToTimePickerStartEndModeToLabelText {
            get {
                return ResourceManager.GetString("FromToTimePickerStartEndModeToLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current user: .
        /// </summary>
        public static string MessageBoxCurrentUser {
            get {
                return ResourceManager.GetString("MessageBoxCurrentUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date and time: .
        /// </summary>
        public static string MessageBoxDateTime {
            get {
                return ResourceManager.GetString("MessageBoxDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message: .
        /// </summary>
        public static string MessageBoxExceptionMessage {
            get {
                return ResourceManager.GetString("MessageBoxExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source: .
        /// </summary>
        public static string MessageBoxExceptionSource {
            get {
                return ResourceManager.GetString("MessageBoxExceptionSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target site: .
        /// </summary>
        public static string MessageBoxExceptionTargetSite {
            get {
                return ResourceManager.GetString("MessageBoxExceptionTargetSite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type: .
        /// </summary>
        public static string MessageBoxExceptionType {
            get {
                return ResourceManager.GetString("MessageBoxExceptionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide details.
        /// </summary>
        public static string MessageBoxHideDetails {
            get {
                return ResourceManager.GetString("MessageBoxHideDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP address: .
        /// </summary>
        public static string MessageBoxIPAddress {
            get {
                return ResourceManager.GetString("MessageBoxIPAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inner exception:.
        /// </summary>
        public static string MessageBoxInnerException {
            get {
                return ResourceManager.GetString("MessageBoxInnerException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 64-bit operating system: .
        /// </summary>
        public static string MessageBoxIs64BitOperativSystem {
            get {
                return ResourceManager.GetString("MessageBoxIs64BitOperativSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 64-bit process: .
        /// </summary>
        public static string MessageBoxIs64BitProcess {
            get {
                return ResourceManager.GetString("MessageBoxIs64BitProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine name: .
        /// </summary>
        public static string MessageBoxMachineName {
            get {
                return ResourceManager.GetString("MessageBoxMachineName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OS version: .
        /// </summary>
        public static string MessageBoxOSVersion {
            get {
                return ResourceManager.GetString("MessageBoxOSVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exception:.
        /// </summary>
        public static string MessageBoxOuterException {
            get {
                return ResourceManager.GetString("MessageBoxOuterException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processor count: .
        /// </summary>
        public static string MessageBoxProcessorCount {
            get {
                return ResourceManager.GetString("MessageBoxProcessorCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show details.
        /// </summary>
        public static string MessageBoxShowDetails {
            get {
                return ResourceManager.GetString("MessageBoxShowDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System information:.
        /// </summary>
        public static string MessageBoxSystemInfo {
            get {
                return ResourceManager.GetString("MessageBoxSystemInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to get the IP address.
        /// </summary>
        public static string MessageBoxUnableToGetIP {
            get {
                return ResourceManager.GetString("MessageBoxUnableToGetIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No items found.
        /// </summary>
        public static string NoItemsFound {
            get {
                return ResourceManager.GetString("NoItemsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search....
        /// </summary>
        public static string SearchBoxWatermark {
            get {
                return ResourceManager.GetString("SearchBoxWatermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string SuppressStatusContextMenuDelete {
            get {
                return ResourceManager.GetString("SuppressStatusContextMenuDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify.
        /// </summary>
        public static string SuppressStatusContextMenuModify {
            get {
                return ResourceManager.GetString("SuppressStatusContextMenuModify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source.
        /// </summary>
        public static string SuppressStatusSource {
            get {
                return ResourceManager.GetString("SuppressStatusSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time out.
        /// </summary>
        public static string SuppressStatusTimeOut {
            get {
                return ResourceManager.GetString("SuppressStatusTimeOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Suppress status for {0}.
        /// </summary>
        public static string SuppressStatusTitle {
            get {
                return ResourceManager.GetString("SuppressStatusTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading....
        /// </summary>
        public static string TreeViewItemLoading {
            get {
                return ResourceManager.GetString("TreeViewItemLoading", resourceCulture);
            }
        }
    }
}
