namespace VideoOS.Server.Admin.Tasks {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class DatabaseUserTask_Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal DatabaseUserTask_Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Server.Admin.Tasks.DatabaseUserTask_Resources", typeof(DatabaseUserTask_Resources).Assembly);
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
        ///   Looks up a localized string similar to Added user to database. User: {0}, server: {1}, database: {2}.
        /// </summary>
        internal static string Added_user_to_database_User {
            get {
                return ResourceManager.GetString("Added_user_to_database_User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database name is null or empty..
        /// </summary>
        internal static string Database_name_is_null_or_empty {
            get {
                return ResourceManager.GetString("Database_name_is_null_or_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removed user {0} from database {2} on server {1}..
        /// </summary>
        internal static string Removed_user_from_database {
            get {
                return ResourceManager.GetString("Removed_user_from_database", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server name is null or empty..
        /// </summary>
        internal static string Server_name_is_null_or_empty {
            get {
                return ResourceManager.GetString("Server_name_is_null_or_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service account is null..
        /// </summary>
        internal static string Service_account_is_null {
            get {
                return ResourceManager.GetString("Service_account_is_null", resourceCulture);
            }
        }
    }
}
