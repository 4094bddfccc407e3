using System.Data.SqlClient;
using Microsoft.Win32;

namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// Keeps the connection string of one server type in the connection registry, where
    /// <see cref="DatabaseConnectionInfoFromStorage"/> reads it: the value named after the type
    /// under HKLM\SOFTWARE\VideoOS\Server\ConnectionString (64-bit view).
    /// </summary>
    public sealed class SqlConnectionStorageConfigurator : ISqlConnectionStorageConfigurator
    {
        private readonly SqlConnectionServerType _serverType;

        public SqlConnectionStorageConfigurator(SqlConnectionServerType serverType)
        {
            _serverType = serverType;
        }

        public void WriteConnectionString(SqlConnectionStringBuilder sqlConnectionStringBuilder)
        {
            using (var localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var key = localKey.CreateSubKey(DatabaseConnectionInfoFromStorage.ConnectionStringRegistryPath))
            {
                key.SetValue(_serverType.ToString(), sqlConnectionStringBuilder.ConnectionString);
            }
        }

        public string RetrieveConnectionString()
        {
            using (var localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var key = localKey.OpenSubKey(DatabaseConnectionInfoFromStorage.ConnectionStringRegistryPath))
            {
                return key?.GetValue(_serverType.ToString()) as string;
            }
        }
    }
}
