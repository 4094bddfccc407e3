namespace VideoOS.Mobile.TrayController.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Mobile.TrayController.Resources.Strings", typeof(Strings).Assembly);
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
        ///   Looks up a localized string similar to Changing the ports restarts the {0} service. Connected {0} clients and the {1} lose their connection and must connect again on the new ports. Do you want to continue?.
        /// </summary>
        internal static string ChangePortConfirmationMessage {
            get {
                return ResourceManager.GetString("ChangePortConfirmationMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while starting the .
        /// </summary>
        internal static string ERRORRUNNING {
            get {
                return ResourceManager.GetString("ERRORRUNNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server has started, but its HTTP port could not be opened. Check that no other program uses the port.
        /// </summary>
        internal static string HttpInitializedWithWarningsCommunicationMessage {
            get {
                return ResourceManager.GetString("HttpInitializedWithWarningsCommunicationMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server has started, but its HTTP or HTTPS port could not be opened. Check that no other program uses the ports and that a certificate is bound to the HTTPS port.
        /// </summary>
        internal static string HttpsInitializedWithWarningsCommunicationMessage {
            get {
                return ResourceManager.GetString("HttpsInitializedWithWarningsCommunicationMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} has started, but could not register with the management server.
        /// </summary>
        internal static string InitializedWithWarningsRegisterMessage {
            get {
                return ResourceManager.GetString("InitializedWithWarningsRegisterMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Mobile Server Manager is already running.
        /// </summary>
        internal static string MsgInstanceAlreadyRunning {
            get {
                return ResourceManager.GetString("MsgInstanceAlreadyRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calbevia Mobile Server.
        /// </summary>
        internal static string ServiceName {
            get {
                return ResourceManager.GetString("ServiceName", resourceCulture);
            }
        }
    }
}
