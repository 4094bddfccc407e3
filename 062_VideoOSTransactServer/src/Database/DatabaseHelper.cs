/*
 * Gives database code two services: the event server connection string, read once from the local
 * machine registry and then cached, and execution of SQL scripts embedded as assembly resources.
 * Scripts are chosen by resource-name prefix and run in sorted name order. Each script is split
 * into batches at GO lines, and each batch is sent as one text command on the caller's connection.
 * SQL errors are rethrown as DatabaseException with the failing resource named.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Transact.Server.Database.Exceptions;

namespace VideoOS.Transact.Server.Database
{
    internal static class DatabaseHelper
    {
        /// <summary>
        /// Cache for ConnectionString; it stays null until the registry value has been read.
        /// </summary>
        private static string _connectionString;

        public static string ConnectionString
        {
            get
            {
                if (_connectionString == null)
                {
                    // The 32-bit registry view is opened explicitly, so the same key is found
                    // whether the process runs as 32-bit or 64-bit.
                    using (RegistryKey eventServerKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                    {

                        RegistryKey meltaLioRegisteryKeyLocal = eventServerKey.OpenSubKey("SOFTWARE\\Calbevia\\MeltaLio Event Server");

                        // A missing key fails with DatabaseInitException and nothing is cached, so
                        // the next read tries the registry again.
                        if (meltaLioRegisteryKeyLocal == null)
                        {
                            throw new DatabaseInitException(
                                false,
                                string.Format(CultureInfo.InvariantCulture,
                                            "Registry key '{0}' not found.",
                                            "SOFTWARE\\Calbevia\\MeltaLio Event Server"));
                        }

                        try
                        {
                            var valueKind = meltaLioRegisteryKeyLocal.GetValueKind("ConnectionString");
                            if (valueKind != RegistryValueKind.String)
                            {
                                throw new DatabaseInitException(
                                   false,
                                    string.Format(CultureInfo.InvariantCulture,
                                                    "Registry value '{0}' in key '{1}' is not a string.",
                                                    "ConnectionString", "SOFTWARE\\Calbevia\\MeltaLio Event Server"));
                            }
                            _connectionString = (string)meltaLioRegisteryKeyLocal.GetValue("ConnectionString");
                        }
                        finally
                        {
                            // Closing in finally releases the subkey even when the value-type
                            // check throws.
                            meltaLioRegisteryKeyLocal.Close();
                        }
                    }
                }
                return _connectionString;
            }
        }

        public static async Task ExecuteEmbededSqlAsync(
            SqlConnection sqlConnection,
            string resourceNamespace,
            Assembly assembly,
            CancellationToken cancellationToken)
        {
            var names = assembly.GetManifestResourceNames();
            // SortedSet drops duplicate names and sets the run order by the default string
            // comparison, so prefixes such as 001_ and 002_ make 001_Tables.sql run before
            // 002_Data.sql.
            var sqlResources = new SortedSet<string>();
            foreach (var name in names)
            {
                // The namespace prefix and the .sql suffix are compared case-insensitively;
                // resources outside the prefix are never run.
                if (name.StartsWith(resourceNamespace, StringComparison.OrdinalIgnoreCase) && name.EndsWith(".sql", StringComparison.OrdinalIgnoreCase))
                {
                    sqlResources.Add(name);
                }
            }
            // Scripts run one after another on the same connection, and each is awaited before the
            // next starts; a failure stops the remaining scripts.
            foreach (var resource in sqlResources)
            {
                using (var resourceStream = assembly.GetManifestResourceStream(resource))
                {
                    await ExecuteEmbededSqlAsync(
                        sqlConnection,
                        resource,
                        resourceStream,
                        cancellationToken);
                }
            }
        }

        private static async Task ExecuteEmbededSqlAsync(
            SqlConnection sqlConnection,
            string name,
            Stream resourceStream,
            CancellationToken cancellationToken)
        {
            // Splits one script into batches: each line is trimmed, blank lines are dropped, and a
            // line that is exactly GO in any case ends the current batch. For example, "CREATE
            // TABLE T (...)", "go", "INSERT ..." gives two commands, while a line like "GO 5" is
            // not a separator and stays in the batch.
            using (var reader = new StreamReader(resourceStream))
            {
                var nonQueryBuilder = new StringBuilder();
                for (var line = await reader.ReadLineAsync(); line != null; line = await reader.ReadLineAsync())
                {
                    line = line.Trim();
                    if (line.Length > 0)
                    {
                        if (line.Equals("GO", StringComparison.OrdinalIgnoreCase))
                        {
                            // A leading GO or two GO lines in a row produce no empty command.
                            if (nonQueryBuilder.Length > 0)
                            {
                                await ExecuteNonQueryAsync(
                                    sqlConnection,
                                    name,
                                    nonQueryBuilder.ToString(),
                                    cancellationToken);
                                nonQueryBuilder.Clear();
                            }
                        }
                        else
                        {
                            nonQueryBuilder.AppendLine(line);
                        }
                    }
                }
                // A final batch with no trailing GO is still executed.
                if (nonQueryBuilder.Length > 0)
                {
                    await ExecuteNonQueryAsync(
                        sqlConnection,
                        name,
                        nonQueryBuilder.ToString(),
                        cancellationToken);
                    nonQueryBuilder.Clear();
                }
            }
        }

        private static async Task ExecuteNonQueryAsync(
                    SqlConnection sqlConnection,
                    string name,
                    string sql,
                    CancellationToken cancellationToken)
        {
            try
            {
                // The connection is used as given and is never opened or closed here, so the
                // caller must supply an open connection.
                using (var sqlCommand = new SqlCommand(sql, sqlConnection))
                {
                    sqlCommand.CommandType = System.Data.CommandType.Text;
                    await sqlCommand.ExecuteNonQueryAsync(cancellationToken);
                }
            }
            catch (SqlException sqlEx)
            {
                // Only SqlException is wrapped, with the resource name added to the message;
                // cancellation and other exceptions propagate unchanged.
                throw new DatabaseException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Error executing embedded SQL resource file '{0}': {1}.",
                        name,
                        sqlEx.Message),
                    sqlEx.InnerException);
            }
        }
    }
}
