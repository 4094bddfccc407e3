/*
 * Base for data-access components that build and run one SQL command at a time over a single
 * SqlConnection that this object owns. A caller prepares either a text batch or a stored
 * procedure, appends statements, binds parameters, and then calls one of the Execute methods.
 * Execution closes any previous reader, opens the connection on demand, runs the command and keeps
 * its result. AddStatement can run the pending batch early and start a fresh one once the
 * parameter count would pass 2000. A static table maps SQL error numbers to exception
 * constructors, letting MapException turn a SqlException into a VmoServerException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.Server;
using VideoOS.Diagnostics.Logging;
using VideoOS.Management.Common;
using System.Globalization;

namespace VideoOS.Server
{
	internal class SqlResourceComponent : ResourceComponent, IDisposable
	{
		public static readonly ILog Logger;

		/// <summary>
		/// Shared by all instances and filled once by the static constructor: SQL error number to
		/// the constructor that builds the matching exception.
		/// </summary>
		private static Dictionary<Int32, ConstructorInfo> _exceptionConstructors;
		/// <summary>
		/// Parameters declared through AddStatement since the last prepare; AddStatement compares
		/// this total against 2000 to decide whether to flush.
		/// </summary>
		internal Int32 _numParameters;
		/// <summary>
		/// Index of the last appended statement, reset to -1 by each prepare. It is substituted
		/// into each statement as {0}.
		/// </summary>
		internal int _lastStatementIndex;
		private StringBuilder _sqlCommandText;
		/// <summary>
		/// Static, so the first instance constructed sets it to 3600. Every command created
		/// afterwards gets that timeout.
		/// </summary>
		private static int _sqlCommandTimeout = 0;

		/// <summary>
		/// Holds the result of the last ExecuteScalar, and `_rowsAffected` holds that of the last
		/// ExecuteNonQuery. Each is read back right after Execute.
		/// </summary>
		private object		_scalarResult;
		private Int32		_rowsAffected;

		private SqlConnection _sqlConnection;
		private SqlCommand _sqlCommand;
		private SqlDataReader _sqlDataReader;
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


		protected enum ExecuteType
		{
			ExecuteReader = 0,
			ExecuteNonQuery = 1,
			ExecuteScalar = 2
		}


		/// <summary>
		/// Static SqlResourceComponent initialization
		/// </summary>
		static SqlResourceComponent()
		{
			Logger = LogManager.GetLogger("SQLLog");

			_exceptionConstructors = new Dictionary<Int32, ConstructorInfo>();
			// Registration scans the assembly returned by GetCallingAssembly for attributed
			// constructors.
			RegisterExceptions(Assembly.GetCallingAssembly());
		}

		internal SqlResourceComponent(string connectionString)
			: base(connectionString)
		{
			if (_sqlCommandTimeout == 0)
			{
				_sqlCommandTimeout = 3600;
			}
			// The connection is created but not opened; Execute opens it when first needed.
			_sqlConnection = new SqlConnection(connectionString);
			_sqlCommand = null;
			_sqlDataReader = null;
		}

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
		/// Closes the reader before disposing its command, then resets the text builder, parameter
		/// count and statement index. `lengthEstimate` only sets the builder's initial capacity.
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

		private void Execute(ExecuteType pExecuteType, CommandBehavior commandBehavior)
		{
			if (_sqlCommand == null)
			{
				throw new NoNullAllowedException("No command prepared");
			}

			// Any reader left from an earlier command is closed before another command runs on the
			// same connection.
			CloseReader();

			// The text is copied from the builder only now, so statements appended after the
			// prepare are included.
			_sqlCommand.CommandText = _sqlCommandText.ToString();

			try
			{
				if (_sqlConnection.State != ConnectionState.Open)
				{
					_sqlConnection.Open();
				}

				switch (pExecuteType)
				{
					case ExecuteType.ExecuteReader:
						// The reader stays open and owned by this object. It is closed by the next
						// prepare, the next execute or Dispose, so callers must finish reading
						// before issuing another command.
						_sqlDataReader = _sqlCommand.ExecuteReader(commandBehavior);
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
				if (ex.Number == 10054)
				{
					//An existing connection was forcibly closed by the remote host, probably not a bug, but something that seldom happens.
					ServerLogManager.Instance.AddLogEntry(SpecializedLogEntries.SpecialServer_Tcp_ConnectionToSQLServerIsLost);
				}
				Logger.LogWarning("Failed to execute command. Error: ({0}) {1}", ex.Number, ex.Message);
				// Rethrows with the original stack. Callers can pass the exception to
				// MapException.
				throw;
			}
		}

		protected SqlCommand PrepareSqlBatch()
		{
			return PrepareSqlBatch(1000);
		}

		protected SqlCommand PrepareSqlBatch(int lengthEstimate)
		{
			// Capacity is capped, so an estimate of 100000 becomes 65536.
			PrepareNewCommand(Math.Min(lengthEstimate, 65536));
			_sqlCommand.CommandType = CommandType.Text;
			return _sqlCommand;
		}

		protected SqlCommand PrepareStoredProcedure(string storedProcedure)
		{
			PrepareNewCommand();
			_sqlCommand.CommandType = CommandType.StoredProcedure;
			_sqlStoredProcedure = storedProcedure;

			// The procedure name becomes the command text, which Execute then assigns as
			// CommandText.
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
		/// The flush check runs before counting. With 1990 parameters pending and 20 more
		/// requested, 2010 exceeds 2000, so the batch runs and a new one starts. The count then
		/// becomes 20 and the index restarts at 0. The flush replaces the command and drops its
		/// parameters, so a statement's parameters must be bound after this call.
		/// </summary>
		protected int AddStatement(string sqlStatement, int numParameters, bool allowExecute)
		{
			if (allowExecute && _numParameters + numParameters > 2000)
			{
				FlushBatch();
			}

			_numParameters += numParameters;
			_lastStatementIndex++;

			// `sqlStatement` is a format string with the statement index as {0}, so any literal
			// braces in it must be doubled.
			_sqlCommandText.AppendLine(string.Format(CultureInfo.InvariantCulture, sqlStatement, _lastStatementIndex));

			return _lastStatementIndex;
		}


		protected SqlParameter BindNullValue(string parameterName, SqlDbType type)
		{
			SqlParameter sqlParameter = _sqlCommand.Parameters.Add(parameterName, type);
			sqlParameter.IsNullable = true;
			sqlParameter.Value = DBNull.Value;
			return sqlParameter;
		}

		
		protected SqlParameter BindBoolean(string parameterName, bool parameterValue)
		{
			SqlParameter sqlParameter = _sqlCommand.Parameters.Add(parameterName, SqlDbType.Bit);
			sqlParameter.Value = parameterValue;
			return sqlParameter;
		}

		protected SqlParameter BindByte(string parameterName, Byte parameterValue)
		{
			SqlParameter sqlParameter = _sqlCommand.Parameters.Add(parameterName, SqlDbType.TinyInt);
			sqlParameter.Value = parameterValue;
			return sqlParameter;
		}

		protected SqlParameter BindDateTime(string parameterName, DateTime parameterValue)
		{
			SqlParameter sqlParameter = _sqlCommand.Parameters.Add(parameterName, SqlDbType.DateTime);
			sqlParameter.Value = parameterValue;
			return sqlParameter;
		}

		protected SqlParameter BindInt(string parameterName, Int32 parameterValue)
		{
			SqlParameter sqlParameter = _sqlCommand.Parameters.Add(parameterName, SqlDbType.Int);
			sqlParameter.Value = parameterValue;
			return sqlParameter;
		}

		protected SqlParameter BindShort(string parameterName, Int16 parameterValue)
		{
			SqlParameter sqlParameter = _sqlCommand.Parameters.Add(parameterName, SqlDbType.SmallInt);
			sqlParameter.Value = parameterValue;
			return sqlParameter;
		}

		protected SqlParameter BindLong(string parameterName, Int64 parameterValue)
		{
			SqlParameter sqlParameter = _sqlCommand.Parameters.Add(parameterName, SqlDbType.BigInt);
			sqlParameter.Value = parameterValue;
			return sqlParameter;
		}

		protected SqlParameter BindText(string parameterName, string parameterValue, bool allowNull)
		{
			// Passes 0x3fffffff as the maximum length, so a longer value is cut to that many
			// characters.
			return BindString(parameterName, parameterValue, 0x3fffffff, allowNull, SqlDbType.NText);
		}

		protected SqlParameter BindXml(string parameterName, string parameterValue, bool allowNull)
		{
			if (parameterValue != null && parameterValue.Length > Int32.MaxValue)
			{
				throw new ArgumentOutOfRangeException("parameterValue", "The length of the xml string cannot be longer than Int32.MaxValue.");
			}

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
		/// With `allowNull`, a null or empty value binds DBNull; without it, null becomes an empty
		/// string. Values longer than a positive `maxLength` are cut, so `maxLength` 5 turns
		/// "abcdefg" into "abcde"; a `maxLength` of 0 or less disables the cut.
		/// </summary>
		protected SqlParameter BindString(string parameterName, string parameterValue, Int32 maxLength, bool allowNull, SqlDbType type)
		{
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

			var bindableParameter = _sqlCommand.Parameters.Add(parameterName, type);
			if (maxLength > 0 && parameterValue.Length > maxLength)
			{
				bindableParameter.Value = parameterValue.Substring(0, maxLength);
				return bindableParameter;
			}

			bindableParameter.Value = parameterValue;
			return bindableParameter;
		}

		/// <summary>
		/// With `convertEmptyToNull`, an empty sequence is bound as null instead of as an empty
		/// table. The Any check enumerates `rows` once here, and the command enumerates it again
		/// when it runs.
		/// </summary>
		protected SqlParameter BindTable(string parameterName, string typeName, IEnumerable<SqlDataRecord> rows, bool convertEmptyToNull)
		{
			if (convertEmptyToNull)
			{
				if (rows.Any() == false)
				{
					rows = null;
				}
			}

			SqlParameter bindableParameter = _sqlCommand.Parameters.AddWithValue(parameterName, rows);
			bindableParameter.TypeName = typeName;
			bindableParameter.SqlDbType = SqlDbType.Structured;
			return bindableParameter;
		}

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

		protected object ExecuteScalar()
		{
			LogSql("ExecuteScalar");
			Execute(ExecuteType.ExecuteScalar, CommandBehavior.Default);
			return _scalarResult;
		}

		/// <summary>
		/// Runs the pending batch as a non-query, then starts a new text batch with the old
		/// builder's capacity. The parameters bound so far go away with the old command.
		/// </summary>
		protected void FlushBatch()
		{
			ExecuteNonQuery();
			PrepareSqlBatch(_sqlCommandText.Capacity);
		}

		/// <summary>
		/// Throws only when some error number is registered. Otherwise it returns normally, leaving
		/// the caller to rethrow the original exception.
		/// </summary>
		protected void MapException(SqlException ex)
		{
			VmoServerException translated = TranslateException(ex);
			if (translated != null)
			{
				throw translated;
			}
		}

		/// <summary>
		/// The first error in ex.Errors order whose number is registered wins. Its constructor is
		/// invoked with (SqlException, SqlError), so registered constructors must take those two
		/// arguments.
		/// </summary>
		private VmoServerException TranslateException(SqlException ex)
		{
			//This may look tricky but basically we just search for recognized error numbers, no matter from what properties of the message they are
			foreach (SqlError error in ex.Errors)
			{
				ConstructorInfo ci;
				if (_exceptionConstructors.TryGetValue(error.Number, out ci))
				{
					return (VmoServerException)ci.Invoke(new object[] { ex, error });
				}
			}

			return null;
		}

		private static void RegisterExceptions(Assembly assembly)
		{
			foreach (Type ti in assembly.GetTypes())
			{
				foreach (ConstructorInfo ci in ti.GetConstructors())
				{
					foreach (SqlErrorAttribute attribute in ci.GetCustomAttributes(typeof(SqlErrorAttribute), false))
					{
						// Each attribute adds one entry. An error code registered twice makes
						// Dictionary.Add throw, which fails the type initializer.
						_exceptionConstructors.Add(attribute.ErrorCode, ci);
					}
				}
			}
		}

		/// <summary>
		/// Builds the text only when debug logging is enabled, writing each parameter as
		/// name=value. Every exception except OutOfMemoryException is swallowed, so logging cannot
		/// stop the execute that follows.
		/// </summary>
		private void LogSql(string method)
		{
			try
			{
				if (Logger.IsDebugEnabled)
				{
					string sql = string.Format(CultureInfo.InvariantCulture, "{0}:\r\n{1}", method, _sqlCommandText);
					if (_sqlCommand.Parameters.Count > 0)
					{
						sql += "\tPARAMETERS {";
						foreach (SqlParameter param in _sqlCommand.Parameters)
						{
							sql += string.Format(CultureInfo.InvariantCulture, "{0}={1};", param.ParameterName, param.Value);
						}
						sql += "}\r\n";
					}
					Logger.LogDebug(sql);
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

		/// <summary>
		/// Releases in dependency order: reader, then command, then connection. Close is called
		/// only when the connection is not already closed.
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
	}
}
