using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.Server;
using VideoOS.Management.Common;

namespace VideoOS.Management.Common.DataAccess
{
    /// <summary>
    /// Defines an object that is capable of accessing and updating SQl-based data.
    /// </summary>
    public abstract class SqlResourceComponentBase : IDisposable
    {
        #region Private fields

        /// <summary>
        /// Running count of parameters bound in the current batch; AddStatement flushes the batch
        /// before it would pass 2000.
        /// </summary>
        internal int _numberOfParameters = 0;
        /// <summary>
        /// The index of the last statement that was added to the command text
        /// </summary>
        internal int _lastStatementIndex = -1;
        /// <summary>
        /// Text of the current batch or stored procedure name; Execute copies it into the command
        /// just before running.
        /// </summary>
        private StringBuilder _sqlCommandText;
        /// <summary>
        /// Retries left for this instance; set from the static retry count in the constructor and
        /// never reset, so retries are shared by all commands run on this instance.
        /// </summary>
        private int _retriesRemaining = 0;
        /// <summary>
        /// Milliseconds slept during the current Execute call; retries stop once this reaches 45
        /// seconds.
        /// </summary>
        private int _totalWaitTime = 0;
        private object _scalarResult = null;
        private int _rowsAffected = 0;
        /// <summary>
        /// Static and shared by every instance; zero means not yet set, and the first constructor
        /// call sets it to 3600 seconds.
        /// </summary>
        private static int _sqlCommandTimeout = 0;
        /// <summary>
        /// Milliseconds to sleep between retries; fixed by the first instance created in the
        /// process.
        /// </summary>
        private static int _deadlockPause = 2000;
        /// <summary>
        /// Retries allowed per instance; like the pause, only the first constructor's argument
        /// takes effect.
        /// </summary>
        private static int _deadlockRetries = 20;
        private SqlConnection _sqlConnection;
        private SqlCommand _sqlCommand;
        private SqlDataReader _sqlDataReader;
        private string _sqlStoredProcedure;
        private string _sqlConnectionString;

        #endregion Private fields

        #region Abstract methods

        /// <summary>
        /// Map generic SqlExceptions to database-specific exceptions.
        /// <code>
        /// IELibrary specifics:
        /// Translates SqlException errors reported by db and calls exception mappings that throws specific library exceptions like
        /// "DuplicateGroupException" or "DuplicateProfileException".
        /// </code>
        /// </summary>
        /// <param name="ex">The SqlException.</param>
        protected abstract void MapException(SqlException ex);
        /// <summary>
        /// Has debug been enabled?
        /// </summary>
        protected abstract bool IsDebugEnabled { get; }

        /// <summary>
        /// Log that the database connection was lost.
        /// </summary>
        protected abstract void AddLogEntryDatabaseConnectionLost();
        /// <summary>
        /// Debug output.
        /// </summary>
        /// <param name="entry">The entry.</param>
        protected abstract void LogDebug(string entry);
        /// <summary>
        /// Warning output.
        /// </summary>
        /// <param name="entryFormat">The entry.</param>
        protected abstract void LogWarning(string entryFormat, params object[] args);

        /// <summary>
        /// Trace output.
        /// </summary>
        /// <param name="entry">The entry.</param>
        protected abstract void Trace(string entry);
        /// <summary>
        /// Trace exception.
        /// </summary>
        /// <param name="ex">The exception.</param>
        protected abstract void Trace(Exception ex);

        #endregion Abstract methods

        #region Internal properties

