using VideoOS.SqlUpdate.Core.Statics;

namespace VideoOS.SqlUpdate.Core.Configuration
{
    /// <summary>
    /// The configuration that the console program reads from its command line (AppConfigProvider):
    /// one connection string per database, the scripts path, the master keys and the flags.
    /// </summary>
    public partial class AppConfig
    {
        public string VmsConnectionString { get; }
        public string IdpConnectionString { get; }
        public string IncidentManagerConnectionString { get; }
        public string ScriptsPath { get; }
        public string MasterKey { get; }
        public string MasterKeyEncrypted { get; }
        public bool DeleteVmsDb { get; }
        public bool DeleteIdpDb { get; }
        public bool DeleteIncidentManagerDb { get; }
        public bool DeleteLogServerDb { get; }
        public bool IsExternallyManagedDb { get; }
        public bool IsHelp { get; }
        public string NewDatabaseLicenseTlsData { get; }

        /// <summary>
        /// No database service of this program handles the Event Server and Log Server databases,
        /// and none asks whether it runs as administrator: those three values are not kept.
        /// </summary>
        public AppConfig(
            string vmsConnectionString,
            string idpConnectionString,
            string incidentManagerConnectionString,
            string eventServerConnectionString,
            string logServerConnectionString,
            string scriptsPath,
            string product,
            string masterKey,
            string masterKeyEncrypted,
            bool deleteVmsDb,
            bool deleteIdpDb,
            bool deleteIncidentManagerDb,
            bool deleteLogServerDb,
            bool isExternallyManagedDb,
            bool isHelp,
            bool isRunningAsAdministrator,
            string newDatabaseHomeSiteId,
            string newDatabaseLicenseTlsData)
        {
            VmsConnectionString = vmsConnectionString;
            IdpConnectionString = idpConnectionString;
            IncidentManagerConnectionString = incidentManagerConnectionString;
            ScriptsPath = scriptsPath;
            Product = product;
            MasterKey = masterKey;
            MasterKeyEncrypted = masterKeyEncrypted;
            DeleteVmsDb = deleteVmsDb;
            DeleteIdpDb = deleteIdpDb;
            DeleteIncidentManagerDb = deleteIncidentManagerDb;
            DeleteLogServerDb = deleteLogServerDb;
            IsExternallyManagedDb = isExternallyManagedDb;
            IsHelp = isHelp;
            NewDatabaseHomeSiteId = newDatabaseHomeSiteId;
            NewDatabaseLicenseTlsData = newDatabaseLicenseTlsData;
            DbSchema = Constants.DefaultSchema;
        }
    }
}
