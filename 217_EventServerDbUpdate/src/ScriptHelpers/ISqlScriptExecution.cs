using System.Collections.Generic;
using System.Data.SqlClient;
using EventServerDbUpdate.SqlHelpers;
using EventServerDbUpdate.UpdateActions;

namespace EventServerDbUpdate.ScriptHelpers
{
    /// <summary>
    /// Each method takes the folder holding its scripts and runs them over the caller's open
    /// connection.
    /// </summary>
    public interface ISqlScriptExecution
    {
        /// <summary>
        /// Create and set the database version info
        /// </summary>
        /// <param name="dir">directory where the version info file is located</param>
        /// <param name="sqlConnection"></param>
        /// <param name="helper"></param>
        void CreateVersion(string dir, SqlConnection sqlConnection, ISqlExecuteHelper helper);

        /// <summary>
        /// Create or update stored procedures
        /// </summary>
        /// <param name="dir">directory where the stored procedures are located</param>
        /// <param name="sku">determines the database version</param>
        /// <param name="sqlConnection"></param>
        /// <param name="helper"></param>
        void CreateProcedures(string dir, SKU sku, SqlConnection sqlConnection, ISqlExecuteHelper helper);

        /// <summary>
        /// Create or update functions
        /// </summary>
        /// <param name="dir">directory where the functions are located</param>
        /// <param name="sku">determines the database version</param>
        /// <param name="sqlConnection"></param>
        /// <param name="helper"></param>
        void CreateFunctions(string dir, SKU sku, SqlConnection sqlConnection, ISqlExecuteHelper helper);

        /// <summary>
        /// Create or update tables
        /// </summary>
        /// <param name="dir">directory where the tables are located</param>
        /// <param name="sqlConnection"></param>
        /// <param name="helper"></param>
        void CreateTables(string dir, SqlConnection sqlConnection, ISqlExecuteHelper helper);

        /// <summary>
        /// Create or udpate the initial schema
        /// </summary>
        /// <param name="dir">directory where the initial schema is located</param>
        /// <param name="sqlConnection"></param>
        void CreateInitialSchema(string dir, SqlConnection sqlConnection,
            ISqlExecuteHelper helper);
    }

    /// <summary>
    /// Lists SQL script files together with the version parsed for each one.
    /// </summary>
    public interface ISqlScriptFinder
    {
        /// <summary>
        /// List the sql resource files
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        IEnumerable<System.Tuple<string, System.Version>> FindSQLResources(string dir);

        /// <summary>
        /// Parse script version
        /// </summary>
        /// <param name="x"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        bool TryParseVersion(string x, out System.Version version);
    }
}
