/*
 * Runs a database update in one of two modes, and the mode depends on which constructor built the
 * controller. The first constructor stores the pieces that Execute uses to build a single
 * DbService. That service is asked ShouldExecute first and then Execute, and a failure is turned
 * into a logged error. The second constructor sets only the logger, the configuration provider and
 * a lazily built set of VMS, IDP and Incident Manager services. Execute finds this mode by the
 * provider being non-null and hands over to ExecuteDbServices. In both paths any exception is
 * logged by its message and becomes a false result, so callers see only a bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.SqlUpdate.Core.Common;
using VideoOS.SqlUpdate.Core.Configuration;
using VideoOS.SqlUpdate.Core.Connection;
using VideoOS.SqlUpdate.Core.Operations;
using VideoOS.SqlUpdate.Core.Providers;
using VideoOS.SqlUpdate.Core.Scripts;
using VideoOS.SqlUpdate.Core.Services;
using VideoOS.SqlUpdate.Core.Statics;
using VideoOS.Utilities.Database.KeyManagement;

namespace VideoOS.SqlUpdate
{
    internal class MainController : IMainController
    {
        /// <summary>
        /// Apart from _logger, the fields from here to _encryptionKeyCreator are set only by the
        /// first constructor and stay null when the second one is used.
        /// </summary>
        private readonly AppConfig _appConfig;
        private readonly Microsoft.Extensions.Logging.ILogger _logger;
        private readonly IMasterDbOperations _masterDbOperations;
        private readonly IDbOperations _dbOperations;
        private readonly IScriptsCollector _scriptsCollector;
        /// <summary>
        /// The upgrade and baseline lists are handed to DbService unchanged; this class never reads
        /// them itself.
        /// </summary>
        private readonly IReadOnlyList<ScriptBase> _upgradeScripts;
        private readonly IReadOnlyList<ScriptBase> _baselineScripts;
        private readonly IScriptsExecutor _scriptsExecutor;
        private readonly IDatabaseVersionProvider _databaseVersionProvider;
        private readonly IDatabaseSkuProvider _databaseSkuProvider;
        private readonly IEncryptionKeyCreator _encryptionKeyCreator;

        // The console program's form: it reads the command line and updates each database given.
        private readonly IAppConfigProvider _appConfigProvider;
        /// <summary>
        /// This stays null in single-service mode, because the first constructor does not set it.
        /// </summary>
        private readonly Lazy<BaseDbService[]> _dbServices;

        /// <summary>
        /// UpdateRunner.RunForService calls this constructor; it leaves _appConfigProvider null,
        /// and that is what sends Execute down the single-service path.
        /// </summary>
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

        /// <summary>
        /// The console program's controller: the VMS, IDP and Incident Manager database services
        /// share the operations given here.
        /// </summary>
        internal MainController(
            Core.Logger.ILogger logger,
            IAppConfigProvider appConfigProvider,
            IMasterDbOperations masterDbOperations,
            IDbOperations dbOperations,
            IVmsDbOperations vmsDbOperations,
            IScriptsCollector scriptsCollector,
            IScriptsExecutor scriptsExecutor,
            IDatabaseConnectionFactory databaseConnectionFactory,
            IDatabaseVersionProviderFactory databaseVersionProviderFactory)
        {
            _logger = logger;
            _appConfigProvider = appConfigProvider;
            // Built on the first Execute, once the command line has been found valid, since each
            // service reads the configuration when it is created.
            _dbServices = new Lazy<BaseDbService[]>(() => new BaseDbService[]
            {
                new VmsDbService(logger, appConfigProvider, masterDbOperations, dbOperations, vmsDbOperations, scriptsCollector, scriptsExecutor, databaseConnectionFactory, databaseVersionProviderFactory),
                new IdpDbService(logger, appConfigProvider, masterDbOperations, dbOperations, scriptsCollector, scriptsExecutor, databaseConnectionFactory, databaseVersionProviderFactory),
                new ImDbService(logger, appConfigProvider, masterDbOperations, dbOperations, scriptsCollector, scriptsExecutor, databaseConnectionFactory, databaseVersionProviderFactory),
            });
        }

        public bool Execute()
        {
            // The mode is chosen here: a provider exists only when the second constructor was
            // used.
            if (_appConfigProvider != null)
            {
                return ExecuteDbServices();
            }

            try
            {
                // A new DbService is built on every call, so no service state carries over from
                // one Execute to the next.
                var dbService = new DbService(_logger, _appConfig, _masterDbOperations, _dbOperations,
                    _scriptsCollector, _upgradeScripts, _baselineScripts, _scriptsExecutor,
                    _databaseVersionProvider, _databaseSkuProvider, _encryptionKeyCreator);
                // A database that needs no work counts as success, and nothing is logged for it.
                if (!dbService.ShouldExecute())
                {
                    return true;
                }

                // This is only a label for the log lines; a database named MyDb with schema dbo
                // gives 'MyDb (dbo)'.
                var databaseNameAndSchema = "'" + ConnectionStringHelper.ExtractDbName(_appConfig.ConnectionString) +
                                            " (" + _appConfig.DbSchema + ")'";
                _logger.LogInformation("{DatabaseNameAndScnema} is about to execute if all requirements are OK", databaseNameAndSchema);
                if (!dbService.Execute())
                {
                    // The exception is caught just below, so a failed update ends as a logged
                    // message and a false return rather than reaching the caller.
                    throw new SqlUpdateException(databaseNameAndSchema + " execution has failed");
                }
                _logger.LogInformation("{DatabaseNameAndSchema} has been executed successfully", databaseNameAndSchema);
                return true;
            }
            catch (Exception e)
            {
                // Only the message is logged, and the exception is not rethrown.
                _logger.LogError("{Excepton}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Prints the help, or checks every database given on the command line and then updates
        /// them in turn; a database that is not ready stops the run before any is changed.
        /// </summary>
        private bool ExecuteDbServices()
        {
            // A command line that is not valid has been logged when it was read.
            if (!_appConfigProvider.IsValidConfiguration())
            {
                return false;
            }

            // Help is written straight to the console, not to the logger, and no database is
            // touched.
            if (_appConfigProvider.Get().IsHelp)
            {
                Console.WriteLine(Help.Get());
                return true;
            }

            try
            {
                // Reading Value builds the services on first use. ToList fixes the selection, so
                // ShouldExecute runs once per service and both loops below walk the same list.
                var dbServices = _dbServices.Value.Where(dbService => dbService.ShouldExecute()).ToList();
                // Every selected service is checked before any is updated. This way one service
                // that is not ready stops the run while all databases are still unchanged.
                foreach (var dbService in dbServices)
                {
                    if (!dbService.IsReadyToExecute())
                    {
                        throw new SqlUpdateException(dbService.Name + " database can't be updated");
                    }
                }

                foreach (var dbService in dbServices)
                {
                    // Any result Execute returns is not checked here, so a service can stop the
                    // loop only by throwing. Services that ran before it keep their updates.
                    dbService.Execute();
                }

                // This is also reached when no service was selected, so an empty selection counts
                // as success.
                return true;
            }
            catch (Exception e)
            {
                _logger.LogError("{Exception}", e.Message);
                return false;
            }
        }
    }
}
