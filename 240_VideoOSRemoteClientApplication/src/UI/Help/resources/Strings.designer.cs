namespace VideoOS.RemoteClient.Application.UI.Help.resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.RemoteClient.Application.UI.Help.resources.Strings", typeof(Strings).Assembly);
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

        public static string CloseButton {
            get {
                return ResourceManager.GetString("CloseButton", resourceCulture);
            }
        }

        public static string CopyButtonTooltip {
            get {
                return ResourceManager.GetString("CopyButtonTooltip", resourceCulture);
            }
        }

        public static string HelpNotAvailableDialogText1 {
            get {
                return ResourceManager.GetString("HelpNotAvailableDialogText1", resourceCulture);
            }
        }

        public static string HelpNotAvailableDialogText2 {
            get {
                return ResourceManager.GetString("HelpNotAvailableDialogText2", resourceCulture);
            }
        }

        public static string HelpNotAvailableDialogText3 {
            get {
                return ResourceManager.GetString("HelpNotAvailableDialogText3", resourceCulture);
            }
        }

        public static string HelpNotAvailableDialogText4 {
            get {
                return ResourceManager.GetString("HelpNotAvailableDialogText4", resourceCulture);
            }
        }

        public static string HelpNotAvailableDialogTitle {
            get {
                return ResourceManager.GetString("HelpNotAvailableDialogTitle", resourceCulture);
            }
        }
    }
}
