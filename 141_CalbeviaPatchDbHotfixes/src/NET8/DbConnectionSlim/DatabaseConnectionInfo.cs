/*
 * Parses a connection string once into a SqlConnectionStringBuilder and exposes the server, the
 * database and the string as the builder rebuilds it.
 */
using Microsoft.Data.SqlClient;

namespace Calbevia.Patch.DbHotfixes.NET8.DbConnectionSlim;

/// <summary>
/// Connection information read from a connection string.
/// </summary>
public class DatabaseConnectionInfo
{
    private readonly SqlConnectionStringBuilder _builder;

    public DatabaseConnectionInfo(string connectionString)
    {
        // A malformed connection string makes this constructor throw.
        _builder = new SqlConnectionStringBuilder(connectionString);
    }

    public string ServerName => _builder.DataSource;

    public string DatabaseName => _builder.InitialCatalog;

    public string ConnectionString => _builder.ConnectionString;
}
