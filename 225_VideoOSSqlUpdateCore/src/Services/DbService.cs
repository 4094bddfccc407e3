/*
 * Validates a target SQL database and then creates, recreates or upgrades it by running script
 * sets through an executor. Execute calls Validate, which uses DoValidate to look at whether the
 * database exists, the configured action and the stored version, and returns a flag set (Create,
 * Delete, EmptyDatabase, Upgrade) together with Success. DoExecute then acts on those flags in a
 * fixed order: drop, create, key setup, baseline scripts, version read, compatibility level, then
 * upgrade scripts. Most helpers are static and take every dependency as a parameter, so the
 * instance only holds the injected services and passes them through. When placeholders are
 * enabled, script text has database names, master key values and a generated encrypted TLS blob
 * substituted in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Crypto;
using VideoOS.SqlUpdate.Core.Common;
using VideoOS.SqlUpdate.Core.Configuration;
using VideoOS.SqlUpdate.Core.Connection;
using VideoOS.SqlUpdate.Core.Operations;
using VideoOS.SqlUpdate.Core.Providers;
using VideoOS.SqlUpdate.Core.Scripts;
using VideoOS.SqlUpdate.Resources;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Database.KeyManagement;

namespace VideoOS.SqlUpdate.Core.Services
{
    internal class DbService : IDbService
    {
        private readonly IMasterDbOperations _masterDbOperations;
        private readonly IScriptsCollector _scriptsCollector;
        /// <summary>
        /// Full list of versioned upgrade scripts. CollectUpgradeScripts filters it against the
        /// current database version, and ValidateDbUpdatePossibility uses its highest version as
        /// the ceiling.
        /// </summary>
        private readonly IReadOnlyList<ScriptBase> _upgradeScripts;
        /// <summary>
        /// Scripts run only when validation reports EmptyDatabase, before the version is read and
        /// upgrade scripts are chosen.
        /// </summary>
        private readonly IReadOnlyList<ScriptBase> _baselineScripts;
        private readonly IScriptsExecutor _scriptsExecutor;
        private readonly IDatabaseVersionProvider _databaseVersionProvider;
        private readonly IDbOperations _dbOperations;
        private readonly ILogger _logger;
        private readonly IEncryptionKeyCreator _encryptionKeyCreator;
        private readonly IDatabaseSkuProvider _databaseSkuProvider;
        private readonly AppConfig _appConfig;

        /// <summary>
        /// Every dependency is required, and a null argument throws ArgumentNullException at
        /// construction. Nothing is validated against the database until Execute runs.
        /// </summary>
        public DbService(
            ILogger logger,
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
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _appConfig = appConfig ?? throw new ArgumentNullException(nameof(appConfig));
            _masterDbOperations = masterDbOperations ?? throw new ArgumentNullException(nameof(masterDbOperations));
            _dbOperations = dbOperations ?? throw new ArgumentNullException(nameof(dbOperations));
            _scriptsCollector = scriptsCollector ?? throw new ArgumentNullException(nameof(scriptsCollector));
            _upgradeScripts = upgradeScripts ?? throw new ArgumentNullException(nameof(upgradeScripts));
            _baselineScripts = baselineScripts ?? throw new ArgumentNullException(nameof(baselineScripts));
            _scriptsExecutor = scriptsExecutor ?? throw new ArgumentNullException(nameof(scriptsExecutor));
            _databaseVersionProvider = databaseVersionProvider ?? throw new ArgumentNullException(nameof(databaseVersionProvider));
            _databaseSkuProvider = databaseSkuProvider ?? throw new ArgumentNullException(nameof(databaseSkuProvider));
            _encryptionKeyCreator = encryptionKeyCreator ?? throw new ArgumentNullException(nameof(encryptionKeyCreator));
        }

        /// <summary>
        /// The update is only attempted when a primary connection string is configured. An empty
        /// string counts the same as null.
        /// </summary>
        public bool ShouldExecute()
        {
            return !string.IsNullOrEmpty(_appConfig.ConnectionString);
        }

        /// <summary>
        /// Builds the token-to-value pairs the executor substitutes into script text. It returns
        /// null rather than an empty list when placeholders are off, and both the baseline and
        /// upgrade runs pass that result straight through.
        /// </summary>
        protected static IEnumerable<KeyValuePair<string, string>> GetScriptContentReplacements(AppConfig appConfig, string masterKey, string masterKeyEncrypted)
        {
            if (!appConfig.ScriptsUsePlaceholders)
            {
                return null;
            }

            var dbName = ConnectionStringHelper.ExtractDbName(appConfig.ConnectionString);
            var idpDbName = ConnectionStringHelper.ExtractDbName(appConfig.SecondaryConnectionString);
            // Produces a fresh encrypted TLS blob on every call, so baseline and upgrade runs each
            // get their own. An empty master key yields an empty string.
            var licenseTlsData = CreateLicenseTlsData(appConfig.NewDatabaseHomeSiteId, masterKey);

            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("{IdpDatabaseName}", idpDbName),
                new KeyValuePair<string, string>("{DatabaseName}", dbName),
                new KeyValuePair<string, string>("{MasterEncryptionKey}", masterKey),
                new KeyValuePair<string, string>("{EncryptedMasterEncryptionKey}", masterKeyEncrypted),
                new KeyValuePair<string, string>("{NewDatabaseHomeSiteId}", appConfig.NewDatabaseHomeSiteId),
                new KeyValuePair<string, string>("{NewDatabaseLicenseTlsData}", licenseTlsData),
                new KeyValuePair<string, string>("{target}", dbName),
                new KeyValuePair<string, string>("{source}", idpDbName),
            };
        }

        /// <summary>
        /// Checks an existing, versioned database for upgrade blockers: a version below the
        /// configured minimum, a version above every upgrade script, or a stored SKU higher than
        /// the product's SKU. It returns plain Success when none apply, and DoValidate compares
        /// against that exact value.
        /// </summary>
        protected static DatabaseValidationResult ValidateDbUpdatePossibility(AppConfig appConfig, string masterKey, Version currentDbVersion, IDatabaseSkuProvider databaseSkuProvider, IReadOnlyList<ScriptBase> upgradeScripts, ILogger logger)
        {
            var dbNameWithSchema = $"{ConnectionStringHelper.ExtractDbName(appConfig.ConnectionString)}.{appConfig.DbSchema}";
            VmsDbType sku;

            // Both version checks are skipped entirely when no minimum version is configured. A
            // malformed value makes the Version constructor throw.
            if (!string.IsNullOrEmpty(appConfig.MinimumSupportedVersion))
            {
                var minSupportedVersion = new Version(appConfig.MinimumSupportedVersion);
                // Example: minimum "2.0" and current 1.5 gives VersionTooLow.
                if (currentDbVersion < minSupportedVersion)
                {
                    return new DatabaseValidationResult(DatabaseValidationStatus.VersionTooLow, string.Format(Resources.Resources.DatabaseValidation_VersionTooLow, dbNameWithSchema, currentDbVersion, minSupportedVersion));
                }
                
                if (upgradeScripts != null && upgradeScripts.Count > 0)
                {
                    var maxUpgradeScriptVersion = upgradeScripts.Max(x => x.Version);
                    // Example: upgrade scripts top out at 3.0 and the database reports 3.1, so the
                    // run is refused as a version downgrade.
                    if (currentDbVersion > maxUpgradeScriptVersion)
                    {
                        // For now we don't support downgrade of the DB version since some of the scripts are executed in all circumstances, and not only if the version is updated.

                        return new DatabaseValidationResult(DatabaseValidationStatus.DatabaseVersionDowngradeNotSupported, string.Format(Resources.Resources.DatabaseValidation_DatabaseVersionDowngradeNotSupported, dbNameWithSchema, currentDbVersion, maxUpgradeScriptVersion));
                    }
                }
            }
            
            using (var dbConn = new DatabaseConnection(appConfig.ConnectionString, logger))
            {
                // The master key is passed in because reading the SKU needs it. During validation
                // it can be empty when placeholders are off or no key exists yet.
                sku = databaseSkuProvider.GetSku(dbConn, masterKey);
            }
            
            // A database whose SKU cannot be determined is allowed through without the product
            // comparison.
            if (sku == VmsDbType.Unknown)
            {
                logger.LogInformation("Unknown VMSDbType");
                return new DatabaseValidationResult(DatabaseValidationStatus.Success, string.Empty);
            }
            
            if (string.IsNullOrEmpty(appConfig.Product))
            {
                // The product name is only required once a known SKU has been read; missing it is
                // an exception, not a validation result.
                throw new ArgumentNullException(nameof(appConfig.Product));
            }

            var appSku = VmsDbTypeMapper.Map(appConfig.Product);
            if (sku > appSku)
            {
                // For now we don't support downgrade of the DB sku
                // VmsDbTypes are simply the order of the skus. So it is easy to compare which is a downgrade

                return new DatabaseValidationResult(DatabaseValidationStatus.DatabaseTypeDowngradeNotSupported, string.Format(Resources.Resources.DatabaseValidation_DatabaseTypeDowngradeNotSupported, dbNameWithSchema, sku, appSku));
            }
            
            return new DatabaseValidationResult(DatabaseValidationStatus.Success, string.Empty);
        }

        /// <summary>
        /// Chooses and orders the scripts for an upgrade. Versioned scripts newer than the database
        /// come first in ascending version order, then the global folders are appended in this
        /// fixed order: Temp, Functions, StoredProcedures, FinalScripts.
        /// </summary>
        private static IReadOnlyList<ScriptBase> CollectUpgradeScripts(Version currentDbVersion, IReadOnlyList<ScriptBase> upgradeScripts, IScriptsCollector scriptsCollector, ILogger logger)
        {
            logger.LogDebug("Getting upgrade scripts to upgrade from version {CurrentDbVersion}", currentDbVersion);

            // We will always run the scripts from "Temp". We cant determine which files to execute, since the scripts might have changed
            // which naming convention and therefor we will run all scripts under the "Temp" folder.
            return upgradeScripts.Where(s => s.Version == null || currentDbVersion == null || s.Version?.CompareTo(currentDbVersion) > 0)
                                .OrderBy(s => s.Version).ToList()
                                .Concat(scriptsCollector.GetGlobalScripts("Temp", currentDbVersion, true))
                                .Concat(scriptsCollector.GetGlobalScripts("Functions", currentDbVersion, false))
                                .Concat(scriptsCollector.GetGlobalScripts("StoredProcedures", currentDbVersion, false))
                                .Concat(scriptsCollector.GetGlobalScripts("FinalScripts", currentDbVersion, false)).ToList();
        }

        /// <summary>
        /// Returns false, after logging, when validation fails. Otherwise it runs the update and
        /// returns true; exceptions thrown during the update itself propagate to the caller.
        /// </summary>
        public bool Execute()
        {
            var dbNameWithSchema = $"{ConnectionStringHelper.ExtractDbName(_appConfig.ConnectionString)}.{_appConfig.DbSchema}";
            _logger.LogInformation("Update process started for database '{DatabaseNameWithSchema}'.", dbNameWithSchema);
            // The key creator is passed where a key reader is expected, so the same object both
            // reads keys here and creates them later in DoExecute.
            var validationResult = Validate(_appConfig, _dbOperations, _databaseVersionProvider, _databaseSkuProvider, _upgradeScripts, _encryptionKeyCreator, _logger);
            if (!validationResult.Status.HasFlag(DatabaseValidationStatus.Success))
            {
                _logger.LogError("{ErrorMessage}", validationResult.ErrorMessage);
                return false;
            }
            
            _logger.LogInformation("Executing update for database '{DatabaseNameWithSchema}'.", dbNameWithSchema);
            DoExecute(_appConfig, validationResult.Status, _dbOperations, _databaseVersionProvider, _masterDbOperations, _baselineScripts, _upgradeScripts, _scriptsCollector, _scriptsExecutor, _encryptionKeyCreator, _logger);
            _logger.LogInformation("Done executing update for database '{DatabaseNameWithSchema}'.", dbNameWithSchema);
            return true;
        }

        /// <summary>
        /// Public static entry point that logs around DoValidate and also logs the error message of
        /// a failed result. It makes no changes to the database.
        /// </summary>
        public static DatabaseValidationResult Validate(AppConfig appConfig, IDbOperations dbOperations, IDatabaseVersionProvider databaseVersionProvider, IDatabaseSkuProvider databaseSkuProvider, IReadOnlyList<ScriptBase> upgradeScripts, IEncryptionKeyReader encryptionKeyReader, ILogger logger)
        {
            var dbNameWithSchema = $"{ConnectionStringHelper.ExtractDbName(appConfig.ConnectionString)}.{appConfig.DbSchema}";
            logger.LogInformation("Validating database '" + dbNameWithSchema + "'.");
            var validationResult = DoValidate(appConfig, dbOperations, databaseVersionProvider, databaseSkuProvider, encryptionKeyReader, upgradeScripts, logger);
            logger.LogInformation($"Done validating database '{dbNameWithSchema}' Result: '{validationResult.Status}.");
            if (!validationResult.Status.HasFlag(DatabaseValidationStatus.Success))
            {
                logger.LogInformation(validationResult.ErrorMessage);
            }
            
            return validationResult;
        }

        /// <summary>
        /// Applies the validation flags. The order matters: the database must exist before keys and
        /// scripts touch it, and the key setup must come before the master key is read.
        /// </summary>
        private static void DoExecute(AppConfig appConfig, DatabaseValidationStatus databaseValidationStatus, IDbOperations dbOperations, IDatabaseVersionProvider databaseVersionProvider, IMasterDbOperations masterDbOperations, IReadOnlyList<ScriptBase> baselineScripts, IReadOnlyList<ScriptBase> upgradeScripts, IScriptsCollector scriptsCollector, IScriptsExecutor scriptsExecutor, IEncryptionKeyCreator encryptionKeyCreator, ILogger logger)
        {
            Version currentDbVersion = null;

            if (databaseValidationStatus.HasFlag(DatabaseValidationStatus.Delete))
            {
                DropExistingDb(appConfig, masterDbOperations, logger);
            }

            if (databaseValidationStatus.HasFlag(DatabaseValidationStatus.Create))
            {
                CreateNewDb(appConfig, masterDbOperations, logger);
            }

            // May insert a missing key and password, so the master key read on the next line can
            // succeed on a fresh database.
            UpdatePasswordAndKey(appConfig, encryptionKeyCreator);
            // validateOnly is false, so the key is read without supplying the password.
            var (masterKey, masterKeyEncrypted) = GetMasterKeyAndEncrypted(false, appConfig, encryptionKeyCreator, logger);

            if (databaseValidationStatus.HasFlag(DatabaseValidationStatus.EmptyDatabase))
            {
                RunBaselineScripts(appConfig, masterKey, masterKeyEncrypted, baselineScripts, scriptsExecutor, logger);
            }

            // The version is read only after any baseline scripts, so upgrade script selection
            // starts from whatever version the baseline left.
            using (var dbConn = new DatabaseConnection(appConfig.ConnectionString, logger))
            {
                currentDbVersion = databaseVersionProvider.GetVersion(dbConn);
            }

            UpdateCompatibilityLevel(appConfig, masterDbOperations, dbOperations, logger);

            // The Temp, Functions, StoredProcedures and FinalScripts sets are appended even when
            // no versioned script is newer, so this list is rarely empty.
            var scriptFiles = CollectUpgradeScripts(currentDbVersion, upgradeScripts, scriptsCollector, logger);
            UpdateExistingDb(appConfig, masterKey, masterKeyEncrypted, databaseVersionProvider, dbOperations, scriptFiles, scriptsExecutor, logger);
        }

        /// <summary>
        /// Decides what DoExecute must do. A missing database gives Create (plus EmptyDatabase if
        /// no version is found); an existing database with ReCreate gives Delete, Create and
        /// EmptyDatabase; an existing database with no version gives EmptyDatabase; an existing
        /// versioned database gives Upgrade if ValidateDbUpdatePossibility passes.
        /// </summary>
        private static DatabaseValidationResult DoValidate(AppConfig appConfig, IDbOperations dbOperations, IDatabaseVersionProvider versionProvider, IDatabaseSkuProvider databaseSkuProvider, IEncryptionKeyReader encryptionKeyReader, IReadOnlyList<ScriptBase> upgradeScripts, ILogger logger)
        {
            var exists = dbOperations.DbExists(appConfig.ConnectionString);
            var deleteDbExists = exists && appConfig.SqlUpdateAction == SqlUpdateAction.ReCreate;
            // True whenever the database must be created, whether it is missing or about to be
            // dropped for ReCreate.
            var executeDbValidationResult = !exists || deleteDbExists;
            Version currentDbVersion = null;

            if (deleteDbExists || executeDbValidationResult)
            {
                // Objects-only mode forbids creating a database, so a missing database is a
                // validation failure in that mode.
                if (appConfig.SqlUpdateAction == SqlUpdateAction.CreateOrUpdateDatabaseObjectsOnly)
                {
                    var databaseName1 = ConnectionStringHelper.ExtractDbName(appConfig.ConnectionString);
                    return new DatabaseValidationResult(DatabaseValidationStatus.DatabaseCreationNotSupported, string.Format(Resources.Resources.DatabaseValidation_DatabaseCreationNotSupported, $"{databaseName1}.{appConfig.DbSchema}"));
                }

                var databaseValidationStatus = DatabaseValidationStatus.Success | DatabaseValidationStatus.Create;

                if (deleteDbExists)
                {
                    databaseValidationStatus |= DatabaseValidationStatus.Delete | DatabaseValidationStatus.EmptyDatabase;
                    return new DatabaseValidationResult(databaseValidationStatus, string.Empty);
                }

                if (executeDbValidationResult)
                {
                    // Only a migration-style version provider is asked for a version before
                    // creation; for any other provider the version stays null, so EmptyDatabase is
                    // always added.
                    if (versionProvider.IsMigrationVersionProvider)
                    {
                        using (var dbConn = new DatabaseConnection(appConfig.ConnectionString, logger))
                        {
                            currentDbVersion = versionProvider.GetVersion(dbConn);
                        }
                    }

                    if (currentDbVersion == null)
                    {
                        databaseValidationStatus |= DatabaseValidationStatus.EmptyDatabase;
                    }

                    return new DatabaseValidationResult(databaseValidationStatus, string.Empty);
                }
            }
            
            using (var dbConn = new DatabaseConnection(appConfig.ConnectionString, logger))
            {
                currentDbVersion = versionProvider.GetVersion(dbConn);

            }

            // An existing database without a version is treated as empty: baseline scripts will
            // run, and the SKU and version checks are skipped.
            if (currentDbVersion == null)
            {
                return new DatabaseValidationResult(DatabaseValidationStatus.Success | DatabaseValidationStatus.EmptyDatabase, string.Empty);
            }
            
            // validateOnly is true, so nothing is created here; a missing key yields empty strings
            // instead of failing.
            var (masterKey, _) = GetMasterKeyAndEncrypted(true, appConfig, encryptionKeyReader, logger);
            var valDbResult = ValidateDbUpdatePossibility(appConfig, masterKey, currentDbVersion, databaseSkuProvider, upgradeScripts, logger);

            // Any status other than exactly Success, including a combined flag value, is returned
            // as the failure.
            if (valDbResult.Status != DatabaseValidationStatus.Success)
            {
                return valDbResult;
            }

            var sqlDbVal = DatabaseValidationStatus.Success | DatabaseValidationStatus.Upgrade;
            return new DatabaseValidationResult(sqlDbVal, string.Empty);
        }
        
        private static void DropExistingDb(AppConfig appConfig, IMasterDbOperations masterDbOperations, ILogger logger)
        {
            var dbname = ConnectionStringHelper.ExtractDbName(appConfig.ConnectionString);
            logger.LogInformation("Deleting existing database: {DatabasseName}", dbname);
            masterDbOperations.DropDb(appConfig.ConnectionString);
            logger.LogInformation("Database '{DatabaseName}' has been deleted", dbname);
        }

        private static void CreateNewDb(AppConfig appConfig, IMasterDbOperations masterDbOperations, ILogger logger)
        {
            var dbname = ConnectionStringHelper.ExtractDbName(appConfig.ConnectionString);
            logger.LogInformation("Creating database: {DatabaseName}", dbname);
            masterDbOperations.CreateDb(appConfig.ConnectionString);
            logger.LogInformation("Database '{DatabaseName}' has been created", dbname);
        }

        private static void RunBaselineScripts(AppConfig appConfig, string masterKey, string masterKeyEncrypted, IReadOnlyList<ScriptBase> baselineScripts, IScriptsExecutor scriptsExecutor, ILogger logger)
        {
            if (baselineScripts == null)
            {
                return;
            }

            logger.LogInformation("Executing Baseline scripts");
            using (var dbConn = new DatabaseConnection(appConfig.ConnectionString, logger))
            {
                scriptsExecutor.Execute(dbConn, baselineScripts, GetScriptContentReplacements(appConfig, masterKey, masterKeyEncrypted), null, null);
            }
            logger.LogInformation("Baseline scripts have been executed");
        }

        /// <summary>
        /// First tries to make sure READ_COMMITTED_SNAPSHOT is on, then runs the selected scripts
        /// with placeholder replacements, the version provider and the schema. Unlike the baseline
        /// run, the version provider and schema are passed here.
        /// </summary>
        protected static void UpdateExistingDb(AppConfig appConfig, string masterKey, string masterKeyEncrypted, IDatabaseVersionProvider databaseVersionProvider, IDbOperations dbOperations, IReadOnlyList<ScriptBase> validScripts, IScriptsExecutor scriptsExecutor, ILogger logger)
        {
            var dbName = ConnectionStringHelper.ExtractDbName(appConfig.ConnectionString);
            logger.LogInformation("Updating existing database {DatabaseName}", dbName);

            try
            {
                using (var dbConn = new DatabaseConnection(appConfig.ConnectionString, logger))
                {
                    if (!dbOperations.IsReadCommittedSnapshotIsolationEnabled(dbConn))
                    {
                        logger.LogInformation("Enabling snapshot isolation for database {DatabaseName}", dbName);
                        dbOperations.EnableSnapshotIsolation(dbConn);
                    }
                }
            }
            catch (DatabaseException e)
            {
                logger.LogError("An error occurred: {Exception}\nREAD_COMMITTED_SNAPSHOT could not be checked or enabled for database {DatabaseName}. Please make sure it is enabled to ensure proper performance of the system.", e, dbName);
            }

            // The snapshot isolation step runs even when there are no scripts to execute.
            if (validScripts == null || validScripts.Count == 0)
            {
                return;
            }

            logger.LogInformation("Executing update of database: {DatabaseName}", dbName);
            using (var dbConn = new DatabaseConnection(appConfig.ConnectionString, logger))
            {
                scriptsExecutor.Execute(dbConn, validScripts, GetScriptContentReplacements(appConfig, masterKey, masterKeyEncrypted), databaseVersionProvider, appConfig.DbSchema);
            }
        }

        /// <summary>
        /// Builds a TLS element holding the uppercased home site id and a newly generated RSA key's
        /// XML including private parameters, encrypts it with the master key, and returns it as a
        /// lowercase hex literal. Example: encrypted bytes 0A FF become "0x0aff".
        /// </summary>
        private static string CreateLicenseTlsData(string homeSiteId, string masterKey)
        {
            if (string.IsNullOrEmpty(masterKey))
            {
                // Without a master key nothing can be encrypted, so the placeholder is replaced
                // with an empty string.
                return "";
            }

            var rsa = AsymmetricAlgorithm.Create("RSA");

            var sb = new StringBuilder();
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Encoding = Encoding.Unicode };
            using (var writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("TLS");
                writer.WriteAttributeString("Id", homeSiteId.ToUpperInvariant());
                writer.WriteRaw(rsa.ToXmlString(true));
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            // The capacity is only an initial size hint; the builder grows as the hex digits are
            // appended.
            var stringBuilder = new StringBuilder("0x", sb.Length * 2);
            foreach (var b in Encrypt(sb.ToString(), masterKey))
            {
                stringBuilder.AppendFormat("{0:x2}", b);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes of the text with a symmetric cipher built from the master key
        /// string.
        /// </summary>
        private static byte[] Encrypt(string value, string masterKey)
        {
            var buffer = Encoding.UTF8.GetBytes(value);
            var symmetric = EncryptionFactory.CreateSymmetric(masterKey);
            return symmetric.EncryptSequence(buffer);
        }

        /// <summary>
        /// Prepares key management before the master key is read. A missing key is inserted
        /// together with the configured password; otherwise a supplied password is verified and
        /// saved, and with no password nothing is done.
        /// </summary>
        private static void UpdatePasswordAndKey(AppConfig appConfig, IEncryptionKeyCreator encryptionKeyCreator)
        {
            if (!appConfig.ScriptsUsePlaceholders)
            {
                return;
            }

            if (encryptionKeyCreator.GetKeyManagementState() == KeyManagementState.KeyMissing)
            {
                encryptionKeyCreator.InsertPasswordAndKey(appConfig.Password, appConfig.AccountName);
            }
            else if (appConfig.Password != null)
            {
                encryptionKeyCreator.VerifyAndSavePassword(appConfig.Password, appConfig.AccountName);
            }
        }

        /// <summary>
        /// Returns the master key and its stored encrypted form, both as Base64. Empty strings come
        /// back when placeholders are off, or during validation when no key exists yet.
        /// </summary>
        private static (string masterKey, string masterKeyEncrypted) GetMasterKeyAndEncrypted(bool validateOnly, AppConfig appConfig, IEncryptionKeyReader encryptionKeyReader, ILogger logger)
        {
            if (!appConfig.ScriptsUsePlaceholders)
            {
                return (string.Empty, string.Empty);
            }

            if (validateOnly)
            {
                if (encryptionKeyReader.GetKeyManagementState() == KeyManagementState.KeyMissing)
                {
                    return (string.Empty, string.Empty);
                }

                // During validation the password, when supplied, is used to unlock the key.
                // Without one, the code falls through to the password-less read below.
                if (appConfig.Password != null)
                {
                    var masterKey = Convert.ToBase64String(encryptionKeyReader.GetUnencryptedKey(appConfig.Password));
                    var masterKeyEncrypted = Convert.ToBase64String(encryptionKeyReader.GetKey());
                    return (masterKey, masterKeyEncrypted);
                }
            }

            var mKey = Convert.ToBase64String(encryptionKeyReader.GetUnencryptedKey());
            var mKeyEncrypted = Convert.ToBase64String(encryptionKeyReader.GetKey());
            return (mKey, mKeyEncrypted);
        }

        /// <summary>
        /// Copies the compatibility level reported through the master connection onto the target
        /// database. This is skipped in objects-only mode, which does not change database-level
        /// settings.
        /// </summary>
        private static void UpdateCompatibilityLevel(AppConfig appConfig, IMasterDbOperations masterDbOperations, IDbOperations dbOperations, ILogger logger)
        {
            if (appConfig.SqlUpdateAction == SqlUpdateAction.CreateOrUpdateDatabaseObjectsOnly)
            {
                return;
            }

            var compatibilityLevel = masterDbOperations.GetCompatibilityLevel(appConfig.ConnectionString);
            using (var dbConn = new DatabaseConnection(appConfig.ConnectionString, logger))
            {
                dbOperations.SetCompatibilityLevel(dbConn, compatibilityLevel);
            }
        }
    }
}
