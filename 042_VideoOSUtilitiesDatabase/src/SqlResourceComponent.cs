using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient.Server;

namespace VideoOS.Utilities.Database
{
	/// <summary>
	/// This is a base SQL resource component that you can inherit from when making
	/// your own SQL component.  SqlResourceComponent handles debugging and such for
	/// you, please feel free to extend this component with additional SQL helpers, etc.
	/// </summary>
    public abstract class SqlResourceComponent : IDisposable
	{
		/// <summary>
		/// The type of execute to perform.
		/// </summary>
        protected enum ExecuteType
		{
			ExecuteReader,
			ExecuteNonQuery,
			ExecuteScalar,
		}

		private static readonly SqlMetaData[] _metadataIdTable = {
			new SqlMetaData("Id", SqlDbType.Char, 36) };

		private static readonly SqlMetaData[] _metadataIdNvarcharTable = {
			new SqlMetaData("Id", SqlDbType.NVarChar, -1) };

		private static readonly SqlMetaData[] _metadataIdGuidTable = {
			new SqlMetaData("Id", SqlDbType.UniqueIdentifier) };

		private static readonly SqlMetaData[] _metadataIdIntTable = {
			new SqlMetaData("Id", SqlDbType.Int) };

		private object _scalarResult;
        private int _rowsAffected;
		internal int _lastStatementIndex;
        private StringBuilder _sqlCommandText;

        private DatabaseConnection _databaseConnection;
        private DatabaseCommand _databaseCommand;
        private DatabaseDataReader _dataReader;

        private string _sqlStoredProcedure;

        private readonly HashSet<string> _secretParameterNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private static int _sqlCommandTimeout = 0;

	    /// <summary>
        /// Maps any data access exceptions into meaningful exceptions for the particular SQL component.
	    /// </summary>
	    /// <param name="ex">The exception to map.</param>
        protected abstract void MapException(DatabaseException ex);

        /// <summary>
        /// Gets a value indicating whether tracing and debugging is enabled.
        /// </summary>
        protected abstract bool IsDebugEnabled { get; }

		/// <summary>
		/// Adds a log entry for lost connections.
		/// </summary>
        protected abstract void AddLogEntryDatabaseConnectionLost();

        protected abstract void LogDebug(string entry);
        
        protected abstract void LogWarning(string entryFormat, params object[] args);
        
        protected abstract void Trace(string entry);
        
        protected abstract void Trace(Exception ex);

