using Microsoft.Data.SqlClient;
using System.Data;
using System.Data.Common;

namespace Calbevia.Patch.DbHotfixes.NET8.DbConnectionSlim;

/// <summary>
/// Thin wrapper for <see cref="SqlCommand"/>.
/// </summary>
#pragma warning disable CA1063 // Implement IDisposable Correctly
public sealed class DatabaseCommand : DbCommand, IDisposable
#pragma warning restore CA1063 // Implement IDisposable Correctly
{
    /// <summary>
    /// Null only after Dispose; members dereference it without a check, so any call after disposal
    /// throws NullReferenceException.
    /// </summary>
    private SqlCommand? _sqlCommand;

    /// <summary>
    /// Initializes a new instance of the <see cref="DatabaseCommand"/> class.
    /// </summary>
    /// <param name="sqlCommand">The <see cref="SqlCommand"/> to wrap.</param>
    public DatabaseCommand(SqlCommand sqlCommand)
    {
        // The given command is wrapped, not copied, and disposing this wrapper disposes it too.
        _sqlCommand = sqlCommand;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DatabaseCommand"/> class.
    /// </summary>
    public DatabaseCommand()
    {
        // The new command has no connection; set Connection before executing.
        _sqlCommand = new SqlCommand();
    }

    /// <summary>
    /// Gets or sets the Transact-SQL statement, table name, or stored procedure to execute at the data source.
    /// </summary>
    /// <value>
    /// The Transact-SQL statement, table name, or stored procedure to execute. The default is an empty string.
    /// </value>
    public override string CommandText
    {
        get => _sqlCommand.CommandText;
        set => _sqlCommand.CommandText = value;
    }

    /// <summary>
    /// Gets or sets the wait time before terminating the attempt to execute a command and generating an error.
    /// </summary>
    /// <value>
    /// The time in seconds to wait for the command to execute. The default is 30 seconds.
    /// </value>
    public override int CommandTimeout
    {
        get => _sqlCommand.CommandTimeout;
        set => _sqlCommand.CommandTimeout = value;
    }

    /// <summary>
    /// Gets or sets a value indicating how the <see cref="CommandText"/> property is to be interpreted.
    /// </summary>
    /// <value>
    /// One of the System.Data.CommandType values. The default is System.Data.CommandType.Text.
    /// </value>
    public override System.Data.CommandType CommandType
    {
        get => _sqlCommand.CommandType;
        set => _sqlCommand.CommandType = value;
    }

    public override bool DesignTimeVisible
    {
        get => ((DbCommand)_sqlCommand).DesignTimeVisible;
        set => ((DbCommand)_sqlCommand).DesignTimeVisible = value;
    }

    public override UpdateRowSource UpdatedRowSource
    {
        get => ((DbCommand)_sqlCommand).UpdatedRowSource;
        set => ((DbCommand)_sqlCommand).UpdatedRowSource = value;
    }

    protected override DbConnection DbConnection
    {
        get => throw new NotImplementedException();
        set => throw new NotImplementedException();
    }

    protected override DbParameterCollection DbParameterCollection => throw new NotImplementedException();

    protected override DbTransaction DbTransaction
    {
        get => throw new NotImplementedException();
        set => throw new NotImplementedException();
    }

    /// <summary>
    /// Attempts to cancel the execution of a <see cref="SqlCommand"/>.
    /// </summary>
    public override void Cancel()
    {
        // Every execute and cancel call goes through DatabaseHelper so SqlExceptions pass through
        // the shared handler.
        DatabaseHelper.WrapSqlException(_sqlCommand.Cancel);
    }

    /// <summary>
    /// Executes a Transact-SQL statement against the connection and returns the number of rows affected.
    /// </summary>
    /// <returns>The number of rows affected.</returns>
    public override int ExecuteNonQuery()
    {
        return DatabaseHelper.WrapSqlException(_sqlCommand.ExecuteNonQuery);
    }

    /// <summary>
    /// Executes the query, and returns the first column of the first row in the result set returned by the query.
    /// </summary>
    public override object? ExecuteScalar()
    {
        return DatabaseHelper.WrapSqlException(_sqlCommand.ExecuteScalar);
    }

    /// <summary>
    /// The call is awaited inside the lambda so errors raised when the task completes, not only
    /// those thrown while starting it, pass through the async handler.
    /// </summary>
    public override async Task<int> ExecuteNonQueryAsync(CancellationToken cancellationToken)
    {
        return await DatabaseHelper.WrapSqlExceptionAsync(async () => await _sqlCommand.ExecuteNonQueryAsync(cancellationToken));
    }

    /// <summary>
    /// Creates a prepared version of the command on an instance of SQL Server.
    /// </summary>
    public override void Prepare()
    {
        DatabaseHelper.WrapSqlException(_sqlCommand.Prepare);
    }

    protected override DbParameter CreateDbParameter()
    {
        throw new NotImplementedException();
    }

    protected override DbDataReader ExecuteDbDataReader(System.Data.CommandBehavior behavior)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The field is cleared before the inner command is disposed, so a second Dispose finds null
    /// and does nothing.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && _sqlCommand is not null)
        {
            SqlCommand toDispose = _sqlCommand;
            _sqlCommand = null;
            toDispose.Dispose();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Hides Component.Dispose; because the class lists IDisposable again, IDisposable.Dispose and
    /// using statements bind here. Both paths end in Dispose(true).
    /// </summary>
    public new void Dispose()
    {
        Dispose(true);
    }

    /// <summary>
    /// Executes the command and returns a <see cref="SqlDataReader"/>.
    /// </summary>
    public DatabaseDataReader ExecuteReader(CommandBehavior behavior)
    {
        return DatabaseHelper.WrapSqlException(() =>
        {
            // The reader is built inside the wrapped delegate so an error from ExecuteReader is
            // routed like the other execute calls.
            return new DatabaseDataReader(_sqlCommand.ExecuteReader(behavior));
        });
    }

    /// <summary>
    /// Executes the command and returns a <see cref="SqlDataReader"/>.
    /// </summary>
    public DatabaseDataReader ExecuteReader()
    {
        return DatabaseHelper.WrapSqlException(() =>
        {
            return new DatabaseDataReader(_sqlCommand.ExecuteReader());
        });
    }

    public async Task<object?> ExecuteScalarAsync()
    {
        return await DatabaseHelper.WrapSqlExceptionAsync(async () => await _sqlCommand.ExecuteScalarAsync());
    }

    public async Task<object?> ExecuteScalarAsync(CancellationToken cancellationToken)
    {
        return await DatabaseHelper.WrapSqlExceptionAsync(async () => await _sqlCommand.ExecuteScalarAsync(cancellationToken));
    }

    public async Task<DatabaseDataReader> ExecuteReaderAsync()
    {
        return await DatabaseHelper.WrapSqlExceptionAsync(async () => new DatabaseDataReader(await _sqlCommand.ExecuteReaderAsync()));
    }

    public async Task<DatabaseDataReader> ExecuteReaderAsync(CancellationToken cancellationToken)
    {
        return await DatabaseHelper.WrapSqlExceptionAsync(async () => new DatabaseDataReader(await _sqlCommand.ExecuteReaderAsync(cancellationToken)));
    }

    public async Task<DatabaseDataReader> ExecuteReaderAsync(CommandBehavior commandBehavior, CancellationToken cancellationToken)
    {
        return await DatabaseHelper.WrapSqlExceptionAsync(async () => new DatabaseDataReader(await _sqlCommand.ExecuteReaderAsync(commandBehavior, cancellationToken)));
    }

    public async Task<DatabaseDataReader> ExecuteReaderAsync(CommandBehavior commandBehavior)
    {
        return await DatabaseHelper.WrapSqlExceptionAsync(async () => new DatabaseDataReader(await _sqlCommand.ExecuteReaderAsync(commandBehavior)));
    }

    public async Task<int> ExecuteNonQueryAsync()
    {
        return await DatabaseHelper.WrapSqlExceptionAsync(async () => await _sqlCommand.ExecuteNonQueryAsync());
    }

    /// <summary>
    /// Initiates the asynchronous execution of the Transact-SQL statement or stored procedure that is described by this <see cref="SqlCommand"/>, using one of the CommandBehavior values.
    /// </summary>
    /// <param name="callback">An <see cref="AsyncCallback"/> delegate that is invoked when the command’s execution has completed. Pass null (Nothing in Microsoft Visual Basic) to indicate that no callback is required.</param>
    /// <param name="stateObject">A user-defined state object that is passed to the callback procedure. Retrieve this object from within the callback procedure using the <see cref="IAsyncResult.AsyncState"/> property.</param>
    /// <returns>An <see cref="IAsyncResult"/> that can be used to poll or wait for results, or both; this value is also needed when invoking <see cref="EndExecuteReader(IAsyncResult)"/>, which returns a <see cref="DatabaseDataReader"/> instance that can be used to retrieve the returned rows.</returns>
    public IAsyncResult BeginExecuteReader(AsyncCallback callback, object stateObject)
    {
        // Only errors raised while starting are routed here; errors of the execution itself
        // surface from EndExecuteReader, which is wrapped as well.
        return DatabaseHelper.WrapSqlException(() => _sqlCommand.BeginExecuteReader(callback, stateObject));
    }

    /// <summary>
    /// Finishes asynchronous execution of a Transact-SQL statement, returning the requested <see cref="DatabaseDataReader"/>.
    /// </summary>
    /// <param name="asyncResult">The <see cref="IAsyncResult"/> returned by the call to BeginExecuteReader.</param>
    /// <returns>A <see cref="DatabaseDataReader"/> object that can be used to retrieve the requested rows.</returns>
    public DatabaseDataReader EndExecuteReader(IAsyncResult asyncResult)
    {
        return DatabaseHelper.WrapSqlException(() =>
        {
            return new DatabaseDataReader(_sqlCommand.EndExecuteReader(asyncResult));
        });
    }

    /// <summary>
    /// Creates a new instance of a <see cref="DatabaseParameter"/> object.
    /// </summary>
    /// <returns>A <see cref="DatabaseParameter"/> object.</returns>
    public DatabaseParameter CreateParameter()
    {
        // The new parameter is not attached to this command; pass it to AddParameter.
        return new DatabaseParameter();
    }

    /// <summary>
    /// Adds the specified <see cref="DatabaseParameter"/> object to the <see cref="DatabaseParameters"/>.
    /// </summary>
    /// <param name="parameter">The parameter to add.</param>
    public void AddParameter(DatabaseParameter parameter)
    {
        // SqlParameterCollection rejects a SqlParameter already held by another collection, so one
        // parameter object cannot be shared between commands.
        _sqlCommand.Parameters.Add(parameter.Parameter);
    }

    /// <summary>
    /// Creates a new instance of a <see cref="SqlParameter"/> object with the specified parameterName, sqlDbType, size and value
    /// and adds the constructed parameter object to the <see cref="DatabaseParameters"/>.
    /// </summary>
    /// <param name="parameterName">The named of the parameter.</param>
    /// <param name="sqlDbType">The <see cref="SqlDbType"/> type for the parameter.</param>
    /// <param name="size">The size of the parameter.</param>
    /// <param name="value">The value for the parameter.</param>
    /// <returns>A <see cref="DatabaseParameter"/> object.</returns>
    public DatabaseParameter AddParameter(string parameterName, SqlDbType sqlDbType, int size, object value)
    {
        // Size is set after construction, e.g. 50 for an NVarChar(50) column.
        var parameter = new DatabaseParameter(parameterName, value)
        {
            SqlDbType = sqlDbType,
            Size = size
        };

        AddParameter(parameter);

        return parameter;
    }

    /// <summary>
    /// Creates a new instance of a <see cref="SqlParameter"/> object with the specified parameterName, sqlDbType, size and value
    /// and adds the constructed parameter object to the <see cref="DatabaseParameters"/>.
    /// </summary>
    /// <param name="parameterName">The named of the parameter.</param>
    /// <param name="sqlDbType">The <see cref="SqlDbType"/> type for the parameter.</param>
    /// <param name="value">The value for the parameter.</param>
    /// <returns>A <see cref="DatabaseParameter"/> object</returns>
    public DatabaseParameter AddParameter(string parameterName, SqlDbType sqlDbType, object value)
    {
        // Unlike the overload above, Size is left as DatabaseParameter sets it.
        var parameter = new DatabaseParameter(parameterName, value)
        {
            SqlDbType = sqlDbType
        };

        AddParameter(parameter);

        return parameter;
    }

    /// <summary>
    /// Adds a collection of <see cref="DatabaseParameter"/>s to the command's parameter collection.
    /// </summary>
    /// <param name="parameters">An array of <see cref="DatabaseParameter"/>s to add to the parameter collection.</param>
    public void AddParameters(DatabaseParameter[] parameters)
    {
        // Parameters are added in array order; an empty array adds none and a null array throws
        // ArgumentNullException from Select.
        _sqlCommand.Parameters.AddRange(parameters.Select(p => p.Parameter).ToArray());
    }

    /// <summary>
    /// Gets the collection of <see cref="DatabaseParameters"/> for the <see cref="SqlCommand"/>.
    /// </summary>
    /// <remarks>
    /// Exposes the parameters as a custom <see cref="DatabaseParameters"/> type.
    /// Changing the <see cref="ParameterDirection"/> on the returned <see cref="DatabaseParameter"/>s will *not* be
    /// passed back to the underlying <see cref="SqlParameter"/>s.
    /// </remarks>
    public IEnumerable<DatabaseParameter> Parameters
    {
        get
        {
            // Enumeration is lazy and wraps each SqlParameter anew on every pass, so wrappers from
            // two passes are different objects.
            System.Collections.IEnumerator sqlParametersEnumerator = _sqlCommand.Parameters.GetEnumerator();

            while (sqlParametersEnumerator.MoveNext())
            {
                yield return new DatabaseParameter((SqlParameter)sqlParametersEnumerator.Current);
            }
        }
    }

    /// <summary>
    /// Gets the underlying <see cref="SqlCommand"/> object.
    /// </summary>
    public SqlCommand Command => _sqlCommand;

    /// <summary>
    /// Sets the underlying connection for this command.
    /// </summary>
    public DatabaseConnection Connection
    {
        set
        {
            // Write-only: the wrapped command takes value.Connection, and a null value throws
            // NullReferenceException.
            _sqlCommand.Connection = value.Connection;
        }
    }
}
