/*
 * Configures the base database service for the IDP database: its own connection string, an IDP
 * subfolder of the scripts path, its own delete flag, nine baseline scripts and two database-name
 * placeholders for the scripts.
 */
using System.Collections.Generic;
using System.IO;
using VideoOS.SqlUpdate.Core.Configuration;
using VideoOS.SqlUpdate.Core.Connection;
using VideoOS.SqlUpdate.Core.Logger;
using VideoOS.SqlUpdate.Core.Operations;
using VideoOS.SqlUpdate.Core.Providers;
using VideoOS.SqlUpdate.Core.Scripts;

namespace VideoOS.SqlUpdate.Core.Services
{
    public class IdpDbService : BaseDbService
    {
        public override string Name { get { return "IDP"; } }

        protected override string ConnectionString { get { return _appConfig.IdpConnectionString; } }

        /// <summary>
        /// Versioned, Temp and StoredProcedures scripts are all looked up beneath this IDP
        /// subfolder.
        /// </summary>
        protected override string ScriptsPath { get { return Path.Combine(_appConfig.ScriptsPath, "IDP"); } }

        protected override bool DeleteDatabase { get { return _appConfig.DeleteIdpDb; } }

        /// <summary>
        /// Listed in the order they are handed to the collector: schemas and types first, then
        /// tables and data, indexes, foreign keys, functions, views and triggers.
        /// </summary>
        protected override IEnumerable<string> BaselineScriptNames =>
            new List<string>
            {
                "IDP.0.0.1.Schemas",
                "IDP.0.0.2.UserDefinedTypes",
                "IDP.0.0.3.Tables",
                "IDP.0.0.4.Data",
                "IDP.0.0.5.Indexes",
                "IDP.0.0.6.ForeignKeys",
                "IDP.0.0.7.UserDefinedFunctions",
                "IDP.0.0.8.Views",
                "IDP.0.0.9.Triggers",
            };

        /// <summary>
        /// A null or empty IDP connection string makes IsReadyToExecute return false, so the IDP
        /// database is skipped.
        /// </summary>
        public override bool ShouldExecute()
        {
            return !string.IsNullOrEmpty(_appConfig.IdpConnectionString);
        }

        /// <summary>
        /// {target} gets the database name taken from the IDP connection string and {source} the
        /// one taken from the VMS connection string, so scripts can refer to both databases.
        /// </summary>
        protected override IEnumerable<KeyValuePair<string, string>> GetScriptContentReplacements()
        {
            var targetDatabase = ConnectionStringHelper.ExtractDbName(ConnectionString);
            var sourceDatabase = ConnectionStringHelper.ExtractDbName(_appConfig.VmsConnectionString);

            return new[]
            {
                new KeyValuePair<string, string>("{target}", targetDatabase),
                new KeyValuePair<string, string>("{source}", sourceDatabase),
            };
        }

        public IdpDbService
        (
            ILogger logger,
            IAppConfigProvider appConfigProvider,
            IMasterDbOperations masterDbOperations,
            IDbOperations dbOperations,
            IScriptsCollector scriptsCollector,
            IScriptsExecutor scriptsExecutor,
            IDatabaseConnectionFactory databaseConnectionFactory,
            IDatabaseVersionProviderFactory databaseVersionProviderFactory
        ) : base
        (
            logger,
            appConfigProvider,
            masterDbOperations,
            dbOperations,
            scriptsCollector,
            scriptsExecutor,
            databaseConnectionFactory,
            databaseVersionProviderFactory
        )
        {
        }
    }
}
