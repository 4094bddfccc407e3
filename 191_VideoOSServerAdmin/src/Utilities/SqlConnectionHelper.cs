using System;
using System.Linq;
using System.Net;

using Microsoft.Win32;

using VideoOS.Diagnostics.Logging;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// Wraps the SQL connection manager built from the given connection information and answers
    /// questions about where the database server runs.
    /// </summary>
    internal class SqlConnectionHelper
    {
        private ISqlConnectionManager _sqlConnectionManager;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SqlConnectionHelper" /> class.
        /// </summary>
        /// <param name="connectionInfo">The connection information.</param>
        /// <param name="logger">The logger to write log information</param>
        /// <exception cref="ArgumentNullException">connectionInfo</exception>
        public SqlConnectionHelper(IDatabaseConnectionInfo connectionInfo, ILog logger)
        {
            if (connectionInfo == null)
                throw new ArgumentNullException("connectionInfo");

            // The connection information must not be null; the logger is passed through as given.
            _sqlConnectionManager = new SqlConnectionManager(connectionInfo, logger);
        }

        /// <summary>
        /// Gets the SQL connection manager.
        /// </summary>
        /// <value>
        /// The SQL connection manager.
        /// </value>
        public ISqlConnectionManager SqlConnectionManager
        {
            get
            {
                return _sqlConnectionManager;
            }
        }

        /// <summary>
        ///     Gets the name of the data source defined by the connection.
        /// </summary>
        /// <returns></returns>
        public string GetDataSourceName()
        {
            return _sqlConnectionManager.ServerName;
        }

        /// <summary>
        ///     Gets the name of the database defined by the connection.
        /// </summary>
        /// <returns></returns>
        public string GetDatabaseName()
        {
            return _sqlConnectionManager.DatabaseName;
        }

        /// <summary>
        ///     Determines whether the database server is on the local machine.
        /// </summary>
        /// <returns>True if the database server is local</returns>
        public bool IsDbServerLocal()
        {
            // A client alias such as "VMSDB" is first mapped to the host it points at, so that an
            // alias for the local machine is still found to be local.
            var dbServer = GetUnderlyingSQLAliasHostname(_sqlConnectionManager.ServerName);
            // Strips an instance name or port, for example "dbhost\SQLEXPRESS,1433" becomes
            // "dbhost". An empty server name leaves no entries and First throws.
            dbServer = dbServer.Split(new char[] { '\\', ',' }, StringSplitOptions.RemoveEmptyEntries)
                .First();

            // "." and "(local)" are shorthand for the local server and are not DNS names.
            if (dbServer == "." || string.Equals(dbServer, "(local)", StringComparison.OrdinalIgnoreCase))
                return true;

            return IsSameSystem("localhost", dbServer);
        }

        /// <summary>
        /// Both names are resolved through DNS, so "localhost", "." style aliases already mapped,
        /// an IP address and the machine name compare equal when they resolve to the same host. A
        /// name that cannot be resolved makes GetHostEntry throw.
        /// </summary>
        private static bool IsSameSystem(string hostName1, string hostName2)
        {
            var resolvedHostName1 = Dns.GetHostEntry(hostName1).HostName;
            var resolvedHostName2 = Dns.GetHostEntry(hostName2).HostName;

            return string.Equals(resolvedHostName1, resolvedHostName2, StringComparison.OrdinalIgnoreCase);
        }

        private static string GetUnderlyingSQLAliasHostname(string alias)
        {
            // check local machine registry
            var aliasValue = Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\MSSQLServer\Client\ConnectTo",
                alias,
                string.Empty) as string;

            // No alias registered under this name, so the name is used as the host itself.
            if (string.IsNullOrEmpty(aliasValue))
                return alias;

            // the hostname starts at param 2
            return aliasValue.Substring(aliasValue.IndexOf(',') + 1);
        }
    }
}
