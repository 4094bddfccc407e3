namespace VideoOS.Server.Admin.Tasks {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CreateLicenseAsymmetricKeyTask_Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal CreateLicenseAsymmetricKeyTask_Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Server.Admin.Tasks.CreateLicenseAsymmetricKeyTask_Resources", typeof(CreateLicenseAsymmetricKeyTask_Resources).Assembly);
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
        ///   Looks up a localized string similar to Failed to insert the license key into the database..
        /// </summary>
        internal static string FailedToInsertKey {
            get {
                return ResourceManager.GetString("FailedToInsertKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license key already exists in the database..
        /// </summary>
        internal static string KeyAlreadyExists {
            get {
                return ResourceManager.GetString("KeyAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A new license key was inserted into the database..
        /// </summary>
        internal static string NewKeyInserted {
            get {
                return ResourceManager.GetString("NewKeyInserted", resourceCulture);
            }
        }
    }
}
