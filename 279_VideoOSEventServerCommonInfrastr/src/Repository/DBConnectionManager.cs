/*
 * Holds one process-wide SQL connection manager for the management server database, created on
 * first use, plus a settable flag that has no logic attached here.
 */
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.Common.Infrastructure.Repository
{
    public static class DBConnectionManager
    {
        public static bool DbNotInitialized { get; set; }

        public static ISqlConnectionManager SqlConnectionManager => LazySqlConnectionManager.Value;

        /// <summary>
        /// The default Lazy constructor runs the factory at most once, even when the first accesses
        /// are concurrent, so every caller shares the same manager.
        /// </summary>
        private static readonly System.Lazy<ISqlConnectionManager> LazySqlConnectionManager =
            new System.Lazy<ISqlConnectionManager>(CreateSqlConnectionManager);

        private static SqlConnectionManager CreateSqlConnectionManager()
        {
            return new SqlConnectionManager(new DatabaseConnectionInfoFromStorage(SqlConnectionServerType.ManagementServer, Util.Resources.OemResources.EventServerApplicationName), null);
        }
    }
}
