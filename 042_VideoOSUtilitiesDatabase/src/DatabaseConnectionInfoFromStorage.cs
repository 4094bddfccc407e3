using Microsoft.Data.SqlClient;
using Microsoft.Win32;

namespace VideoOS.Utilities.Database;

/// <summary>
/// Connection information from the connection registry: the connection string stored for the
/// server type under HKLM\SOFTWARE\VideoOS\Server\ConnectionString (64-bit view), in the value
/// named after the type. Where none is stored, the connection string is empty.
/// </summary>
public class DatabaseConnectionInfoFromStorage : DatabaseConnectionInfo
{
    public const string ConnectionStringRegistryPath = @"SOFTWARE\VideoOS\Server\ConnectionString";

    public DatabaseConnectionInfoFromStorage(SqlConnectionServerType serverType)
        : base(ReadConnectionString(serverType))
    {
    }

    /// <summary>
    /// The stored connection string, with the application name that the connections report to
    /// the SQL server.
    /// </summary>
    public DatabaseConnectionInfoFromStorage(SqlConnectionServerType serverType, string applicationName)
        : base(new SqlConnectionStringBuilder(ReadConnectionString(serverType)) { ApplicationName = applicationName }.ConnectionString)
    {
    }

    private static string ReadConnectionString(SqlConnectionServerType serverType)
    {
        using (var localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
        using (var key = localKey.OpenSubKey(ConnectionStringRegistryPath))
        {
            return key?.GetValue(serverType.ToString()) as string ?? string.Empty;
        }
    }
}
