/*
 * Holds a SqlDataReader, exposes it unchanged through Reader and disposes it with the wrapper, so
 * each wrapper owns exactly one reader.
 */
using Microsoft.Data.SqlClient;

namespace Calbevia.Patch.DbHotfixes.NET8.DbConnectionSlim;

/// <summary>
/// Thin wrapper for <see cref="SqlDataReader"/>.
/// </summary>
public sealed class DatabaseDataReader : IDisposable
{
    public DatabaseDataReader(SqlDataReader sqlDataReader)
    {
        Reader = sqlDataReader;
    }

    public SqlDataReader Reader { get; }

    public void Dispose()
    {
        Reader.Dispose();
    }
}
