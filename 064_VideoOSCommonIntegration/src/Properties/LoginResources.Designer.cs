namespace VideoOS.Common.Integration.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LoginResources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LoginResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Common.Integration.Properties.LoginResources", typeof(LoginResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string LoginInvalidUsername {
            get {
                return ResourceManager.GetString("LoginInvalidUsername", resourceCulture);
            }
        }
        
        internal static string LoginLocalAdminSuccess {
            get {
                return ResourceManager.GetString("LoginLocalAdminSuccess", resourceCulture);
            }
        }
        
        internal static string LoginSuccess {
            get {
                return ResourceManager.GetString("LoginSuccess", resourceCulture);
            }
        }
        
        internal static string PasswordLabelBasic {
            get {
                return ResourceManager.GetString("PasswordLabelBasic", resourceCulture);
            }
        }
        
        internal static string PasswordLabelSimple {
            get {
                return ResourceManager.GetString("PasswordLabelSimple", resourceCulture);
            }
        }
        
        internal static string PasswordLabelWindows {
            get {
                return ResourceManager.GetString("PasswordLabelWindows", resourceCulture);
            }
        }
        
        internal static string ServerTypeNameBasic {
            get {
                return ResourceManager.GetString("ServerTypeNameBasic", resourceCulture);
            }
        }
        
        internal static string ServerTypeNameSimple {
            get {
                return ResourceManager.GetString("ServerTypeNameSimple", resourceCulture);
            }
        }
        
        internal static string ServerTypeNameWindows {
            get {
                return ResourceManager.GetString("ServerTypeNameWindows", resourceCulture);
            }
        }
        
        internal static string ServerTypeNameWindowsDefault {
            get {
                return ResourceManager.GetString("ServerTypeNameWindowsDefault", resourceCulture);
            }
        }
        
        internal static string UserLabelBasic {
            get {
                return ResourceManager.GetString("UserLabelBasic", resourceCulture);
            }
        }
        
        internal static string UserLabelSimple {
            get {
                return ResourceManager.GetString("UserLabelSimple", resourceCulture);
            }
        }
        
        internal static string UserLabelWindows {
            get {
                return ResourceManager.GetString("UserLabelWindows", resourceCulture);
            }
        }
    }
}
