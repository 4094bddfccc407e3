/*
 * Configures the base database service for the Incident Manager database, with its own connection
 * string, scripts subfolder, delete flag and nine baseline scripts.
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
    /// <summary>
    /// GetScriptContentReplacements is not overridden, so scripts here get the base null and no
    /// placeholder replacement, and ValidateDbUpdatePossibility stays a no-op.
    /// </summary>
    public class ImDbService : BaseDbService
    {
        public override string Name { get { return "IncidentManager"; } }

        protected override string ConnectionString { get { return _appConfig.IncidentManagerConnectionString; } }

        /// <summary>
        /// Upgrade, Temp and StoredProcedures scripts are read from the IncidentManager folder
        /// under the configured scripts path.
        /// </summary>
        protected override string ScriptsPath { get { return Path.Combine(_appConfig.ScriptsPath, "IncidentManager"); } }

        protected override bool DeleteDatabase { get { return _appConfig.DeleteIncidentManagerDb; } }

        /// <summary>
        /// Same nine-step order as the other services, with an IM prefix.
        /// </summary>
        protected override IEnumerable<string> BaselineScriptNames =>
            new List<string>
            {
                "IM.0.0.1.Schemas",
                "IM.0.0.2.UserDefinedTypes",
                "IM.0.0.3.Tables",
                "IM.0.0.4.Data",
                "IM.0.0.5.Indexes",
                "IM.0.0.6.ForeignKeys",
                "IM.0.0.7.UserDefinedFunctions",
                "IM.0.0.8.Views",
                "IM.0.0.9.Triggers",
            };

        /// <summary>
        /// A null or empty connection string makes IsReadyToExecute return false, which skips this
        /// database.
        /// </summary>
        public override bool ShouldExecute()
        {
            return !string.IsNullOrEmpty(_appConfig.IncidentManagerConnectionString);
        }

        public ImDbService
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
