/*
 * Prepares the LPR database in the background and hands out SQL connections once it is ready. Init
 * starts a task that opens a connection, runs the embedded schema scripts in a fixed order,
 * creates the unregistered plate list and then sets IsInitialized. Connection and SQL failures
 * wait 15 seconds and loop, and so do DbInitException and RegistryException when their Retry flag
 * is set; otherwise the task logs and ends. Close stops the loop and cuts any wait short. The
 * connection string is read from the registry into a static field shared by all instances, and
 * each script group runs in the order given by UpdateSQLScriptComparer.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.LPR.Plugin.PlateLists.DB;
using VideoOS.Platform;
using VideoOS.LPR.Plugin.PlateLists.DB;

namespace VideoOS.LPR.Plugin.DB
{
    public class DatabaseManager
    {
        /// <summary>
        /// Holds the registry value once read; being static, every DatabaseManager shares it, and
        /// an empty value counts as not yet read.
        /// </summary>
        private static string _connectionString = "";
        private static string _asyncConnectionString = "";

        /// <summary>
        /// Public callers get a connection only after Init has finished; before that
        /// DatabaseNotInitializedException is thrown. The connection comes back unopened and the
        /// caller owns and disposes it.
        /// </summary>
        public SqlConnection CreateConnection()
        {
            return CreateConnection(true);
        }

        /// <summary>
        /// Init calls this with requireInitialized false, because it must connect before
        /// IsInitialized can ever become true.
        /// </summary>
        private SqlConnection CreateConnection(bool requireInitialized)
        {
            if (requireInitialized && !IsInitialized)
            {
                throw new Exceptions.DatabaseNotInitializedException();
            }
            return new SqlConnection(ConnectionString);
        }

        /// <summary>
        /// Same guard as CreateConnection, but the connection string has AsynchronousProcessing
        /// enabled.
        /// </summary>
        public SqlConnection CreateAsyncConnection()
        {
            return CreateAsyncConnection(true);
        }

        private SqlConnection CreateAsyncConnection(bool requireInitialized)
        {
            if (requireInitialized && !IsInitialized)
            {
                throw new Exceptions.DatabaseNotInitializedException();
            }
            return new SqlConnection(AsyncConnectionString);
        }


        /// <summary>
        /// Set only by the Init task after every script has run; nothing sets it back to false.
        /// </summary>
        private bool _initialized;
        public bool IsInitialized
        {
            get { return _initialized; }
        }

        /// <summary>
        /// Set by Close and checked by the Init loop and by Wait between one-second sleeps.
        /// </summary>
        private bool _close;
        public void Init()
        {
            // Returns at once and the work runs on a task, so callers learn of success by polling
            // IsInitialized.
            Task.Factory.StartNew(() =>
            {
                // The loop ends on success, on a DbInitException or RegistryException without
                // Retry, or once Close has set _close.
                while (!_close)
                {
                    try
                    {
                        using (var sqlConnection = CreateConnection(false))
                        {
                            sqlConnection.Open();

                            InitDatabase(sqlConnection);

                            EnvironmentManager.Instance.Log(false, "LPR.DatabaseManager",
                                "Database connection up running and database is initialised", null);

                            // Set only after InitDatabase returns without throwing, so a partly
                            // run script set never reports ready.
                            _initialized = true;
                            break;
                        }
                    }
                    catch (InvalidOperationException ioe)
                    {
                        // Connection and SQL failures are always retried; the text says 15 seconds
                        // to match Wait.
                        EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager",
                            string.Format(CultureInfo.InvariantCulture,
                                "Failed to connect to the database with message: {0}\r\nRetrying in 15 seconds.",
                                ioe.Message), null);
                        Wait();
                    }
                    catch (SqlException se)
                    {
                        EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager",
                            string.Format(CultureInfo.InvariantCulture,
                                "Failed to connect to the database with message: {0}\r\nRetrying in 15 seconds.",
                                se.Message), null);
                        Wait();
                    }
                    catch (DbInitException e)
                    {
                        // Retryable init errors wait and loop without logging here; for SQL errors
                        // ExecuteSQL has already logged the failing batch.
                        if (e.Retry)
                        {
                            Wait();
                            continue;
                        }
                        // A non-retryable error, such as a script assembly that cannot be loaded,
                        // ends the task; IsInitialized stays false and only a new Init call tries
                        // again.
                        EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager",
                            string.Format(CultureInfo.InvariantCulture,
                                "Failed to initialise database with message: {0}\r\nClosing down...",
                                e.Message), null);
                        break;
                    }
                    catch (RegistryException e)
                    {
                        // Its Retry flag decides between another attempt after the wait and giving
                        // up.
                        if (e.Retry)
                        {
                            Wait();
                            continue;
                        }
                        EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager",
                            string.Format(CultureInfo.InvariantCulture,
                                "Failed to read registry with message: {0}\r\nClosing down...", e.Message), null);
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// Closes no connections; it only makes the Init loop stop at its next check, within about
        /// a second if it is waiting.
        /// </summary>
        public void Close()
        {
            _close = true;
        }

        /// <summary>
        /// Read on first use and then reused; if the registry yields an empty string, it is read
        /// again on the next access.
        /// </summary>
        private static string ConnectionString
        {
            get
            {
                if (string.IsNullOrEmpty(_connectionString))
                {
                    _connectionString = RegistryTools.ReadRegistryValue(DBConstants.ConnectionStringKey);
                }
                return _connectionString;
            }
        }

        /// <summary>
        /// Built from the same registry value with AsynchronousProcessing set, so connections made
        /// from it allow asynchronous command execution.
        /// </summary>
        private static string AsyncConnectionString
        {
            get
            {
                if (string.IsNullOrEmpty(_asyncConnectionString))
                {
                    var connBuilder = new SqlConnectionStringBuilder(RegistryTools.ReadRegistryValue(DBConstants.ConnectionStringKey)) { AsynchronousProcessing = true };
                    return connBuilder.ConnectionString;
                }
                return _connectionString;
            }
        }

        /// <summary>
        /// Runs the initial schema first and then each script group in this order, so later groups
        /// can use objects created by earlier ones. Assembly or resource load failures are logged
        /// and rethrown as non-retryable DbInitException; SQL errors arrive already wrapped as
        /// retryable by ExecuteSQL.
        /// </summary>
        private static void InitDatabase(SqlConnection sqlConnection)
        {
            try
            {
                CreateInitialSchema(sqlConnection);

                // Embedded resource names start with the assembly name, so each prefix is built
                // from it.
                var assemblyName = Assembly.GetExecutingAssembly().GetName().Name;

                ExecuteSQLEmbededScripts(sqlConnection, assemblyName + ".Configuration.DB.Tables.");
                ExecuteSQLEmbededScripts(sqlConnection, assemblyName + ".Configuration.DB.Procedures.");

                ExecuteSQLEmbededScripts(sqlConnection, assemblyName + ".PlateLists.DB.Tables.");
                ExecuteSQLEmbededScripts(sqlConnection, assemblyName + ".PlateLists.DB.Functions.");
                ExecuteSQLEmbededScripts(sqlConnection, assemblyName + ".PlateLists.DB.Procedures.");
                ExecuteSQLEmbededScripts(sqlConnection, assemblyName + ".PlateLists.DB.Triggers.");

                // Runs last, once the plate list tables, functions and procedures exist.
                CreateUnregistredPlateList(sqlConnection);
            }
            catch (FileLoadException ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager",
                    string.Format(CultureInfo.InvariantCulture, "Database init: Failed to execute database scripts - file load exception. Exception: {0}", ex.Message), null);
                throw new DbInitException(false, ex.Message, ex.InnerException);
            }
            catch (FileNotFoundException ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager",
                    string.Format(CultureInfo.InvariantCulture, "Database init: Failed to execute database scripts - file not found. Exception: {0}", ex.Message), null);
                throw new DbInitException(false, ex.Message, ex.InnerException);
            }
            catch (BadImageFormatException ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager",
                    string.Format(CultureInfo.InvariantCulture, "Database init: Failed to execute database scripts - bad image format. Exception: {0}", ex.Message), null);
                throw new DbInitException(false, ex.Message, ex.InnerException);
            }
            catch (NotImplementedException ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager",
                    string.Format(CultureInfo.InvariantCulture, "Database init: Failed to execute database scripts - not implemented exception. Exception: {0}", ex.Message), null);
                throw new DbInitException(false, ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// Runs the one embedded resource named &lt;assembly&gt;.DB.Common.InitialSchema.sql, split
        /// into batches by ExecuteSQLScript.
        /// </summary>
        private static void CreateInitialSchema(SqlConnection sqlConnection)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var assemblyName = assembly.GetName().Name;

            using (var stream = assembly.GetManifestResourceStream(assemblyName + ".DB.Common.InitialSchema.sql"))
            {
                using (var reader = new StreamReader(stream))
                {
                    ExecuteSQLScript("InitialSchema", reader.ReadToEnd(), sqlConnection);
                }
            }
        }

        /// <summary>
        /// Runs each embedded resource whose name starts with startName and ends in .sql, both
        /// matched ignoring case. The sort key drops the prefix and suffix: prefix
        /// Asm.PlateLists.DB.Tables. and resource Asm.PlateLists.DB.Tables.2.Plates.sql give key
        /// 2.Plates.
        /// </summary>
        private static void ExecuteSQLEmbededScripts(SqlConnection sqlConnection, string startName)
        {
            var assembly = Assembly.GetExecutingAssembly();

            var resources = assembly.GetManifestResourceNames();
            var resourcesOrdered = new SortedDictionary<string, string>(new UpdateSQLScriptComparer());

            foreach (var resource in resources)
            {
                if (resource.StartsWith(startName, StringComparison.OrdinalIgnoreCase)
                    && resource.EndsWith(".sql", StringComparison.OrdinalIgnoreCase))
                {
                    // SortedDictionary.Add throws ArgumentException when two keys compare equal,
                    // which the comparer reports only for identical keys.
                    resourcesOrdered.Add(resource.Remove(resource.Length - 4).Remove(0, startName.Length), resource);
                }
            }

            // Values come out in key order, so a script keyed 2 runs before one keyed 10.
            foreach (var resource in resourcesOrdered.Values)
            {
                using (var stream = assembly.GetManifestResourceStream(resource))
                {
                    using (var reader = new StreamReader(stream))
                    {
                        ExecuteSQLScript(resource, reader.ReadToEnd(), sqlConnection);
                    }
                }
            }
        }

        /// <summary>
        /// A handler failure here is marked retryable, so Init waits and then runs every script
        /// again.
        /// </summary>
        private static void CreateUnregistredPlateList(SqlConnection sqlConnection)
        {
            try
            {
                ListQueryHandler.AddUnregisteredLicensePlateList(sqlConnection);
            }
            catch (DbHandlerException dbhe)
            {
                throw new DbInitException(true, dbhe.Message, dbhe.InnerException);
            }
        }

        /// <summary>
        /// Sleeps in up to 15 one-second steps and stops early once _close is set, so Close takes
        /// effect within about a second.
        /// </summary>
        private void Wait()
        {
            for (var i = 0; i < 15 && !_close; i++) // Wait for 15 seconds while monitoring _close
            {
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Splits a script into batches at GO lines, since SqlCommand cannot run GO separators, and
        /// runs each non-blank batch. The earliest of GO\r, \nGO and \rGO, ignoring case, marks the
        /// split. Example: CREATE TABLE A\r\nGO\r\nCREATE TABLE B finds \nGO at 15, so the batch is
        /// the first 14 characters, CREATE TABLE A; the rest restarts at 18, loses its leading \r\n
        /// and becomes the final batch CREATE TABLE B.
        /// </summary>
        private static void ExecuteSQLScript(string name, string SQL, SqlConnection sqlConnection)
        {
            var SQL2 = SQL;
            while (!string.IsNullOrEmpty(SQL2))
            {
                string thisSQL;
                var index = SQL2.IndexOf("GO\r", StringComparison.OrdinalIgnoreCase);
                if ((SQL2.IndexOf("\nGO", StringComparison.OrdinalIgnoreCase) < index &&
                          SQL2.IndexOf("\nGO", StringComparison.OrdinalIgnoreCase) != -1) || index == -1)
                    index = SQL2.IndexOf("\nGO", StringComparison.OrdinalIgnoreCase);
                if ((SQL2.IndexOf("\rGO", StringComparison.OrdinalIgnoreCase) < index &&
                          SQL2.IndexOf("\rGO", StringComparison.OrdinalIgnoreCase) != -1) || index == -1)
                    index = SQL2.IndexOf("\rGO", StringComparison.OrdinalIgnoreCase);
                if (index != -1)
                {
                    // index - 1 also drops the character just before the match, usually the other
                    // half of a CRLF line break.
                    thisSQL = SQL2.Substring(0, Math.Max(index - 1, 0));
                    if (thisSQL.Length >= 2 && thisSQL.Substring(0, 2) == "\r\n")
                        thisSQL = thisSQL.Substring(2);
                    // Skips the three matched characters and then a CRLF that directly follows.
                    SQL2 = SQL2.Substring(index + 3);
                    if (SQL2.Length > 2 && SQL2.Substring(0, 2) == "\r\n")
                        SQL2 = SQL2.Substring(2);
                }
                else
                {
                    thisSQL = SQL2;
                    SQL2 = "";
                }
                index = thisSQL.IndexOf("/*", StringComparison.OrdinalIgnoreCase);
                if (index != -1)
                {
                    thisSQL = thisSQL.Substring(0, index) +
                              thisSQL.Substring(thisSQL.IndexOf("*/", StringComparison.OrdinalIgnoreCase) + 2);
                    if (thisSQL.Substring(0, 2) == "\r\n")
                        thisSQL = thisSQL.Substring(2);
                }
                // Blank batches, such as the text after a trailing GO, are not sent.
                if (!string.IsNullOrWhiteSpace(thisSQL))
                    ExecuteSQL(name, thisSQL, sqlConnection);
            }
        }

        /// <summary>
        /// Runs one batch on the caller's already open connection; a SqlException is logged with
        /// the script name and full batch text and rethrown as a retryable DbInitException.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "The string is derived from an embedded file.")]
        private static void ExecuteSQL(string name, string createStatement, SqlConnection sqlConnection)
        {
            try
            {
                using (var command = new SqlCommand(createStatement, sqlConnection))
                {
                    command.CommandType = System.Data.CommandType.Text;
                    command.ExecuteNonQuery();
                } 
            }
            catch(SqlException sqlE)
            {
                EnvironmentManager.Instance.Log(true, "LPR.DatabaseManager",
                    string.Format(CultureInfo.InvariantCulture, "Database init: sql exception - Name: {0}, Command: {1}. Exception: {2}", name, createStatement, sqlE.Message), null);
                throw new DbInitException(true, sqlE.Message, sqlE.InnerException);
            }
        }
    }

    /// <summary>
    /// Orders script keys by their numeric dot-separated parts first and by ordinal text only when
    /// those tie. Non-numeric parts are ignored, a missing part counts as 0 and signs are dropped
    /// by Math.Abs. Example: 2.Plates against 10.Lists compares 2 with 10 and returns -1, though
    /// ordinal text puts 10 first; 1.a against 1.0.b ties on 1 and on 0 and falls back to ordinal
    /// text.
    /// </summary>
    public class UpdateSQLScriptComparer : System.Collections.Generic.IComparer<string>
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public int Compare(string x, string y)
        {
            //If the first part of the name contains numerical parts they must be compared numerically first
            int parseValue;
            var xParts = new System.Collections.Generic.List<string>(x.Split('.'));
            xParts.RemoveAll(xx => !Int32.TryParse(xx, out parseValue));

            var yParts = new System.Collections.Generic.List<string>(y.Split('.'));
            yParts.RemoveAll(yy => !Int32.TryParse(yy, out parseValue));

            var maxParts = xParts.Count >= yParts.Count ? xParts.Count : yParts.Count;
            for (var i = 0; i < maxParts; i++)
            {
                var xx = Math.Abs((i <= xParts.Count - 1) ? Int32.Parse(xParts[i], CultureInfo.InvariantCulture) : 0);
                var yy = Math.Abs((i <= yParts.Count - 1) ? Int32.Parse(yParts[i], CultureInfo.InvariantCulture) : 0);

                if (xx > yy)
                {
                    return 1;
                }
                else if (yy > xx)
                {
                    return -1;
                }
            }

            //The numerical parts of the names were the same - compare them as strings instead
            return string.Compare(x, y, StringComparison.Ordinal);
        }
    }
}