        /// <summary>
        /// Gets or sets the connection.
        /// </summary>
        /// <value>The connection.</value>
        protected SqlConnection Connection
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _sqlConnection; }
            [System.Diagnostics.DebuggerStepThrough]
            set { _sqlConnection = value; }
        }

        protected SqlCommand Command
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _sqlCommand; }
            [System.Diagnostics.DebuggerStepThrough]
            set { _sqlCommand = value; }
        }

        protected SqlDataReader DataReader
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _sqlDataReader; }
            [System.Diagnostics.DebuggerStepThrough]
            set { _sqlDataReader = value; }
        }

        /// <summary>
        /// Gets the name of the stored procedure.
        /// </summary>
        /// <value>The name of the stored procedure.</value>
        protected string StoredProcedureName
        {
            get { return _sqlStoredProcedure; }
        }

        protected string SqlConnectionString
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _sqlConnectionString; }
            [System.Diagnostics.DebuggerStepThrough]
            set { _sqlConnectionString = value; }
        }
        #endregion Internal properties
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlResourceComponentBase"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        protected SqlResourceComponentBase(string connectionString, int deadlockPause, int deadlockRetries)
        {
            // Static settings are set once per process, so later deadlockPause and deadlockRetries
            // arguments are ignored.
            if (_sqlCommandTimeout == 0)
            {
                _sqlCommandTimeout = 3600;
                _deadlockPause = deadlockPause;
                _deadlockRetries = deadlockRetries;
            }

            SqlConnectionString = connectionString;
            _sqlConnection = new SqlConnection(connectionString);
            _sqlCommand = null;
            _sqlDataReader = null;
            _retriesRemaining = SqlResourceComponentBase._deadlockRetries;
        }

        /// <summary>
        /// Shares the other component's connection, command and reader instead of opening new ones,
        /// so disposing either one closes the connection both use.
        /// </summary>
        protected SqlResourceComponentBase(SqlResourceComponentBase component, int deadlockPause, int deadlockRetries)
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }

            if (_sqlCommandTimeout == 0)
            {
                _sqlCommandTimeout = 3600;
                _deadlockPause = deadlockPause;
                _deadlockRetries = deadlockRetries;
            }

            // Throws NullReferenceException if the other component's connection is null; the null
            // check above covers only the component.
            SqlConnectionString = component.Connection.ConnectionString;
            Connection = component.Connection;
            Command = component.Command;
            DataReader = component.DataReader;
            _retriesRemaining = SqlResourceComponentBase._deadlockRetries;
        }
        #endregion Constructor

        #region Command handling

        /// <summary>
        /// Closes any open reader, because the connection cannot run another command while a reader
        /// is open on it.
        /// </summary>
        private void CloseReader()
        {
            if (_sqlDataReader != null)
            {
                _sqlDataReader.Close();
                _sqlDataReader = null;
            }
        }

        private void CloseCommand()
        {
            if (_sqlCommand != null)
            {
                _sqlCommand.Dispose();
                _sqlCommand = null;
            }
        }

        private void PrepareNewCommand()
        {
            PrepareNewCommand(1000);
        }

        /// <summary>
        /// Starts a fresh command on the existing connection and resets the statement index and
        /// parameter count, so parameters from an earlier batch never carry over.
        /// </summary>
        private void PrepareNewCommand(int lengthEstimate)
        {
            CloseReader();
            CloseCommand();

            _sqlCommand = _sqlConnection.CreateCommand();
            _sqlCommand.CommandTimeout = SqlResourceComponentBase._sqlCommandTimeout;
            _sqlCommandText = new StringBuilder(lengthEstimate);
            _numberOfParameters = 0;
            _lastStatementIndex = -1;
        }

        protected enum ExecuteType
        {
            ExecuteReader,
            ExecuteNonQuery,
            ExecuteScalar
        }

        /// <summary>
        /// Runs the prepared command and retries on deadlocks, query timeouts and lost connections
        /// until it succeeds or CanRetryOnException refuses. The result goes to _sqlDataReader,
        /// _rowsAffected or _scalarResult according to executeType.
        /// </summary>
        private void Execute(ExecuteType executeType, CommandBehavior behavior)
        {
            // Check for a command and close previous reader
            if (_sqlCommand == null)
            {
                throw new NoNullAllowedException("No command prepared");
            }

            // A reader left from an earlier execution must be closed before running the command
            // again on the same connection.
            CloseReader();

            // Set the command text
            _sqlCommand.CommandText = _sqlCommandText.ToString();

            try
            {
                // Prepare for reattempts
                bool repeat = true;

                Trace(string.Format(CultureInfo.InvariantCulture, "Starting SQL operation {0}", _sqlCommand.CommandText));

                // The 45 second limit in CanRetryOnException applies to each Execute call, so the
                // wait total is reset here.
                _totalWaitTime = 0;
                // Loop until we want no more deadlock attempts
                while (repeat)
                {
                    try
                    {
                        // Should we (re)open the connection
                        if (_sqlConnection.State != ConnectionState.Open)
                        {
                            // Reopens the connection when CanExceptionBeRetried has closed it
                            // after a network error, or when it was never opened.
                            _sqlConnection.Open();
                        }

                        switch (executeType)
                        {
                            case ExecuteType.ExecuteReader:
                                _sqlDataReader = _sqlCommand.ExecuteReader(behavior);
                                break;

                            case ExecuteType.ExecuteNonQuery:
                                _rowsAffected = _sqlCommand.ExecuteNonQuery();
                                break;

                            case ExecuteType.ExecuteScalar:
                                _scalarResult = _sqlCommand.ExecuteScalar();
                                break;
                        }

                        // If the attempt was successfull, turn off retry
                        repeat = false;
                    }
                    catch (OutOfMemoryException)
                    {
                        // Out of memory is rethrown at once and never counted as a retryable
                        // failure.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Only deadlock exceptions will be repeated
                        if (!CanRetryOnException(ex))
                        {
                            SqlException sqlException = ex as SqlException;
                            if (sqlException != null)
                            {
                                // 10054 reaches this point only after retries run out or the 45
                                // second limit is hit, so the lost connection is logged before
                                // rethrowing.
                                if (sqlException.Number == 10054)
                                {
                                    AddLogEntryDatabaseConnectionLost();
                                    int num = sqlException == null ? 0 : sqlException.Number;
                                    string message = sqlException.Message;
                                    LogWarning(
                                        "Failed to execute command. Error: ({0}) {1}",
                                        num,
                                        message);
                                    
                                    throw;
                                }
                            }

                            // An InvalidOperationException here, usually from opening the
                            // connection, becomes a DatabaseConnectionException built from its
                            // inner exception.
                            if (ex is InvalidOperationException)
                            {
                                throw new DatabaseConnectionException("Error connecting to database", ex.InnerException);
                            }
                            throw;
                        }
                    }
                }
            }
            finally
            {
                Trace("SQL operation completed");
            }
        }

        /// <summary>
        /// Returns true and sleeps before the next attempt when a retry is allowed. It allows none
        /// once retries are used up or 45 seconds have passed in sleep: with a 2000 ms pause that
        /// is about 23 attempts.
        /// </summary>
        private bool CanRetryOnException(Exception exception)
        {
            var sqlException = exception as SqlException;
            if (
                _retriesRemaining > 0 && _totalWaitTime < 45*1000)
            {
                // Connection-state failures are retried without checking error numbers.
                if (exception is InvalidOperationException)
                {
                    Sleep(_deadlockPause);
                    _retriesRemaining--;
                    return true;
                }
                if (sqlException == null)
                {
                    Trace(string.Format(CultureInfo.InvariantCulture,
                                        "Fatal Error: Unknown exception in CanRetryOnException {0}", exception));
                    return false;
                }
                if (!CanExceptionBeRetried(sqlException))
                {
                    if (_retriesRemaining == 0)
                    {
                        Trace(string.Format(CultureInfo.InvariantCulture,
                                            "Exhausted all retries for accessing database. Total wait time:{0} (Exception {1})",
                                            _totalWaitTime, sqlException));
                    }
                    return false;
                }
                
                Trace("An exception has been detected, will retry momentarily");
                Trace(exception);
                Sleep(_deadlockPause);
                _retriesRemaining--;
                return true;
            }
            return false;
        }

        private void Sleep(int milliseconds)
        {
            _totalWaitTime += milliseconds;
            System.Threading.Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// Returns true if any error in the collection is deadlock 1205, query timeout 8628 or
        /// 8645, 2801, or a network or connection error. For network errors it also closes the
        /// connection so Execute opens a new one.
        /// </summary>
        private bool CanExceptionBeRetried(SqlException ex)
        {
            foreach (SqlError error in ex.Errors)
            {
                if (error.Number == 1205)
                {
                    //1205 Transaction (Process ID %d) was deadlocked on %.*ls resources with another process and has been chosen as the deadlock victim. Rerun the transaction.
                    return true;
                }
                if (error.Number == 8628 || error.Number == 8645)
                {
                    //8628 A time out occurred while waiting to optimize the query. Rerun the query.
                    //8645 A time out occurred while waiting for memory resources to execute the query. Reduce the concurrent use of resources by other users or increase the query wait time.
                    return true;
                }
                if (error.Number == 2801)
                {
                    return true;
                }
                if (error.Number == 233 ||
                        error.Number == 10053 || error.Number == 10054 ||
                        error.Number == -2 || error.Number == 10060 ||
                        error.Number == 983 || error.Number == 976 ||
                        (error.Number == 1225 && ex.Class == 20))
                {
                    // Closing here makes the next attempt in Execute open a new physical
                    // connection instead of reusing a broken one.
                    if (Connection.State != ConnectionState.Closed)
                        Connection.Close();
                    return true;
                }
            }
            return false;
        }

        #endregion Command handling
        #region SQL properties
        /// <summary>
        /// Prepares to execute a SQL command supplied later.
        /// </summary>
        /// <returns></returns>
        protected SqlCommand PrepareSqlBatch()
        {
            return PrepareSqlBatch(1000);
        }

        /// <summary>
        /// Prepares to execute a SQL command supplied later.
        /// </summary>
        /// <returns></returns>
        protected SqlCommand PrepareSqlBatch(int lengthEstimate)
        {
            // The initial buffer is capped at 64 KB; the StringBuilder still grows past this as
            // statements are added.
            PrepareNewCommand(Math.Min(lengthEstimate, 64 * 1024));
            _sqlCommand.CommandType = CommandType.Text;

            return _sqlCommand;
        }

        /// <summary>
        /// Prepares to execute a named stored procedure.
        /// </summary>
        /// <returns></returns>
        protected SqlCommand PrepareStoredProcedure(string storedProcedure)
        {
            PrepareNewCommand();
            _sqlCommand.CommandType = CommandType.StoredProcedure;
            _sqlStoredProcedure = storedProcedure;
            // For stored procedures the command text is the procedure name itself.
            _sqlCommandText.Append(storedProcedure);

            return _sqlCommand;
        }

        /// <summary>
        /// Adds a statement to the batch.
        /// </summary>
        /// <param name="sqlStatement">The SQL statement.</param>
        protected void AddStatement(string sqlStatement)
        {
            AddStatement(sqlStatement, 0, true);
        }

        /// <summary>
        /// Adds a statement to the batch.
        /// </summary>
        /// <param name="sqlStatement">The SQL statement.</param>
        /// <param name="numberOfParameters">The amount of parameters to be added</param>
        /// <returns>The statement index</returns>
        protected int AddStatement(string sqlStatement, int numberOfParameters)
        {
            return AddStatement(sqlStatement, numberOfParameters, true);
        }

        /// <summary>
        /// Adds a statement to the batch.
        /// </summary>
        /// <param name="sqlStatement">The SQL statement.</param>
        /// <param name="numberOfParameters">The amount of parameters to be added</param>
        /// <param name="allowExecute">Execution can be pre-empted if parameter is false</param>
        /// <returns>The statement index</returns>
        protected int AddStatement(string sqlStatement, int numberOfParameters, bool allowExecute)
        {
            // Runs the pending statements and starts a new batch before the total would pass 2000
            // parameters, to stay under the SQL Server limit of 2100 per request. Pass
            // allowExecute false to keep statements together in one batch.
            if (allowExecute && (_numberOfParameters + numberOfParameters) > 2000)
            {
                FlushBatch();
            }
            
            _numberOfParameters += numberOfParameters;
            // Statement indexes restart at 0 after each flush, so statements that use {0} get
            // unique numbers only within one batch.
            _lastStatementIndex++;

            // The statement is a composite format string; {0} becomes the statement index, so
            // literal braces in the SQL must be written doubled.
            _sqlCommandText.AppendLine(string.Format(CultureInfo.InvariantCulture, sqlStatement, _lastStatementIndex));

            return _lastStatementIndex;
        }

        #endregion SQL properties

        #region Data methods

        /// <summary>
        /// Bind a command parameter - always provide a type
        /// </summary>
        /// <param name="parameterName">Parameter name.</param>
        /// <param name="type">Parameter type.</param>
        /// <returns></returns>
        protected SqlParameter BindNullValue(string parameterName, SqlDbType type)
        {
            SqlParameter p = _sqlCommand.Parameters.Add(parameterName, type);
            p.IsNullable = true;
            p.Value = DBNull.Value;
            return p;
        }

        /// <summary>
        /// Bind a command parameter.
        /// </summary>
        /// <param name="parameterName">Parameter name.</param>
        /// <param name="parameterValue">Parameter value.</param>
        /// <returns></returns>
        protected SqlParameter BindBoolean(string parameterName, bool parameterValue)
        {
            SqlParameter p = _sqlCommand.Parameters.Add(parameterName, SqlDbType.Bit);
            p.Value = parameterValue;
            return p;
        }

        /// <summary>
        /// Bind a command parameter.
        /// </summary>
        /// <param name="parameterName">Parameter name.</param>
        /// <param name="parameterValue">Parameter value.</param>
        protected SqlParameter BindBoolean(string parameterName, bool? parameterValue)
        {
            if (!parameterValue.HasValue)
            {
                return BindNullValue(parameterName, SqlDbType.Bit);
            }
            return BindBoolean(parameterName, parameterValue.Value);
        }

        /// <summary>
        /// Bind a command parameter.
        /// </summary>
        /// <param name="parameterName">Parameter name.</param>
        /// <param name="parameterValue">Parameter value.</param>
        protected SqlParameter BindByte(string parameterName, byte parameterValue)
        {
            SqlParameter p = _sqlCommand.Parameters.Add(parameterName, SqlDbType.TinyInt);
            p.Value = parameterValue;
            return p;
        }

        /// <summary>
        /// Bind a command parameter.
        /// </summary>
        /// <param name="parameterName">Parameter name.</param>
        /// <param name="parameterValue">Parameter value.</param>
        protected SqlParameter BindDateTime(string parameterName, DateTime parameterValue)
        {
            SqlParameter p = _sqlCommand.Parameters.Add(parameterName, SqlDbType.DateTime);
            p.Value = parameterValue;
            return p;
        }

        /// <summary>
        /// Bind a command parameter.
        /// </summary>
        /// <param name="parameterName">Parameter name.</param>
        /// <param name="parameterValue">Parameter value.</param>
        protected SqlParameter BindDateTime(string parameterName, DateTime? parameterValue)
        {
            if (parameterValue == null)
            {
                return BindNullValue(parameterName, SqlDbType.DateTime);
            }
            SqlParameter p = _sqlCommand.Parameters.Add(parameterName, SqlDbType.DateTime);
            p.Value = parameterValue;
            return p;
        }

        /// <summary>
        /// Bind a command parameter.
        /// </summary>
        /// <param name="parameterName">Parameter name.</param>
        /// <param name="parameterValue">Parameter value.</param>
        protected SqlParameter BindInt(string parameterName, int parameterValue)
        {
            SqlParameter p = _sqlCommand.Parameters.Add(parameterName, SqlDbType.Int);
            p.Value = parameterValue;
            return p;
        }

        /// <summary>
        /// Bind a command parameter.
        /// </summary>
        /// <param name="parameterName">Parameter name.</param>
        /// <param name="parameterValue">Parameter value.</param>
        protected SqlParameter BindInt(string parameterName, int? parameterValue)
        {
            if (parameterValue == null)
            {
                return BindNullValue(parameterName, SqlDbType.Int);
            }
            SqlParameter p = _sqlCommand.Parameters.Add(parameterName, SqlDbType.Int);
            p.Value = parameterValue;
            return p;
        }

        /// <summary>
        /// Bind a command parameter.
        /// </summary>
        /// <param name="parameterName">Parameter name.</param>
        /// <param name="parameterValue">Parameter value.</param>
        protected SqlParameter BindShort(string parameterName, short parameterValue)
        {
            SqlParameter p = _sqlCommand.Parameters.Add(parameterName, SqlDbType.SmallInt);
            p.Value = parameterValue;
            return p;
        }

        /// <summary>
        /// Bind a command parameter.
        /// </summary>
        /// <param name="parameterName">Parameter name.</param>
        /// <param name="parameterValue">Parameter value.</param>
        protected SqlParameter BindLong(string parameterName, long parameterValue)
        {
            SqlParameter p = _sqlCommand.Parameters.Add(parameterName, SqlDbType.BigInt);
            p.Value = parameterValue;
            return p;
        }

        #region Strings
        /// <summary>
        /// 0x3fffffff is 1073741823, the largest number of characters an NText value can hold.
        /// </summary>
        protected SqlParameter BindText(string parameterName, string parameterValue, bool allowNull)
        {
            return BindString(parameterName, parameterValue, 0x3fffffff, allowNull, SqlDbType.NText);
        }

        protected SqlParameter BindXml(string parameterName, string parameterValue, bool allowNull)
        {
            if (parameterValue != null && parameterValue.Length > int.MaxValue)
            {
                throw new ArgumentOutOfRangeException("parameterValue", "The length of the xml string cannot be longer than Int32.MaxValue.");
            }

            return BindString(parameterName, parameterValue, int.MaxValue, allowNull, SqlDbType.Xml);
        }

        /// <summary>
        /// Bind a command parameter.
        /// </summary>
        /// <param name="parameterName">Parameter name.</param>
        /// <param name="parameterValue">Parameter value.</param>
        protected SqlParameter BindStringMax(string parameterName, string parameterValue)
        {
            return BindString(parameterName, parameterValue, int.MaxValue, false, SqlDbType.NVarChar);
        }

        /// <summary>
        /// Bind a command parameter.
        /// </summary>
        /// <param name="parameterName">Parameter name.</param>
        /// <param name="parameterValue">Parameter value.</param>
        protected SqlParameter BindStringMax(string parameterName, string parameterValue, bool allowNull)
        {
            return BindString(parameterName, parameterValue, int.MaxValue, allowNull, SqlDbType.NVarChar);
        }

        /// <summary>
        /// Bind a command parameter.
        /// </summary>
        /// <param name="parameterName">Parameter name</param>
        /// <param name="parameterValue">Parameter value</param>
        /// <param name="maxLength">Default value is 0. Max length for value passed to Parameter</param>
        /// <param name="allowNull">If you want to pass null to the parameter</param>
        protected SqlParameter BindString(string parameterName, string parameterValue, int maxLength, bool allowNull, SqlDbType type)
        {
            // When null is allowed, an empty string is also stored as DB NULL; when null is not
            // allowed, null is stored as an empty string.
            if (allowNull)
            {
                if (string.IsNullOrEmpty(parameterValue))
                {
                    return BindNullValue(parameterName, type);
                }
            }
            else if (parameterValue == null)
            {
                parameterValue = string.Empty;
            }

            SqlParameter p = _sqlCommand.Parameters.Add(parameterName, type);

            // Values longer than maxLength are cut without warning; maxLength 0 or less means no
            // limit.
            if ((maxLength > 0) && (parameterValue.Length > maxLength))
            {
                p.Value = parameterValue.Substring(0, maxLength);
            }
            else
            {
                p.Value = parameterValue;
            }
            return p;
        }
        #endregion Strings

        /// <summary>
        /// Bind a table parameter. This represents a table value type and not an actual table, and the type has to live inside the database
        /// </summary>
        /// <param name="parameterName">Parameter name</param>
        /// <param name="typeName">Type name</param>
        /// <param name="rows">Table rows</param>
        /// <param name="convertEmptyToNull">If you wnat to convert any empty data to Null</param>
        protected SqlParameter BindTable(string parameterName, string typeName, IEnumerable<SqlDataRecord> rows, bool convertEmptyToNull)
        {
            // An empty table parameter becomes null when convertEmptyToNull is set. Calling Any()
            // enumerates rows once, so callers pass lists.
            if (convertEmptyToNull && !rows.Any())
            {
                rows = null;
            }

            SqlParameter p = _sqlCommand.Parameters.AddWithValue(parameterName, rows);
            p.TypeName = typeName;
            p.SqlDbType = SqlDbType.Structured;
            return p;
        }
        #endregion Data methods

        #region Execute

        /// <summary>
        /// Executes a non query.
        /// </summary>
        /// <returns>The count of rows affected</returns>
        protected int ExecuteNonQuery()
        {
            LogSql("ExecuteNonQuery");
            Execute(ExecuteType.ExecuteNonQuery, CommandBehavior.Default);
            return _rowsAffected;
        }

        protected SqlDataReader ExecuteReader()
        {
            LogSql("ExecuteReader");
            Execute(ExecuteType.ExecuteReader, CommandBehavior.Default);
            return _sqlDataReader;
        }

        /// <summary>
        /// Executes a scalar.
        /// </summary>
        /// <returns>The object returned from the executed database command</returns>
        protected object ExecuteScalar()
        {
            LogSql("ExecuteScalar");
            Execute(ExecuteType.ExecuteScalar, CommandBehavior.Default);
            return _scalarResult;
        }

        /// <summary>
        /// Executes the batch of commands.
        /// </summary>
        protected void FlushBatch()
        {
            // Executes the batch and then starts an empty one with the same buffer size; any
            // parameters bound earlier are dropped along with the old command.
            ExecuteNonQuery();
            PrepareSqlBatch(_sqlCommandText.Capacity);
        }

        /// <summary>
        /// Failures while logging are swallowed so logging never breaks the database call.
        /// Parameters with "password" in their names are masked as ***.
        /// </summary>
        private void LogSql(string method)
        {
            try
            {
                if (!IsDebugEnabled)
                {
                    return;
                }
                string entry = string.Format(CultureInfo.InvariantCulture, "{0}:\r\n{1}", method, _sqlCommandText);
                if (_sqlCommand.Parameters.Count > 0)
                {
                    entry += "\tPARAMETERS {";
                    
                    foreach (SqlParameter parameter in _sqlCommand.Parameters)
                    {
                        bool isSecret = parameter.ParameterName != null &&
                                        parameter.ParameterName.IndexOf("password", StringComparison.OrdinalIgnoreCase) >= 0;
                        entry += string.Format(CultureInfo.InvariantCulture, "{0}={1};", parameter.ParameterName, isSecret ? "***" : parameter.Value);
                    }
                    entry += "}\r\n";
                }
                LogDebug(entry);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }
        }
        #endregion Execute

        #region IDisposable Members

        /// <summary>Releases unmanaged and - optionally - managed resources</summary>
        public void Dispose()
        {
            CloseReader();
            CloseCommand();

            // The connection may be shared with another component made from this one; disposing
            // closes it for both.
            if (_sqlConnection.State != ConnectionState.Closed)
                _sqlConnection.Close();

            _sqlConnection.Dispose();
        }
        #endregion IDisposable Members

    }

    public abstract class SqlResourceComponent : SqlResourceComponentBase
    {
        /// <summary>
        /// Metadata for one row per string id, stored as a 36-character char, the length of a Guid
        /// in "D" format.
        /// </summary>
        static readonly SqlMetaData[] _metadataIdTable = new SqlMetaData[]
            {
                    new SqlMetaData("Id", SqlDbType.Char, 36),
            };
        static readonly SqlMetaData[] _metadataIdNvarcharTable = new SqlMetaData[]
            {
                    new SqlMetaData("Id", SqlDbType.NVarChar, SqlMetaData.Max),
            };
        static readonly SqlMetaData[] _metadataIdGuidTable = new SqlMetaData[]
            {
                    new SqlMetaData("Id", SqlDbType.UniqueIdentifier),
            };

        protected SqlResourceComponent(string connectionString, int deadlockPause, int deadlockRetries)
            : base(connectionString, deadlockPause, deadlockRetries)
        {
        }

        protected SqlResourceComponent(SqlResourceComponent component, int deadlockPause, int deadlockRetries) :
            base(component, deadlockPause, deadlockRetries)
        {
        }

        /// <summary>
        /// Strings longer than 36 characters are cut to 36; null becomes an empty string.
        /// </summary>
        protected void BindGuidType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 36, false, SqlDbType.Char);
        }

        protected void BindGuidType(string parameterName, Guid parameterValue)
        {
            BindString(parameterName, parameterValue.ToString(), 36, false, SqlDbType.Char);
        }

        protected void BindGuidType(string parameterName, Guid? parameterValue, bool allowNullOrEmpty)
        {
            // When allowNullOrEmpty is false, a null Guid is bound as an empty string instead of
            // DB NULL.
            BindString(parameterName, parameterValue != null ? parameterValue.ToString() : null, 36, allowNullOrEmpty, SqlDbType.Char);
        }

        #region Parameter type bind
        protected void BindLogIDType(string parameterName, int paramenterValue)
        {
            BindInt(parameterName, paramenterValue);
        }

        protected void BindUserIdType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 256, false, SqlDbType.NVarChar);
        }

        protected void BindPasswordType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 256, false, SqlDbType.NVarChar);
        }

        protected void BindPasswordType(string parameterName, string parameterValue, bool allowNull)
        {
            BindString(parameterName, parameterValue, 256, allowNull, SqlDbType.NVarChar);
        }

        protected void BindNameType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 512, false, SqlDbType.NVarChar);
        }

        protected void BindNameType(string parameterName, string parameterValue, bool allowNull)
        {
            BindString(parameterName, parameterValue, 512, allowNull, SqlDbType.NVarChar);
        }

        protected void BindShortNameType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 128, false, SqlDbType.NVarChar);
        }

        protected void BindLongNameType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 1024, false, SqlDbType.NVarChar);
        }

        protected void BindEnumType(string parameterName, Type enumType, Enum parameterValue)
        {
            // Binds the enum member name rather than its number, so renaming a member changes the
            // stored value. A value with no named member binds an empty string.
            BindString(parameterName, Enum.GetName(enumType, parameterValue), 128, false, SqlDbType.VarChar);
        }

        protected void BindDescription(string parameterName, string parameterValue)
        {
            // The two-argument overload binds NVarChar and the three-argument overload binds
            // NText, with the same length limit.
            BindString(parameterName, parameterValue, 1073741823, false, SqlDbType.NVarChar);
        }

        protected void BindDescription(string parameterName, string parameterValue, bool allowNull)
        {
            BindString(parameterName, parameterValue, 1073741823, allowNull, SqlDbType.NText);
        }

        protected void BindUriType(string parameterName, string parameterValue)
        {
            // Empty and null URIs are always stored as DB NULL.
            BindString(parameterName, parameterValue, 1073741823, true, SqlDbType.NVarChar);
        }

        protected void BindSIDType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 256, false, SqlDbType.VarChar);
        }
        #endregion Parameter type bind

        /// <summary>
        /// Format date time as text to be used with MSSQL
        /// </summary>
        /// <param name="dateTime">Datetime to be formatted</param>
        /// <returns>Datetime formatted as string with the pattern yyyy-MM-dd HH:mm:ss:fff </returns>
        protected string FormatDateTime(DateTime dateTime)
        {
            // Milliseconds follow a colon rather than a dot, for example 2024-01-05 13:04:09:123.
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss:fff", CultureInfo.InvariantCulture);
        }

        protected SqlParameter BindIdTable(string parameterName, IEnumerable<string> idArray)
        {
            idArray = idArray ?? Enumerable.Empty<string>();
            // Each string becomes one row of the database type; strings longer than 36 characters
            // are rejected by SqlDataRecord.SetString. An empty or null input binds a null table.
            return BindTable(parameterName, "tvp_StringTableGuidType", idArray.Select(ids => BindTableRow(ids, _metadataIdTable)).ToList(), true);
        }

        protected SqlParameter BindIdTable(string parameterName, IEnumerable<Guid> idArray)
        {
            idArray = idArray ?? Enumerable.Empty<Guid>();
            return BindTable(parameterName, "tvp_IdTableUniqueIdentifier", idArray.Select(ids => BindTableRow(ids, _metadataIdGuidTable)).ToList(), true);
        }

        // Result Table is just a SQL table with one Nvarchar column, and this is will populate it without the need
        // to create a Database table type.
        protected SqlParameter BindResultTable(string parameterName, IEnumerable<string> idArray)
        {
            idArray = idArray ?? Enumerable.Empty<string>();
            return BindTable(parameterName, "tvp_StringTableNvarchar", idArray.Select(ids => BindTableRow(ids, _metadataIdNvarcharTable)).ToList(), true);
        }

        private static SqlDataRecord BindTableRow(string value, SqlMetaData[] type)
        {
            SqlDataRecord record = new SqlDataRecord(type);
            record.SetString(0, value);
            return record;
        }

        private static SqlDataRecord BindTableRow(Guid value, SqlMetaData[] type)
        {
            SqlDataRecord record = new SqlDataRecord(type);
            record.SetGuid(0, value);
            return record;
        }
    }
}
