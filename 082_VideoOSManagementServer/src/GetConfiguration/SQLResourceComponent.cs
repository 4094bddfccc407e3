/*
 * Wraps a single SqlConnection and builds one command at a time. A caller prepares either a text
 * batch or a stored procedure, appends statements, binds typed parameters, then runs the command
 * as a non-query, a reader or a scalar. Preparing a new command disposes the previous command and
 * its open reader, and executing closes any open reader, so only one of each exists at a time.
 * Text batches flush themselves once the declared parameter count would pass 2000. At type load,
 * constructors marked with SqlErrorAttribute are indexed by SQL error number so that MapException
 * can turn a SqlException into a VmoServerException. Dispose releases the reader, then the
 * command, then the connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Globalization;
using VideoOS.Management.Common;
using System.Collections.Generic;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Management.Server.GetConfiguration
{
    internal class SqlResourceComponent : ResourceComponent, IDisposable
    {
        public static readonly ILog Logger = LogManager.GetLogger("SQLLog");
        /// <summary>
        /// Maps a SQL error number to a constructor taking (SqlException, SqlError); it is filled
        /// once in the static constructor, and Dictionary.Add throws if two marked constructors
        /// share an error code, which makes type initialization fail.
        /// </summary>
        private static Dictionary<int, ConstructorInfo> _exceptionConstructors;
        /// <summary>
        /// Counts the parameters declared through AddStatement since the last prepare, not those
        /// actually bound; it drives the 2000-parameter flush.
        /// </summary>
        internal int _numParameters;
        /// <summary>
        /// Starts at -1 so the first statement gets index 0; each index is substituted for {0} in
        /// its statement text.
        /// </summary>
        internal int _lastStatementIndex;
        private StringBuilder _sqlCommandText;
        /// <summary>
        /// Shared by all instances; the first constructor to see zero sets it to 3600 seconds, and
        /// every new command copies it.
        /// </summary>
        private static int _sqlCommandTimeout = 0;
        private object _scalarResult;
        private int _rowsAffected;
        private SqlConnection _sqlConnection;
        private SqlCommand _sqlCommand;
        private SqlDataReader _sqlDataReader;
        /// <summary>
        /// Set only by PrepareStoredProcedure and not cleared when a text batch is prepared later.
        /// </summary>
        private string _sqlStoredProcedure;
        protected SqlConnection Connection
        {
            [DebuggerStepThrough]
            get { return _sqlConnection; }
            [DebuggerStepThrough]
            set { _sqlConnection = value; }
        }
        protected SqlCommand Command
        {
            [DebuggerStepThrough]
            get { return _sqlCommand; }
            [DebuggerStepThrough]
            set { _sqlCommand = value; }
        }
        protected SqlDataReader DataReader
        {
            [DebuggerStepThrough]
            get { return _sqlDataReader; }
            [DebuggerStepThrough]
            set { _sqlDataReader = value; }
        }
        protected string StoredProcedureName
        {
            get { return _sqlStoredProcedure; }
        }
        /// <summary>
        /// Builds the error-code map once, from the assembly returned by GetCallingAssembly.
        /// </summary>
        static SqlResourceComponent()
        {
            _exceptionConstructors = new Dictionary<int, ConstructorInfo>();
            SqlResourceComponent.RegisterExceptions(Assembly.GetCallingAssembly());
        }
        /// <summary>
        /// Creates the connection without opening it; Execute opens it on first use.
        /// </summary>
        internal SqlResourceComponent(string connectionString) : base(connectionString)
        {
            if (_sqlCommandTimeout == 0)
                _sqlCommandTimeout = 3600;
            _sqlConnection = new SqlConnection(connectionString);
            _sqlCommand = null;
            _sqlDataReader = null;
        }
        /// <summary>
        /// An open reader normally blocks further commands on the same connection, so every
        /// prepare, execute and dispose closes it first.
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
        /// Resets all per-command state; lengthEstimate is only the initial StringBuilder capacity,
        /// and the text can grow beyond it.
        /// </summary>
        private void PrepareNewCommand(int lengthEstimate)
        {
            CloseReader();
            CloseCommand();
            _sqlCommand = _sqlConnection.CreateCommand();
            _sqlCommand.CommandTimeout = _sqlCommandTimeout;
            _sqlCommandText = new StringBuilder(lengthEstimate);
            _numParameters = 0;
            _lastStatementIndex = -1;
        }
        /// <summary>
        /// Copies the accumulated text into the command only now, so statements added after
        /// preparing are included. The connection is opened lazily and left open. Only the result
        /// field for the chosen kind is updated, and the other two keep their older values.
        /// </summary>
        private void Execute(ExecuteType executeType, CommandBehavior behavior)
        {
            if (_sqlCommand == null)
                throw new NoNullAllowedException("No command prepared");
            CloseReader();
            _sqlCommand.CommandText = _sqlCommandText.ToString();
            try
            {
                if (_sqlConnection.State != ConnectionState.Open)
                    _sqlConnection.Open();
                switch (executeType)
                {
                    case ExecuteType.ExecuteReader:
                        // The reader stays open and owned by this object until the next prepare,
                        // execute or Dispose closes it.
                        _sqlDataReader = _sqlCommand.ExecuteReader(behavior);
                        break;
                    case ExecuteType.ExecuteNonQuery:
                        _rowsAffected = _sqlCommand.ExecuteNonQuery();
                        break;
                    case ExecuteType.ExecuteScalar:
                        _scalarResult = _sqlCommand.ExecuteScalar();
                        break;
                }
            }
            catch (SqlException ex)
            {
                // The error number and message are traced, and the bare throw rethrows the same
                // exception with its stack; callers can then pass it to MapException.
                GeminiTrace.Warning("Failed to execute command. Error: ({0}) {1}", ex.Number, ex.Message);
                throw;
            }
        }
        protected SqlCommand PrepareSqlBatch()
        {
            return PrepareSqlBatch(1000);
        }
        /// <summary>
        /// Caps the initial capacity at 65536 characters; for example, an estimate of 100000
        /// becomes 65536.
        /// </summary>
        protected SqlCommand PrepareSqlBatch(int lengthEstimate)
        {
            PrepareNewCommand(Math.Min(lengthEstimate, 64*1024));
            _sqlCommand.CommandType = CommandType.Text;
            return _sqlCommand;
        }
        /// <summary>
        /// For a stored procedure the command text is just the procedure name.
        /// </summary>
        protected SqlCommand PrepareStoredProcedure(string storedProcedure)
        {
            PrepareNewCommand();
            _sqlCommand.CommandType = CommandType.StoredProcedure;
            _sqlStoredProcedure = storedProcedure;
            _sqlCommandText.Append(storedProcedure);
            return _sqlCommand;
        }
        protected void AddStatement(string sqlStatement)
        {
            AddStatement(sqlStatement, 0, true);
        }
        protected int AddStatement(string sqlStatement, int numParameters)
        {
            return AddStatement(sqlStatement, numParameters, true);
        }
        /// <summary>
        /// When allowExecute is true and the declared parameters would pass 2000, the current batch
        /// runs first; for example, with 1990 declared and 15 more requested, 2005 &gt; 2000
        /// triggers a flush, and the new batch then counts 15 with this statement at index 0. A
        /// flush replaces the command, so a statement's parameters must be bound after this call.
        /// The statement is a format string, so literal braces must be doubled.
        /// </summary>
        protected int AddStatement(string sqlStatement, int numParameters, bool allowExecute)
        {
            if (allowExecute && _numParameters + numParameters > 2000)
                FlushBatch();
            _numParameters += numParameters;
            _lastStatementIndex += 1;
            _sqlCommandText.AppendLine(string.Format(CultureInfo.InvariantCulture, sqlStatement, _lastStatementIndex));
            return _lastStatementIndex;
        }
        protected SqlParameter BindNullValue(string parameterName, SqlDbType type)
        {
            // Marks the parameter nullable and sends DBNull, which is how the string binders
            // represent an absent value.
            SqlParameter param = _sqlCommand.Parameters.Add(parameterName, type);
            param.IsNullable = true;
            param.Value = DBNull.Value;
            return param;
        }
        protected SqlParameter BindBoolean(string parameterName, bool parameterValue)
        {
            SqlParameter param = _sqlCommand.Parameters.Add(parameterName, SqlDbType.Bit);
            param.Value = parameterValue;
            return param;
        }
        protected SqlParameter BindByte(string parameterName, byte parameterValue)
        {
            SqlParameter param = _sqlCommand.Parameters.Add(parameterName, SqlDbType.TinyInt);
            param.Value = parameterValue;
            return param;
        }
        protected SqlParameter BindDateTime(string parameterName, DateTime parameterValue)
        {
            SqlParameter param = _sqlCommand.Parameters.Add(parameterName, SqlDbType.DateTime);
            param.Value = parameterValue;
            return param;
        }
        protected SqlParameter BindInt(string parameterName, int parameterValue)
        {
            SqlParameter param = _sqlCommand.Parameters.Add(parameterName, SqlDbType.Int);
            param.Value = parameterValue;
            return param;
        }
        protected SqlParameter BindShort(string parameterName, short parameterValue)
        {
            SqlParameter param = _sqlCommand.Parameters.Add(parameterName, SqlDbType.SmallInt);
            param.Value = parameterValue;
            return param;
        }
        protected SqlParameter BindLong(string parameterName, long parameterValue)
        {
            SqlParameter param = _sqlCommand.Parameters.Add(parameterName, SqlDbType.BigInt);
            param.Value = parameterValue;
            return param;
        }
        /// <summary>
        /// Binds as NText with a limit of 1073741823 (2^30 − 1) characters; longer text is cut.
        /// </summary>
        protected SqlParameter BindText(string parameterName, string parameterValue, bool allowNull)
        {
            return BindString(parameterName, parameterValue, 1024 * 1024 * 1024 - 1, allowNull, SqlDbType.NText);
        }
        protected SqlParameter BindXml(string parameterName, string parameterValue, bool allowNull)
        {
            if (parameterValue.Length > Int32.MaxValue)
            {
                throw new ArgumentOutOfRangeException("parameterValue", "The length of the xml string cannot be longer than Int32.MaxValue.");
            }
            // Uses Int32.MaxValue as the limit, so no real string is truncated.
            return BindString(parameterName, parameterValue, Int32.MaxValue, allowNull, SqlDbType.Xml);
        }
        protected SqlParameter BindStringMax(string parameterName, string parameterValue)
        {
            return BindString(parameterName, parameterValue, Int32.MaxValue, false, SqlDbType.NVarChar);
        }
        protected SqlParameter BindStringMax(string parameterName, string parameterValue, bool allowNull)
        {
            return BindString(parameterName, parameterValue, Int32.MaxValue, allowNull, SqlDbType.NVarChar);
        }
        /// <summary>
        /// With allowNull, both null and empty bind as DB NULL. Without it, null becomes an empty
        /// string. A positive maxLength truncates; for example, with maxLength 256, a 300-character
        /// value keeps its first 256. A maxLength of zero or less never truncates, and the
        /// parameter's Size is never set.
        /// </summary>
        protected SqlParameter BindString(string parameterName, string parameterValue, int maxLength, bool allowNull, SqlDbType type)
        {
            if (allowNull)
            {
                if (string.IsNullOrEmpty(parameterValue))
                    return BindNullValue(parameterName, type);
            }
            else
            {
                if (parameterValue == null)
                    parameterValue = string.Empty;
            }

            SqlParameter param = _sqlCommand.Parameters.Add(parameterName, type);
            if (maxLength > 0 && parameterValue.Length > maxLength)
            {
                param.Value = parameterValue.Substring(0, maxLength);
            }
            else
            {
                param.Value = parameterValue;
            }
            return param;
        }
        protected int ExecuteNonQuery()
        {
            LogSql("ExecuteNonQuery");
            // The default behavior is passed through, but Execute uses behavior only for readers.
            Execute(ExecuteType.ExecuteNonQuery, CommandBehavior.Default);
            return _rowsAffected;
        }
        protected SqlDataReader ExecuteReader()
        {
            LogSql("ExecuteReader");
            Execute(ExecuteType.ExecuteReader, CommandBehavior.Default);
            // The caller reads from this reader but does not own it, because the next command on
            // this object closes it.
            return _sqlDataReader;
        }
        protected object ExecuteScalar()
        {
            LogSql("ExecuteScalar");
            Execute(ExecuteType.ExecuteScalar, CommandBehavior.Default);
            return _scalarResult;
        }
        /// <summary>
        /// Runs the pending text, then starts a fresh Text batch sized from the old builder's
        /// capacity, capped at 64K. Parameters already bound travel with the executed batch.
        /// </summary>
        protected void FlushBatch()
        {
            ExecuteNonQuery();
            PrepareSqlBatch(_sqlCommandText.Capacity);
        }
        /// <summary>
        /// Returns normally when no registered error matches, so the caller must still rethrow the
        /// original exception.
        /// </summary>
        protected void MapException(SqlException ex)
        {
            VmoServerException exception = TranslateException(ex);
            if (exception != null)
            {
                throw exception;
            }
        }
        /// <summary>
        /// The first error in the collection whose number is registered wins. Its constructor is
        /// invoked with (ex, error), so a marked constructor with any other signature makes Invoke
        /// throw.
        /// </summary>
        private static VmoServerException TranslateException(SqlException ex)
        {
            foreach (SqlError error in ex.Errors)
            {
                ConstructorInfo constructor;
                if (_exceptionConstructors.TryGetValue(error.Number, out constructor))
                {
                    return (VmoServerException) constructor.Invoke(new object[] {ex, error});
                }
            }
            return null;
        }
        /// <summary>
        /// GetConstructors returns only public instance constructors, and inherited attributes are
        /// ignored, so only directly marked public constructors are registered.
        /// </summary>
        private static void RegisterExceptions(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                foreach (ConstructorInfo constructor in type.GetConstructors())
                {
                    foreach (SqlErrorAttribute attrib in constructor.GetCustomAttributes(typeof (SqlErrorAttribute), false))
                    {
                        _exceptionConstructors.Add(attrib.ErrorCode, constructor);
                    }
                }
            }
        }

        /// <summary>
        /// Returns at once unless debug logging is on, so the string building costs nothing
        /// otherwise. Out-of-memory is rethrown, but any other failure while formatting is
        /// swallowed, so execution never stops here.
        /// </summary>
        private void LogSql(string method)
        {
            try
            {
                if (!Logger.IsDebugEnabled)
                {   // Remove ILog computation overhead
                    return;
                }
                // Builds the method name followed by the full command text, then name=value pairs
                // for each bound parameter.
                string logText = string.Format(CultureInfo.InvariantCulture, "{0}:\r\n{1}", method, _sqlCommandText);
                if (_sqlCommand.Parameters.Count > 0)
                {
                    logText += "\tPARAMETERS {";
                    foreach (SqlParameter param in _sqlCommand.Parameters)
                    {
                        logText += string.Format(CultureInfo.InvariantCulture, "{0}={1};", param.ParameterName, param.Value);
                    }
                    logText += "}\r\n";
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }
        }
        protected enum ExecuteType
        {
            ExecuteReader,
            ExecuteNonQuery,
            ExecuteScalar
        }
        #region IDisposable Members
        /// <summary>
        /// Closes in dependency order: reader, then command, then connection. Close is skipped if
        /// the connection is already closed, but Dispose always runs.
        /// </summary>
        public void Dispose()
        {
            CloseReader();
            CloseCommand();
            if (_sqlConnection.State != ConnectionState.Closed)
            {
                _sqlConnection.Close();
            }
            _sqlConnection.Dispose();
        }
        #endregion
    }
}
