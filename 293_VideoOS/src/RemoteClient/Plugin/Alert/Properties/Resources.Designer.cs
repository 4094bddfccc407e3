namespace VideoOS.RemoteClient.Plugin.Alert.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // The strongly typed resources of the alert plug-in (its view items' texts and images), written
    // from the members its files read.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.RemoteClient.Plugin.Alert.Properties.Resources", typeof(Resources).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Images are shown only when the alerts are sorted by time.
        /// </summary>
        internal static string AlertImageContentErrorSortText {
            get {
                return ResourceManager.GetString("AlertImageContentErrorSortText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading image....
        /// </summary>
        internal static string AlertImageContentLoadingImageText {
            get {
                return ResourceManager.GetString("AlertImageContentLoadingImageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No image.
        /// </summary>
        internal static string AlertImageContentNoImageText {
            get {
                return ResourceManager.GetString("AlertImageContentNoImageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset (ms):.
        /// </summary>
        internal static string AlertImageFormOffsetText {
            get {
                return ResourceManager.GetString("AlertImageFormOffsetText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alert List.
        /// </summary>
        internal static string AlertListText {
            get {
                return ResourceManager.GetString("AlertListText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        internal static string DropDownCustom {
            get {
                return ResourceManager.GetString("DropDownCustom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today.
        /// </summary>
        internal static string DropDownToday {
            get {
                return ResourceManager.GetString("DropDownToday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Week.
        /// </summary>
        internal static string DropDownWeek {
            get {
                return ResourceManager.GetString("DropDownWeek", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Image_Document_16_n_i8 {
            get {
                object obj = ResourceManager.GetObject("Image_Document_16_n_i8", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap List_16_n_i8 {
            get {
                object obj = ResourceManager.GetObject("List_16_n_i8", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap nextpage_button {
            get {
                object obj = ResourceManager.GetObject("nextpage_button", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap previouspage_button {
            get {
                object obj = ResourceManager.GetObject("previouspage_button", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The configuration tool could not be started..
        /// </summary>
        internal static string PropertiesFormConfErrorText {
            get {
                return ResourceManager.GetString("PropertiesFormConfErrorText", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap stop_loading_button {
            get {
                object obj = ResourceManager.GetObject("stop_loading_button", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alert Description.
        /// </summary>
        internal static string TableColumnAlertDescriptionText {
            get {
                return ResourceManager.GetString("TableColumnAlertDescriptionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alert.
        /// </summary>
        internal static string TableColumnAlertText {
            get {
                return ResourceManager.GetString("TableColumnAlertText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alert Type.
        /// </summary>
        internal static string TableColumnAlertTypeText {
            get {
                return ResourceManager.GetString("TableColumnAlertTypeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device.
        /// </summary>
        internal static string TableColumnDeviceText {
            get {
                return ResourceManager.GetString("TableColumnDeviceText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        internal static string TableColumnLocationText {
            get {
                return ResourceManager.GetString("TableColumnLocationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object Confidence.
        /// </summary>
        internal static string TableColumnObjectConfidenceText {
            get {
                return ResourceManager.GetString("TableColumnObjectConfidenceText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object.
        /// </summary>
        internal static string TableColumnObjectText {
            get {
                return ResourceManager.GetString("TableColumnObjectText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object Type.
        /// </summary>
        internal static string TableColumnObjectTypeText {
            get {
                return ResourceManager.GetString("TableColumnObjectTypeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rule.
        /// </summary>
        internal static string TableColumnRuleText {
            get {
                return ResourceManager.GetString("TableColumnRuleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rule Type.
        /// </summary>
        internal static string TableColumnRuleTypeText {
            get {
                return ResourceManager.GetString("TableColumnRuleTypeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source.
        /// </summary>
        internal static string TableColumnSourceText {
            get {
                return ResourceManager.GetString("TableColumnSourceText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        internal static string TableColumnTimeStampText {
            get {
                return ResourceManager.GetString("TableColumnTimeStampText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transaction Line ID.
        /// </summary>
        internal static string TableColumnTransactionLineIDText {
            get {
                return ResourceManager.GetString("TableColumnTransactionLineIDText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vendor.
        /// </summary>
        internal static string TableColumnVendorText {
            get {
                return ResourceManager.GetString("TableColumnVendorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alerts.
        /// </summary>
        internal static string TableNameText {
            get {
                return ResourceManager.GetString("TableNameText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The connection to the alert server is lost..
        /// </summary>
        internal static string TransactConnectionLostMessageText {
            get {
                return ResourceManager.GetString("TransactConnectionLostMessageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No source is selected..
        /// </summary>
        internal static string TransactOnSourceMessageText {
            get {
                return ResourceManager.GetString("TransactOnSourceMessageText", resourceCulture);
            }
        }
    }
}
