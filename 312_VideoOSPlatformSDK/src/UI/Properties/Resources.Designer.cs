namespace VideoOS.Platform.SDK.UI.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Platform.SDK.UI.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Looks up a localized string similar to Server Error: {0}.
        /// </summary>
        internal static string ChangePasswordServerError {
            get {
                return ResourceManager.GetString("ChangePasswordServerError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancelled.
        /// </summary>
        internal static string LoginCancelled {
            get {
                return ResourceManager.GetString("LoginCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System Login.
        /// </summary>
        internal static string LoginDialogTitle {
            get {
                return ResourceManager.GetString("LoginDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The login was cancelled by the user; if the product you are logging onto is a DRARIVEL Plug-in, you can not exit Smart Client by this action and it will be launched again.
        /// </summary>
        internal static string LoginErrorCancelled {
            get {
                return ResourceManager.GetString("LoginErrorCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to login. Password expired. Do you wish to change your password now?.
        /// </summary>
        internal static string LoginErrorChangePassword {
            get {
                return ResourceManager.GetString("LoginErrorChangePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dual authorized login wasn&apos;t completed within the timeout set.
        ///Repeat the authorization process and if needed close any applications that monitor events from the server..
        /// </summary>
        internal static string LoginErrorDualLoginRequiredOk {
            get {
                return ResourceManager.GetString("LoginErrorDualLoginRequiredOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to login. Account locked out due to too many failed login attempts.
        /// </summary>
        internal static string LoginErrorLockedOut {
            get {
                return ResourceManager.GetString("LoginErrorLockedOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to login. Server not found..
        /// </summary>
        internal static string LoginErrorServerNotFound {
            get {
                return ResourceManager.GetString("LoginErrorServerNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to login. Unknown reason - possibly the method used was not the right type for current server.
        /// </summary>
        internal static string LoginErrorUnknown {
            get {
                return ResourceManager.GetString("LoginErrorUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to login. Invalid user name or password..
        /// </summary>
        internal static string LoginErrorUserNotOk {
            get {
                return ResourceManager.GetString("LoginErrorUserNotOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Username cannot be empty..
        /// </summary>
        internal static string LoginInvalidUsername {
            get {
                return ResourceManager.GetString("LoginInvalidUsername", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connecting....
        /// </summary>
        internal static string LoginProgressTextConnect {
            get {
                return ResourceManager.GetString("LoginProgressTextConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap LogonLogo {
            get {
                object obj = ResourceManager.GetObject("LogonLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password: .
        /// </summary>
        internal static string PasswordLabelSimple {
            get {
                return ResourceManager.GetString("PasswordLabelSimple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password: .
        /// </summary>
        internal static string PasswordLabelWindows {
            get {
                return ResourceManager.GetString("PasswordLabelWindows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to External Provider.
        /// </summary>
        internal static string ServerTypeExternalProvider {
            get {
                return ResourceManager.GetString("ServerTypeExternalProvider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Basic User.
        /// </summary>
        internal static string ServerTypeNameSimple {
            get {
                return ResourceManager.GetString("ServerTypeNameSimple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows User.
        /// </summary>
        internal static string ServerTypeNameWindows {
            get {
                return ResourceManager.GetString("ServerTypeNameWindows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows.
        /// </summary>
        internal static string ServerTypeNameWindowsDefault {
            get {
                return ResourceManager.GetString("ServerTypeNameWindowsDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server has a bad format of the http address.
        /// </summary>
        internal static string URIError {
            get {
                return ResourceManager.GetString("URIError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User name: .
        /// </summary>
        internal static string UserLabelSimple {
            get {
                return ResourceManager.GetString("UserLabelSimple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User name: .
        /// </summary>
        internal static string UserLabelWindows {
            get {
                return ResourceManager.GetString("UserLabelWindows", resourceCulture);
            }
        }
    }
}
