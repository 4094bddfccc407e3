/*
 * Opens SQL Server connections using a connection string read from the registry and cached in
 * static fields, and sets up the plate-list database. Init loops over these steps: open a
 * connection, run the embedded initial schema script, then the table scripts, then the procedure
 * and trigger scripts, and finally ensure the unregistered plate list exists. Scripts in each
 * folder are ordered by UpdateSQLScriptComparer and split into separate commands at GO lines.
 * Failures are caught as DbInitException or RegistryException carrying a Retry flag, or as
 * connection errors. Retryable failures wait up to 15 seconds and loop again; the others make Init
 * return false. Close sets a flag that ends the loop and cuts short any wait.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using VideoOS.Platform;
using System.Data.SqlClient;

namespace VideoOS.LPR.Plugin.PlateLists.DB
{
    /// <summary>
    /// Class for handling db connections and SQL queries
    /// </summary>
    public class DatabaseManager
    {
        /// <summary>
        /// Set only by Close. Init checks it before each attempt and Wait checks it once per
        /// second.
        /// </summary>
        private bool _close;
        /// <summary>
        /// Static, so it is shared by every DatabaseManager instance. An empty value means the
        /// registry has not been read yet, or the read gave nothing.
        /// </summary>
        private static string _connectionString = "";
        private static string _connectionStringAsync = "";

        #region GetConnection + properties
        /// <summary>
        /// Each call returns a new, unopened connection that the caller must open and dispose. The
        /// registry is read on first use, inside whatever try block the caller has.
        /// </summary>
        public static SqlConnection GetConnection()
        {
            return new SqlConnection(ConnectionString);
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public static SqlConnection GetConnectionAsync()
        {
            return new SqlConnection(ConnectionStringAsync);
        }

        private static string ConnectionString
        {
            get
            {
                // The registry is read again on every access while the cached value is null or
                // empty. An empty read is therefore retried the next time rather than cached.
                if (string.IsNullOrEmpty(_connectionString))
                {
                    _connectionString = RegistryTools.ReadRegistryValue(DBConstants.ConnectionStringKey);
                }
                return _connectionString;
            }
        }

        private static string ConnectionStringAsync
        {
            get
            {
                if (string.IsNullOrEmpty(_connectionStringAsync))
                {
                    // Parses the registry string, sets AsynchronousProcessing on it and returns
                    // the rebuilt string.
                    SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(RegistryTools.ReadRegistryValue(DBConstants.ConnectionStringKey)) { AsynchronousProcessing = true };
                    return builder.ConnectionString;
                }
                return _connectionString;
            }
        }
        #endregion
         
        #region Init and close of database
        /// <summary>
        /// Init to start db initialisation, will try to do this until success, or close it's asked to. 
        /// Will return true if success otherwise false
        /// </summary>
        public bool Init()
        {
            // The loop ends only on success, on a non-retryable DbInitException or
            // RegistryException, or after Close. Exception types not caught below propagate out of
            // Init.
            while (!_close)
            {
                try
                {
                    // The using block disposes the connection after every attempt, whether it
                    // succeeds or throws, so each retry starts with a fresh connection.
                    using(SqlConnection sqlConnection = GetConnection())
                    {
                        sqlConnection.Open();
                        InitDatabase(sqlConnection);
                        EnvironmentManager.Instance.Log(false, "LPR.DatabaseManager", "Database connection up running and database is initialised");
                        return true;
                    }
                }
                catch (InvalidOperationException ioe)
                {
                    // Connection failures are always treated as retryable. Wait pauses up to 15
                    // seconds, less if Close is called.
                    EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager", string.Format(CultureInfo.CurrentUICulture, "Failed to connect to the database with message: {0}\r\nRetrying in 15 seconds.", ioe.Message));
                    Wait();
                }
                catch (SqlException sqlException)
                {
                    EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager", string.Format(CultureInfo.CurrentUICulture, "Failed to connect to the database with message: {0}\r\nRetrying in 15 seconds.", sqlException.Message));
                    Wait();
                }
                catch (DbInitException dbIe)
                {
                    // Retry is true for SQL errors raised while running a script and for a failed
                    // plate-list creation. It is false for the assembly and file load errors
                    // mapped in InitDatabase. The retry branch does not log, because ExecuteSQL
                    // has already logged SQL errors.
                    if (dbIe.Retry)
                    {
                        Wait();
                    }
                    else
                    {
                        EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager", string.Format(CultureInfo.CurrentUICulture, "Failed to initialise database with message: {0}\r\nClosing down...", dbIe.Message));
                        return false;
                    }
                }
                catch (RegistryException regEx)
                {
                    if (regEx.Retry)
                    {
                        Wait();
                    }
                    else
                    {
                        EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager", string.Format(CultureInfo.CurrentUICulture, "Failed to read registry with message: {0}\r\nClosing down...", regEx.Message));
                        return false;
                    }
                }
            }
            // Reached only when Close has set _close, either before an attempt or during a wait.
            return false;
        }

        /// <summary>
        /// Stop retrying the database initialisation
        /// </summary>
        public void Close()
        {
            // Does not interrupt a script that is already running. It takes effect at the next
            // loop check in Init, or within about a second inside Wait.
            _close = true;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Will init db and create database if it's not already created
        /// </summary>
        private void InitDatabase(SqlConnection sqlConnection)
        {
            // The steps run in this order so that later scripts can use objects created by earlier
            // ones. After a retryable failure, Init repeats all steps from the schema onward, so
            // every script must tolerate being run again.
            try
            {
                //First create schema if not exists
                CreateInitialSchema(sqlConnection);
                //Create database if not exists
                CreateTables(sqlConnection);
                //Create all stored procedures
                CreateProceduresAndTriggers(sqlConnection);
                //Create unregistered plate list if it's not already created
                CreateUnregistredPlateList();
            }
            catch (FileLoadException fileLoadEx)
            {
                // Each of these four load-type failures becomes a non-retryable DbInitException,
                // so Init logs and returns false instead of looping. The inner exception passed on
                // is the caught exception's own InnerException, not the caught exception itself.
                EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager", string.Format(CultureInfo.CurrentUICulture, "Database init: Failed to execute database scripts - file load exception. Exception: {0}", fileLoadEx.Message));
                throw new DbInitException(false, fileLoadEx.Message, fileLoadEx.InnerException);
            }
            catch (FileNotFoundException fileNotFoundEx)
            {
                EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager", string.Format(CultureInfo.CurrentUICulture, "Database init: Failed to execute database scripts - file not found. Exception: {0}", fileNotFoundEx.Message));
                throw new DbInitException(false, fileNotFoundEx.Message, fileNotFoundEx.InnerException);
            }
            catch (BadImageFormatException badImageEx)
            {
                EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager", string.Format(CultureInfo.CurrentUICulture, "Database init: Failed to execute database scripts - bad image format. Exception: {0}", badImageEx.Message));
                throw new DbInitException(false, badImageEx.Message, badImageEx.InnerException);
            }
            catch (NotImplementedException notImplEx)
            {
                EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager", string.Format(CultureInfo.CurrentUICulture, "Database init: Failed to execute database scripts - not implemented exception. Exception: {0}", notImplEx.Message));
                throw new DbInitException(false, notImplEx.Message, notImplEx.InnerException);
            }
        }

        #region Create scripts
        /// <summary>
        /// Create database schema if not exist
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Stream can handle multiple calls to dispose")]
        private void CreateInitialSchema(SqlConnection sqlConnection)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string recourceName = assembly.GetName().Name;
            // The manifest resource name is the assembly's simple name followed by the folder
            // path, with dots as separators.
            using (Stream stream = assembly.GetManifestResourceStream(recourceName + ".PlateLists.DB.Common.InitialSchema.sql"))
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    ExecuteSQLScript("InitialSchema", sr.ReadToEnd(), sqlConnection);
                }
            }
        }

        /// <summary>
        /// Create database sequences, tables and constraints if they don't already exist
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Stream can handle multiple calls to dispose")]
        private void CreateTables(SqlConnection sqlConnection)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The prefix selects only the scripts under the Tables folder. The trailing dot keeps
            // folders that merely start with "Tables" from matching.
            string resourceName = assembly.GetName().Name + ".PlateLists.DB.Tables.";

            string[] resourceNames = assembly.GetManifestResourceNames();

            // Keys are compared by their numeric parts, so the scripts run in version order rather
            // than alphabetical order. The comparer's ordinal fallback keeps distinct names from
            // colliding in Add.
            SortedDictionary<string, string> createTableList = new SortedDictionary<string, string>(new UpdateSQLScriptComparer());

            foreach (string createTable in resourceNames)
            {
                // The key is the resource name with the prefix and the ".sql" ending removed; for
                // example "Plugin.PlateLists.DB.Tables.2.15.37.sql" is keyed as "2.15.37". The
                // prefix and ending are matched without regard to case.
                if (createTable.StartsWith(resourceName, StringComparison.OrdinalIgnoreCase) && createTable.EndsWith(".sql", StringComparison.OrdinalIgnoreCase))
                    createTableList.Add(createTable.Remove(createTable.Length - 4).Remove(0, resourceName.Length), createTable);
            }

            // Values are enumerated in the comparer's order, so each script runs after every
            // script with a lower version.
            foreach (string createTable in createTableList.Values)
            {
                using (Stream stream = assembly.GetManifestResourceStream(createTable))
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        ExecuteSQLScript(createTable, sr.ReadToEnd(), sqlConnection);
                    }
                }
            }
        }

        /// <summary>
        /// Create database procedures if they don't already exist
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Stream can handle multiple calls to dispose")]
        private void CreateProceduresAndTriggers(SqlConnection sqlConnection)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Same selection and ordering as CreateTables, applied to the ProceduresAndTriggers
            // folder. It runs after the tables exist.
            string resourceName = assembly.GetName().Name + ".PlateLists.DB.ProceduresAndTriggers.";

            string[] resourceNames = assembly.GetManifestResourceNames();

            SortedDictionary<string, string> createsList = new SortedDictionary<string, string>(new UpdateSQLScriptComparer());

            foreach (string create in resourceNames)
            {
                if (create.StartsWith(resourceName, StringComparison.OrdinalIgnoreCase) && create.EndsWith(".sql", StringComparison.OrdinalIgnoreCase))
                    createsList.Add(create.Remove(create.Length - 4).Remove(0, resourceName.Length), create);
            }

            foreach (string create in createsList.Values)
            {
                using (Stream stream = assembly.GetManifestResourceStream(create))
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        ExecuteSQLScript(create, sr.ReadToEnd(), sqlConnection);
                    }
                }
            }
        }

        /// <summary>
        /// Create unregistered plate list
        /// </summary>
        private static void CreateUnregistredPlateList()
        {
            try
            {
                // A DbHandlerException becomes a retryable DbInitException, so Init waits and
                // starts all the setup steps again. This failure is not logged here.
                ListQueryHandler.AddUnregisteredLicensePlateList();
            }
            catch (DbHandlerException e)
            {
                throw new DbInitException(true, e.Message, e.InnerException);
            }
        }
        #endregion

        /// <summary>
        /// Will wait 15 seconds before returning or quit looping if close on DB is called
        /// </summary>
        private void Wait()
        {
            // Fifteen one-second sleeps, with _close checked before each one, so Close ends the
            // wait within about a second.
            for (int i = 0; i < 15; i++)
            {
                if(_close)
                    break;
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Execute a SQL script, splitting commands with GO
        /// </summary>
        /// <param name="name">name of the script</param>
        /// <param name="SQL">Full database creation script</param>
        private void ExecuteSQLScript(string name, string SQL, SqlConnection sqlConnection)
        {
            // Example: "SELECT 1\r\nGO\r\nSELECT 2". The earliest match, "\nGO" at index 9, gives
            // the command "SELECT 1". The remainder after skipping the CRLF is "SELECT 2", which
            // runs as the last command.
            string remSQL = SQL;

            while (!string.IsNullOrEmpty(remSQL))
            {
                string sqlCommand;

                //Search for next GO command
                int indexGo = remSQL.IndexOf("GO\r", StringComparison.OrdinalIgnoreCase);
                // Picks the earliest of the three patterns "GO\r", "\nGO" and "\rGO", searched
                // without regard to case. Any line that begins with those two letters counts as a
                // separator.
                if ((remSQL.IndexOf("\nGO", StringComparison.OrdinalIgnoreCase) < indexGo
                     && remSQL.IndexOf("\nGO", StringComparison.OrdinalIgnoreCase) != -1) || indexGo == -1)
                {
                    indexGo = remSQL.IndexOf("\nGO", StringComparison.OrdinalIgnoreCase);
                }
                if ((remSQL.IndexOf("\rGO", StringComparison.OrdinalIgnoreCase) < indexGo
                     && remSQL.IndexOf("\rGO", StringComparison.OrdinalIgnoreCase) != -1) || indexGo == -1)
                {
                    indexGo = remSQL.IndexOf("\rGO", StringComparison.OrdinalIgnoreCase);
                }

                if (indexGo != -1)
                {
                    // Drops the character just before the match, which is the \r of a CRLF line
                    // ending when the "\nGO" pattern matched.
                    sqlCommand = remSQL.Substring(0, indexGo - 1);
                    if (sqlCommand.Substring(0, 2) == "\r\n")
                    {
                        sqlCommand = sqlCommand.Substring(2);
                    }
                    // Skips past the three matched characters, then one CRLF if the remainder is
                    // longer than two characters.
                    remSQL = remSQL.Substring(indexGo + 3);
                    if (remSQL.Length > 2)
                    {
                        if (remSQL.Substring(0, 2) == "\r\n")
                        {
                            remSQL = remSQL.Substring(2);
                        }
                    }
                }
                else
                {
                    sqlCommand = remSQL;
                    remSQL = "";
                }

                //Search for multi line comment
                int tmpIndex = sqlCommand.IndexOf("/*", StringComparison.OrdinalIgnoreCase);
                if (tmpIndex != -1)
                {
                    //Look for comment end
                    sqlCommand = sqlCommand.Substring(0, tmpIndex) +
                                 sqlCommand.Substring(sqlCommand.IndexOf("*/", StringComparison.OrdinalIgnoreCase) + 2);
                    if (sqlCommand.Substring(0, 2) == "\r\n")
                    {
                        sqlCommand = sqlCommand.Substring(2);
                    }
                }
                // Each piece runs as its own command, in order, on the same open connection.
                ExecuteSQL(name, sqlCommand, sqlConnection);
            }
        }

        /// <summary>
        /// Execute a single sql command
        /// </summary>
        /// <param name="name">name of the script, this is only for logging</param>
        /// <param name="createStatement">create statement for command</param>
        /// <param name="sqlConnection">open connection to run the command on</param>
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "The string is derived from an embedded file.")]
        private static void ExecuteSQL(string name, string createStatement, SqlConnection sqlConnection)
        {
            // A SqlException is logged with the script name and the full command text, then
            // rethrown as a retryable DbInitException so that Init waits and runs the whole setup
            // again.
            try
            {
                using (SqlCommand cmd = new SqlCommand(createStatement, sqlConnection))
                {
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (SqlException sqe)
            {
                EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager", string.Format(CultureInfo.CurrentUICulture, "Database init: sql exception - Name: {0}, Command: {1}. Exception: {2}", name, createStatement, sqe.Message));
                throw new DbInitException(true, sqe.Message, sqe.InnerException);
            }
        }
        #endregion
    }

    /// <summary>
    /// Comparer to sort the db sql scripts by the numeric parts of their names in ascending order,
    /// so 2.1.31 will be before 2.15.37, and 2.15.37 before 2.22.32
    /// </summary>
    public class UpdateSQLScriptComparer : IComparer<string>
    {
        /// <summary>
        /// Compare two string
        /// </summary>
        public int Compare(string x, string y)
        {
            // Example: "2.1.31" against "2.15.37" becomes [2,1,31] against [2,15,37]. They are
            // equal at position 0, and at position 1 the value 1 is less than 15, so the result is
            // -1. Segments that are not integers are dropped, so "31_Lists" contributes nothing.
            int tmp;
            List<string> xList = new List<string>(x.Split('.'));
            xList.RemoveAll(delegate(string xx) { return !Int32.TryParse(xx, out tmp); });
            List<string> yList = new List<string>(y.Split('.'));
            yList.RemoveAll(delegate(string yy) { return !Int32.TryParse(yy, out tmp); });
            int listLenthToCompare = xList.Count >= yList.Count ? xList.Count : yList.Count;

            for (int i = 0; i < listLenthToCompare; i++)
            {
                // A missing position counts as 0, so "2.1" and "2.1.0" tie numerically. The sign
                // is dropped, so "-3" compares as 3.
                int xNumber = Math.Abs(i <= xList.Count - 1 ? Int32.Parse(xList[i], CultureInfo.InvariantCulture) : 0);
                int yNumber = Math.Abs(i <= yList.Count - 1 ? Int32.Parse(yList[i], CultureInfo.InvariantCulture) : 0);

                if (xNumber > yNumber)
                    return 1;
                if (yNumber > xNumber)
                    return -1;
            }
            // Numeric ties fall back to ordinal string order, which returns 0 only when the two
            // strings are identical.
            return String.Compare(x, y, StringComparison.Ordinal);
        }
    }
}
