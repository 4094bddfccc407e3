/*
 * Base for SQL Server data components: a subclass prepares one command, binds typed parameters to
 * it, then runs it as a reader, non-query or scalar. The command is either a stored procedure or a
 * text batch of numbered statements. Every run goes through Execute, which opens the connection on
 * demand and retries transient SqlExceptions after a pause, drawing on one retry budget for the
 * whole instance. Command, reader and transaction are held as instance state, so preparing or
 * executing another command closes the previous reader. Transactions nest by a counter, and only
 * the outermost commit or rollback reaches the server.
 */
namespace VideoOS.EventServer.GisMap.DB.DataAccessFramework
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;
    using System.Threading.Tasks;
    using Exceptions;
    using Extensions;
    using Math = System.Math;

    public abstract class SqlResourceComponent : IDisposable
    {
        /// <summary>
        /// Text of the command being built. AddStatement and PrepareStoredProcedure append to it,
        /// and Execute copies it into Command.CommandText just before running, so text written to
        /// CommandText directly is overwritten.
        /// </summary>
        private StringBuilder _sqlCommandText;

        protected SqlConnection Connection
        {
            get
            {
                return _sqlConnection;
            }
            private set
            {
                _sqlConnection = value;
            }
        }

        protected SqlTransaction Transaction
        {
            get
            {
                return _sqlTransaction;
            }
            private set
            {
                _sqlTransaction = value;
            }
        }

        protected SqlCommand Command
        {
            get
            {
                return _sqlCommand;
            }
            private set
            {
                _sqlCommand = value;
            }
        }

        /// <summary>
        /// Only one reader is held. It stays open after ExecuteReader returns it and is closed by
        /// the next prepare, execute, transaction call or Dispose, so callers must finish reading
        /// before any of those.
        /// </summary>
        protected SqlDataReader DataReader
        {
            get
            {
                return _sqlDataReader;
            }
            private set
            {
                _sqlDataReader = value;
            }
        }

        /// <summary>
        /// Set by PrepareStoredProcedure and not cleared when a text batch is prepared later, so it
        /// reflects the last procedure prepared.
        /// </summary>
        protected string StoredProcedureName
        {
            get
            {
                return _sqlStoredProcedure;
            }
        }

        /// <summary>
        /// In seconds, as CommandTimeout expects; applied to each new command in PrepareNewCommand.
        /// </summary>
        private const int SQL_COMMAND_TIMEOUT = 3600;

        /// <summary>
        /// Milliseconds waited between attempts in Execute.
        /// </summary>
        private const int DEADLOCK_PAUSE = 2000;

        /// <summary>
        /// This counts retries, not attempts: with 20, a persistently transient error allows 21
        /// executions before it is rethrown.
        /// </summary>
        private const int DEADLOCK_RETIRES = 20;

        /// <summary>
        /// Initial StringBuilder capacity used for stored-procedure commands; text batches pass
        /// their own estimate.
        /// </summary>
        private const int DEFAULT_COMMAND_LENGTH = 100000;

        /// <summary>
        /// Decremented on each retried error and never refilled, so the budget covers the
        /// instance's whole lifetime and later commands get whatever is left.
        /// </summary>
        private int _retriesRemaining;

        /// <summary>
        /// Nesting depth of transaction calls. The transaction is committed or rolled back only
        /// when a commit or rollback brings this back to zero.
        /// </summary>
        private int _transactionCounter;

        private object _scalarResult;

        private int _rowsAffected;

        private SqlConnection _sqlConnection;

        /// <summary>
        /// True when the caller supplied the connection and so owns it; Dispose then leaves that
        /// connection open.
        /// </summary>
        private bool _inheritedConnection;

        private SqlTransaction _sqlTransaction;

        private SqlCommand _sqlCommand;

        private SqlDataReader _sqlDataReader;

        /// <summary>
        /// Parameters counted by AddStatement since the batch was prepared; AddStatement uses this
        /// count to decide when to flush.
        /// </summary>
        private int _numParameters;

        /// <summary>
        /// Index of the last appended statement. It starts at -1, so the first AddStatement returns
        /// 0.
        /// </summary>
        private int _lastStatementIndex;

        private string _sqlStoredProcedure;

        protected SqlResourceComponent()
        {
            // Treated as owned by this instance, so Dispose closes and disposes this connection.
            Connection = Interface.SqlConnectionManager.Instance.SqlConnection;
            _inheritedConnection = false;
            _retriesRemaining = DEADLOCK_RETIRES;
        }

        protected SqlResourceComponent(SqlConnection connection, SqlTransaction transaction)
        {
            // The counter starts at 1 to stand for the caller's transaction. A matched
            // BeginTransaction and CommitTransaction pair therefore returns it to 1, and the
            // caller's transaction is not committed.
            Connection = connection;
            _inheritedConnection = true;
            Transaction = transaction;
            _transactionCounter = 1;
            _retriesRemaining = DEADLOCK_RETIRES;
        }

        private void CloseCommand()
        {
            if (Command != null)
            {
                Command.Dispose();
                Command = null;
            }
        }

        private void PrepareNewCommand()
        {
            PrepareNewCommand(DEFAULT_COMMAND_LENGTH);
        }

        /// <summary>
        /// Closes any open reader and the old command before creating the next one, then resets the
        /// batch counters. The new command is enlisted in the current transaction if there is one,
        /// because SqlClient rejects a command that lacks the connection's pending local
        /// transaction.
        /// </summary>
        private void PrepareNewCommand(int lengthEstimate)
        {
            CloseReader();
            CloseCommand();

            Command = Connection.CreateCommand();
            Command.CommandTimeout = SQL_COMMAND_TIMEOUT;

            _sqlCommandText = new StringBuilder(lengthEstimate);
            _numParameters = 0;
            _lastStatementIndex = -1;

            if (Transaction != null)
            {
                Command.Transaction = Transaction;
            }
        }

        /// <summary>
        /// Runs the prepared command in the chosen mode and stores the result in DataReader,
        /// _rowsAffected or _scalarResult, which the public wrappers then return. The behavior
        /// argument is used only for readers.
        /// </summary>
        private async Task Execute(ExecuteType executeType, CommandBehavior behavior)
        {
            //
            // Close old reader and assign command text
            //
            CloseReader();
            // The text is set once before the loop, so retries rerun the same text with the same
            // bound parameters.
            Command.CommandText = _sqlCommandText.ToString();

            var retry = true;

            // Attempt to execute, if this fails the function will be retried
            while (retry)
            {
                try
                {
                    //
                    // Open connection (if required)
                    //
                    if (Connection.State != ConnectionState.Open)
                    {
                        // The connection is opened inside the try, so a transient error while
                        // opening is retried like one from the query.
                        await Connection.OpenAsync();
                    }

                    switch (executeType)
                    {
                        case ExecuteType.ExecuteReader:
                            DataReader = await Command.ExecuteReaderAsync(behavior);
                            break;
                        case ExecuteType.ExecuteNonQuery:
                            _rowsAffected = await Command.ExecuteNonQueryAsync();
                            break;
                        case ExecuteType.ExecuteScalar:
                            _scalarResult = await Command.ExecuteScalarAsync();
                            break;
                        default:
                            break;
                    }

                    // A successful run leaves the loop here. Only the catch path falls through to
                    // the pause before the next attempt.
                    return;
                }
                catch (SqlException e)
                {
                    //
                    // Throw the exception if we are not retrying
                    //
                    if (!HandleException(e))
                    {
                        // Non-retriable errors, and retriable ones once the budget is spent,
                        // propagate with their original stack.
                        throw;
                    }
                }

                // Default is to pause before retrying in a deadlock / timeout situation
                await Task.Delay(DEADLOCK_PAUSE);
            }
        }

        /// <summary>
        /// Returns true while retries remain for a transient error. A false result for an error
        /// that CanBeRetried accepts means the budget ran out, and that is logged as a final
        /// failure; other errors are not logged here.
        /// </summary>
        protected bool HandleException(SqlException error)
        {
            if (CanRetryOnException(error))
            {
                return true;                                        // Return true to allow exception to be retried
            }

            // -----------------
            // Log retry failure
            // -----------------
            if (error.CanBeRetried())
            {
                Interface.FileLogger.Instance.Error(this, "Retry of gis map database operation failed", error);
            }

            return false;                                           // Return false to indicate no retry (exception will be thrown)
        }

        /// <summary>
        /// Consumes a retry only for errors that CanBeRetried accepts, logging each one before the
        /// retry. Other errors leave the budget untouched.
        /// </summary>
        private bool CanRetryOnException(SqlException error)
        {
            if (_retriesRemaining > 0)
            {
                // -------------
                // Log exception
                // -------------
                if (error.CanBeRetried())
                {
                    Interface.FileLogger.Instance.Error(this, "An exception has been detected, will retry momentarily", error);
                    _retriesRemaining--;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Opens the connection if needed and starts a transaction only at the outermost level;
        /// nested calls only raise the counter. Example: two calls on a fresh instance leave the
        /// counter at 2 with one transaction, and the second call's isolation level is ignored.
        /// </summary>
        protected async Task BeginTransaction(IsolationLevel isolationLevel)
        {
            // An open reader would keep the connection busy, so it is closed before the
            // transaction starts.
            CloseReader();

            if (Connection.State != ConnectionState.Open)
            {
                await Connection.OpenAsync();
            }

            if (Transaction == null)
            {
                Transaction = Connection.BeginTransaction(isolationLevel);
            }

            _transactionCounter++;
        }

        /// <summary>
        /// Each call undoes one BeginTransaction. From a counter of 2, the first commit only lowers
        /// it to 1, and the second reaches 0 and commits. A call with the counter already at 0
        /// throws before anything changes.
        /// </summary>
        protected void CommitTransaction()
        {
            // Do not commit at nested transaction levels
            var newTransCounter = _transactionCounter - 1;

            if (newTransCounter < 0)
            {
                throw new InvalidOperationException("Transaction counter can't be less then zero.");
            }

            CloseReader();

            if (Transaction != null && newTransCounter == 0)
            {
                try
                {
                    Transaction.Commit();
                }
                catch (InvalidOperationException e)
                {
                    // An InvalidOperationException from Commit is rewrapped; a SqlException passes
                    // through unchanged.
                    throw new SqlCommitFailedException(e.Message, e);
                }
                finally
                {
                    // Runs even when the commit fails, so the next BeginTransaction starts a new
                    // transaction. In that failure case the throw skips the counter update.
                    Transaction.Dispose();
                    Transaction = null;
                }
            }

            _transactionCounter = newTransCounter;
        }

        /// <summary>
        /// Mirrors CommitTransaction: a rollback at a nested level only lowers the counter, and
        /// work is undone only when the outermost level is reached.
        /// </summary>
        protected void RollbackTransaction()
        {
            // Only rollback at top level transaction
            var newTransCounter = _transactionCounter - 1;

            if (newTransCounter < 0)
            {
                throw new InvalidOperationException("Transaction counter can't be less then zero.");
            }

            CloseReader();

            if (Transaction != null && newTransCounter == 0)
            {
                try
                {
                    Transaction.Rollback();
                }
                catch (InvalidOperationException e)
                {
                    throw new SqlRollbackFailedException(e.Message, e);
                }
                finally
                {
                    // Disposed and cleared even if Rollback throws; the counter then keeps its old
                    // value.
                    Transaction.Dispose();
                    Transaction = null;
                }
            }

            _transactionCounter = newTransCounter;
        }

        protected void CloseReader()
        {
            if (DataReader != null)
            {
                DataReader.Close();
                DataReader = null;
            }
        }

        protected SqlCommand PrepareSqlBatch()
        {
            return PrepareSqlBatch(1000);
        }

        /// <summary>
        /// Starts a plain-text batch for AddStatement, capping the builder's initial capacity at
        /// 65536 characters. An estimate of 200000 still gives 65536, and the builder grows as text
        /// is appended.
        /// </summary>
        protected SqlCommand PrepareSqlBatch(int lengthEstimate)
        {
            PrepareNewCommand(Math.Min(lengthEstimate, 65536));
            Command.CommandType = CommandType.Text;

            return Command;
        }

        protected SqlCommand PrepareStoredProcedure(string storedProcedure)
        {
            return PrepareStoredProcedure("GisMap", storedProcedure);
        }

        /// <summary>
        /// Both arguments have surrounding brackets stripped before rewrapping, so "[dbo]" with
        /// "Proc" and "dbo" with "[Proc]" both give "[dbo].[Proc]". Null arguments throw before the
        /// current command is touched.
        /// </summary>
        protected SqlCommand PrepareStoredProcedure(string schema, string storedProcedure)
        {
            if (storedProcedure == null)
            {
                throw new ArgumentNullException("storedProcedure");
            }

            if (schema == null)
            {
                throw new ArgumentNullException("schema");
            }

            PrepareNewCommand();

            Command.CommandType = CommandType.StoredProcedure;
            _sqlStoredProcedure = string.Format(
                CultureInfo.InvariantCulture,
                "[{0}].[{1}]",
                schema.TrimStart('[').TrimEnd(']'),
                storedProcedure.TrimStart('[').TrimEnd(']'));

            // The procedure name becomes the whole command text, and Execute copies it in;
            // CommandType is StoredProcedure.
            _sqlCommandText.Append(_sqlStoredProcedure);

            return _sqlCommand;
        }

        protected async Task AddStatement(string sqlStatement)
        {
            await AddStatement(sqlStatement, 0, true);
        }

        protected async Task<int> AddStatement(string sqlStatement, int parameterCount)
        {
            return await AddStatement(sqlStatement, parameterCount, true);
        }

        protected async Task<int> AddStatement(string sqlStatement, int parameterCount, bool allowExecute)
        {
            // When allowed, a batch whose parameter count would pass 2000 is executed first and a
            // fresh batch started. The index then restarts at 0 and the count holds only this
            // statement's parameters. Example: 1990 bound plus 20 new flushes, while 1990 plus 10
            // does not.
            if (allowExecute && _numParameters + parameterCount > DEADLOCK_PAUSE)
            {
                await FlushBatch();
            }

            _numParameters += parameterCount;
            _lastStatementIndex++;

            _sqlCommandText.AppendLine(
                string.Format(CultureInfo.InvariantCulture, sqlStatement, _lastStatementIndex));

            return _lastStatementIndex;
        }

        /// <summary>
        /// Binds SQL NULL under the given type, with IsNullable set on the parameter.
        /// </summary>
        protected SqlParameter BindNullValue(string parameterName, SqlDbType type)
        {
            var parameter = _sqlCommand.Parameters.Add(parameterName, type);
            parameter.IsNullable = true;
            parameter.Value = DBNull.Value;

            return parameter;
        }

        protected SqlParameter BindBoolean(string parameterName, bool? parameterValue)
        {
            if (parameterValue == null)
            {
                return BindNullValue(parameterName, SqlDbType.Bit);
            }

            return BindBoolean(parameterName, parameterValue.Value);
        }

        protected SqlParameter BindBoolean(string parameterName, bool parameterValue)
        {
            var sqlParam = Command.Parameters.Add(parameterName, SqlDbType.Bit);
            sqlParam.Value = parameterValue;
            return sqlParam;
        }

        protected SqlParameter BindByte(string parameterName, byte? parameterValue)
        {
            if (parameterValue == null)
            {
                return BindNullValue(parameterName, SqlDbType.Bit);
            }

            return BindByte(parameterName, parameterValue.Value);
        }

        protected SqlParameter BindByte(string parameterName, byte parameterValue)
        {
            var sqlParam = Command.Parameters.Add(parameterName, SqlDbType.TinyInt);
            sqlParam.Value = parameterValue;
            return sqlParam;
        }

        protected SqlParameter BindDateTime(string parameterName, int? parameterValue)
        {
            if (parameterValue == null)
            {
                return BindNullValue(parameterName, SqlDbType.Bit);
            }

            return BindInt(parameterName, parameterValue.Value);
        }

        protected SqlParameter BindDateTime(string parameterName, DateTime? parameterValue)
        {
            var sqlParam = Command.Parameters.Add(parameterName, SqlDbType.DateTime);
            sqlParam.Value = (object)parameterValue ?? DBNull.Value;
            return sqlParam;
        }

        protected SqlParameter BindInt(string parameterName, int? parameterValue)
        {
            if (parameterValue == null)
            {
                return BindNullValue(parameterName, SqlDbType.Bit);
            }

            return BindInt(parameterName, parameterValue.Value);
        }

        protected SqlParameter BindGuid(string parameterName, Guid parameterValue)
        {
            var sqlParam = Command.Parameters.Add(parameterName, SqlDbType.UniqueIdentifier);
            sqlParam.Value = parameterValue;
            return sqlParam;
        }

        protected SqlParameter BindInt(string parameterName, int parameterValue)
        {
            var sqlParam = Command.Parameters.Add(parameterName, SqlDbType.Int);
            sqlParam.Value = parameterValue;
            return sqlParam;
        }

        protected SqlParameter BindShort(string parameterName, short? parameterValue)
        {
            if (parameterValue == null)
            {
                return BindNullValue(parameterName, SqlDbType.Bit);
            }

            return BindShort(parameterName, parameterValue.Value);
        }

        protected SqlParameter BindShort(string parameterName, short parameterValue)
        {
            var sqlParam = Command.Parameters.Add(parameterName, SqlDbType.SmallInt);
            sqlParam.Value = parameterValue;
            return sqlParam;
        }

        protected SqlParameter BindLong(string parameterName, long? parameterValue)
        {
            if (parameterValue == null)
            {
                return BindNullValue(parameterName, SqlDbType.Bit);
            }

            return BindLong(parameterName, parameterValue.Value);
        }

        protected SqlParameter BindLong(string parameterName, long parameterValue)
        {
            var sqlParam = Command.Parameters.Add(parameterName, SqlDbType.BigInt);
            sqlParam.Value = parameterValue;
            return sqlParam;
        }

        /// <summary>
        /// Goes through BindString with NText and a limit of 1073741823 characters.
        /// </summary>
        protected SqlParameter BindText(string parameterName, string parameterValue, bool allowNull)
        {
            return BindString(parameterName, parameterValue, 1073741823, allowNull, SqlDbType.NText);
        }

        protected SqlParameter BindString(string parameterName, string parameterValue, bool allowNull)
        {
            return BindString(parameterName, parameterValue, 4000, allowNull, SqlDbType.NVarChar);
        }

        /// <summary>
        /// With allowNull, null becomes a typed SQL NULL; without it, null is bound as an empty
        /// string. Longer values are cut to maxLength: a 5000-character string passed through the
        /// NVarChar overload keeps its first 4000. A maxLength of 0 or less disables the cut.
        /// </summary>
        protected SqlParameter BindString(string parameterName, string parameterValue, int maxLength, bool allowNull, SqlDbType type)
        {
            if (allowNull)
            {
                if (parameterValue == null)
                {
                    return BindNullValue(parameterName, type);
                }
            }
            else if (parameterValue == null)
            {
                parameterValue = String.Empty;
            }

            var sqlParam = Command.Parameters.Add(parameterName, type);
            if (maxLength > 0 && parameterValue.Length > maxLength)
            {
                sqlParam.Value = parameterValue.Substring(0, maxLength);
                return sqlParam;
            }

            sqlParam.Value = parameterValue;
            return sqlParam;
        }

        protected SqlParameter BindReal(string parameterName, float? parameterValue)
        {
            if (parameterValue == null)
            {
                return BindNullValue(parameterName, SqlDbType.Bit);
            }

            return BindReal(parameterName, parameterValue.Value);
        }

        protected SqlParameter BindReal(string parameterName, float parameterValue)
        {
            var sqlParam = Command.Parameters.Add(parameterName, SqlDbType.Real);
            sqlParam.Value = parameterValue;
            return sqlParam;
        }

        protected SqlParameter BindFloat(string parameterName, double? parameterValue)
        {
            if (parameterValue == null)
            {
                return BindNullValue(parameterName, SqlDbType.Bit);
            }

            return BindFloat(parameterName, parameterValue.Value);
        }

        protected SqlParameter BindFloat(string parameterName, double parameterValue)
        {
            var sqlParam = Command.Parameters.Add(parameterName, SqlDbType.Float);
            sqlParam.Value = parameterValue;
            return sqlParam;
        }

        /// <summary>
        /// Only the allowNull path turns null into DBNull; otherwise the value is assigned as
        /// given.
        /// </summary>
        protected SqlParameter BindXml(string parameterName, string parameterValue, bool allowNull)
        {
            if (allowNull)
            {
                if (parameterValue == null)
                {
                    return BindNullValue(parameterName, SqlDbType.Xml);
                }
            }

            var sqlParam = Command.Parameters.Add(parameterName, SqlDbType.Xml);
            sqlParam.Value = parameterValue;

            return sqlParam;
        }

        protected SqlParameter BindXml(string parameterName, string parameterValue)
        {
            var sqlParam = Command.Parameters.Add(parameterName, SqlDbType.Xml);
            sqlParam.Value = parameterValue;

            return sqlParam;
        }

        protected SqlParameter BindUniqueIdentifier(string parameterName, Guid? parameterValue)
        {
            if (parameterValue == null)
            {
                return BindNullValue(parameterName, SqlDbType.UniqueIdentifier);
            }

            return BindUniqueIdentifier(parameterName, parameterValue.Value);
        }

        /// <summary>
        /// The string is parsed by the Guid constructor, which throws for null or malformed text.
        /// </summary>
        protected SqlParameter BindUniqueIdentifier(string parameterName, string parameterValue)
        {
            var sqlParam = Command.Parameters.Add(parameterName, SqlDbType.UniqueIdentifier);
            sqlParam.Value = new Guid(parameterValue);

            return sqlParam;
        }

        protected SqlParameter BindUniqueIdentifier(string parameterName, Guid parameterValue)
        {
            var sqlParam = Command.Parameters.Add(parameterName, SqlDbType.UniqueIdentifier);
            sqlParam.Value = parameterValue;

            return sqlParam;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", Justification = "No need to set local on this data table")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Being passed to the SqlCommand")]
        protected SqlParameter BindUniqueIdentifiers(string parameterName, IEnumerable<Guid> parameterValues)
        {
            if (parameterValues == null)
            {
                throw new ArgumentNullException("parameterValues");
            }

            var dataTable = new DataTable();
            dataTable.Columns.Add("Id", typeof(Guid));

            foreach (var id in parameterValues)
            {
                var dataRow = dataTable.NewRow();
                dataRow["Id"] = id;
                dataTable.Rows.Add(dataRow);
            }

            return BindDataTable(parameterName, dataTable);
        }

        protected SqlParameter BindByteArray(string parameterName, byte[] parameterValue, bool allowNull)
        {
            if (allowNull)
            {
                if (parameterValue == null)
                {
                    return BindNullValue(parameterName, SqlDbType.VarBinary);
                }
            }

            var sqlParam = Command.Parameters.Add(parameterName, SqlDbType.VarBinary);
            sqlParam.Value = parameterValue;

            return sqlParam;
        }

        /// <summary>
        /// The Structured type sends the table's rows as a table-valued parameter, with the columns
        /// as the table defines them.
        /// </summary>
        protected SqlParameter BindDataTable(string parameterName, DataTable dataTable)
        {
            var param = Command.Parameters.Add(parameterName, SqlDbType.Structured);
            param.Value = dataTable;

            return param;
        }

        protected SqlParameter BindGeography(string parameterName, Microsoft.SqlServer.Types.SqlGeography geography)
        {
            return BindGeography(parameterName, geography, false);
        }

        /// <summary>
        /// Binds a SqlGeography as a UDT named Geography. Null becomes DBNull only when allowNull
        /// is true, and the two-argument overload passes false.
        /// </summary>
        protected SqlParameter BindGeography(string parameterName, Microsoft.SqlServer.Types.SqlGeography geography, bool allowNull)
        {
            var parameter = Command.Parameters.Add(parameterName, SqlDbType.Udt);
            parameter.UdtTypeName = "Geography";

            if (allowNull && geography == null)
            {
                parameter.IsNullable = true;
                parameter.Value = DBNull.Value;
            }
            else
            {
                parameter.Value = geography;
            }

            return parameter;
        }

        /// <summary>
        /// Returns the row count that ExecuteNonQueryAsync reported for this command.
        /// </summary>
        protected async Task<int> ExecuteNonQuery()
        {
            await Execute(ExecuteType.ExecuteNonQuery, CommandBehavior.Default);
            return _rowsAffected;
        }

        /// <summary>
        /// The returned reader stays owned by this instance; see DataReader for when it is closed.
        /// </summary>
        protected async Task<SqlDataReader> ExecuteReader(CommandBehavior commandBehavior)
        {
            await Execute(ExecuteType.ExecuteReader, commandBehavior);
            return DataReader;
        }

        protected async Task<SqlDataReader> ExecuteReader()
        {
            return await ExecuteReader(CommandBehavior.Default);
        }

        /// <summary>
        /// Returns the first column of the first row, as ExecuteScalarAsync gives it, or null when
        /// there are no rows.
        /// </summary>
        protected async Task<object> ExecuteScalar()
        {
            await Execute(ExecuteType.ExecuteScalar, CommandBehavior.Default);
            return _scalarResult;
        }

        /// <summary>
        /// Runs the batch so far, then starts a new text batch with the old builder's capacity,
        /// capped at 65536. The old command and its bound parameters are disposed with it.
        /// </summary>
        protected async Task FlushBatch()
        {
            //
            // No need to wait for flushBatch to finish, but careful of parameter flooding if we just merrily continue adding
            // parameters to a statement that is being executed while we are adding more, SqlConnection could (probably) crash when all
            // the parameters change while it is executing.
            //
            await ExecuteNonQuery();
            PrepareSqlBatch(_sqlCommandText.Capacity);
        }

        /// <summary>
        /// Closes the reader and the command. The connection is closed and disposed only when this
        /// instance obtained it itself.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseReader();
                CloseCommand();

                if (Connection != null && !_inheritedConnection)
                {
                    if (Connection.State != ConnectionState.Closed)
                    {
                        Connection.Close();
                    }

                    Connection.Dispose();
                    Connection = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Selects which branch Execute runs and so which result field it fills.
        /// </summary>
        protected enum ExecuteType
        {
            ExecuteReader,

            ExecuteNonQuery,

            ExecuteScalar
        }
    }
}
