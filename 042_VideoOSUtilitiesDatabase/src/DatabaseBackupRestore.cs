using System;
using System.Collections.Generic;
using System.Data;

namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// Class to handle backup and restore operations for single database.
    /// </summary>
    public static class DatabaseBackupRestore
    {
        /// <summary>
        /// Perform a backup of supplied database.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="databaseName">Database name.</param>
        /// <param name="backupName">The name of the backup.</param>
        /// <param name="backupDescription">The description of the backup.</param>
        public static void PerformBackup(DatabaseConnection connection, string databaseName, string backupName, string backupDescription)
        {
            // Escaping keeps a quote in the name from ending the literal and a closing bracket
            // from ending the identifier. INIT overwrites any backup sets already in the file, so
            // each file holds one set.
            string backupQuery = $"BACKUP DATABASE [{EscapeIdentifier(databaseName)}] TO  DISK = N'{EscapeLiteral(backupName)}.bak' WITH " +
                                "NOFORMAT, INIT, " +
                                $"NAME = N'{EscapeLiteral(backupName)}', " +
                                $"DESCRIPTION = N'{EscapeLiteral(backupDescription)}', SKIP, NOREWIND, NOUNLOAD";

            using (var command = connection.CreateCommand(backupQuery))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Perform a restore of supplied database.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="databaseName">Database name.</param>
        /// <param name="backupName">The name of the backup.</param>
        public static void PerformRestore(DatabaseConnection connection, string databaseName, string backupName)
        {
            // FILE = 1 reads the first backup set in the file, which is the only one because
            // backups are written with INIT. REPLACE lets the restore overwrite an existing
            // database of the same name.
            string restoreQuery = $"RESTORE DATABASE [{EscapeIdentifier(databaseName)}] FROM  DISK = N'{EscapeLiteral(backupName)}.bak' WITH FILE = 1, REPLACE, NOUNLOAD";

            using (var command = connection.CreateCommand(restoreQuery))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the backup information from supplied database used when performing a backup.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="databaseName">Database name.</param>
        /// <param name="backupNamePattern">The backup name pattern.</param>
        /// <returns>DatabaseBackupInfo matching the requested backupNamePattern.</returns>
        public static DatabaseBackupInfo TryGetBackupInfo(DatabaseConnection connection, string databaseName, string backupNamePattern)
        {
            // Newest backup set first, so the first row read is the latest match. LIKE wildcards
            // in the pattern, such as % and _, are matched as wildcards.
            string getBackupHistoryQuery = "SELECT s.name,s.description,m.physical_device_name,s.backup_set_id " +
                                           "FROM msdb.dbo.backupset s " +
                                           "INNER JOIN msdb.dbo.backupmediafamily m ON s.media_set_id = m.media_set_id " +
                                           "WHERE s.name like @backupNamePattern and s.database_name = @databaseName " +
                                           "ORDER BY s.backup_set_id DESC";

            using (var command = connection.CreateCommand(getBackupHistoryQuery))
            {
                command.AddParameter("@databaseName", SqlDbType.NVarChar, databaseName);
                command.AddParameter("@backupNamePattern", SqlDbType.NVarChar, backupNamePattern);
                using (var reader = command.ExecuteReader())
                {
                    // Only the first, newest row is used; no matching row gives null instead of an
                    // exception.
                    if (reader.Read())
                    {
                        string backupName = reader.IsDBNull(0) ? null : reader.GetString(0);
                        string backupDescription = reader.IsDBNull(1) ? null : reader.GetString(1);
                        string backupPhysicalName = reader.IsDBNull(2) ? null : reader.GetString(2);
                        // Column 3 is read without a null check because backup_set_id always has a
                        // value.
                        return new DatabaseBackupInfo(backupName, backupDescription, reader.GetInt32(3), backupPhysicalName);
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Returns a list containing backup information from supplied database used when performing a backup.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="databaseName">Database name.</param>
        /// <param name="backupNamePattern">The backup name pattern.</param>
        /// <returns>List of DatabaseBackupInfo matching the requested backupNamePattern.</returns>
        public static List<DatabaseBackupInfo> TryGetAllBackupInfos(DatabaseConnection connection, string databaseName, string backupNamePattern)
        {
            // Returned empty, never null, when nothing matches; order is newest first.
            List<DatabaseBackupInfo> result = new List<DatabaseBackupInfo>();

            string getBackupHistoryQuery = "SELECT s.name,s.description,m.physical_device_name,s.backup_set_id " +
                                           "FROM msdb.dbo.backupset s " +
                                           "INNER JOIN msdb.dbo.backupmediafamily m ON s.media_set_id = m.media_set_id " +
                                           "WHERE s.name like @backupNamePattern and s.database_name = @databaseName " +
                                           "ORDER BY s.backup_set_id DESC";

            using (var command = connection.CreateCommand(getBackupHistoryQuery))
            {
                command.AddParameter("@databaseName", SqlDbType.NVarChar, databaseName);
                command.AddParameter("@backupNamePattern", SqlDbType.NVarChar, backupNamePattern);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string backupName = reader.IsDBNull(0) ? null : reader.GetString(0);
                        string backupDescription = reader.IsDBNull(1) ? null : reader.GetString(1);
                        string backupPhysicalName = reader.IsDBNull(2) ? null : reader.GetString(2);
                        result.Add(new DatabaseBackupInfo(backupName, backupDescription, reader.GetInt32(3), backupPhysicalName));
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// Drop the backup file.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="backupName">The name of the backup.</param>
        /// <param name="backupPhysicalName">The backup physical name.</param>
        public static void DropBackup(DatabaseConnection connection, string backupName, string backupPhysicalName)
        {
            // The file is registered as a temporary dump device so sp_dropdevice with 'delfile'
            // can delete the file from disk along with the device. If a device of this name
            // already exists, sp_addumpdevice fails and nothing is deleted.
            string query = $"EXEC sp_addumpdevice 'disk', '{EscapeLiteral(backupName)}', '{EscapeLiteral(backupPhysicalName)}'; " + $"EXEC sp_dropdevice '{EscapeLiteral(backupName)}', 'delfile';";
            using (var command = connection.CreateCommand(query))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Checks if the given backup actually exists on the disk.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="backupName">Name of the backup.</param>
        /// <returns>
        ///   <c>true</c> if backup exists on disk; otherwise, <c>false</c>.
        /// </returns>
        public static bool BackupFileExists(DatabaseConnection connection, string backupName)
        {
            // FILELISTONLY only reads the backup header, so it tests the file without restoring
            // anything.
            string query = $"RESTORE FILELISTONLY FROM DISK = N'{EscapeLiteral(backupName)}.bak'";
            using (var command = connection.CreateCommand(query))
            {
                try
                {
                    using (command.ExecuteReader())
                    {
                        return true;
                    }
                }
                catch (DatabaseException exception)
                {
                    // catch if file or directory not found
                    if (exception.Number == 3201)
                    {
                        // Error 3201 means the backup device could not be opened, which here is
                        // taken to mean the file is missing; any other error is rethrown.
                        return false;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Escapes a value for use inside a quoted SQL string literal.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The escaped value.</returns>
        internal static string EscapeLiteral(string value)
        {
            // Doubling single quotes is the T-SQL escape inside N'...' literals. Example: O'Brien
            // becomes O''Brien. Null passes through as null.
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Escapes a value for use inside a bracketed SQL identifier.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The escaped value.</returns>
        internal static string EscapeIdentifier(string value)
        {
            // Doubling a closing bracket is the T-SQL escape inside [...] identifiers. Example:
            // a]b becomes a]]b.
            return value?.Replace("]", "]]");
        }
    }
}
