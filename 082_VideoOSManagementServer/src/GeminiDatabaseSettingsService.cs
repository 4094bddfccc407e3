using System;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The database settings of the requests: the management server's database as the server service (059) reads
    /// it from the connection storage, with SqlClient's own timeouts (15 s to connect, 30 s a request).
    /// </summary>
    internal class GeminiDatabaseSettingsService : IGeminiServerService
    {
        private IDatabaseSettings _settings;

        public void StartService(IGeminiRequestContext requestContext)
        {
        }

        public void StopService(IGeminiRequestContext requestContext)
        {
        }

        public IDatabaseSettings ReadSettings(IGeminiRequestContext requestContext)
        {
            return _settings ?? (_settings = new DatabaseSettings(new DatabaseConnectionInfoFromStorage(SqlConnectionServerType.ManagementServer)));
        }
    }

    /// <summary>
    /// The management server's database settings (VmoLogManager reads them under this name).
    /// </summary>
    internal sealed class DatabaseSettings : IDatabaseSettings
    {
        private readonly IDatabaseConnectionInfo _connectionInfo;

        public DatabaseSettings(IDatabaseConnectionInfo connectionInfo)
        {
            _connectionInfo = connectionInfo;
        }

        public int ConnectionTimeout { get; set; } = 15000;
        public int DeadlockPause { get; set; } = 1;
        public int DeadlockRetries { get; set; } = 3;
        public TimeSpan ExecutionTimeThreshold { get; set; } = TimeSpan.FromSeconds(30);
        public int RequestTimeout { get; set; } = 30000;
        public string ConnectionString => _connectionInfo.ConnectionString;

        public ISqlConnectionManager GetSqlConnectionManager()
        {
            return new SqlConnectionManager(_connectionInfo);
        }
    }
}
