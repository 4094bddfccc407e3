using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;

namespace VideoOS.Utilities.Database;

/// <summary>
/// The transaction that <see cref="DatabaseConnection.BeginTransaction()"/> starts; commands that
/// the connection creates while it is open enlist in it. Commit, rollback and dispose end it on
/// the connection.
/// </summary>
public sealed class DatabaseTransaction : DbTransaction
{
    private readonly DatabaseConnection _connection;

    internal DatabaseTransaction(DatabaseConnection connection, SqlTransaction transaction)
    {
        _connection = connection;
        Transaction = transaction;
    }

    internal SqlTransaction Transaction { get; }

    protected override DbConnection DbConnection => _connection;

    public override IsolationLevel IsolationLevel => Transaction.IsolationLevel;

    public override void Commit()
    {
        DatabaseHelper.WrapSqlException(Transaction.Commit);
        _connection.ClearTransaction();
    }

    public override void Rollback()
    {
        DatabaseHelper.WrapSqlException(Transaction.Rollback);
        _connection.ClearTransaction();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            Transaction.Dispose();
            _connection.ClearTransaction();
        }
        base.Dispose(disposing);
    }
}
