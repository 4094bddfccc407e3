/*
 * Exposes the wizard's texts as static properties, each looking up a fixed key through one lazily
 * created ResourceManager. The optional Culture applies to every lookup; until it is set, lookups
 * follow the current thread's UI culture. Nothing is cached beyond the manager itself, so a change
 * of culture takes effect on the next property read.
 */
namespace VideoOS.Server.ChangeSqlAddress.Properties {
    /// <summary>
    /// The wizard's messages and status texts.
    /// </summary>
    internal class Resources {
        /// <summary>
        /// Null until the first read of ResourceManager and never reset after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null means ResourceManager picks the current thread's UI culture on each lookup.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// The lazy creation is not locked, so two first reads at once can each build a manager.
        /// The later assignment wins, and both managers use the same base name.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resources' manifest name, or every
                    // property throws MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("VideoOS.Server.ChangeSqlAddress.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Setting this changes all later lookups, because each property passes resourceCulture on
        /// every read.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AddAccountInSqlDatabaseFailed {
            // Each key is a literal that must match a resx entry exactly. A missing or misspelled
            // key makes the property return null, not throw.
            get { return ResourceManager.GetString("AddAccountInSqlDatabaseFailed", resourceCulture); }
        }

        internal static string ChangeSqlAddressSuccessful {
            get { return ResourceManager.GetString("ChangeSqlAddressSuccessful", resourceCulture); }
        }

        internal static string CreateAccountInSqlServerFailed {
            get { return ResourceManager.GetString("CreateAccountInSqlServerFailed", resourceCulture); }
        }

        internal static string CreateStoredProcedureFailed {
            get { return ResourceManager.GetString("CreateStoredProcedureFailed", resourceCulture); }
        }

        internal static string DifferentDatabaseVersion {
            get { return ResourceManager.GetString("DifferentDatabaseVersion", resourceCulture); }
        }

        internal static string InvalidSqlDatabase {
            get { return ResourceManager.GetString("InvalidSqlDatabase", resourceCulture); }
        }

        internal static string InvalidSqlServer {
            get { return ResourceManager.GetString("InvalidSqlServer", resourceCulture); }
        }

        /// <summary>
        /// The key is used as it stands and has to stay identical to its resx entry.
        /// </summary>
        internal static string LsMissingOrInvalidSqlSettings {
            get { return ResourceManager.GetString("LsMissingOrInvalidSqlSettings", resourceCulture); }
        }

        internal static string LsNotInstalled {
            get { return ResourceManager.GetString("LsNotInstalled", resourceCulture); }
        }

        internal static string MessageHeader {
            get { return ResourceManager.GetString("MessageHeader", resourceCulture); }
        }

        internal static string MsEsConflict {
            get { return ResourceManager.GetString("MsEsConflict", resourceCulture); }
        }

        internal static string MsEsMissingOrInvalidSqlSettings {
            get { return ResourceManager.GetString("MsEsMissingOrInvalidSqlSettings", resourceCulture); }
        }

        internal static string MsEsServiceNotInstalled {
            get { return ResourceManager.GetString("MsEsServiceNotInstalled", resourceCulture); }
        }

        internal static string NotAvailable {
            get { return ResourceManager.GetString("NotAvailable", resourceCulture); }
        }

        /// <summary>
        /// Like every property here, this is a fresh lookup on each read, so it reflects the
        /// Culture in force at that moment.
        /// </summary>
        internal static string SqlServerNameTooLong {
            get { return ResourceManager.GetString("SqlServerNameTooLong", resourceCulture); }
        }

        internal static string SqlServerSearching {
            get { return ResourceManager.GetString("SqlServerSearching", resourceCulture); }
        }

        internal static string SqlServerSelectOrEnter {
            get { return ResourceManager.GetString("SqlServerSelectOrEnter", resourceCulture); }
        }

        internal static string StartServicesFailed {
            get { return ResourceManager.GetString("StartServicesFailed", resourceCulture); }
        }

        internal static string StartWebSiteFailed {
            get { return ResourceManager.GetString("StartWebSiteFailed", resourceCulture); }
        }

        /// <summary>
        /// The Status texts are read like the failure messages; nothing in this class tells them
        /// apart.
        /// </summary>
        internal static string StatusStartingServices {
            get { return ResourceManager.GetString("StatusStartingServices", resourceCulture); }
        }

        internal static string StatusStoppingServices {
            get { return ResourceManager.GetString("StatusStoppingServices", resourceCulture); }
        }

        internal static string StatusUpdatingSqlSecurity {
            get { return ResourceManager.GetString("StatusUpdatingSqlSecurity", resourceCulture); }
        }

        internal static string StatusUpdatingSqlSettings {
            get { return ResourceManager.GetString("StatusUpdatingSqlSettings", resourceCulture); }
        }

        internal static string StopServicesFailed {
            get { return ResourceManager.GetString("StopServicesFailed", resourceCulture); }
        }

        internal static string StopWebSiteFailed {
            get { return ResourceManager.GetString("StopWebSiteFailed", resourceCulture); }
        }

        internal static string UpdateConnectionStringFailed {
            get { return ResourceManager.GetString("UpdateConnectionStringFailed", resourceCulture); }
        }

        internal static string UpdateSqlServerDatabaseFailed {
            get { return ResourceManager.GetString("UpdateSqlServerDatabaseFailed", resourceCulture); }
        }

        /// <summary>
        /// The lower-case key is used as it stands and must match the resx entry in the same case.
        /// </summary>
        internal static string btnNextSelect {
            get { return ResourceManager.GetString("btnNextSelect", resourceCulture); }
        }
    }
}
