namespace VideoOS.Mobile.TrayController.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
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
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Mobile.TrayController.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port (HTTP):.
        /// </summary>
        internal static string TrayControllerInit_GetChangePortMenuItemResources_PortHttp {
            get {
                return ResourceManager.GetString("TrayControllerInit_GetChangePortMenuItemResources_PortHttp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secured port (HTTPS):.
        /// </summary>
        internal static string TrayControllerInit_GetChangePortMenuItemResources_SecuredPortHttps {
            get {
                return ResourceManager.GetString("TrayControllerInit_GetChangePortMenuItemResources_SecuredPortHttps", resourceCulture);
            }
        }
    }
}
