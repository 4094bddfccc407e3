/*
 * Entry point for callers that already hold an AppConfig. Run rejects a missing configuration or
 * key creator and fills in defaults for the optional inputs. RunForService then builds the
 * concrete operations, script collector and executor, and passes them to a MainController through
 * its single-service constructor, returning its bool. Before the controller is built,
 * ValidateUniqueVersion rejects an upgrade list with repeated versions. ValidateForService is a
 * separate path that only runs DbService.Validate and returns its result without updating
 * anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.SqlUpdate.Core.Configuration;
using VideoOS.SqlUpdate.Core.Operations;
using VideoOS.SqlUpdate.Core.Providers;
using VideoOS.SqlUpdate.Core.Scripts;
using VideoOS.SqlUpdate.Core.Services;
using VideoOS.SqlUpdate.Core.Common;
using VideoOS.Utilities.Database.KeyManagement;

namespace VideoOS.SqlUpdate
{
    public static class UpdateRunner
    {
        public static bool Run(
            AppConfig appConfig,
            IEncryptionKeyCreator encryptionKeyCreator,
            Microsoft.Extensions.Logging.ILogger logger,
            string embeddedScriptsPath,
            IReadOnlyList<ScriptBase> upgradeList,
            IReadOnlyList<ScriptBase> baselineList,
            IAssemblyWrapper assemblyWrapper,
            IDatabaseVersionProvider databaseVersionProvider = default,
            IDatabaseSkuProvider databaseSkuProvider = default)
        {
            logger.LogInformation("UpdateRunner initializing...");
            // The empty message acts as a blank separator line in the log.
            logger.LogInformation(string.Empty);

            // Missing required inputs are reported as false without throwing; embeddedScriptsPath
            // and assemblyWrapper are not checked here.
            if (appConfig == null)
            {
                logger.LogError("UpdateRunner received null AppConfig.");
                return false;
            }
            if (encryptionKeyCreator == null)
            {
                logger.LogError("UpdateRunner received null encryptionKeyCreator");
                return false;
            }

            try
            {
                var actualDatabaseSkuProvider = databaseSkuProvider ?? new DatabaseSkuProvider();
                // Null script lists are replaced by the shared empty list. A missing version
                // provider is built for the schema named in appConfig.
                return RunForService(appConfig, encryptionKeyCreator, logger, embeddedScriptsPath, assemblyWrapper,
                    upgradeList ?? _emptyScriptList, baselineList ?? _emptyScriptList,
                    databaseVersionProvider ?? new DatabaseVersionProviderFactory().Create(logger, appConfig.DbSchema),
                    actualDatabaseSkuProvider
                    );
            }
            catch (Exception e)
            {
                // Exceptions raised while wiring, such as the ArgumentException from
                // ValidateUniqueVersion, arrive here. MainController.Execute catches its own
                // failures and returns false instead.
                logger.LogWarning("UpdateRunner failed!");
                logger.LogError(e.Message);
                return false;
            }
        }

        private static bool RunForService(
            AppConfig appConfig,
            IEncryptionKeyCreator encryptionKeyCreator,
            Microsoft.Extensions.Logging.ILogger logger,
            string embeddedScriptsPath,
            IAssemblyWrapper assemblyWrapper,
            IReadOnlyList<ScriptBase> upgradeScripts,
            IReadOnlyList<ScriptBase> baselineScripts,
            IDatabaseVersionProvider databaseVersionProvider,
            IDatabaseSkuProvider databaseSkuProvider)
        {
            // Every call builds fresh instances. The same dbOperations object goes to both the
            // executor and the controller, so scripts and service checks share it.
            var masterDbOperations = new MasterDbOperations(logger);
            var dbOperations = new DbOperations(logger);
            var scriptFactory = new ScriptFactory(assemblyWrapper);
            var scriptValidator = new ScriptValidator();
            var scriptsCollector = new ScriptsCollector(logger, scriptFactory, scriptValidator, assemblyWrapper,
                embeddedScriptsPath);
            var scriptsExecutor = new ScriptsExecutor(logger, dbOperations);

            // This runs before the controller exists, so duplicate versions stop the run before
            // any database is touched.
            ValidateUniqueVersion(upgradeScripts);
            var mainController = new MainController(logger, appConfig, masterDbOperations,
            dbOperations, scriptsCollector, upgradeScripts, baselineScripts,
            scriptsExecutor, databaseVersionProvider, databaseSkuProvider, encryptionKeyCreator);
            var success = mainController.Execute();
            return success;
        }

        /// <summary>
        /// Shared by every call in place of a null list; nothing here adds to it.
        /// </summary>
        private static readonly IReadOnlyList<ScriptBase> _emptyScriptList = new List<ScriptBase>();

        /// <summary>
        /// This method validates that no two scripts share the same version
        /// </summary>
        /// <param name="scripts"></param>
        public static void ValidateUniqueVersion(IReadOnlyList<ScriptBase> scripts)
        {
            // Versions are compared with their type's default equality. For example, versions 1,
            // 2, 2 give a count of 3 against 2 distinct values, so this throws. An empty list
            // passes.
            if (scripts.Count() != scripts.Select(s => s.Version).Distinct().Count())
            {
                throw new ArgumentException("Script version is not unique!");
            }
        }



        /// <summary>
        /// Validates the database for use by the service
        /// </summary>
        /// <param name="appConfig"></param>
        /// <param name="databaseVersionProvider">The method for reading current database version</param>
        /// <param name="databaseSkuProvider">The method for reading current database sku</param>
        /// <param name="upgradeScripts"></param>
        /// <param name="encryptionKeyReader"></param>
        /// <param name="logger"></param>
        /// <returns></returns>
        public static DatabaseValidationResult ValidateForService(AppConfig appConfig,
            IDatabaseVersionProvider databaseVersionProvider, IDatabaseSkuProvider databaseSkuProvider
            , IReadOnlyList<ScriptBase> upgradeScripts, IEncryptionKeyReader encryptionKeyReader, Microsoft.Extensions.Logging.ILogger logger)
        {
            // A fresh DbOperations is built for this check only; no scripts are run, and only the
            // validation result is returned.
            var dbOperations = new DbOperations(logger);
            var dbValDbResult = DbService.Validate(appConfig, dbOperations, databaseVersionProvider, databaseSkuProvider, upgradeScripts,
                encryptionKeyReader, logger);
            return dbValDbResult;
        }

    }
}