        /// <summary>
        /// Gets or sets the SQL command text.
        /// </summary>
        /// <value>The SQL command text.</value>
        protected StringBuilder SqlCommandText
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _sqlCommandText;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                _sqlCommandText = value;
            }
        }

		/// <summary>
		/// Get the DB Connection object
		/// </summary>
        protected DatabaseConnection Connection
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _databaseConnection;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                _databaseConnection = value;
            }
        }

		/// <summary>
		/// Get the DB Command object.
		/// </summary>
        protected DatabaseCommand Command
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _databaseCommand;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                _databaseCommand = value;
            }
        }

		/// <summary>
		/// Get the DB Data Reader object.
		/// </summary>
        protected DatabaseDataReader DataReader
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _dataReader;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                _dataReader = value;
            }
        }

		/// <summary>
		/// Get the SQL Stored Procedure.
		/// </summary>
        protected string StoredProcedureName
        {
            get 
            {
                return _sqlStoredProcedure;
            }
            set
            {
                _sqlStoredProcedure = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlResourceComponent"/> class.
        /// </summary>
        protected SqlResourceComponent()
        {
        }

		/// <summary>
		/// Uses the given SQL connection.
		/// </summary>
		/// <param name="databaseConnection"></param>
        protected SqlResourceComponent(DatabaseConnection databaseConnection)
		{
			// A null connection would otherwise surface later, as a NullReferenceException in
			// PrepareNewCommand.
			if (databaseConnection == null)
			{
				throw new ArgumentNullException("databaseConnection");
			}

            // The timeout is static and shared by every instance. It is set once, to 3600 seconds,
            // when the first instance is created with a connection or connection manager. The
            // parameterless constructor leaves it at 0, which for SqlClient means no timeout,
            // until one of these constructors has run.
            if(_sqlCommandTimeout == 0)
            {
                //Arbitrary limit of an hour
                _sqlCommandTimeout = 3600;
            }

            _databaseConnection = databaseConnection;
            _databaseCommand = null;
            _dataReader = null;
		}

        /// <summary>
        /// Creates new resource component instance
        /// </summary>
        /// <param name="sqlConnectionManager">SQL connection manager</param>
        /// <param name="deadlockPause">Deadlock pause</param>
        /// <param name="deadlockRetries">Deadlock retries</param>
        protected SqlResourceComponent(ISqlConnectionManager sqlConnectionManager, int deadlockPause, int deadlockRetries)
        {
            if (sqlConnectionManager == null)
            {
                throw new ArgumentNullException("sqlConnectionManager");
            }

            if(_sqlCommandTimeout == 0)
            {
                //Arbitrary limit of an hour
                _sqlCommandTimeout = 3600;
            }

            // The connection comes from the manager and is owned by this component, since Dispose
            // disposes it. deadlockPause and deadlockRetries are not used by the code here.
            _databaseConnection = sqlConnectionManager.GetSqlConnection();

            _databaseCommand = null;
            _dataReader = null;
        }

		/// <summary>
		/// Close the Data Reader
		/// </summary>
        private void CloseReader()
        {
            // Close the DataReader
            if (_dataReader != null)
            {
                _dataReader.Dispose();
                _dataReader = null;
            }
        }

        /// <summary>
        /// Close the Command
        /// </summary>
        private void CloseCommand()
        {
            // Close the command
            if (_databaseCommand != null)
            {
                _databaseCommand.Dispose();
                _databaseCommand = null;
            }
        }

		/// <summary>
		/// Clsoe the connection.
		/// </summary>
        private void CloseConnection()
        {
            if (_databaseConnection != null)
            {
                _databaseConnection.Dispose();
                _databaseConnection = null;
            }
        }

		/// <summary>
		/// Prepares a new command based on the current connection.
		/// </summary>
        private void PrepareNewCommand()
        {
            PrepareNewCommand(1000);
        }

		/// <summary>
		/// Prepares a new command with an estiamte of the length of the command.
		/// </summary>
		/// <param name="lengthEstimate"></param>
        private void PrepareNewCommand(int lengthEstimate)
        {
            // The reader is closed before the command it came from. Both are replaced on every
            // prepare, so callers must finish reading before they prepare the next batch or
            // procedure.
            CloseReader();
            CloseCommand();

            _databaseCommand = _databaseConnection.CreateCommand();
            _databaseCommand.CommandTimeout = _sqlCommandTimeout;
            _sqlCommandText = new StringBuilder(lengthEstimate);
            // Index -1 makes the first AddStatement produce statement number 0.
            _lastStatementIndex = -1;
            // Secret names belong to one command only. Clearing them here keeps a name masked in
            // one batch from hiding a plain parameter of the same name in the next batch.
            _secretParameterNames.Clear();
        }

		/// <summary>
		/// Perform the given execute operation.
		/// </summary>
		/// <param name="executeType">ExecuteType.ExecuteReader, ExecuteType.ExecuteNonQuery, ExecuteScalar</param>
		/// <param name="behavior"></param>
        private void Execute(ExecuteType executeType, CommandBehavior behavior)
        {
			if (_databaseCommand == null)
			{
				throw new NoNullAllowedException("No command prepared");
			}

			// Any reader left open from the previous execute is disposed first. A DataReader
			// returned earlier by ExecuteReader is no longer usable once another execute runs on
			// the same component.
			CloseReader();

            // The builder is copied into the command only now, so statements appended after a
            // Prepare call but before an execute are all sent together.
            Command.CommandText = _sqlCommandText.ToString();

            try
            {
                Trace(string.Format(CultureInfo.InvariantCulture, "Starting SQL operation {0}", _databaseCommand.CommandText));

                switch (executeType)
                {
                    case ExecuteType.ExecuteReader:
                        _dataReader = _databaseCommand.ExecuteReader(behavior);
                        break;

                    case ExecuteType.ExecuteNonQuery:
                        _rowsAffected = _databaseCommand.ExecuteNonQuery();
                        break;

                    case ExecuteType.ExecuteScalar:
                        _scalarResult = _databaseCommand.ExecuteScalar();
                        break;
                }
            }
            catch (DatabaseException ex)
            {
                // MapException runs first and may throw its own exception. If it returns normally,
                // the original DatabaseException is rethrown with its stack trace intact.
                MapException(ex);
                throw;
            }
            finally
            {
                Trace("SQL operation completed");
            }
        }

        /// <summary>
        /// Executes the command async.
        /// </summary>
        /// <param name="executeType">Type of the execute.</param>
        /// <param name="behavior">The behavior.</param>
        /// <exception cref="System.Data.NoNullAllowedException">No command prepared</exception>
        private async Task ExecuteAsync(ExecuteType executeType, CommandBehavior behavior)
        {
            if (_databaseCommand == null)
            {
                throw new NoNullAllowedException("No command prepared");
            }

            CloseReader();

            var commandText = SqlCommandText.ToString();
            Command.CommandText = commandText;

            try
            {
                Trace(string.Format(CultureInfo.InvariantCulture, "Starting SQL operation {0}", commandText));

                switch (executeType)
                {
                    case ExecuteType.ExecuteReader:
                        _dataReader = await _databaseCommand.ExecuteReaderAsync(behavior);
                        break;

                    case ExecuteType.ExecuteNonQuery:
                        _rowsAffected = await _databaseCommand.ExecuteNonQueryAsync();
                        break;

                    case ExecuteType.ExecuteScalar:
                        _scalarResult = await _databaseCommand.ExecuteScalarAsync();
                        break;
                }
            }
            catch (DatabaseException ex)
            {
                MapException(ex);
                throw;
            }
            finally
            {
                Trace("SQL operation completed");
            }
        }

        /// <summary>
        /// Prepares an SQL Batch.
        /// </summary>
        /// <returns></returns>
        protected DatabaseCommand PrepareSqlBatch()
        {
            return PrepareSqlBatch(1000);
        }

        /// <summary>
        /// Prepares the SQL batch.
        /// </summary>
        /// <param name="lengthEstimate">The length estimate.</param>
        /// <returns></returns>
        protected DatabaseCommand PrepareSqlBatch(int lengthEstimate)
        {
            // The estimate only sizes the initial StringBuilder capacity, capped at 65536
            // characters. The builder still grows beyond that if needed. For example, 200000 gives
            // a capacity of 65536.
            PrepareNewCommand(Math.Min(lengthEstimate, 64 * 1024));
            _databaseCommand.CommandType = CommandType.Text;
            return _databaseCommand;
        }

        /// <summary>
        /// Prepares the stored procedure.
        /// </summary>
        /// <param name="storedProcedure">The stored procedure.</param>
        /// <returns></returns>
        protected DatabaseCommand PrepareStoredProcedure(string storedProcedure)
        {
            PrepareNewCommand();
            _databaseCommand.CommandType = CommandType.StoredProcedure;
            _sqlStoredProcedure = storedProcedure;

            // For a stored procedure the command text is the procedure name itself. Appending to
            // it with AddStatement would corrupt that name.
            _sqlCommandText.Append(storedProcedure);

            return _databaseCommand;
        }

        /// <summary>
        /// Use this method when constructing big batches with multiple statements to be executed at once.
        /// This method will add your statement and format it with the statement number computed for you.
        /// </summary>
        /// <param name="sqlStatement">The SQL statement to execute.</param>
        protected void AddStatement(string sqlStatement)
        {
            AddStatement(sqlStatement, 0, true);
        }

        /// <summary>
        /// Adds the statement.
        /// </summary>
        /// <param name="sqlStatement">The SQL statement.</param>
        /// <param name="numberOfParameters">The number of parameters.</param>
        /// <returns></returns>
        protected int AddStatement(string sqlStatement, int numberOfParameters)
        {
            return AddStatement(sqlStatement, numberOfParameters, true);
        }

        /// <summary>
        /// Adds the statement.
        /// </summary>
        /// <param name="sqlStatement">The SQL statement.</param>
        /// <param name="numberOfParameters">The number of parameters.</param>
        /// <param name="allowExecute">if set to <c>true</c> [allow execute].</param>
        /// <returns></returns>
        protected int AddStatement(string sqlStatement, int numberOfParameters, bool allowExecute)
        {
            // The index goes up before formatting, so successive statements receive 0, 1, 2 and so
            // on. It is returned so callers can build matching parameter names such as @p{0}.
            // numberOfParameters and allowExecute do not affect the result.
            _lastStatementIndex++;

            // Use the CultureInvariant format to generate the string so that we don't have
            // any locale-dependant issues when generating the format string.
            _sqlCommandText.AppendLine(string.Format(CultureInfo.InvariantCulture, sqlStatement, _lastStatementIndex));

            return _lastStatementIndex;
        }

        /// <summary>
        /// Execute Non Query
        /// </summary>
        /// <returns></returns>
        protected int ExecuteNonQuery()
        {
            LogSql("ExecuteNonQuery");
            Execute(ExecuteType.ExecuteNonQuery, CommandBehavior.Default);

            return _rowsAffected;
        }

        /// <summary>
        /// Executes the non query async.
        /// </summary>
        /// <returns></returns>
        protected async Task<int> ExecuteNonQueryAsync()
        {
            LogSql("ExecuteNonQueryAsync");
            await ExecuteAsync(ExecuteType.ExecuteNonQuery, CommandBehavior.Default);

            return _rowsAffected;
        }

        /// <summary>
        /// Execute the Reader
        /// </summary>
        /// <returns></returns>
        protected DatabaseDataReader ExecuteReader()
        {
            LogSql("ExecuteReader");
            Execute(ExecuteType.ExecuteReader, CommandBehavior.Default);

            return _dataReader;
        }

        /// <summary>
        /// Executes the reader async.
        /// </summary>
        /// <param name="commandBehavior">The command behavior.</param>
        /// <returns></returns>
        protected async Task<DatabaseDataReader> ExecuteReaderAsync(CommandBehavior commandBehavior)
        {
            LogSql("ExecuteReaderAsync");
            await ExecuteAsync(ExecuteType.ExecuteReader, commandBehavior);

            return _dataReader;
        }

        /// <summary>
        /// Executes the reader async.
        /// </summary>
        /// <returns></returns>
        protected async Task<DatabaseDataReader> ExecuteReaderAsync()
        {
            LogSql("ExecuteReaderAsync");
            // This goes through the other overload, which calls LogSql again, so with debug
            // enabled this path writes two log entries for one execute.
            await ExecuteReaderAsync(CommandBehavior.Default);

            return _dataReader;
        }

        /// <summary>
        /// Execute Scalar
        /// </summary>
        /// <returns></returns>
        protected Object ExecuteScalar()
        {
            LogSql("ExecuteScalar");
            Execute(ExecuteType.ExecuteScalar, CommandBehavior.Default);

            return _scalarResult;
        }

        /// <summary>
        /// Executes the scalar async.
        /// </summary>
        /// <returns></returns>
        protected async Task<Object> ExecuteScalarAsync()
        {
            LogSql("ExecuteScalarAsync");
            await ExecuteAsync(ExecuteType.ExecuteScalar, CommandBehavior.Default);

            return _scalarResult;
        }

        /// <summary>
        /// Execute and flush the current SQL statement.
        /// </summary>
        protected void FlushBatch()
        {
            ExecuteNonQuery();
            // The flushed batch's capacity is reused as the estimate, so the next batch starts
            // with a buffer of the same size (still capped at 64 KB). Parameters bound for the
            // flushed batch are dropped together with the old command and must be bound again.
            PrepareSqlBatch(_sqlCommandText.Capacity);
        }

		/// <summary>
		/// Simple debugging helper method that builds up a log string of the
		/// statement and parameters and their values
		/// </summary>
		/// <param name="method"></param>
        private void LogSql(string method)
        {
            try
            {
                // Checked first so nothing is built when debug logging is off. Statement text and
                // parameter values are written only when IsDebugEnabled is true.
                if (!IsDebugEnabled)
                {
                    return;
                }

                // Use the CultureInvariant format to generate the string so that we don't have
                // any locale-dependant issues when generating the format string.
                string entry = string.Format(CultureInfo.InvariantCulture, "{0}:\r\n{1}", method, _sqlCommandText);

                if (_databaseCommand.Parameters.Count() > 0)
                {
                    entry += "\tPARAMETERS {";

                    foreach (DatabaseParameter parameter in _databaseCommand.Parameters)
                    {
                        // Lookup is case-insensitive, matching how the set was created, so
                        // @Password and @password are masked alike. Only names registered through
                        // BindPasswordType are masked.
                        object value = _secretParameterNames.Contains(parameter.ParameterName) ? "***" : parameter.Value;

                        // Use the CultureInvariant format to generate the string so that we don't have
                        // any locale-dependant issues when generating the format string.
                        entry += string.Format(CultureInfo.InvariantCulture, "{0}={1};", parameter.ParameterName, value);
                    }

                    entry += "}\r\n";
                }

                LogDebug(entry);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                // ignore any failures in debug statment.
            }
        }

		/// <summary>
		/// Binds the parameter to the command object.
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="type"></param>
		/// <returns></returns>
        protected DatabaseParameter BindNullValue(string parameterName, SqlDbType type)
		{
			DatabaseParameter sqlParameter = new DatabaseParameter(parameterName, DBNull.Value);
			sqlParameter.IsNullable = true;
			sqlParameter.SqlDbType = type;
            // The parameter keeps its SqlDbType even though the value is DBNull, so the server
            // sees a typed NULL.
            _databaseCommand.AddParameter(sqlParameter);
			return sqlParameter;
		}

        /// <summary>
        /// Binds the boolean.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">if set to <c>true</c> [parameter value].</param>
        /// <returns></returns>
        protected DatabaseParameter BindBoolean(string parameterName, bool parameterValue)
        {
            DatabaseParameter sqlParameter = new DatabaseParameter(parameterName, parameterValue);
            sqlParameter.SqlDbType = SqlDbType.Bit;
            _databaseCommand.AddParameter(sqlParameter);
			return sqlParameter;
        }

        /// <summary>
        /// Binds the boolean.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">if set to <c>true</c> [parameter value].</param>
        /// <returns></returns>
		protected DatabaseParameter BindBoolean(string parameterName, Boolean? parameterValue)
		{
			if (parameterValue == null)
				return BindNullValue(parameterName, SqlDbType.Bit);
			return BindBoolean(parameterName, (Boolean)parameterValue);
		}

        /// <summary>
        /// Binds the byte.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        /// <returns></returns>
		protected DatabaseParameter BindByte(string parameterName, Byte? parameterValue)
		{
			if (parameterValue == null)
				return BindNullValue(parameterName, SqlDbType.Bit);
			return BindByte(parameterName, (Byte)parameterValue);
		}

		/// <summary>
		/// Bind guid.
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterValue"></param>
        protected DatabaseParameter BindGuid(string parameterName, Guid parameterValue)
        {
			return Command.AddParameter(parameterName, SqlDbType.UniqueIdentifier, parameterValue);
		}

		/// <summary>
		/// Bind real.  
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterValue"></param>
        protected DatabaseParameter BindReal(string parameterName, float parameterValue)
		{
			return Command.AddParameter(parameterName, SqlDbType.Real, parameterValue);
		}

		/// <summary>
		/// Bind real.  
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterValue"></param>
		protected DatabaseParameter BindReal(string parameterName, float? parameterValue)
		{
			return parameterValue == null ? BindNullValue(parameterName, SqlDbType.Bit) : 
				BindReal(parameterName, (float)parameterValue);
		}

		/// <summary>
		/// Binds a parameter that is expecting a uniqueidentifier (Guid) but is passed in
		/// as a string.  This method will convert it to a guid when inserting it.
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterValue"></param>
		protected DatabaseParameter BindUniqueIdentifier(string parameterName, string parameterValue)
		{
			// new Guid(string) throws on null or malformed input, before any parameter is added.
			return Command.AddParameter(parameterName, SqlDbType.UniqueIdentifier, new Guid(parameterValue));
		}

		/// <summary>
		/// Binds a variable bytearray parameter into the command.  
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterValue"></param>
		protected DatabaseParameter BindVarBinaryMax(string parameterName, byte[] parameterValue)
		{
			return Command.AddParameter(parameterName, SqlDbType.VarBinary, -1, parameterValue);
		}

        /// <summary>
        /// Binds the return value.
        /// </summary>
        /// <returns></returns>
        protected DatabaseParameter BindReturnValue()
        {
            // The fixed name @ReturnVal means this can be bound only once per command. After
            // execute, read the stored procedure's return code from the returned parameter's
            // Value.
            DatabaseParameter returnValue = new DatabaseParameter();
            returnValue.ParameterName = "@ReturnVal";
            returnValue.SqlDbType = SqlDbType.Int;
            returnValue.Direction = ParameterDirection.ReturnValue;
            Command.AddParameter(returnValue);
            return returnValue;
        }

        #region Bind Helpers



        /// <summary>
        /// Binds the byte.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        protected DatabaseParameter BindByte(string parameterName, Byte parameterValue)
        {
            DatabaseParameter parameter = new DatabaseParameter(parameterName, parameterValue);
            parameter.SqlDbType = SqlDbType.TinyInt;
            _databaseCommand.AddParameter(parameter);
			return parameter;
        }

        /// <summary>
        /// Binds the byte array.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        /// <param name="allowNull">The allow null.</param>
        protected DatabaseParameter BindByteArray(string parameterName, byte[] parameterValue, Boolean allowNull)
        {
            if (allowNull && parameterValue == null)
            {
                return BindNullValue(parameterName, SqlDbType.VarBinary);
            }

            DatabaseParameter parameter = new DatabaseParameter(parameterName, parameterValue);
            parameter.SqlDbType = SqlDbType.VarBinary;

            Command.AddParameter(parameter);
            return parameter;
        }

        /// <summary>
        /// Binds the date time.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        protected DatabaseParameter BindDateTime(string parameterName, DateTime parameterValue)
        {
            DatabaseParameter parameter = new DatabaseParameter(parameterName, parameterValue);
            parameter.SqlDbType = SqlDbType.DateTime;
            _databaseCommand.AddParameter(parameter);
			return parameter;
		}

        /// <summary>
        /// Binds the date time.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        protected DatabaseParameter BindDateTime(string parameterName, DateTime? parameterValue)
        {
            if (!parameterValue.HasValue)
            {
                return BindNullValue(parameterName, SqlDbType.DateTime);
            }
            DatabaseParameter parameter = new DatabaseParameter(parameterName, parameterValue);
            parameter.SqlDbType = SqlDbType.DateTime;
            _databaseCommand.AddParameter(parameter);
			return parameter;
        }

        /// <summary>
        /// Binds the date time2.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        protected DatabaseParameter BindDateTime2(string parameterName, DateTime parameterValue)
        {
            DatabaseParameter parameter = new DatabaseParameter(parameterName, parameterValue);
            parameter.SqlDbType = SqlDbType.DateTime2;
            _databaseCommand.AddParameter(parameter);
			return parameter;
		}

        /// <summary>
        /// Binds the date time2.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        protected DatabaseParameter BindDateTime2(string parameterName, DateTime? parameterValue)
        {
            if (!parameterValue.HasValue)
            {
                return BindNullValue(parameterName, SqlDbType.DateTime2);
            }
            DatabaseParameter parameter = new DatabaseParameter(parameterName, parameterValue);
            parameter.SqlDbType = SqlDbType.DateTime2;
            _databaseCommand.AddParameter(parameter);
            return parameter;
        }

        /// <summary>
        /// Binds the int.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        protected DatabaseParameter BindInt(string parameterName, Int32 parameterValue)
        {
            DatabaseParameter parameter = new DatabaseParameter(parameterName, parameterValue);
            parameter.SqlDbType = SqlDbType.Int;
            _databaseCommand.AddParameter(parameter);
            return parameter;
        }

        /// <summary>
        /// Binds the int.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        protected DatabaseParameter BindInt(string parameterName, Int32? parameterValue)
        {
            if (!parameterValue.HasValue)
            {
                return BindNullValue(parameterName, SqlDbType.Int);
            }
            DatabaseParameter parameter = new DatabaseParameter(parameterName, parameterValue);
            parameter.SqlDbType = SqlDbType.Int;
            _databaseCommand.AddParameter(parameter);
            return parameter;
        }

        /// <summary>
        /// Binds the short.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        protected DatabaseParameter BindShort(string parameterName, Int16 parameterValue)
        {
            DatabaseParameter parameter = new DatabaseParameter(parameterName, parameterValue);
            parameter.SqlDbType = SqlDbType.SmallInt;
            _databaseCommand.AddParameter(parameter);
			return parameter;
        }

        /// <summary>
        /// Binds the short.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        protected DatabaseParameter BindShort(string parameterName, Int16? parameterValue)
        {
            if (parameterValue == null)
            {
                return BindNullValue(parameterName, SqlDbType.Bit);
            }

            return BindShort(parameterName, (Int16)parameterValue);
        }

        /// <summary>
        /// Binds the long.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        protected DatabaseParameter BindLong(string parameterName, Int64 parameterValue)
        {
            DatabaseParameter parameter = new DatabaseParameter(parameterName, parameterValue);
            parameter.SqlDbType = SqlDbType.BigInt;
            _databaseCommand.AddParameter(parameter);
			return parameter;
        }

        /// <summary>
        /// Binds the long.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        protected DatabaseParameter BindLong(string parameterName, Int64? parameterValue)
        {
            if (parameterValue == null)
            {
                return BindNullValue(parameterName, SqlDbType.Bit);
            }

            return BindLong(parameterName, (Int64)parameterValue);
        }

        /// <summary>
        /// Binds the float.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        protected DatabaseParameter BindFloat(string parameterName, double? parameterValue)
        {
            if (parameterValue == null)
            {
                return BindNullValue(parameterName, SqlDbType.Bit);
            }

            return BindFloat(parameterName, (Double)parameterValue);
        }

        /// <summary>
        /// Binds the float.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        protected DatabaseParameter BindFloat(string parameterName, double parameterValue)
        {
            DatabaseParameter parameter = new DatabaseParameter(parameterName, parameterValue);
            parameter.SqlDbType = SqlDbType.Float;
            Command.AddParameter(parameter);
            return parameter;
        }

		/// <summary>
		/// Binds a parameter that is expecting a uniqueidentifier (Guid).
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterValue"></param>
        protected DatabaseParameter BindUniqueIdentifier(string parameterName, Guid parameterValue)
        {
            DatabaseParameter parameter = new DatabaseParameter(parameterName, parameterValue);
            parameter.SqlDbType = SqlDbType.UniqueIdentifier;
            _databaseCommand.AddParameter(parameter);
			return parameter;
		}

		/// <summary>
		/// Binds a parameter that is expecting a uniqueidentifier (Guid).
		/// A null value is bound as DBNull.
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterValue"></param>
        protected DatabaseParameter BindUniqueIdentifier(string parameterName, Guid? parameterValue)
        {
            if (parameterValue == null)
            {
                return BindNullValue(parameterName, SqlDbType.UniqueIdentifier);
            }
            DatabaseParameter parameter = new DatabaseParameter(parameterName, parameterValue);
            parameter.SqlDbType = SqlDbType.UniqueIdentifier;
            _databaseCommand.AddParameter(parameter);
			return parameter;
		}

        /// <summary>
        /// Binds the text.
        /// * Should no longer be used, use "BindStringMax" instead.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        /// <param name="allowNull">The allow null.</param>
        protected DatabaseParameter BindText(string parameterName, string parameterValue, bool allowNull)
        {
            return BindString(parameterName, parameterValue, 1073741823, allowNull, SqlDbType.NText);
        }

        /// <summary>
        /// Binds the xml string to the command.  if allowNull is TRUE, a null string will result
        /// in a DBNull request.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        /// <param name="allowNull">The allow null.</param>
        /// <returns></returns>
        protected DatabaseParameter BindXml(string parameterName, string parameterValue, bool allowNull)
        {
            // A string's Length is an int, so this condition can never be true.
            if (parameterValue?.Length > int.MaxValue)
            {
                throw new ArgumentOutOfRangeException(nameof(parameterValue), "The length of the xml string cannot be longer than Int32.MaxValue.");
            }
            return BindString(parameterName, parameterValue, int.MaxValue, allowNull, SqlDbType.Xml);
        }

        /// <summary>
        /// Binds the xml string to the command.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        /// <returns></returns>
        protected DatabaseParameter BindXml(string parameterName, string parameterValue)
        {
            return Command.AddParameter(parameterName, SqlDbType.Xml, parameterValue);
        }

		/// <summary>
		/// Binds a nvarchar (max) parameter into the command.  
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterValue"></param>
		protected DatabaseParameter BindStringMax(string parameterName, string parameterValue)
		{
			return BindString(parameterName, parameterValue, int.MaxValue, false, SqlDbType.NVarChar);
		}

		/// <summary>
		/// Binds a nvarchar (max) parameter into the command.  
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterValue"></param>
        /// <param name="allowNull"></param>
        protected DatabaseParameter BindStringMax(string parameterName, string parameterValue, Boolean allowNull)
        {
            return BindString(parameterName, parameterValue, int.MaxValue, allowNull, SqlDbType.NVarChar);
        }

        #endregion

        /// <summary>
        /// Binds the string.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        /// <param name="maxLength">The max length.</param>
        /// <param name="allowNull">The allow null.</param>
        protected DatabaseParameter BindString(string parameterName, string parameterValue, Int32 maxLength, Boolean allowNull, SqlDbType type)
		{
            if (allowNull)
            {
                if (parameterValue == null)
                {
                    return BindNullValue(parameterName, type);
                }
            }
            else
            {
                // When nulls are not allowed, null is sent as an empty string instead of DBNull.
                if (parameterValue == null)
                {
                    parameterValue = string.Empty;
                }
            }

			// A maxLength of 0 or less turns off truncation. Longer values are cut silently rather
			// than rejected. For example, a 300-character user id with maxLength 256 keeps only
			// its first 256 characters.
			if (maxLength > 0 && parameterValue.Length > maxLength)
			{
				parameterValue = parameterValue.Substring(0, maxLength);
			}

			DatabaseParameter param = new DatabaseParameter(parameterName, parameterValue);
			param.SqlDbType = type;
			_databaseCommand.AddParameter(param);
			return param;
		}

        /// <summary>
        /// Binds an IEnumberable SqlRecord to the command.  This can be consumed as a table variable in SQL Server.
        /// To use an empty table as a parameter, pass in an array of zero elements.  To use a NULL table as a 
        /// parameter you can either pass null to the method or start with the "rows" parameter as null and set "convertEmptyToNull" to true.
        /// </summary>
        /// <param name="parameterName">The SQL parameter name.</param>
        /// <param name="typeName">A typeName of "" indicates that the parameter should be an anonymous table.</param>
        /// <param name="convertEmptyToNull">if set to <c>true</c> [convert empty to null].</param>
        /// <param name="rows">The rows.</param>
        /// For a complete discussion of table parameters, visit: http://msdn.microsoft.com/en-us/library/bb675163.aspx
        /// <returns></returns>
        protected DatabaseParameter BindTable(string parameterName, string typeName, IEnumerable<SqlDataRecord> rows, Boolean convertEmptyToNull)
		{
            // If convertEmptyToNull is true, an empty sequence is sent as a NULL table rather than
            // an empty one. Note that Any() enumerates the sequence once here, and SqlClient will
            // enumerate it again at execute time.
            if (convertEmptyToNull && (rows == null || !rows.Any()))
            {
                rows = null;
            }

			var param = new DatabaseParameter(parameterName, rows);
			param.TypeName = typeName;
			param.SqlDbType = SqlDbType.Structured;
			_databaseCommand.AddParameter(param);
			return param;
		}

		/// <summary>
		/// Binds a string parameter as a server defined type, guid id.  
		/// </summary>
		protected void BindGuidType(string parameterName, string parameterValue)
		{
			BindString(parameterName, parameterValue, 36, false, SqlDbType.Char);
		}

		/// <summary>
		/// Binds a string parameter as a server defined type, guid id.  
		/// </summary>
		protected void BindGuidType(string parameterName, Guid parameterValue)
		{
			// Guid.ToString() returns the 36-character hyphenated form, which fits Char(36)
			// exactly, so no truncation happens.
			BindString(parameterName, parameterValue.ToString(), 36, false, SqlDbType.Char);
		}

		/// <summary>
		/// Binds a string parameter as a server defined type, guid id.  
		/// </summary>
		protected void BindGuidType(string parameterName, Guid? parameterValue, Boolean allowNullOrEmpty)
		{
			// A null Guid becomes a null string. With allowNullOrEmpty false it is then sent as an
			// empty string, not DBNull.
			BindString(parameterName, parameterValue?.ToString(), 36, allowNullOrEmpty, SqlDbType.Char);
		}

		/// <summary>
		/// Binds a string parameter as a server defined type, guid id.  
		/// </summary>
		protected void BindGuidType(string parameterName, string parameterValue, Boolean allowNullOrEmpty)
		{
			BindString(parameterName, parameterValue, 36, allowNullOrEmpty, SqlDbType.Char);
		}

        /// <summary>
        /// Binds an int parameter as a server defined type, log id.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="paramenterValue">The paramenter value.</param>
		protected void BindLogIDType(string parameterName, Int32 paramenterValue)
		{
            BindInt(parameterName, paramenterValue);
		}

        /// <summary>
        /// Binds a string parameter as a server defined type, user id.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
		protected void BindUserIdType(string parameterName, string parameterValue)
		{
			BindString(parameterName, parameterValue, 256, false, SqlDbType.NVarChar);
		}

        /// <summary>
        /// Binds the value as a server defined type, password.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        protected void BindPasswordType(string parameterName, string parameterValue)
        {
            // The name is registered before the bind so that LogSql shows "***" in place of the
            // value. The registration lasts until the next Prepare call.
            _secretParameterNames.Add(parameterName);
            BindString(parameterName, parameterValue, 256, false, SqlDbType.NVarChar);
        }

        /// <summary>
        /// Binds the value as a server defined type, password.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        /// <param name="allowNull">The allow null.</param>
        protected void BindPasswordType(string parameterName, string parameterValue, bool allowNull)
        {
            _secretParameterNames.Add(parameterName);
            BindString(parameterName, parameterValue, 256, allowNull, SqlDbType.NVarChar);
        }

        /// <summary>
        /// Binds the name of the value as a NameType, which should be used for Common dbo.NameType.
        /// This is the type for e.g. HardwareName, LogOnName, Surname, FirstName etc.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        protected void BindNameType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 512, false, SqlDbType.NVarChar);
        }

        /// <summary>
        /// Binds the name of the value as a NameType, which should be used for Common dbo.NameType.
        /// This is the type for e.g. HardwareName, LogOnName, Surname, FirstName etc.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        /// <param name="allowNull">The allow null.</param>
        protected void BindNameType(string parameterName, string parameterValue, Boolean allowNull)
        {
            BindString(parameterName, parameterValue, 512, allowNull, SqlDbType.NVarChar);
        }

		/// <summary>
		/// Binds the value as a short NameType, which should be used for Common dbo.ShortNameType.
		/// This is the type for e.g. Country.Name
		/// </summary>
		protected void BindShortNameType(string parameterName, string parameterValue)
		{
			BindString(parameterName, parameterValue, 128, false, SqlDbType.NVarChar);
		}

		/// <summary>
		/// Binds the value as a long NameType, which should be used for Common dbo.LongNameType.
		/// This is the type for e.g. HardwareGroup.Name
		/// </summary>
		protected void BindLongNameType(string parameterName, string parameterValue)
		{
			BindString(parameterName, parameterValue, 1024, false, SqlDbType.NVarChar);
		}

		/// <summary>
		/// Binds a string parameter as a server defined type.  
		/// </summary>
		protected void BindEnumType(string parameterName, Type enumType, Enum parameterValue)
		{
			// Enum.GetName returns null when the value has no named member. With allowNull false
			// that null is sent as an empty string.
			BindString(parameterName, Enum.GetName(enumType, parameterValue), 128, false, SqlDbType.VarChar);
		}

		/// <summary>
		/// Binds a string parameter as a server defined type.  
		/// 
		/// This is the type for Descriptions.  Such as, Camera.Description
		/// </summary>
		protected void BindDescription(string parameterName, string parameterValue)
		{
			BindString(parameterName, parameterValue, 1073741823, false, SqlDbType.NVarChar);
		}

        /// <summary>
        /// Binds the description.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        /// <param name="allowNull">The allow null.</param>
        protected void BindDescription(string parameterName, string parameterValue, Boolean allowNull)
        {
            BindString(parameterName, parameterValue, 1073741823, allowNull, SqlDbType.NText);
        }

		/// <summary>
		/// Binds a string parameter as a server defined type.  
		/// </summary>
		protected void BindUriType(string parameterName, string parameterValue)
		{
			BindString(parameterName, parameterValue, 1073741823, true, SqlDbType.NVarChar);
		}

		/// <summary>
		/// Binds a string parameter as a server defined type, UserIdType.
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterValue"></param>
		protected void BindSIDType(string parameterName, string parameterValue)
		{
			BindString(parameterName, parameterValue, 256, false, SqlDbType.VarChar);
		}

		/// <summary>
		/// Binds a collection of guids into a table variable object.  If paramterValues is null, it uses the value
		/// a empty IEnumerable object.
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="idArray"></param>
		protected DatabaseParameter BindIdTable(string parameterName, IEnumerable<string> idArray)
		{
			// A null input becomes an empty sequence, which BindTable then turns into a NULL table
			// because convertEmptyToNull is passed as true. A caller therefore cannot send an
			// empty table through this method.
			idArray = idArray ?? Enumerable.Empty<string>();

			var inputTable = from ids in idArray select BindTableRow(ids, _metadataIdTable);

			return BindTable(parameterName, "tvp_StringTableGuidType", inputTable.ToList(), true);
		}

		/// <summary>
		/// Binds a collection of guids into a table variable object.  If paramterValues is null, it uses the value
		/// a empty IEnumerable object.
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="idArray"></param>
		protected DatabaseParameter BindIdTable(string parameterName, IEnumerable<Guid> idArray)
		{
			idArray = idArray ?? Enumerable.Empty<Guid>();

			var inputTable = from ids in idArray select BindTableRow(ids, _metadataIdGuidTable);

			return BindTable(parameterName, "tvp_IdTableUniqueIdentifier", inputTable.ToList(), true);
		}

		/// <summary>
		/// Binds a collection of ints into a table variable object.  If paramterValues is null, it uses the value
		/// a empty IEnumerable object.
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="idArray"></param>
		protected DatabaseParameter BindIdTable(string parameterName, IEnumerable<int> idArray)
		{
			idArray = idArray ?? Enumerable.Empty<int>();

			var inputTable = from id in idArray select BindTableRow(id, _metadataIdIntTable);

			// Unlike the sibling overloads, this passes the query without ToList. It is enumerated
			// lazily, and each enumeration creates new SqlDataRecord instances.
			return BindTable(parameterName, "tvp_IdTableInt", inputTable, true);
		}

        /// <summary>
        /// Binds a collection of strings into a table variable object.  If paramterValues is null, it uses the value
        /// a empty IEnumerable object.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="idArray">The id array.</param>
		protected DatabaseParameter BindResultTable(string parameterName, IEnumerable<string> idArray)
		{
			idArray = idArray ?? Enumerable.Empty<string>();

			var inputTable = from ids in idArray select BindTableRow(ids, _metadataIdNvarcharTable);

			return BindTable(parameterName, "tvp_StringTableNvarchar", inputTable.ToList(), true);
		}

        /// <summary>
        /// Binds a datatbale as a table valued parameter.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="dataTable">The data table.</param>
        protected DatabaseParameter BindDataTable(string parameterName, DataTable dataTable)
        {
            DatabaseParameter sqlParam = new DatabaseParameter(parameterName, dataTable);
            sqlParam.SqlDbType = SqlDbType.Structured;
            Command.AddParameter(sqlParam);
			return sqlParam;
        }

		private static SqlDataRecord BindTableRow(string value, SqlMetaData[] type)
		{
			// The metadata must have exactly one column, because only ordinal 0 is set. In
			// _metadataIdTable that column is Char(36), the length of a hyphenated Guid string.
			var row = new SqlDataRecord(type);
			row.SetString(0, value);
			return row;
		}

		private static SqlDataRecord BindTableRow(Guid value, SqlMetaData[] type)
		{
			var row = new SqlDataRecord(type);
			row.SetGuid(0, value);
			return row;
		}

		private static SqlDataRecord BindTableRow(int value, SqlMetaData[] type)
		{
			var row = new SqlDataRecord(type);
			row.SetInt32(0, value);
			return row;
		}

		/// <summary>
		/// Binds a collection of guids as a table valued parameter.
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterValues"></param>
		protected DatabaseParameter BindUniqueIdentifiers(string parameterName, IEnumerable<Guid> parameterValues)
		{
			if (parameterValues == null)
			{
				throw new ArgumentNullException("parameterValues");
			}
            // This builds a DataTable with a single Guid column named Id. Unlike BindIdTable, no
            // TypeName is set, and a null collection throws instead of producing a NULL table.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Id", typeof(Guid));

            foreach (Guid guid in parameterValues)
            {
                DataRow nr = dataTable.NewRow();
                nr["Id"] = guid;
                dataTable.Rows.Add(nr);
            }

            return BindDataTable(parameterName, dataTable);
		}
        #region Utility

        /// <summary>
        /// Formats the date time.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        protected string FormatDateTime(DateTime dateTime)
        {
            // Use the CultureInvariant format to generate the string so that we don't have
            // any locale-dependant issues when generating the format string.
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss:fff", CultureInfo.InvariantCulture);
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public virtual void Dispose()
        {
            // Resources are released in dependency order: reader, then command, then connection.
            // Each Close method nulls its field, so Dispose may be called more than once.
            CloseReader();
            CloseCommand();
            CloseConnection();
        }

        #endregion
    }
}
