using System.Reflection;
using VideoOS.LPR.Plugin.DB;
using VideoOS.Platform;
using VideoOS.Utilities.Database;

namespace VideoOS.LPR.Plugin.LicensePlateStyles.DB
{
    /// <summary>
    /// The database manager of the plate style repositories: connections of the utilities'
    /// database layer (commands with retry) to the event server's database, whose connection
    /// string the plate lists' database manager reads from the same registry value.
    /// </summary>
    internal sealed class LicensePlateStylesDatabaseManager : VideoOS.Utilities.Database.DatabaseManager
    {
        internal LicensePlateStylesDatabaseManager()
            : base(new EnvironmentLogger(), DBConstants.InstallRegistryLocation, DBConstants.ConnectionStringKey, Assembly.GetExecutingAssembly())
        {
        }

        public override string ExceptionPrefix => "LicensePlateStylesDatabaseManager: Failed to execute database procedure";

        /// <summary>
        /// Reads the connection string on first use and opens nothing: the connection opens with
        /// its first command.
        /// </summary>
        public DatabaseConnection CreateConnection()
        {
            if (string.IsNullOrEmpty(ConnectionString))
                ConnectionString = RegistryTools.ReadRegistryValue(DBConstants.ConnectionStringKey);
            return new DatabaseConnection(ConnectionString, (Microsoft.Extensions.Logging.ILogger)null);
        }

        private sealed class EnvironmentLogger : VideoOS.Utilities.Diagnostics.Logging.ILogger
        {
            public void Log(bool isError, string text)
            {
                EnvironmentManager.Instance.Log(isError, "LPR.LicensePlateStylesDatabaseManager", text);
            }
        }
    }
}
