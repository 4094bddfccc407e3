/*
 * Runs direct SQL Server operations against the database named by one connection string: full
 * backup and restore, reading server and version details, and copying the RegisteredServers table
 * out to objects and back. Each public method opens and disposes its own connection, so the stored
 * connection string is the only state they share and they may be called in any order. Reads that
 * expect a row throw BackupSqlDataException when none comes back. Export and import of registered
 * services are paired: GetRegisteredServices parses the stored GUID strings and address XML, and
 * ImportRegisteredServices writes them back in the same forms.
 */
namespace VideoOS.Common.Integration.BackupRestore
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using VideoOS.Common.Integration.BackupRestore;
    using VideoOS.Common.Integration.Extensions;

    /// <summary>
    /// Class for direct database backup/restore calls.
    /// </summary>
    public class CorporateSqlData
    {
        /// <summary>
        /// Read by every method to open a fresh connection; its initial catalog decides which
        /// database is backed up, restored or queried.
        /// </summary>
        private string _dbConnectionString;

        /// <summary>
        /// Initializes a new instance of the <see cref="CorporateSqlData"/> class.
        /// </summary>
        /// <param name="dbConnectionString">The db connection string.</param>
        public CorporateSqlData(string dbConnectionString)
        {
            // Not checked here, so an empty or malformed string surfaces only when a method opens
            // a connection.
            _dbConnectionString = dbConnectionString;
        }

        /// <summary>
        /// Get SQL server info for selected database.
        /// </summary>
        /// <returns>The SqlServerInfo.</returns>
        public SqlServerInfo SqlServiceAccount()
        {
            using (SqlConnection dbConn = new SqlConnection(_dbConnectionString))
            {
                dbConn.Open();

                using (SqlCommand dbCmd = new SqlCommand("read_sqlservice_account", dbConn))
                {
                    dbCmd.CommandType = CommandType.StoredProcedure;
                    
                    // SingleRow tells the provider only the first row is wanted; any further rows
                    // returned by the procedure are ignored.
                    using (SqlDataReader oSqlReader = dbCmd.ExecuteReader(CommandBehavior.SingleRow))
                    {
                        if (oSqlReader.Read())
                        {
                            // The direct string casts require both columns to be non-null strings.
                            return new SqlServerInfo((string)oSqlReader["ComputerName"], (string)oSqlReader["SQLAccountName"]);
                        }
                        throw new BackupSqlDataException("Stored procedure 'read_sqlservice_account' did not return any data.");
                    }
                }
            }
        }

        /// <summary>
        /// Does the backup.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void DoBackup(string fileName)
        {
            using (SqlConnection connection = new SqlConnection(_dbConnectionString))
            {
                connection.Open();
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    // T-SQL accepts a variable for the database name in BACKUP, so both the name
                    // and the path travel as parameters rather than being concatenated into the
                    // text.
                    command.CommandText = "BACKUP DATABASE @DatabaseName TO DISK = @FileName";
                    // The database to back up is the one the connection opened into, not a value
                    // supplied by the caller.
                    command.AddParameter("@DatabaseName", SqlDbType.NVarChar, 128, connection.Database);
                    command.AddParameter("@FileName", SqlDbType.NVarChar, 4000, fileName);
                    // Zero removes the command timeout, because a backup of a large database can
                    // run far longer than the default.
                    command.CommandTimeout = 0;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Does the restore.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="closeExistingConnection">Whether to close all connections to the database prior to restore.</param>
        public void DoRestore(string fileName, bool closeExistingConnection)
        {
            if (closeExistingConnection)
            {
                using (SqlConnection connection = new SqlConnection(_dbConnectionString))
                {
                    connection.Open();
                    // Doubling every closing bracket lets the name sit inside a [..] delimited
                    // identifier, e.g. a database named a]b becomes [a]]b] in the statements
                    // below.
                    string databaseName = connection.Database.Replace("]", "]]");
                    using (SqlCommand command = connection.CreateCommand())
                    {
                        // The statements run in this order: leaving the database for master,
                        // taking it to single-user (ROLLBACK IMMEDIATE rolls back and disconnects
                        // other sessions), restoring over it, reopening it to all users, returning
                        // into it and clearing the Task table of the restored copy.
                        string[] statements = 
                            {
                                "USE MASTER",
                                "ALTER DATABASE [" + databaseName + "] SET SINGLE_USER WITH ROLLBACK IMMEDIATE",
                                "RESTORE DATABASE [" + databaseName + "] FROM DISK = @FileName WITH FILE = 1, NOUNLOAD, REPLACE, STATS = 10",
                                "ALTER DATABASE [" + databaseName + "] SET MULTI_USER",
                                "USE [" + databaseName + "]",
                                "DELETE [Task]"
                            };
					    // Joined into a single batch, so all six statements go to the server in
					    // one ExecuteNonQuery call on the same session.
					    var sql = string.Join("\n", statements);
                        command.CommandType = CommandType.Text;
                        command.CommandText = sql;
                        command.AddParameter("@FileName", SqlDbType.NVarChar, 4000, fileName);
                        // No timeout, as for the backup; the restore can take as long as the data
                        // needs.
                        command.CommandTimeout = 0;
                        command.ExecuteNonQuery();
                    }
                }
            }
            else
            {
                using (SqlConnection connection = new SqlConnection(_dbConnectionString))
                {
                    connection.Open();
                    // Same bracket escaping as the other branch.
                    string databaseName = connection.Database.Replace("]", "]]");
                    using (SqlCommand command = connection.CreateCommand())
                    {
                        command.CommandType = CommandType.Text;
                        // This branch sends only the RESTORE: the connection stays in the target
                        // database, other sessions are not disconnected, and the Task table is
                        // left as restored.
                        command.CommandText = "RESTORE DATABASE [" + databaseName + "] FROM DISK = @FileName WITH FILE = 1, NOUNLOAD, REPLACE, STATS = 10";
                        command.AddParameter("@FileName", SqlDbType.NVarChar, 4000, fileName);
                        command.CommandTimeout = 0;
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Get version from SQL database.
        /// </summary>
        /// <returns>Database version.</returns>
        public string QueryVersion()
        {
            using (SqlConnection dbConn = new SqlConnection(_dbConnectionString))
            {
                dbConn.Open();

                // Reads from a table named System; only the first row's version is used.
                string sSql = "SELECT version FROM System";
                using (SqlCommand dbCmd = new SqlCommand(sSql, dbConn))
                {
                    dbCmd.CommandType = CommandType.Text;
                    using (SqlDataReader oSqlReader = dbCmd.ExecuteReader(CommandBehavior.SingleRow))
                    {
                        if (oSqlReader.Read())
                        {
                            // A NULL version makes this cast throw instead of returning null.
                            return (string)oSqlReader["version"];
                        }
                        throw new BackupSqlDataException("'SELECT version FROM System' does not return any data.");
                    }
                }
            }
        }

        /// <summary>
        /// Gets list of registered services.
        /// </summary>
        /// <returns>List of registered services.</returns>
        public IList<RegisteredService> GetRegisteredServices()
        {
            List<RegisteredService> result = new List<RegisteredService>();

            RegisteredService registeredService;
            Guid id;
            Guid type;
            string name;
            List<VideoOS.Management.Common.ServerAddress> addresses;
            bool enabled;

            using(SqlConnection connection = new SqlConnection(_dbConnectionString))
            {
                connection.Open();
                // All rows are read with no filter or ordering, so the returned list follows
                // whatever order the server returns; an empty table gives an empty list.
                string sql = "SELECT IDServer, Type, Name, Description, Addresses, Trusted, CustomData, Enabled FROM RegisteredServers";
                using(SqlCommand command = new SqlCommand(sql, connection))
                {
                    using(SqlDataReader reader = command.ExecuteReader())
                    {
                        while(reader.Read())
                        {
                            // IDServer and Type hold GUIDs as text; the Guid constructor throws
                            // FormatException if a stored value is not in a GUID format.
                            id = new Guid(reader.GetString(reader.GetOrdinal("IDServer")));
                            type = new Guid(reader.GetString(reader.GetOrdinal("Type")));
                            name = reader.GetString(reader.GetOrdinal("Name"));

                            // Enabled column is databse upgradable column.
                            if (reader.IsDBNull(reader.GetOrdinal("Enabled")))
                            {
                                // A NULL Enabled value becomes false, so rows that predate the
                                // column come back as disabled.
                                enabled = false;
                            }
                            else
                            {
                                enabled = reader.GetBoolean(reader.GetOrdinal("Enabled"));
                            }

                            // The Addresses column holds XML that ServerAddresses.GetFromXml turns
                            // into addresses, copied into a list for the RegisteredService
                            // constructor.
                            addresses = new List<VideoOS.Management.Common.ServerAddress>(VideoOS.Management.Common.ServerAddresses.GetFromXml(reader.GetString(reader.GetOrdinal("Addresses"))));

                            registeredService = new RegisteredService(type, id, name, enabled, addresses);
                            // Unlike Enabled, these columns are read without a NULL check.
                            registeredService.Description = reader.GetString(reader.GetOrdinal("Description"));
                            registeredService.Trusted = reader.GetBoolean(reader.GetOrdinal("Trusted"));
                            registeredService.CustomData = reader.GetString(reader.GetOrdinal("CustomData"));

                            result.Add(registeredService);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Imports the registered services.
        /// </summary>
        /// <param name="registeredServices">Registered services to be imported.</param>
        public void ImportRegisteredServices(IList<RegisteredService> registeredServices)
        {
            // Declared outside the try so the catch block can reach it.
            SqlTransaction transaction = null;
            using (SqlConnection connection = new SqlConnection(_dbConnectionString))
            {
                connection.Open();
                try
                {
                    // Delete and inserts share this transaction, so the table is replaced as a
                    // whole: if an insert fails after the delete, the rollback restores the
                    // previous rows.
                    transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);

                    // Every existing row is removed first; the list passed in becomes the full new
                    // content of the table.
                    string sql = "DELETE FROM RegisteredServers";
                    using (SqlCommand command = new SqlCommand(sql, connection, transaction))
                    {
                        command.ExecuteNonQuery();
                    }

                    // A null list leaves the table empty after commit.
                    if (registeredServices != null)
                    {
                        sql = "INSERT INTO RegisteredServers(LastModified, IDServer, Type, Name, Description, Addresses, Trusted, CustomData, Enabled) ";
                        // LastModified is filled by the server clock at insert time rather than
                        // from the object.
                        sql = sql + "VALUES(GETDATE(), @IDServer, @Type,  @Name,  @Description,  @Addresses,  @Trusted,  @CustomData,  @Enabled)";
                        foreach (RegisteredService registeredService in registeredServices)
                        {
                            // A new command and parameter set is built per service, so no values
                            // carry over from the previous row.
                            using (SqlCommand command = new SqlCommand(sql, connection, transaction))
                            {
                                SqlParameter idServerParm = new SqlParameter("@IDServer", SqlDbType.Char, 36);
                                // GUIDs are stored as their 36-character string form, the same
                                // form GetRegisteredServices parses back with new Guid.
                                idServerParm.Value = registeredService.InstanceId.ToString();
                                command.Parameters.Add(idServerParm);

                                SqlParameter typeParm = new SqlParameter("@Type", SqlDbType.Char, 36);
                                typeParm.Value = registeredService.TypeId.ToString();
                                command.Parameters.Add(typeParm);

                                SqlParameter nameParm = new SqlParameter("@Name", SqlDbType.NVarChar, 256);
                                nameParm.Value = registeredService.Name;
                                command.Parameters.Add(nameParm);

                                SqlParameter descripctionParm = new SqlParameter("@Description", SqlDbType.NVarChar);
                                descripctionParm.Value = registeredService.Description;
                                command.Parameters.Add(descripctionParm);

                                SqlParameter addressesParm = new SqlParameter("@Addresses", SqlDbType.NVarChar);
                                // Addresses are serialized back to XML with
                                // ServerAddresses.GetAsXml, the counterpart of GetFromXml used
                                // when reading.
                                addressesParm.Value = VideoOS.Management.Common.ServerAddresses.GetAsXml(registeredService.Addresses.ToArray<VideoOS.Management.Common.ServerAddress>());
                                command.Parameters.Add(addressesParm);

                                SqlParameter trustedParm = new SqlParameter("@Trusted", SqlDbType.Bit);
                                trustedParm.Value = registeredService.Trusted;
                                command.Parameters.Add(trustedParm);

                                SqlParameter customDataParm = new SqlParameter("@CustomData", SqlDbType.NText);
                                customDataParm.Value = registeredService.CustomData;
                                command.Parameters.Add(customDataParm);

                                SqlParameter enabledParm = new SqlParameter("@Enabled", SqlDbType.Bit);
                                enabledParm.Value = registeredService.Enabled;
                                command.Parameters.Add(enabledParm);

                                command.ExecuteNonQuery();
                            }
                        }
                    }
                    // Only reached when the delete and every insert succeeded; the catch block
                    // below handles SqlException only.
                    transaction.Commit();
                }
                catch (SqlException)
                {
                    // A SqlException rolls back and is rethrown, so the caller is told the import
                    // failed. Exceptions of any other type skip both the rollback and Dispose, and
                    // the rollback then happens when the connection is disposed.
                    transaction.Rollback();
                    throw;
                }
                // Releases the committed transaction before the connection is disposed.
                transaction.Dispose();
                transaction = null;
            }
        }

        /// <summary>
        /// Appends a line of text to a file. Creates new file if the specified file does not exist.
        /// </summary>
        /// <param name="fileName">Specified file to assign output to.</param>
        /// <param name="text">Text to append to file.</param>
        public void WriteToFile(string fileName, string text)
        {
            try
            {
                using (SqlConnection dbConn = new SqlConnection(_dbConnectionString))
                {
                    dbConn.Open();

                    // Calls the stored procedure append_to_file, which receives the path and the
                    // text as @FileName and @Text1.
                    SqlCommand dbCmd = new SqlCommand("append_to_file", dbConn);
                    SqlParameter fileParameter = new SqlParameter();
                    fileParameter.ParameterName = "@FileName";
                    fileParameter.Value = fileName;
                    dbCmd.Parameters.Add(fileParameter);
                    SqlParameter textParameter = new SqlParameter();
                    textParameter.ParameterName = "@Text1";
                    textParameter.Value = text;
                    dbCmd.Parameters.Add(textParameter);
                    dbCmd.CommandType = CommandType.StoredProcedure;
                    dbCmd.ExecuteReader();
                }
            }
            catch (SqlException e)
            {
                // These two server error numbers are turned into specific exception types with the
                // server message and the original exception kept as inner; any other SqlException
                // is rethrown unchanged.
                if (e.Number == 60046)
                {
                    throw new ScriptingNotAvailableOnSqlServerException(e.Message, e);
                }
                if (e.Number == 60105)
                {
                    throw new ShareNotAvailableException(e.Message, e);
                }
                throw;
            }
        }
    }
}
