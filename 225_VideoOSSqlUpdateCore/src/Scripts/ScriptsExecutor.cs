/*
 * Runs scripts in order on one open connection, handing each to IDbOperations.ExecuteScript. That
 * call wraps the script in a transaction when it allows one and records upgrade versions. A null
 * or empty sequence is logged and skipped. The first script that throws ends the loop, so later
 * scripts do not run and earlier ones stay applied.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.SqlUpdate.Core.Operations;
using VideoOS.SqlUpdate.Core.Providers;
using VideoOS.Utilities.Database;

namespace VideoOS.SqlUpdate.Core.Scripts
{
    internal class ScriptsExecutor : IScriptsExecutor
    {
        private readonly ILogger _logger;
        private readonly IDbOperations _dbOperations;

        public ScriptsExecutor(ILogger logger, IDbOperations dbOperations)
        {
            _logger = logger;
            _dbOperations = dbOperations;
        }

        public void Execute(
            DatabaseConnection connection,
            IEnumerable<ScriptBase> scripts,
            IEnumerable<KeyValuePair<string, string>> scriptContentReplacements,
            IDatabaseVersionProvider databaseVersionProvider,
            string dbSchema)
        {
            _logger.LogInformation("Calling Execute on Database: {DatabaseName}", connection.Database);

            // Count() walks the sequence once here, and the foreach walks it again.
            if (scripts == null || scripts.Count() == 0)
            {
                _logger.LogInformation("Scripts collection to execute was empty!");
                return; // nothing to do;
            }

            foreach (var script in scripts)
            {
                _logger.LogInformation("Executing: {ScriptName}", script.Name);
                _dbOperations.ExecuteScript(script, scriptContentReplacements, connection, databaseVersionProvider, dbSchema);
            }
        }
    }
}
