/*
 * Performs the database side of backup and restore on SQL Server, using connections from an
 * ISqlConnectionManager. It covers a full database backup to a file, and a restore that moves the
 * backup's files into the folder of the current database. It also reads the version and the
 * registered services, replaces the registered services in a transaction, and writes text to a
 * file through a stored procedure. Each method opens and disposes its own connection, and the
 * service-account lookup uses a second manager built for the master database. DoRestore first
 * calls QueryBackupFileInfo and QueryCurrentDbFolder, then builds one SQL batch from their
 * results. Several SQL error numbers are translated into specific exception types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Vms.BackupRestore
{
    public class CorporateSqlData
    {
        /// <summary>
        /// Connection source for the configured database; every method except SqlServiceAccount
        /// uses it.
        /// </summary>
        ISqlConnectionManager _sqlConnectionManager;
        /// <summary>
        /// Used only by SqlServiceAccount.
        /// </summary>
        ISqlConnectionManager _sqlConnectionManagerMaster;

        public CorporateSqlData(ISqlConnectionManager sqlConnectionManager)
        {
            // A null manager fails at once with ArgumentNullException, before the master-database
            // copy is built from it.
            _sqlConnectionManager = sqlConnectionManager ?? throw new ArgumentNullException("sqlConnectionManager");
            //We want to create a connection to database master on the server used, therefore we must make a copy of the ISqlConnectionManager and set the database to master
            _sqlConnectionManagerMaster = new SqlConnectionManager(_sqlConnectionManager.GetConnectionInfo().CloneWithMasterDatabaseName());
        }

        /// <summary>
        /// Returns the SQL service account, used to run SQL Server
        /// </summary>
        /// <returns>SQL service account</returns>
        public SqlServerInfo SqlServiceAccount()
        {
            // Uses the master connection, because the query reads server-wide values rather than
            // anything stored in the configured database.
            using (var connection = _sqlConnectionManagerMaster.GetSqlConnection())
            {
                try
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandType = CommandType.Text;
                        // The batch reads the SQL Server service's ObjectName registry value into
                        // @ServiceAccount through xp_instance_regread. It then returns one row
                        // with the server's physical NetBIOS computer name and that account.
                        command.CommandText = "DECLARE @ServiceAccount varchar(200)\r\nEXECUTE dbo.xp_instance_regread\r\nN'HKEY_LOCAL_MACHINE',\r\nN'SYSTEM\\CurrentControlSet\\Services\\MSSQLSERVER',\r\nN'ObjectName',\r\n@ServiceAccount OUTPUT,\r\nN'no_output'\r\nSELECT SERVERPROPERTY('ComputerNamePhysicalNetBIOS') as ComputerName, @ServiceAccount as SQLAccountName";

                        using (var reader = command.ExecuteReader(CommandBehavior.SingleRow))
                        {
                            if (reader.Read())
                            {
                                return new SqlServerInfo((string)reader["ComputerName"], (string)reader["SQLAccountName"]);
                            }
                            throw new BackupSqlDataException("Stored procedure 'read_sqlservice_account' did not return any data.");
                        }
                    }
                }
                catch (DatabaseException ex)
                {
                    // These two error numbers become SqlPermissionOnConnectException; every other
                    // database error propagates unchanged.
                    if (ex.Number == 22001 || ex.Number == 916) // No access to database master
                    {
                        throw new SqlPermissionOnConnectException("No access to master database", ex);
                    }
                    throw;
                }
            }
        }

        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        public void DoBackup(string fileName)
        {
            using (var connection = _sqlConnectionManager.GetSqlConnection())
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    // The database name and the target path are sent as parameters, not spliced
                    // into the text. The path is resolved on the SQL Server machine, not by this
                    // process.
                    command.CommandText = "BACKUP DATABASE @DatabaseName TO DISK = @FileName";
                    // connection.Database is the database this connection is bound to, so the
                    // backup covers the database the manager is set up for.
                    command.AddParameter("@DatabaseName", SqlDbType.NVarChar, 128, connection.Database);
                    command.AddParameter("@FileName", SqlDbType.NVarChar, 4000, fileName);
                    command.CommandTimeout = 0;//No timeout
                    command.ExecuteNonQuery();
                }
            }
        }

        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        public void DoRestore(string fileName, bool deleteTasks)
        {
            // Read physical name from SQL
            List<BackupFileListInfo> fileInfo = QueryBackupFileInfo(fileName);
            // Both lookups run on their own connections, which are disposed before the restore
            // connection opens. The file list comes from the backup itself, and the folder comes
            // from the current database.
            string dbFolder = QueryCurrentDbFolder();

            using (var connection = _sqlConnectionManager.GetSqlConnection())
            {
                // Doubling ']' escapes the name for the bracketed identifiers below: a database
                // named a]b becomes [a]]b]. A null Database becomes an empty name.
                string databaseName = (connection.Database ?? string.Empty).Replace("]", "]]");
                var commandText = new List<string>();
                // The batch switches to master and forces single-user mode, rolling back other
                // sessions, so that RESTORE can get exclusive use of the target database.
                commandText.Add("USE MASTER");
                commandText.Add("ALTER DATABASE [" + databaseName + "] SET SINGLE_USER WITH ROLLBACK IMMEDIATE");
                // FILE = 1 picks the first backup set in the file, REPLACE allows overwriting the
                // existing database, and STATS = 10 reports progress every ten percent.
                commandText.Add("RESTORE DATABASE [" + databaseName + "] FROM DISK = @FileName WITH FILE = 1, NOUNLOAD, REPLACE, STATS = 10,");
                // Adds one MOVE clause per file in the backup, with indexed parameter names that
                // match those added below. For example, two files give "MOVE @LogicalName0 TO
                // @PhysicalName0," and "MOVE @LogicalName1 TO @PhysicalName1,".
                for (int i = 0; i < fileInfo.Count; i++)
                {
                    commandText.Add(FormattableString.Invariant($"MOVE @LogicalName{i} TO @PhysicalName{i},"));
                }

                // Removes the comma from the last line so the WITH clause ends correctly. With an
                // empty file list, this strips the comma after STATS = 10 on the RESTORE line
                // itself.
                commandText[commandText.Count - 1] = commandText.Last().TrimEnd(',');
                commandText.Add("ALTER DATABASE [" + databaseName + "] SET MULTI_USER");
                // When asked, switches into the restored database and deletes every row of its
                // Task table.
                if (deleteTasks)
                {
                    commandText.Add("USE [" + databaseName + "]");
                    commandText.Add("DELETE [Task]");
                }

                // All statements go to the server as one command joined by newlines, so each
                // parameter is visible to the whole batch.
                string fullCommand = string.Join("\n", commandText);
                try
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = fullCommand;
                        command.CommandTimeout = 0;//No timeout
                        command.AddParameter("@FileName", SqlDbType.NVarChar, 4000, fileName);
                        for (int i = 0; i < fileInfo.Count; i++)
                        {
                            command.AddParameter(FormattableString.Invariant($"@LogicalName{i}"), SqlDbType.NVarChar, 4000, fileInfo[i].LogicalName);
                            // Each file keeps its own file name but moves into the current
                            // database folder. For example, D:\Old\Surv.mdf with folder C:\Data
                            // becomes C:\Data\Surv.mdf, wherever the backup was taken.
                            command.AddParameter(FormattableString.Invariant($"@PhysicalName{i}"), SqlDbType.NVarChar, 4000, Path.Combine(dbFolder, Path.GetFileName(fileInfo[i].PhysicalName)));
                        }
                        command.ExecuteNonQuery();
                    }
                }
                catch (DatabaseException ex)
                {
                    // Only this error number is translated; other errors, including failures of
                    // the restore itself, are rethrown unchanged.
                    if (ex.Number == 916) // No access to database
                    {
                        throw new SqlPermissionOnConnectException("No access to database: " + _sqlConnectionManager.DatabaseName, ex);
                    }
                    throw;
                }
            }
        }

        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        public string QueryCurrentDbFolder()
        {
            using (var connection = _sqlConnectionManager.GetSqlConnection())
            {
                // Only the first row of sys.database_files is read, and its directory becomes the
                // folder for every restored file.
                string commandText = "SELECT [physical_name] FROM sys.database_files";
                using (var command = connection.CreateCommand(commandText))
                {
                    command.CommandType = CommandType.Text;
                    using (var reader = command.ExecuteReader(CommandBehavior.SingleRow))
                    {
                        if (reader.Read())
                        {
                            return Path.GetDirectoryName((string)reader["physical_name"]);
                        }
                        throw new BackupSqlDataException(FormattableString.Invariant($"'{commandText}' does not return any data."));
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        List<BackupFileListInfo> QueryBackupFileInfo(string backupFile)
        {
            using (var connection = _sqlConnectionManager.GetSqlConnection())
            {
                // RESTORE FILELISTONLY only reads the backup and returns one row per database file
                // in it; nothing is restored here.
                string commandText = @"RESTORE FILELISTONLY FROM DISK = @file";
                using (var command = connection.CreateCommand(commandText))
                {
                    command.CommandType = CommandType.Text;
                    command.AddParameter("@file", SqlDbType.NVarChar, 4000, backupFile);
                    using (var reader = command.ExecuteReader())
                    {
                        var list = new List<BackupFileListInfo>();
                        // Keeps LogicalName and PhysicalName in the order the server returns them,
                        // and that order fixes the parameter indices used in DoRestore.
                        while (reader.Read())
                        {
                            var item = new BackupFileListInfo();
                            item.LogicalName = (string)reader["LogicalName"];
                            item.PhysicalName = (string)reader["PhysicalName"];
                            list.Add(item);
                        }
                        return list;
                    }
                }
            }
        }

        /// <summary>
        /// Query for version table value
        /// </summary>
        /// <returns>version</returns>
        public string QueryVersion()
        {
            using (var connection = _sqlConnectionManager.GetSqlConnection())
            {
                // Reads the version column of the first row of the System table; an empty table
                // raises BackupSqlDataException.
                string commandText = "SELECT version FROM System";
                var command = connection.CreateCommand(commandText);
                command.CommandType = CommandType.Text;
                using (var reader = command.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        return (string)reader["version"];
                    }
                    throw new BackupSqlDataException("'" + commandText + "' does not return any data.");
                }
            }
        }

        /// <summary>
        /// returns a list of registered services.
        /// </summary>
        /// <returns>Registered Services</returns>
        public IList<RegisteredService> GetRegisteredServices()
        {
            var list = new List<RegisteredService>();
            using (var connection = _sqlConnectionManager.GetSqlConnection()) // opens connection if not open
            {
                string sql
                    = "SELECT IDServer, Type, Name, Description, Addresses, Trusted, CustomData, Enabled"
                    + " FROM RegisteredServers"
                    ;

                using (var command = connection.CreateCommand(sql))
                {
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            RegisteredService item;
                            // IDServer and Type are stored as text and parsed into Guids; a value
                            // that is not a Guid makes the constructor throw FormatException.
                            Guid instanceId = new Guid(reader.GetString(reader.GetOrdinal("IDServer")));
                            Guid typeId = new Guid(reader.GetString(reader.GetOrdinal("Type")));
                            string name = reader.GetString(reader.GetOrdinal("Name"));
                            bool enabled;
                            // A NULL Enabled value is treated as disabled.
                            if (reader.IsDBNull(reader.GetOrdinal("Enabled")))
                            {
                                enabled = false;
                            }
                            else
                            {
                                enabled = reader.GetBoolean(reader.GetOrdinal("Enabled"));
                            }
                            var addresses = new List<ServerAddress>(ServerAddresses.GetFromXml(reader.GetString(reader.GetOrdinal("Addresses"))));
                            item = new RegisteredService(typeId, instanceId, name, enabled, addresses);
                            item.Description = reader.GetString(reader.GetOrdinal("Description"));
                            item.Trusted = reader.GetBoolean(reader.GetOrdinal("Trusted"));
                            item.CustomData = reader.GetString(reader.GetOrdinal("CustomData"));
                            list.Add(item);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Initialize RegisteredServer base
        /// </summary>
        public void ImportRegisteredServices(IList<RegisteredService> registeredServices)
        {
            DbTransaction trans = null;
            using (DatabaseConnection connection = _sqlConnectionManager.GetSqlConnection())
            {
                try
                {
                    // The delete and all inserts sit inside one transaction. It is committed only
                    // after the last insert and rolled back on a DatabaseException.
                    trans = connection.BeginTransaction(IsolationLevel.ReadCommitted);
                    // Every existing row is removed first, so the table ends up holding exactly
                    // the given list; a null list leaves it empty.
                    string sql = "DELETE FROM RegisteredServers";
                    using (DatabaseCommand command = connection.CreateCommand(sql))
                    {
                        command.ExecuteNonQuery();
                    }

                    if (registeredServices != null)
                    {
                        sql = "INSERT INTO RegisteredServers(LastModified, IDServer, Type, Name, Description, Addresses, Trusted, CustomData, Enabled) ";
                        // LastModified comes from the server's GETDATE(), not from the item.
                        sql += "VALUES(GETDATE(), @IDServer, @Type,  @Name,  @Description,  @Addresses,  @Trusted,  @CustomData,  @Enabled)";
                        foreach (RegisteredService item in registeredServices)
                        {
                            using (DatabaseCommand command = connection.CreateCommand(sql))
                            {
                                DatabaseParameter parameter;
                                parameter = new DatabaseParameter("@IDServer", SqlDbType.Char, 36);
                                // Guid.ToString() gives the 36-character hyphenated form, which
                                // fits the Char(36) size and is the text GetRegisteredServices
                                // parses back.
                                parameter.Value = item.InstanceId.ToString();
                                command.AddParameter(parameter);

                                parameter = new DatabaseParameter("@Type", SqlDbType.Char, 36);
                                parameter.Value = item.TypeId.ToString();
                                command.AddParameter(parameter);

                                parameter = new DatabaseParameter("@Name", SqlDbType.NVarChar, 256);
                                parameter.Value = item.Name;
                                command.AddParameter(parameter);

                                parameter = new DatabaseParameter("@Description", SqlDbType.NVarChar);
                                parameter.Value = item.Description;
                                command.AddParameter(parameter);

                                parameter = new DatabaseParameter("@Addresses", SqlDbType.NVarChar);
                                // Addresses are encoded with ServerAddresses.GetAsXml, the
                                // counterpart of the GetFromXml call GetRegisteredServices uses to
                                // decode them.
                                parameter.Value = ServerAddresses.GetAsXml(item.Addresses.ToArray());
                                command.AddParameter(parameter);

                                parameter = new DatabaseParameter("@Trusted", SqlDbType.Bit);
                                parameter.Value = item.Trusted;
                                command.AddParameter(parameter);

                                parameter = new DatabaseParameter("@CustomData", SqlDbType.NText);
                                parameter.Value = item.CustomData;
                                command.AddParameter(parameter);

                                parameter = new DatabaseParameter("@Enabled", SqlDbType.Bit);
                                parameter.Value = item.Enabled;
                                command.AddParameter(parameter);

                                command.ExecuteNonQuery();
                            }
                        }
                    }
                    trans.Commit();
                }
                catch (DatabaseException)
                {
                    trans.Rollback();
                    throw;
                }
                trans.Dispose();
                trans = null;
            }
        }

        /// <summary>
        /// Writes specified text to a file on the SQL Server.
        /// </summary>
        /// <param name="fileName">Name of the file to write to</param>
        /// <param name="text">Text to write to the file in unicode (System.Text.Encoding.Unicode) no carriage return.</param>
        /// <exception cref="ScriptingNotAvailableOnSqlServerException">Thrown if SQL Server does not support the used function .</exception>
        /// <exception cref="ShareNotAvailableException">Thrown if SQL Server cannot access the share.</exception>
        /// <exception cref="DatabaseException">Other exceptions.</exception>
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        public void WriteToFile(string fileName, string text)
        {
            try
            {
                using (DatabaseConnection connection = _sqlConnectionManager.GetSqlConnection())
                {
                    // Runs the stored procedure append_to_file with the file name and the text.
                    // Since the server executes it, fileName is a path as the SQL Server machine
                    // sees it.
                    DatabaseCommand command = connection.CreateCommand("append_to_file");
                    DatabaseParameter parameter1 = new DatabaseParameter();
                    parameter1.ParameterName = "@FileName";
                    parameter1.Value = fileName;
                    command.AddParameter(parameter1);

                    DatabaseParameter parameter2 = new DatabaseParameter();
                    parameter2.ParameterName = "@Text1";
                    parameter2.Value = text;
                    command.AddParameter(parameter2);
                    command.CommandType = CommandType.StoredProcedure;
                    command.ExecuteReader();
                }
            }
            catch (DatabaseException x)
            {
                // Both translated exceptions keep the server's message and carry the original
                // exception as the inner exception.
                if (x.Number == 60046) // No scripting support for this version of SQL Server
                {
                    throw new ScriptingNotAvailableOnSqlServerException(x.Message, x);
                }
                if (x.Number == 60105) // "Unable to open the physical file"
                {
                    throw new ShareNotAvailableException(x.Message, x);
                }
                throw;
            }
        }
    }
}
