namespace VideoOS.Server.Admin.Tasks {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CreateMediaDatabaseCertificateTask_Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal CreateMediaDatabaseCertificateTask_Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Server.Admin.Tasks.CreateMediaDatabaseCertificateTask_Resources", typeof(CreateMediaDatabaseCertificateTask_Resources).Assembly);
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
        ///   Looks up a localized string similar to CertificateIssuer exited with code {0}: {1}.
        /// </summary>
        internal static string CertificateIssuer_output {
            get {
                return ResourceManager.GetString("CertificateIssuer_output", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exception caught in CertificateIssuer: {0}.
        /// </summary>
        internal static string Exception_caught_in_CertificateIssuer {
            get {
                return ResourceManager.GetString("Exception_caught_in_CertificateIssuer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inserted new certificate into database..
        /// </summary>
        internal static string Inserted_new_certificate_into_database {
            get {
                return ResourceManager.GetString("Inserted_new_certificate_into_database", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Media database certificate already exists in database..
        /// </summary>
        internal static string Media_database_certificate_allready_exists_in_database {
            get {
                return ResourceManager.GetString("Media_database_certificate_allready_exists_in_database", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to find the certificate file. File: {0}.
        /// </summary>
        internal static string Unable_to_find_the_certificate_file_File {
            get {
                return ResourceManager.GetString("Unable_to_find_the_certificate_file_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to -privatekey &quot;{0}&quot; -publickey &quot;{1}&quot;.
        /// </summary>
        internal static string privatekey_publickey {
            get {
                return ResourceManager.GetString("privatekey_publickey", resourceCulture);
            }
        }
    }
}
