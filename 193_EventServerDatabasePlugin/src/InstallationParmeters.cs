namespace EventServerDatabasePlugin
{
    /// <summary>
    /// Holds the installer parameter names as constants; each string must match the Target of an
    /// IPackageParameter, so renaming one silently drops that value from every filter.
    /// </summary>
    public class InstallationParmeters
    {
        //*** DO NOT REMOVE OR CHANGE PARAMETERS ***
        public const string ConnectionString = "CONNECTIONSTRING";
        /// <summary>
        /// Source of the database server, passed to every action alongside the connection string.
        /// </summary>
        public const string DatabaseSource = "DBSERVERS";

        /// <summary>
        /// the database name used by EventServer
        /// </summary>
        public const string DatabseName = "SQL_DATABASE_NAME";

        /// <summary>
        /// if database installation fails this property wil be set with a message
        /// </summary>
        public const string DatabaseInstallationFailed = "DATABASEINSTALLATIONFAILED";

        /// <summary>
        /// The user account used to maintain the database
        /// </summary>
        public const string UserAccount = "USERACCOUNT";

        /// <summary>
        /// The service account used by EventServer
        /// </summary>
        public const string ServiceAccount = "SERVICEACCOUNT";

        /// <summary>
        /// specifies which sku/base system fx corporate to install 
        /// </summary>
        public const string Sku = "BASESYSTEM";

        /// <summary>
        /// Service registration uri
        /// </summary>
        public const string ServiceRegistrationServiceUri = "SERVICEREGISTRATIONSERVICEURI";
    }


}
