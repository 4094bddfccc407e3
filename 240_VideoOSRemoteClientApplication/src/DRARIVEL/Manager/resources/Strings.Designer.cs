namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager.resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.RemoteClient.Application.DRARIVEL.Manager.resources.Strings", typeof(Strings).Assembly);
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
        
        public static string DrarivelConnectionLostErrorMessage {
            get {
                return ResourceManager.GetString("DrarivelConnectionLostErrorMessage", resourceCulture);
            }
        }
        
        public static string ExceptionDialogCaption {
            get {
                return ResourceManager.GetString("ExceptionDialogCaption", resourceCulture);
            }
        }
        
        public static string ExceptionDialogMessage {
            get {
                return ResourceManager.GetString("ExceptionDialogMessage", resourceCulture);
            }
        }
        
        public static string ExceptionMessage {
            get {
                return ResourceManager.GetString("ExceptionMessage", resourceCulture);
            }
        }
        
        public static string ExceptionSource {
            get {
                return ResourceManager.GetString("ExceptionSource", resourceCulture);
            }
        }
        
        public static string ExceptionTargetSite {
            get {
                return ResourceManager.GetString("ExceptionTargetSite", resourceCulture);
            }
        }
        
        public static string ExceptionType {
            get {
                return ResourceManager.GetString("ExceptionType", resourceCulture);
            }
        }
        
        public static string FloatingWindowItemText {
            get {
                return ResourceManager.GetString("FloatingWindowItemText", resourceCulture);
            }
        }
        
        public static string FullscreenWindowItemText {
            get {
                return ResourceManager.GetString("FullscreenWindowItemText", resourceCulture);
            }
        }
        
        public static string InnerException {
            get {
                return ResourceManager.GetString("InnerException", resourceCulture);
            }
        }
        
        public static string MainWindowItemText {
            get {
                return ResourceManager.GetString("MainWindowItemText", resourceCulture);
            }
        }
        
        public static string NewLayout {
            get {
                return ResourceManager.GetString("NewLayout", resourceCulture);
            }
        }
        
        public static string NewView {
            get {
                return ResourceManager.GetString("NewView", resourceCulture);
            }
        }
        
        public static string OuterException {
            get {
                return ResourceManager.GetString("OuterException", resourceCulture);
            }
        }
        
        public static string PrintFormCameraNameLabelText {
            get {
                return ResourceManager.GetString("PrintFormCameraNameLabelText", resourceCulture);
            }
        }
    }
}
