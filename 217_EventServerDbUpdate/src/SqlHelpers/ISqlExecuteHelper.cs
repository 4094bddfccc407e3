/*
 * Defines the SQL operations the update actions depend on: running scripts or statement lists on
 * an open connection, deriving connection strings and server or database names from a connection
 * string, reading the database version, and creating connections and commands.
 * DatabaseUpdateAction uses the connection-string, connection and ExecuteSQLScript members.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace EventServerDbUpdate.SqlHelpers
{
    public interface ISqlExecuteHelper
    {
        void ExecuteSQLScript(string SQL, SqlConnection sqlConnection);
        void ExecuteSQLScriptWithVersion(Version version, string SQL, SqlConnection sqlConnection);
        void ExecuteSQL(Version version, List<string> sqlStatements, SqlConnection sqlConnection);
        string GetSqlConnectionStringSourceOnly(string connectionString, string databaseSource);
        string GetSqlConnectionString(string connectionString, string databaseSource, string databaseName);
        string GetDatabaseName(string connectionString);
        string GetDatabaseEngine(string connectionString);
        string GetDatabaseServer(string connectionString);
        Version GetVersion(SqlConnection sqlConnection);
        List<string> ParseSqlScript(string sql);
        SqlConnection GetSqlConnection(string connectionString);
        SqlCommand GetSqlCommand(SqlConnection connection, string sqlCommand);
    }
}
