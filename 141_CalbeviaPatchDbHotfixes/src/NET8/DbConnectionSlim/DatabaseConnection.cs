/*
 * Holds one SqlConnection per instance and remembers the transaction begun on it, so that each new
 * command is bound to both. A DatabaseTransaction drops that remembered transaction through
 * ClearTransaction when it commits, rolls back or is disposed.
 */
using Microsoft.Data.SqlClient;

namespace Calbevia.Patch.DbHotfixes.NET8.DbConnectionSlim;

/// <summary>
/// Thin wrapper for <see cref="SqlConnection"/>, opened on first use. Commands that it creates
/// while a transaction is open enlist in that transaction.
/// </summary>
public sealed class DatabaseConnection : IDisposable
{
    private readonly SqlConnection _connection;
    private DatabaseTransaction? _transaction;

    public DatabaseConnection(string connectionString)
    {
        _connection = new SqlConnection(connectionString);
    }

    public SqlConnection Connection
    {
        get
        {
            // Any state other than Open leads to the Open call, and BeginTransaction and
            // CreateCommand both go through this getter, so whichever runs first opens the
            // connection.
            if (_connection.State != System.Data.ConnectionState.Open)
            {
                DatabaseHelper.WrapSqlException(_connection.Open);
            }

            return _connection;
        }
    }

    public DatabaseTransaction BeginTransaction()
    {
        _transaction = new DatabaseTransaction(this, DatabaseHelper.WrapSqlException(() => Connection.BeginTransaction()));
        return _transaction;
    }

    public DatabaseCommand CreateCommand()
    {
        // The transaction is read when the command is created, so a command made before
        // BeginTransaction or after the transaction ends is never enlisted.
        return new DatabaseCommand(new SqlCommand { Connection = Connection, Transaction = _transaction?.Transaction });
    }

    internal void ClearTransaction()
    {
        _transaction = null;
    }

    public void Dispose()
    {
        _connection.Dispose();
    }
}
