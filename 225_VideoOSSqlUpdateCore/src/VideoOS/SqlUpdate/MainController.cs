using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.SqlUpdate.Core.Common;
using VideoOS.SqlUpdate.Core.Configuration;
using VideoOS.SqlUpdate.Core.Connection;
using VideoOS.SqlUpdate.Core.Operations;
using VideoOS.SqlUpdate.Core.Providers;
using VideoOS.SqlUpdate.Core.Scripts;
using VideoOS.SqlUpdate.Core.Services;
using VideoOS.Utilities.Database.KeyManagement;

namespace VideoOS.SqlUpdate
{
    /// <summary>
    /// Runs the DbService flow for one database and turns every exception into a false result after
    /// logging its message.
    /// </summary>
    internal class MainController : IMainController
    {
        private readonly AppConfig _appConfig;
        private readonly Microsoft.Extensions.Logging.ILogger _logger;
        private readonly IMasterDbOperations _masterDbOperations;
        private readonly IDbOperations _dbOperations;
        private readonly IScriptsCollector _scriptsCollector;
        private readonly IReadOnlyList<ScriptBase> _upgradeScripts;
        private readonly IReadOnlyList<ScriptBase> _baselineScripts;
        private readonly IScriptsExecutor _scriptsExecutor;
        private readonly IDatabaseVersionProvider _databaseVersionProvider;
        private readonly IDatabaseSkuProvider _databaseSkuProvider;
        private readonly IEncryptionKeyCreator _encryptionKeyCreator;

        internal MainController(
            Microsoft.Extensions.Logging.ILogger logger,
            AppConfig appConfig,
            IMasterDbOperations masterDbOperations,
            IDbOperations dbOperations,
            IScriptsCollector scriptsCollector,
            IReadOnlyList<ScriptBase> upgradeScripts,
            IReadOnlyList<ScriptBase> baselineScripts,
            IScriptsExecutor scriptsExecutor,
            IDatabaseVersionProvider databaseVersionProvider,
            IDatabaseSkuProvider databaseSkuProvider,
            IEncryptionKeyCreator encryptionKeyCreator)
        {
            _logger = logger;
            _appConfig = appConfig;
            _masterDbOperations = masterDbOperations;
            _dbOperations = dbOperations;
            _scriptsCollector = scriptsCollector;
            _upgradeScripts = upgradeScripts;
            _baselineScripts = baselineScripts;
            _scriptsExecutor = scriptsExecutor;
            _databaseVersionProvider = databaseVersionProvider;
            _databaseSkuProvider = databaseSkuProvider;
            _encryptionKeyCreator = encryptionKeyCreator;
        }

        public bool Execute()
        {
            try
            {
                var dbService = new DbService(_logger, _appConfig, _masterDbOperations, _dbOperations,
                    _scriptsCollector, _upgradeScripts, _baselineScripts, _scriptsExecutor,
                    _databaseVersionProvider, _databaseSkuProvider, _encryptionKeyCreator);
                // Returns true when DbService decides nothing needs to run, so "nothing to do"
                // counts as success for the caller.
                if (!dbService.ShouldExecute())
                {
                    return true;
                }

                // Builds a label like 'MyDb (dbo)' from the connection string's database name and
                // the schema. It is used in log text and in the failure message.
                var databaseNameAndSchema = "'" + ConnectionStringHelper.ExtractDbName(_appConfig.ConnectionString) +
                                            " (" + _appConfig.DbSchema + ")'";
                _logger.LogInformation("{DatabaseNameAndScnema} is about to execute if all requirements are OK", databaseNameAndSchema);
                if (!dbService.Execute())
                {
                    // A false result from DbService.Execute is turned into an exception so that it
                    // goes through the same catch, log and return-false path as a thrown error.
                    throw new SqlUpdateException(databaseNameAndSchema + " execution has failed");
                }
                _logger.LogInformation("{DatabaseNameAndSchema} has been executed successfully", databaseNameAndSchema);
                return true;
            }
            catch (Exception e)
            {
                // Only the message is logged, without the stack trace.
                _logger.LogError("{Excepton}", e.Message);
                return false;
            }
        }
    }
}
