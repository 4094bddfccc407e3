/*
 * Reads the shared server connection string from the registry and, when its data source names a
 * SQL Server client alias under the ConnectTo key, returns the string with the data source
 * replaced by the part of the alias value after its first comma. A missing or empty registry value
 * gives an empty string.
 */
using System;
using System.Data.SqlClient;
using Microsoft.Win32;

namespace VideoOS.IdentityServer.Helper
{
    public static class DatabaseConnectionHelper
    {
        public static string GetDatabaseConnectionString()
        {
            string connection = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Server\Common", "Connectionstring", null);
            if (string.IsNullOrEmpty(connection)) return string.Empty;
            var builder = new SqlConnectionStringBuilder(connection);
            string keyPath = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE") == "x86" ? @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\MSSQLServer\Client\ConnectTo" : @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\MSSQLServer\Client\ConnectTo";
            var mapName = (string)Registry.GetValue(keyPath, builder.DataSource, null);
            // IndexOf gives -1 when there is no comma, so a value "a,b" yields "b" while a value
            // "b" is kept whole.
            if (!string.IsNullOrEmpty(mapName)) builder.DataSource = mapName.Substring(mapName.IndexOf(',') + 1);
            return builder.ConnectionString;
        }
    }
}
