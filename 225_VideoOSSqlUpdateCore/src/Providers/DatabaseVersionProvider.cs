/*
 * Reads and writes the database version, kept in a single-column System table under the configured
 * schema. GetVersion returns null whenever the read fails with a DatabaseException. SetVersion
 * takes that null to mean the table is missing, so it creates the table and inserts the first row
 * instead of updating. Every statement runs on the caller's connection, so inside a transaction
 * the version change commits or rolls back with the script.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Utilities.Database;

namespace VideoOS.SqlUpdate.Core.Providers
{
    public class DatabaseVersionProvider : IDatabaseVersionProvider
    {
        private readonly ILogger _logger;
        private readonly string _dbSchema;

        public DatabaseVersionProvider(ILogger logger, string dbSchema)
        {
            _logger = logger;
            _dbSchema = dbSchema;
        }

        /// <summary>
        /// Doubling ] keeps the schema inside its brackets, so a schema named a]b is written
        /// [a]]b].
        /// </summary>
        private string QuotedDbSchema => _dbSchema?.Replace("]", "]]");

        public bool IsMigrationVersionProvider
        {
            get { return false; }
        }

        public Version GetVersion(DatabaseConnection connection)
        {
            Version version = null;

            string query = $"SELECT [version] FROM [{QuotedDbSchema}].[System]";
            try
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = query;
                    // The stored string is parsed as a Version, so "22.2.1" becomes 22.2.1. A
                    // value that fails to parse throws an exception other than DatabaseException,
                    // and that one is not caught here.
                    version = new Version((string)command.ExecuteScalar());

                }
            }
            catch (DatabaseException ex)
            {
                _logger.LogDebug("Could not retrieve the database version at this time. Query: {Query}",
                    query);
                _logger.LogDebug("Current database version ({Schema}): {DatabaseVersion}",
                    _dbSchema,
                    version);
                // A missing table is expected before the first SetVersion, so only other database
                // errors reach warning level; either way the method returns null.
                if (!ex.IsObjectNotFoundException)
                {
                    _logger.LogWarning("{Exception}", ex.Message);
                }
            }
            return version;
        }

        public void SetVersion(DatabaseConnection connection, Version version)
        {
            if (version == null) throw new ArgumentNullException(nameof(version));
            if (connection == null) throw new ArgumentNullException(nameof(connection));

            // The statement has no WHERE clause, so every row gets the value. The version is
            // written in its dotted string form, e.g. '22.2.1'.
            string updateCommand = $"UPDATE [{QuotedDbSchema}].[System] SET [version] = '{version}'";

            // Null here stands for a failed read, taken as the table not existing yet. The read
            // happens on the same connection, inside any transaction the caller holds.
            if (GetVersion(connection) == null)
            {
                // Create table needed
                CreateSystemTable(connection);
                // The freshly created table is empty, so an UPDATE would change nothing; the first
                // version must be inserted.
                updateCommand = $"INSERT INTO [{QuotedDbSchema}].[System] (version) VALUES ('{version}')";
            }

            using (var command = connection.CreateCommand())
            {
                command.CommandText = updateCommand;
                command.ExecuteNonQuery();
            }

            _logger.LogDebug(
                "System table for schema '{Schema}' set to version: {DatabaseVersion}",
                _dbSchema, version);
        }

        private void CreateSystemTable(DatabaseConnection connection)
        {
            // The table has one varchar(30) column and no key; a version string longer than 30
            // characters will not fit.
            string statement = @"CREATE TABLE [" + QuotedDbSchema + "].[System] (version varchar(30) NOT NULL)";
            using (var command = connection.CreateCommand())
            {
                command.CommandText = statement;
                command.ExecuteNonQuery();
            }
            _logger.LogDebug("'System' table created for schema '{Schema}'.", _dbSchema);
        }
    }
}
