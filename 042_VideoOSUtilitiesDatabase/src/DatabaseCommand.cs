using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;

namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// This class wraps a SqlCommand.
    /// </summary>
    public sealed class DatabaseCommand : DbCommand, IDisposable
    {
        /// <summary>
        /// Internal command that is being wrapped
        /// </summary>
        SqlCommand _sqlCommand;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="sqlCommand">SqlCommand to wrap.</param>
        public DatabaseCommand(SqlCommand sqlCommand)
        {
            _sqlCommand = sqlCommand;
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public DatabaseCommand()
        {
            _sqlCommand = new SqlCommand();
        }

        /// <summary>
        /// Gets or sets the text command to run against the data source.
        /// </summary>
        /// <returns>
        /// The text command to execute. The default value is an empty string ("").
        ///
        /// </returns>
        public override string CommandText
        {
            get => _sqlCommand.CommandText;
            set => _sqlCommand.CommandText = value;
        }

        /// <summary>
        /// Gets or sets the wait time before terminating the attempt to execute a command and generating an error.
        /// </summary>
        /// <returns>
        /// The time in seconds to wait for the command to execute. The default value is 30 seconds.
        ///
        /// </returns>
        /// <exception cref="T:System.ArgumentException">
        /// The property value assigned is less than 0.
        ///
        /// </exception>
        public override int CommandTimeout
        {
            get => _sqlCommand.CommandTimeout;
            set => _sqlCommand.CommandTimeout = value;
        }

        /// <summary>
        /// Gets or sets a value indicating how the <see cref="P:System.Data.Common.DbCommand.CommandText"/> property is to be interpreted.
        /// </summary>
        /// <returns>
        /// One of the <see cref="T:System.Data.CommandType"/> values. The default is Text.
        ///
        /// </returns>
        /// <exception cref="T:System.ArgumentException">
        /// The property was not set to one of the defined <see cref="T:System.Data.CommandType"/> values.
        ///
        /// </exception>
        public override CommandType CommandType
        {
            get => _sqlCommand.CommandType;
            set => _sqlCommand.CommandType = value;
        }

        /// <summary>
        /// When overridden in a derived class, gets or sets a value indicating whether the command object should be visible in a customized interface control.
        /// </summary>
        /// <returns>
        /// true, if the command object should be visible in a control; otherwise false. The default is true.
        ///
        /// </returns>
        public override bool DesignTimeVisible
        {
            get => _sqlCommand.DesignTimeVisible;
            set => _sqlCommand.DesignTimeVisible = value;
        }

        /// <summary>
        /// When overridden in a derived class, gets or sets a value that specifies how query command results are applied to the row being updated.
        /// </summary>
        /// <returns>
        /// One of the <see cref="T:System.Data.UpdateRowSource"/> values. The default is None.
        ///
        /// </returns>
        /// <exception cref="T:System.ArgumentException">
        /// The value entered was not one of the <see cref="T:System.Data.UpdateRowSource"/> values.
        ///
        /// </exception>
        public override UpdateRowSource UpdatedRowSource
        {
            get => _sqlCommand.UpdatedRowSource;
            set => _sqlCommand.UpdatedRowSource = value;
        }

        /// <summary>
        /// Gets or sets the <see cref="T:System.Data.Common.DbConnection"/> used by this <see cref="T:System.Data.Common.DbCommand"/>.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Data.Common.DbConnection"/> to the data source.
        ///
        /// </returns>
        protected override DbConnection DbConnection
        {
            get => _sqlCommand.Connection;
            // The cast throws InvalidCastException for any connection that is not a SqlConnection,
            // so only SqlClient connections can be assigned through the base-class property.
            set => _sqlCommand.Connection = (SqlConnection)value;
        }

        /// <summary>
        /// Gets the collection of <see cref="T:System.Data.Common.DbParameter"/> objects.
        /// </summary>
        /// <returns>
        /// The parameters of the SQL statement or stored procedure.
        ///
        /// </returns>
        protected override DbParameterCollection DbParameterCollection => _sqlCommand.Parameters;

        /// <summary>
        /// Gets or sets the <see cref="T:System.Data.Common.DbTransaction"/> within which this <see cref="T:System.Data.Common.DbCommand"/> object executes.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Data.Common.DbTransaction"/>.
        ///
        /// </returns>
        protected override DbTransaction DbTransaction
        {
            get => _sqlCommand.Transaction;
            // Only a SqlTransaction is accepted, for the same reason as the connection setter.
            set => _sqlCommand.Transaction = (SqlTransaction)value;
        }

        /// <summary>
        /// When overridden in a derived class, attempts to cancel the execution of a <see cref="T:System.Data.Common.DbCommand"/>.
        /// </summary>
        public override void Cancel()
        {
            // Every execution path goes through DatabaseHelper.WrapSqlException or
            // WrapSqlExceptionAsync so that database errors are translated in one place. New
            // execute methods should be routed the same way.
            DatabaseHelper.WrapSqlException(_sqlCommand.Cancel);
        }

        /// <summary>
        /// When overridden in a derived class, executes a SQL statement against the connection and returns the number of rows affected.
        /// </summary>
        /// <returns>The number of rows affected.</returns>
        /// <exception cref="T:System.Data.DbException">
        /// An error occurred while executing the command text.
        /// </exception>
        public override int ExecuteNonQuery()
        {
            return DatabaseHelper.WrapSqlException<int>(_sqlCommand.ExecuteNonQuery);
        }

        /// <summary>
        /// When overridden in a derived class, executes the query, and returns the first column of the first row in the result set returned by the query. All other columns and rows are ignored.
        /// </summary>
        /// <returns>
        /// The first column of the first row in the result set, or a null reference (Nothing in Visual Basic) if the result set is empty.
        /// </returns>
        /// <exception cref="T:System.Data.Common.DbException">
        /// An error occurred while executing the command text.
        /// </exception>
        public override object ExecuteScalar()
        {
            return DatabaseHelper.WrapSqlException<object>(_sqlCommand.ExecuteScalar);
        }

        /// <summary>
        /// This is an asynchronous version of <see cref="M:System.Data.Common.DbCommand.ExecuteNonQuery"/>, which executes a SQL statement against a connection and returns the number of rows affected.
        /// </summary>
        /// <returns>
        /// A task representing the asynchronous operation.
        /// </returns>
        /// <param name="cancellationToken">The cancellation instruction.</param>
        /// <exception cref="T:System.InvalidOperationException">
        /// The connection does not exist
        /// -or-.
        /// </exception>
        public override async Task<int> ExecuteNonQueryAsync(CancellationToken cancellationToken)
        {
            // Awaiting inside the lambda makes asynchronous failures surface within the wrapper,
            // where they can be translated.
            return await DatabaseHelper.WrapSqlExceptionAsync<int>(async () => await _sqlCommand.ExecuteNonQueryAsync(cancellationToken));
        }

        /// <summary>
        /// When overridden in a derived class, creates a prepared or compiled version of the command on the data source.
        /// </summary>
        public override void Prepare()
        {
            DatabaseHelper.WrapSqlException(_sqlCommand.Prepare);
        }

        /// <summary>
        /// Creates a new instance of a <see cref="T:System.Data.Common.DbParameter"/> object.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Data.Common.DbParameter"/> object.
        /// </returns>
        protected override DbParameter CreateDbParameter()
        {
            return _sqlCommand.CreateParameter();
        }

        /// <summary>
        /// Executes the command text against the connection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Data.Common.DbDataReader"/> object.
        /// </returns>
        /// <param name="behavior">An instance of <see cref="T:System.Data.CommandBehavior"/>.</param>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            // This override is what the base DbCommand.ExecuteReader overloads call. It returns
            // the bare SqlDataReader without a DatabaseDataReader wrapper and without error
            // wrapping, unlike the public ExecuteReader methods below, which hide the base ones.
            return _sqlCommand.ExecuteReader(behavior);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Data.Common.DbCommand"/> object and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The field is nulled before the inner command is disposed, so a second Dispose call
            // does nothing. Any member used after disposal throws NullReferenceException.
            if (disposing && _sqlCommand != null)
            {
                var tempCommand = _sqlCommand;
                _sqlCommand = null;
                tempCommand.Dispose();
                // Finalization is suppressed only on an explicit dispose, never when the finalizer
                // path runs.
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public new void Dispose()
        {
            // This hides the base Dispose. A call made through a DbCommand or IDisposable
            // reference goes to the base implementation, which still ends up in the override
            // above.
            Dispose(true);
        }

        /// <summary>
        /// Sends SqlCommand.CommandText to SqlCommand.Connection, and builds a SqlDataReader using one of the CommandBehavior values.
        /// </summary>
        /// <param name="behavior">
        /// One of the CommandBehavior values.
        /// </param>
        /// <see cref="System.Data.SqlClient.SqlCommand.ExecuteReader" />
        /// <returns>The data reader.</returns>
        public DatabaseDataReader ExecuteReader(CommandBehavior behavior)
        {
            // The reader is wrapped inside the lambda so that errors raised while executing are
            // translated too.
            return DatabaseHelper.WrapSqlException(() => new DatabaseDataReader(_sqlCommand.ExecuteReader(behavior)));
        }

        /// <summary>
        /// Sends SqlCommand.CommandText to SqlCommand.Connection and builds a SqlDataReader.
        /// </summary>
        /// <see cref="System.Data.SqlClient.SqlCommand.ExecuteReader" />
        /// <returns>The data reader.</returns>
        public DatabaseDataReader ExecuteReader()
        {
            return DatabaseHelper.WrapSqlException(() => new DatabaseDataReader(_sqlCommand.ExecuteReader()));
        }
        /// <summary>
        /// Asynchronous version of <see cref="M:System.Data.Common.DbCommand.ExecuteScalar"/>, which executes the query and returns the first column of the first row in the result set returned by the query. Extra columns or rows are ignored
        /// </summary>
        /// <remarks>
        /// The command is executed asynchronously. The default implementation invokes <see cref="M:System.Data.Common.DbCommand.ExecuteReader"/> and returns the first value in the first row.  This method invokes the virtual <see cref="M:System.Data.Common.DbCommand.ExecuteScalar"/> and returns a task wrapper around the result.
        /// </remarks>
        /// <returns>
        /// Returns the results in a task.
        /// </returns>
        public async Task<object> ExecuteScalarAsync()
        {
            return await DatabaseHelper.WrapSqlExceptionAsync<object>(async() => await _sqlCommand.ExecuteScalarAsync());
        }
        /// <summary>
        /// This is an asynchronous version of <see cref="M:System.Data.Common.DbCommand.ExecuteScalar"/>, which executes the query and returns the first column of the first row in the result set returned by the query. Extra columns or rows are ignored
        /// </summary>
        /// <param name="cancellationToken">The way to cancel the request.</param>
        /// <remarks>
        /// The command is executed asynchronously. The default implementation invokes <see cref="M:System.Data.Common.DbCommand.ExecuteReader"/> and returns the first value in the first row.  This method invokes the virtual <see cref="M:System.Data.Common.DbCommand.ExecuteScalar"/> and returns a task wrapper around the result.
        /// </remarks>
        /// <returns>
        /// Returns the results in a task.
        /// </returns>
        public async Task<object> ExecuteScalarAsync(CancellationToken cancellationToken)
        {
            return await DatabaseHelper.WrapSqlExceptionAsync<object>(async () => await _sqlCommand.ExecuteScalarAsync(cancellationToken));
        }
        /// <summary>
        /// Sends SqlCommand.CommandText to SqlCommand.Connection and builds a SqlDataReader.
        /// </summary>
        /// <see cref="System.Data.Common.DbCommand.ExecuteReaderAsync" />
        /// <returns>The data reader in a task.</returns>
        public async Task<DatabaseDataReader> ExecuteReaderAsync()
        {
            // The reader is built after the await, so a failed execute never leaves a half-made
            // wrapper behind.
            return await DatabaseHelper.WrapSqlExceptionAsync<DatabaseDataReader>(async () => new DatabaseDataReader(await _sqlCommand.ExecuteReaderAsync()));
        }
        /// <summary>
        /// This is an asynchronous version of <see cref="M:System.Data.Common.DbCommand.ExecuteReader"/>, which sends the <see cref="P:System.Data.Common.DbCommand.CommandText"/> to the <see cref="P:System.Data.Common.DbCommand.Connection"/> and builds a DataReader.
        /// </summary>
        /// <param name="cancellationToken">The way to cancel the request.</param>
        /// <remarks><para>If the cancellation token is canceled before the task is completed, the task is marked as canceled and the associated DbException is swallowed. If an error occurred during the execution of the DbCommand, the returned task holds in its TaskState.Error state the actual exception and the DbException itself is swallowed. The DbCommand will not swallow any exception related to the DbCommand itself as it does for DbException. If the application is not interested in the outcome of the operation (i.e. for a timed-out cancellation request), the ContinueWith API of the underlying task can be used to avoid an UnobservedException by checking the state TaskState.Canceled or TaskState.Error</para>When overridden in a derived class, Asynchronous version of <see cref= "M:System.Data.Common.DbCommand.ExecuteReader(System.Data.CommandBehavior)" />, which sends the <see cref= "P:System.Data.Common.DbCommand.CommandText" /> to the and builds a DataReader. Used to specify the connection.<para></para></remarks>
        /// <returns>The data reader in a task.</returns>
        public async Task<DatabaseDataReader> ExecuteReaderAsync(CancellationToken cancellationToken)
        {
            return await DatabaseHelper.WrapSqlExceptionAsync<DatabaseDataReader>(async () => new DatabaseDataReader(await _sqlCommand.ExecuteReaderAsync(cancellationToken)));
        }
        /// <summary>
        /// Asynchronously executes the command text against the connection.
        /// </summary>
        /// <param name="commandBehavior">The command behavior.</param>
        /// <param name="cancellationToken">The way to cancel the request.</param>
        /// <returns>The data reader in a task.</returns>
        public async Task<DatabaseDataReader> ExecuteReaderAsync(CommandBehavior commandBehavior, CancellationToken cancellationToken)
        {
            return await DatabaseHelper.WrapSqlExceptionAsync<DatabaseDataReader>(async () => new DatabaseDataReader(await _sqlCommand.ExecuteReaderAsync(commandBehavior, cancellationToken)));
        }
        /// <summary>
        /// Asynchronously executes the command text against the connection.
        /// </summary>
        /// <param name="commandBehavior">The command behavior.</param>
        /// <returns>The data reader in a task.</returns>
        public async Task<DatabaseDataReader> ExecuteReaderAsync(CommandBehavior commandBehavior)
        {
            return await DatabaseHelper.WrapSqlExceptionAsync<DatabaseDataReader>(async () => new DatabaseDataReader(await _sqlCommand.ExecuteReaderAsync(commandBehavior)));
        }

        /// <summary>
        /// This is an asynchronous version of <see cref="M:System.Data.Common.DbCommand.ExecuteNonQuery"/>, which executes a SQL statement against a connection and returns the number of rows affected.
        /// </summary>
        /// <returns>
        /// A task representing the asynchronous operation.
        /// </returns>
        /// <exception cref="T:System.InvalidOperationException">
        /// The connection does not exist
        /// -or-.
        /// </exception>
        public async Task<int> ExecuteNonQueryAsync()
        {
            return await DatabaseHelper.WrapSqlExceptionAsync<int>(async () => await _sqlCommand.ExecuteNonQueryAsync());
        }

        /// <summary>
        /// Initiates the asynchronous execution of the SqlCommand text against a SQL Server database.
        /// </summary>
        /// <param name="callback">An optional AsyncCallback delegate. BeginExecuteReader returns immediately to the caller, and if <paramref name="callback"/> is not null, the AsyncCallback delegate specified by the <paramref name="callback"/> parameter is invoked when the asynchronous SqlCommand text execution has completed, either by successful completion or through an exception.</param>
        /// <param name="stateObject">An optional user-defined state object that is passed to the <paramref name="callback"/> delegate. You must not use <paramref name="stateObject"/> to pass a SqlCommand object. Retrieve the original SqlCommand object by using the <see cref="P:System.IAsyncResult.AsyncState"/> property of the <see cref="T:System.IAsyncResult"/> type. This object is typically used to distinguish between the tasks that started the asynchronous operations and signals their completion.</param>
        /// <returns>An IAsyncResult that can be used to poll, wait for results, or both; this value is also needed when invoking <see cref="M:System.Data.SqlClient.SqlCommand.EndExecuteReader(System.IAsyncResult)"/>, which returns a <see cref="T:System.Data.SqlClient.SqlDataReader"/> instance that can be used to retrieve the returned rows. This operation will not block until the results are available. </returns>
        public IAsyncResult BeginExecuteReader
            (AsyncCallback callback, object stateObject)
        {
            // Only the begin call is wrapped. Errors raised while the query runs surface from
            // EndExecuteReader, which wraps its own call.
            return DatabaseHelper.WrapSqlException(() => _sqlCommand.BeginExecuteReader(callback, stateObject));
        }

        /// <summary>
        /// Finishes asynchronous execution of a Transact-SQL statement that returns a <see cref="T:System.Data.SqlClient.SqlDataReader"/>.
        /// </summary>
        /// <param name="asyncResult">A <see cref="T:System.IAsyncResult"/> returned by a previous call to
        /// <see cref="M:System.Data.SqlClient.SqlCommand.BeginExecuteReader(System.AsyncCallback,System.Object)"/>.</param>
        /// <returns>A <see cref="T:System.Data.SqlClient.SqlDataReader"/> object that can be used to retrieve the returned rows.</returns>
        public DatabaseDataReader EndExecuteReader(IAsyncResult asyncResult)
        {
            return DatabaseHelper.WrapSqlException(() => new DatabaseDataReader(_sqlCommand.EndExecuteReader(asyncResult)));
        }

        /// <summary>
        /// Gets a new instance of a DatabaseParameter
        /// </summary>
        /// <returns></returns>
        public DatabaseParameter CreateParameter()
        {
            // The parameter is created detached; it joins this command only through AddParameter.
            return new DatabaseParameter();
        }

        /// <summary>
        /// Adds the specified parameter to the command.
        /// </summary>
        /// <param name="parameter">The parameter to add.</param>
        public void AddParameter(DatabaseParameter parameter)
        {
            // The inner SqlParameter is what gets added. SqlClient rejects a parameter that
            // already belongs to another command, so one DatabaseParameter cannot be shared
            // between commands.
            _sqlCommand.Parameters.Add(parameter.Parameter);
        }

        /// <summary>
        /// Creates a parameter, sets the SqlDbType, Size and Value properties and adds the parameter to the command.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="sqlDbType">Type of the SQL db.</param>
        /// <param name="size">The size.</param>
        /// <param name="value">The value.</param>
        /// <returns>A DatabaseParameter object.</returns>
        public DatabaseParameter AddParameter(string parameterName, SqlDbType sqlDbType, int size, object value)
        {
            DatabaseParameter param = new DatabaseParameter(parameterName, value);
            param.SqlDbType = sqlDbType;
            // Size is set after SqlDbType so that the caller's size is the one that stays.
            param.Size = size;

            AddParameter(param);

            return param;
        }


        /// <summary>
        /// Creates a parameter and sets the SqlDbType and Value properties and adds the parameter to the command.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="sqlDbType">Type of the SQL db.</param>
        /// <param name="value">The value.</param>
        /// <returns>A DatabaseParameter object.</returns>
        public DatabaseParameter AddParameter(string parameterName, SqlDbType sqlDbType, object value)
        {
            DatabaseParameter param = new DatabaseParameter(parameterName, value);
            param.SqlDbType = sqlDbType;

            AddParameter(param);

            return param;
        }

        /// <summary>
        /// Adds the array of parameters to the command.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public void AddParameters(params DatabaseParameter[] parameters)
        {
            // A null array throws ArgumentNullException from Select, and a null element throws
            // NullReferenceException, before anything is added, so a failure leaves the collection
            // unchanged.
            _sqlCommand.Parameters.AddRange(parameters.Select(p => p.Parameter).ToArray());
        }

        /// <summary>
        /// Gets the Parameters collection for this command.
        /// </summary>
        /// <returns>
        /// Collection of DatabaseParameter objects.
        /// </returns>
        public IEnumerable<DatabaseParameter> Parameters
        {
            // Each enumeration creates new wrappers around the same SqlParameter objects, so
            // changes made through them reach the command, but the wrapper objects are not the
            // ones originally added.
            get
            {
                var sqlParametersEnumerator = _sqlCommand.Parameters.GetEnumerator();
                while (sqlParametersEnumerator.MoveNext())
                {
                    // The cast holds because only SqlParameter objects are ever added through this
                    // class.
                    yield return new DatabaseParameter((SqlParameter)sqlParametersEnumerator.Current);
                }
                yield break;
            }
        }


        /// <summary>
        /// Gets the internal command that is being wrapped.
        /// </summary>
        /// <value>The command.</value>
        public SqlCommand Command
        {
            get { return _sqlCommand; }
        }

        /// <summary>
        /// Sets the connection that this command will use.
        /// </summary>
        /// <value>A DatabaseConnection to use.</value>
        public DatabaseConnection Connection
        {
            // Write-only. A null value throws NullReferenceException, and the underlying
            // connection of the given wrapper is what gets assigned.
            set { _sqlCommand.Connection = value.Connection; }
        }
    }
}
