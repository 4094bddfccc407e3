/*
 * Checks for, creates and drops whole databases, and reads compatibility levels, by working from
 * the server's master database. Each method takes the target's connection string and reads the
 * database name from its Initial Catalog. It then opens a separate connection with only the
 * catalog switched to master, so the target need not exist or be usable. CreateDb and DropDb call
 * DbExists first and throw when the database is already in the state they would produce.
 */
using System;
using System.Globalization;
using Microsoft.Extensions.Logging;
using VideoOS.SqlUpdate.Core.Common;
using VideoOS.SqlUpdate.Core.Connection;
using VideoOS.SqlUpdate.Core.Statics;
using VideoOS.Utilities.Database;

namespace VideoOS.SqlUpdate.Core.Operations
{
    internal class MasterDbOperations : IMasterDbOperations
    {
        private readonly ILogger _logger;

        public MasterDbOperations(ILogger logger)
        {
            _logger = logger;
        }

        public bool DbExists(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException(connectionString);
            }

            // DB_ID gives NULL for an unknown name, so the query always returns one row of 1 or 0,
            // and the int cast below relies on that literal type.
            const string query = @"IF DB_ID(@dbName) IS NOT NULL SELECT 1 ELSE SELECT 0";
            // The name travels as a parameter here, so unlike the DDL statements below it needs no
            // bracket quoting.
            var dbName = ConnectionStringHelper.ExtractDbName(connectionString);

            using (var connectionMasterDb = new DatabaseConnection(
                ConnectionStringHelper.GetConnectionStringToMasterDb(connectionString),
                _logger))
            {
                using (var databaseCommand = connectionMasterDb.CreateCommand(query))
                {
                    databaseCommand.AddParameter(new DatabaseParameter("@dbName", dbName));
                    return (int)databaseCommand.ExecuteScalar() == 1;
                }
            }
        }

        public void CreateDb(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException(connectionString);
            }

            var dbName = ConnectionStringHelper.ExtractDbName(connectionString);

            if (DbExists(connectionString))
            {
                // This is a plain Exception, while DropDb's missing-database case throws
                // SqlUpdateException; a catch aimed at one will not see the other.
                throw new Exception(Messages.DbAlreadyExists(dbName));
            }

            // Doubling ] keeps the name inside its brackets, so a]b becomes [a]]b]. The collation
            // is fixed as case-insensitive and accent-sensitive, and the recovery model as simple.
            var createStatement = string.Format(CultureInfo.InvariantCulture,
                "CREATE DATABASE [{0}] COLLATE SQL_Latin1_General_CP1_CI_AS; " +
                "ALTER DATABASE [{0}] SET RECOVERY SIMPLE",
                dbName.Replace("]", "]]"));

            using (var connectionMasterDb = new DatabaseConnection(
                ConnectionStringHelper.GetConnectionStringToMasterDb(connectionString),
                _logger))
            {
                using (var databaseCommand = connectionMasterDb.CreateCommand(createStatement))
                {
                    databaseCommand.ExecuteNonQuery();
                }
            }

            DatabaseConnection.ClearAllPools();
        }

        public bool DropDb(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException(connectionString);
            }

            var dbName = ConnectionStringHelper.ExtractDbName(connectionString);

            if (!DbExists(connectionString))
            {
                throw new SqlUpdateException(Messages.DbNotFound(dbName));
            }

            var quotedDbName = dbName.Replace("]", "]]");

            // SINGLE_USER WITH ROLLBACK IMMEDIATE ends other sessions and rolls back their open
            // transactions, so they cannot block the DROP that follows on the same connection.
            var alterDbStatement = string.Format(CultureInfo.InvariantCulture,
                "ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE;",
                quotedDbName);

            var dropDbStatement = string.Format(CultureInfo.InvariantCulture,
                "DROP DATABASE [{0}];\r\n",
                quotedDbName);

            var masterConnectionString = ConnectionStringHelper.GetConnectionStringToMasterDb(connectionString);

            // The pools are cleared before the master connection opens, so connections this
            // process has pooled to the target are let go before the drop.
            DatabaseConnection.ClearAllPools();

            using (var connectionToMaster = new DatabaseConnection(
                masterConnectionString,
                _logger))
            {
                using (var databaseCommand = connectionToMaster.CreateCommand(alterDbStatement))
                {
                    databaseCommand.ExecuteNonQuery();
                }

                using (var databaseCommand = connectionToMaster.CreateCommand(dropDbStatement))
                {
                    databaseCommand.ExecuteNonQuery();
                }
            }

            // Checks again after the drop, so the result is true only when the database is really
            // gone.
            return !DbExists(connectionString);
        }

        public int GetCompatibilityLevel(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException(connectionString);
            }

            using var connection = new DatabaseConnection(ConnectionStringHelper.GetConnectionStringToMasterDb(connectionString), _logger);
            using var command = connection.CreateCommand();
            // The maximum is taken over every database on the server, not only the target. The
            // result is the highest level the instance holds, and the target database does not
            // have to exist.
            command.CommandText = "SELECT max(compatibility_level) FROM sys.databases";
            return Convert.ToInt32(command.ExecuteScalar());
        }
    }
}
