/*
 * Ties a SqlTransaction to the DatabaseConnection that began it. Each ending call first acts on
 * the SqlTransaction and then calls ClearTransaction, so later commands from that connection are
 * created without a transaction.
 */
using Microsoft.Data.SqlClient;

namespace Calbevia.Patch.DbHotfixes.NET8.DbConnectionSlim;

/// <summary>
/// The transaction that <see cref="DatabaseConnection.BeginTransaction"/> starts; commit,
/// rollback and dispose end it on the connection.
/// </summary>
public sealed class DatabaseTransaction : IDisposable
{
    private readonly DatabaseConnection _connection;

    internal DatabaseTransaction(DatabaseConnection connection, SqlTransaction transaction)
    {
        _connection = connection;
        Transaction = transaction;
    }

    internal SqlTransaction Transaction { get; }

    public void Commit()
    {
        DatabaseHelper.WrapSqlException(Transaction.Commit);
        _connection.ClearTransaction();
    }

    public void Rollback()
    {
        DatabaseHelper.WrapSqlException(Transaction.Rollback);
        _connection.ClearTransaction();
    }

    public void Dispose()
    {
        // Dispose also clears the connection's reference, so a using block stops enlistment even
        // without Commit or Rollback.
        Transaction.Dispose();
        _connection.ClearTransaction();
    }
}
