using Microsoft.Win32;

namespace Calbevia.Patch.DbHotfixes.NET8.DbConnectionSlim;

/// <summary>
/// Connection information from the connection registry: the connection string stored for the
/// server type under HKLM\SOFTWARE\VideoOS\Server\ConnectionString (64-bit view), in the value
/// named after the type.
/// </summary>
public class DatabaseConnectionInfoFromStorage : DatabaseConnectionInfo
{
    public const string ConnectionStringRegistryPath = @"SOFTWARE\VideoOS\Server\ConnectionString";

    /// <exception cref="ConnectionStorageReadException">No connection string is stored for the
    /// server type, or the registry cannot be read.</exception>
    public DatabaseConnectionInfoFromStorage(SqlConnectionServerType serverType)
        : base(ReadConnectionString(serverType))
    {
    }

    private static string ReadConnectionString(SqlConnectionServerType serverType)
    {
        string? connectionString;
        try
        {
#pragma warning disable CA1416 // The registry is Windows-only; elsewhere it fails as unreadable.
            using RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            using RegistryKey? key = localKey.OpenSubKey(ConnectionStringRegistryPath);
            connectionString = key?.GetValue(serverType.ToString()) as string;
#pragma warning restore CA1416
        }
        catch (Exception ex)
        {
            throw new ConnectionStorageReadException($"The connection string of {serverType} cannot be read from {ConnectionStringRegistryPath}.", ex);
        }

        return connectionString ?? throw new ConnectionStorageReadException($"No connection string of {serverType} is stored in {ConnectionStringRegistryPath}.");
    }
}
