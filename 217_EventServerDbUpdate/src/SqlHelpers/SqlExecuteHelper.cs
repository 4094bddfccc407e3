/*
 * Builds SQL Server connection strings and reads parts out of them with regular expressions. It
 * also splits script text into batches at GO separators and executes them. A script flows from
 * ExecuteSQLScript or ExecuteSQLScriptWithVersion through ParseSqlScript, ExecuteSQL and
 * ExecuteStatements. When a version is given, the batches and the version write through the
 * [Central].[Version_Update] procedure share one transaction. GetVersion reads the stored version
 * back through [Central].[Version_Get].
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;

namespace EventServerDbUpdate.SqlHelpers
{
    public class SqlExecuteHelper : ISqlExecuteHelper
    {
        /// <summary>
        /// Both templates use Windows authentication, turn encryption on and accept the server
        /// certificate without validating it; {0} is the source, and {1} is the catalog, placed
        /// inside single quotes.
        /// </summary>
        private const string _connectionStringSourceOnly = "Data Source={0};Integrated Security=SSPI;encrypt=true;trustServerCertificate=true";
        private const string _connectionStringTrusted = "Data Source={0};Initial Catalog='{1}';Integrated Security=SSPI;encrypt=true;trustServerCertificate=true";

        /// <summary>
        /// Returns a connection that is already open; the caller owns it and must dispose it.
        /// </summary>
        public SqlConnection GetSqlConnection(string connectionString)
        {
            SqlConnection con = new SqlConnection(connectionString);
            con.Open();
            return con;
        }

        /// <summary>
        /// A CommandTimeout of 0 lets the command run with no time limit.
        /// </summary>
        public SqlCommand GetSqlCommand(SqlConnection connection, string sqlCommand)
        {
            SqlCommand command = connection.CreateCommand();
            command.CommandTimeout = 0;
            command.CommandText = sqlCommand;
            return command;
        }

        /// <summary>
        /// A non-empty connection string always overrides databaseSource, even when it has no Data
        /// Source part; the source then comes out empty and the method throws. Example: "Data
        /// Source=srv\inst;Initial Catalog=X" gives the source-only template with srv\inst, which
        /// drops the catalog.
        /// </summary>
        public string GetSqlConnectionStringSourceOnly(string connectionString, string databaseSource)
        {
            string source = databaseSource;

            if (!string.IsNullOrEmpty(connectionString))
            {
                Regex regex = new Regex(@"Data Source\s*=\s*(?<source>[^;]*)", RegexOptions.IgnoreCase);
                source = regex.Match(connectionString).Groups["source"].Value.Trim();
            }

            if (!string.IsNullOrEmpty(source))
            {
                connectionString = String.Format(_connectionStringSourceOnly, source);
            }
            else
            {
                throw new ArgumentException("Failed to create database. ConnectionString cannot be constructed. Empty database name or database source");
            }

            return connectionString;
        }

        /// <summary>
        /// A non-empty connection string is returned unchanged. Only when it is empty are the
        /// source and the name both required to build one.
        /// </summary>
        public string GetSqlConnectionString(string connectionString, string databaseSource, string databaseName)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                if (!string.IsNullOrEmpty(databaseSource) && !string.IsNullOrEmpty(databaseName))
                {
                    connectionString = String.Format(_connectionStringTrusted, databaseSource, databaseName);
                }
                else
                {
                    throw new ArgumentException("Failed to create database. ConnectionString cannot be constructed. Empty database name or database source");
                }
            }
            
            return connectionString;
        }

        /// <summary>
        /// "Initial Catalog='Events'" gives Events, with surrounding single or double quotes
        /// trimmed; a string with no Initial Catalog gives an empty string.
        /// </summary>
        public string GetDatabaseName(string connectionString)
        {
            Regex regex = new Regex(@"Initial Catalog\s*=\s*(?<catalog>[^;]*)", RegexOptions.IgnoreCase);

            return regex.Match(connectionString).Groups["catalog"].Value.Trim().Trim(new char[] { '\'', '"' });
        }

        public string GetDatabaseEngine(string connectionString)
        {
            // Parses "server\engine" or "server/engine". With no separator, the engine is empty,
            // so "host" yields server "host" and engine "".
            Regex regex = new Regex(@"Data source\s*=\s*[""']?(?<server>[^;\\/""']+)[""']?(?:[\\/][""']?(?<engine>[^;""']+))?", RegexOptions.IgnoreCase);

            // Quotes around either part are skipped, so "Data Source='srv\inst'" gives engine
            // "inst".
            return regex.Match(connectionString).Groups["engine"].Value.Trim();
        }

        /// <summary>
        /// Same pattern as GetDatabaseEngine, keeping the part before \ or /; "Data
        /// Source=srv/inst" gives "srv", and a string with no Data Source gives an empty string.
        /// </summary>
        public string GetDatabaseServer(string connectionString)
        {
            Regex regex = new Regex(@"Data source\s*=\s*[""']?(?<server>[^;\\/""']+)[""']?(?:[\\/][""']?(?<engine>[^;""']+))?", RegexOptions.IgnoreCase);

            return regex.Match(connectionString).Groups["server"].Value.Trim();
        }

        /// <summary>
        /// A null version means no transaction is opened and no version is written.
        /// </summary>
        public void ExecuteSQLScript(string SQL, SqlConnection sqlConnection)
        {
            ExecuteSQLScriptWithVersion(null, SQL, sqlConnection);
        }

        /// <summary>
        /// Splits at whichever of "GO\r", "\nGO" or "\rGO" comes first, with GO matched in any
        /// case. Trace for "A\r\nGO\r\nB": the earliest marker is "\nGO" at 2, giving part "A"; the
        /// rest after the marker is "\r\nB", which loses its CRLF to become "B" and forms the last
        /// part. The result is ["A", "B"].
        /// </summary>
        public List<string> ParseSqlScript(string sql)
        {
            var sqllist = new List<string>();
            var tSql = sql;
            string cPart;
            while (!string.IsNullOrEmpty(tSql))
            {
                // The next two checks move pos to an earlier marker, or to any marker at all when
                // the previous search found none.
                int pos = tSql.IndexOf("GO\r", StringComparison.OrdinalIgnoreCase);
                if ((tSql.IndexOf("\nGO", StringComparison.OrdinalIgnoreCase) < pos
                    && tSql.IndexOf("\nGO", StringComparison.OrdinalIgnoreCase) != -1) || pos == -1)
                {
                    pos = tSql.IndexOf("\nGO", StringComparison.OrdinalIgnoreCase);
                }
                if ((tSql.IndexOf("\rGO", StringComparison.OrdinalIgnoreCase) < pos
                    && tSql.IndexOf("\rGO", StringComparison.OrdinalIgnoreCase) != -1) || pos == -1)
                {
                    pos = tSql.IndexOf("\rGO", StringComparison.OrdinalIgnoreCase);
                }

                if (pos != -1)
                {
                    // pos - 1 drops the character just before the match, which is the \r of
                    // "\r\nGO". When GO is at position 0 the part is empty.
                    cPart = tSql.Substring(0, Math.Max(pos - 1, 0));
                    // A part shorter than 2 characters is kept as it is.
                    if (cPart.StartsWith("\r\n", StringComparison.Ordinal))
                    {
                        cPart = cPart.Substring(2);
                    }

                    // Skips the three marker characters; the leading CRLF is dropped only when
                    // more than two characters remain.
                    tSql = tSql.Substring(pos + 3);
                    if (tSql.Length > 2 && tSql.Substring(0, 2) == "\r\n")
                    {
                        tSql = tSql.Substring(2);
                    }
                }
                else
                {
                    cPart = tSql;
                    tSql = "";
                }

                pos = cPart.IndexOf("/*", StringComparison.OrdinalIgnoreCase);
                if (pos != -1)
                {
                    cPart = cPart.Substring(0, pos) + cPart.Substring(cPart.IndexOf("*/", StringComparison.OrdinalIgnoreCase) + 2);
                    if (cPart.StartsWith("\r\n", StringComparison.Ordinal))
                    {
                        cPart = cPart.Substring(2);
                    }
                }

                // An empty batch, as between two GO lines, has no statement to execute.
                if (cPart.Length > 0)
                {
                    sqllist.Add(cPart);
                }
            }

            return sqllist;
        }

        /// <summary>
        /// Splits the script into batches first, so that each GO-separated batch runs as its own
        /// command.
        /// </summary>
        public void ExecuteSQLScriptWithVersion(System.Version version, string SQL, SqlConnection sqlConnection)
        {
            var sqlSplit = ParseSqlScript(SQL);
            ExecuteSQL(version, sqlSplit, sqlConnection);
        }

        /// <summary>
        /// With a version, every batch and the version write commit together. If any one fails, the
        /// exception leaves the transaction uncommitted, and disposing it rolls everything back.
        /// Without a version, the batches run outside any transaction opened here.
        /// </summary>
        public void ExecuteSQL(System.Version version, List<String> sqlStatements, SqlConnection sqlConnection)
        {
            if (version != null)
            {
                using (SqlTransaction transaction = GetSqlTransaction(sqlConnection))
                {
                    ExecuteStatements(sqlStatements, sqlConnection, transaction);

                    SetVersion(version, sqlConnection, transaction);

                    transaction.Commit();
                }
            }
            else
            {
                ExecuteStatements(sqlStatements, sqlConnection, null);
            }
        }

        /// <summary>
        /// Runs the batches in list order; the first one that fails throws, and the remaining
        /// batches do not run.
        /// </summary>
        private static void ExecuteStatements(List<String> statements, SqlConnection connection, SqlTransaction transaction)
        {
            foreach (String sql in statements)
            {
                using (SqlCommand sqlCommand = CreateSQLCommand(sql, connection, transaction))
                {
                    sqlCommand.ExecuteNonQuery();
                }
            }
        }

        private static SqlCommand CreateSQLCommand(String createStatement, SqlConnection sqlConnection, SqlTransaction transaction)
        {
            SqlCommand sqlCommand = new SqlCommand(createStatement, sqlConnection);
            sqlCommand.CommandType = CommandType.Text;
            sqlCommand.CommandTimeout = 0;

            // SqlClient refuses to run a command on a connection with a pending local transaction
            // unless the command is enlisted in it, so the versioned path must set this.
            if (transaction != null)
                sqlCommand.Transaction = transaction;

            return sqlCommand;
        }

        private static SqlTransaction GetSqlTransaction(SqlConnection connection)
        {
            var transaction = connection.BeginTransaction();
            {
                return transaction;
            }
        }

        /// <summary>
        /// Sends the version as text, e.g. 1.2.3 becomes "1.2.3", in a varchar(30) parameter.
        /// Because it shares the scripts' transaction, it rolls back together with them.
        /// </summary>
        private void SetVersion(System.Version version, SqlConnection sqlConnection, SqlTransaction transaction)
        {
            using (var cmd = new SqlCommand("[Central].[Version_Update]", sqlConnection))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Transaction = transaction;

                SqlParameter[] parameters = {
                    new SqlParameter("@version", SqlDbType.VarChar, 30)
                };

                parameters[0].Value = version.ToString();
                cmd.Parameters.AddRange(parameters);

                cmd.ExecuteNonQuery();
            }
        }
        
        /// <summary>
        /// Returns the first row whose Version column is not null, parsed by Version.Parse, which
        /// throws on a malformed value. If there are no rows, or every row is null, it throws
        /// instead of returning.
        /// </summary>
        public System.Version GetVersion(SqlConnection sqlConnection)
        {
            using (var cmd = new SqlCommand("[Central].[Version_Get]", sqlConnection))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(reader.GetOrdinal("Version")))
                        {
                            // GetString requires the Version column to be a string type.
                            var version = reader.GetString(reader.GetOrdinal("Version")); ;

                            return System.Version.Parse(version);
                        }
                    }
                }
            }

            throw new Exception("GetVersion, Failed to read version from database");
        }
    }
}
