using System;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Database.Legacy;

namespace VideoOS.Installer.Common.Utilities
{
    /// <summary>
    /// Methods for retrieving connection string.
    /// </summary>
    public static class InstallerConnectionStringHelper
    {
        /// <summary>
        /// Gets the connection string.
        /// </summary>
        /// <param name="serverType">Type of the server.</param>
        /// <param name="legacyConnectionStorage">The legacy connection storage read from the machine.config file.</param>
        /// <returns>(possibly) null connection string</returns>
        public static string GetConnectionString(SqlConnectionServerType serverType, ISqlConnectionReadonlyStorage legacyConnectionStorage)
        {
            return GetConnectionString(new DatabaseConnectionInfoFromStorage(serverType), legacyConnectionStorage);
        }

        /// <summary>
        /// Gets the connection string.
        /// </summary>
        /// <param name="databaseConnectionInfo">The get from.</param>
        /// <param name="legacyConnectionStorage">The legacy connection storage read from the machine.config file.</param>
        /// <returns> connection string</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal static string GetConnectionString(IDatabaseConnectionInfo databaseConnectionInfo, ISqlConnectionReadonlyStorage legacyConnectionStorage)
        {
            // Starts empty so a throw before the first assignment still yields an empty string
            // rather than null.
            string connectionString = string.Empty;
            try
            {
                connectionString = databaseConnectionInfo.ConnectionString;

                // The legacy store is consulted only when the primary source gave nothing; a null
                // legacy storage means no fallback.
                if (string.IsNullOrEmpty(connectionString) && legacyConnectionStorage != null)
                {
                    connectionString = legacyConnectionStorage.RetrieveConnectionString();
                    if (!string.IsNullOrEmpty(connectionString))
                    {
                        // Only server and database name are carried over from the legacy string,
                        // so its credentials and other settings are dropped and Windows
                        // authentication replaces them.
                        DatabaseConnectionInfo currentConnectionStringBuilder = new DatabaseConnectionInfo(connectionString);
                        DatabaseConnectionInfo newConnectionString = new DatabaseConnectionInfo(currentConnectionStringBuilder.ServerName, currentConnectionStringBuilder.DatabaseName, AuthenticationType.Windows);
                        connectionString = newConnectionString.ConnectionString;
                    }
                }
            }
            catch
            {
            }

            // Any failure is swallowed, so callers get whatever was assigned before the throw,
            // possibly null from either source, and must treat empty or null as not found.
            return connectionString;
        }
    }
}
