namespace VideoOS.RemoteClient.Application.UI.Common.SelectionTree.resources {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.RemoteClient.Application.UI.Common.SelectionTree.resources.Strings", typeof(Strings).Assembly);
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
        
        public static string GeneralSectionAllViews {
            get {
                return ResourceManager.GetString("GeneralSectionAllViews", resourceCulture);
            }
        }
        
        public static string GeneralSectionCurrentView {
            get {
                return ResourceManager.GetString("GeneralSectionCurrentView", resourceCulture);
            }
        }
        
        public static string GeneralSectionFloatingWindow {
            get {
                return ResourceManager.GetString("GeneralSectionFloatingWindow", resourceCulture);
            }
        }
        
        public static string GeneralSelectionSelectedDevices {
            get {
                return ResourceManager.GetString("GeneralSelectionSelectedDevices", resourceCulture);
            }
        }
    }
}
