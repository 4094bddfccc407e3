/*
 * Creates or upgrades the product's three databases in order: MS, then IDP, then IM. Each run goes
 * through UpdateRunner with that database's embedded upgrade and baseline scripts. A separate
 * method validates the MS database for a service. All three runs share one logger, one encryption
 * key creator, one assembly wrapper and one minimum supported version.
 */
using Microsoft.Extensions.Logging;
using VideoOS.SqlUpdate;
using VideoOS.SqlUpdate.Core.Common;
using VideoOS.SqlUpdate.Core.Configuration;
using VideoOS.SqlUpdate.Core.Providers;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Database.KeyManagement;

namespace VideoOS.Corporate.Database
{
    public class Database
    {
        /// <summary>
        /// Passed as the minimum supported version in every AppConfig created in this class.
        /// </summary>
        public const string MINIMUM_SUPPORTED_DATABASE_VERSION = "1.3.16";
        public const string XPCO_SKU = "XPCO";

        public static bool CreateOrUpgradeDatabase(string msConnectionString, string idpConnectionString, string imConnectionString, ILogger logger, string product, IEncryptionKeyCreator encryptionKeyCreator, SqlUpdateAction sqlUpdateAction, string password = null, string accountName = null)
        {
            var msDatabaseVersionProvider = new DatabaseVersionProvider(logger, "dbo");
            // The MS version is read here, before any script runs. An IDP database with no version
            // of its own therefore falls back to the MS version as it stood before this upgrade.
            var idpDatabaseVersionProvider = new IDPVersionProvider(msDatabaseVersionProvider.GetVersion(new DatabaseConnection(msConnectionString, logger)), new DatabaseVersionProvider(logger, "dbo"));
            var imDatabaseVersionProvider = new DatabaseVersionProvider(logger, "dbo");

            logger.LogInformation("Creating or updating database...");

            // The MS and IDP configurations each receive the other database's connection string
            // after their own, while the IM configuration receives only its own.
            var appConfigMS = new AppConfig(sqlUpdateAction, true, product, accountName, password, null, MINIMUM_SUPPORTED_DATABASE_VERSION, msConnectionString, idpConnectionString);
            var appConfigIDP = new AppConfig(sqlUpdateAction, true, product, accountName, password, null, MINIMUM_SUPPORTED_DATABASE_VERSION, idpConnectionString, msConnectionString);
            var appConfigIM = new AppConfig(sqlUpdateAction, true, product, accountName, password, null, MINIMUM_SUPPORTED_DATABASE_VERSION, imConnectionString);

            // One wrapper over the VideoOS.Database assembly serves all three runs, and each run
            // is given its own script namespace.
            var assemblyWrapper = new AssemblyWrapper(logger, "VideoOS.Database");
            var msScripts = new MsScripts(logger, encryptionKeyCreator);
            var idpScripts = new IdpScripts(logger);
            var imScripts = new ImScripts(logger);


            // The short-circuit && skips the IDP update unless the MS update succeeded, and skips
            // the IM update unless both earlier results were true.
            return UpdateRunner.Run(// MS
                                    appConfigMS, encryptionKeyCreator, logger, "VideoOS.Corporate.Database.Scripts.MS", msScripts.GetUpgradeScripts(), msScripts.GetBaselineScripts(),
                                    assemblyWrapper, msDatabaseVersionProvider, new CorporateDatabaseSkuProvider(logger)) &&
                                    // IDP
                                    UpdateRunner.Run(appConfigIDP, encryptionKeyCreator, logger, "VideoOS.Corporate.Database.Scripts.IDP", idpScripts.GetUpgradeScripts(), idpScripts.GetBaselineScripts(),
                                    assemblyWrapper, idpDatabaseVersionProvider) &&
                                    // IM
                                    UpdateRunner.Run(appConfigIM, encryptionKeyCreator, logger, "VideoOS.Corporate.Database.Scripts.IM", imScripts.GetUpgradeScripts(), imScripts.GetBaselineScripts(),
                                    assemblyWrapper, imDatabaseVersionProvider);
        }

        /// <summary>
        /// Checks only the database behind connectionString, using the MS upgrade scripts and the
        /// corporate SKU provider. Unlike the create path, it passes no account name.
        /// </summary>
        public static DatabaseValidationResult ValidateDatabase(string connectionString, string product, IEncryptionKeyReader encryptionKeyReader, string password, SqlUpdateAction sqlUpdateAction, ILogger logger)
        {
            var basicScripts = new MsScripts(logger, encryptionKeyReader);
            var databaseVersionProvider = new DatabaseVersionProvider(logger, "dbo");
            var skuProvider = new CorporateDatabaseSkuProvider(logger);
            var appConfig = new AppConfig(sqlUpdateAction, true, product, null, password, null, MINIMUM_SUPPORTED_DATABASE_VERSION, connectionString);
            return UpdateRunner.ValidateForService(appConfig, databaseVersionProvider, skuProvider, basicScripts.GetUpgradeScripts(), encryptionKeyReader, logger);
        }
    }
}
