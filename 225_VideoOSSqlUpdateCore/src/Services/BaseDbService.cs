/*
 * Drives the create-or-upgrade of one database, leaving the connection string, scripts folder,
 * delete flag and baseline names to subclasses. IsReadyToExecute has to run before Execute: it
 * stores the current database version in _currentDbVersion, and Execute uses that field to choose
 * between running baseline scripts and only upgrading. For a locally managed database, Execute may
 * drop and recreate it; it runs baselines when no version is known, collects the upgrade scripts
 * into _validScripts for that version and hands them to the scripts executor. Each connection is
 * created for one step and disposed when that step ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.SqlUpdate.Core.Configuration;
using VideoOS.SqlUpdate.Core.Connection;
using VideoOS.SqlUpdate.Core.Logger;
using VideoOS.SqlUpdate.Core.Operations;
using VideoOS.SqlUpdate.Core.Providers;
using VideoOS.SqlUpdate.Core.Scripts;
using VideoOS.Utilities.Database;

namespace VideoOS.SqlUpdate.Core.Services
{
    public abstract class BaseDbService : IDbService
    {
        /// <summary>
        /// Filled only by CollectUpgradeScripts, in the order the scripts are later passed to the
        /// executor; null until Execute has collected them.
        /// </summary>
        private IReadOnlyList<Script> _validScripts;

        private readonly IMasterDbOperations _masterDbOperations;
        private readonly IScriptsCollector _scriptsCollector;
        private readonly IScriptsExecutor _scriptsExecutor;
        private readonly IDatabaseVersionProviderFactory _databaseVersionProviderFactory;
        private readonly IDatabaseVersionProvider _databaseVersionProvider;

        protected readonly IDatabaseConnectionFactory _databaseConnectionFactory;
        protected readonly IDbOperations _dbOperations;
        protected readonly ILogger _logger;
        protected readonly bool _isExternallyManagedDb;
        protected readonly string _vmsConnectionString;
        protected readonly AppConfig _appConfig;

        private Version _vmsDbVersion;

        /// <summary>
        /// Version read by IsReadyToExecute; null means no version could be read, and Execute
        /// treats that as a database that needs baseline scripts.
        /// </summary>
        private Version _currentDbVersion;

        public abstract string Name { get; }

        public abstract bool ShouldExecute();

        protected abstract string ConnectionString { get; }

        protected abstract string ScriptsPath { get; }

        protected abstract bool DeleteDatabase { get; }

        /// <summary>
        /// Every dependency is checked for null, and the config is read once here, so later changes
        /// behind the provider are not seen; the version provider is also built once, for the
        /// configured DbSchema.
        /// </summary>
        public BaseDbService
        (
            ILogger logger,
            IAppConfigProvider appConfigProvider,
            IMasterDbOperations masterDbOperations,
            IDbOperations dbOperations,
            IScriptsCollector scriptsCollector,
            IScriptsExecutor scriptsExecutor,
            IDatabaseConnectionFactory databaseConnectionFactory,
            IDatabaseVersionProviderFactory databaseVersionProviderFactory
        )
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _masterDbOperations = masterDbOperations ?? throw new ArgumentNullException(nameof(masterDbOperations));
            _dbOperations = dbOperations ?? throw new ArgumentNullException(nameof(dbOperations));
            _scriptsCollector = scriptsCollector ?? throw new ArgumentNullException(nameof(scriptsCollector));
            _scriptsExecutor = scriptsExecutor ?? throw new ArgumentNullException(nameof(scriptsExecutor));
            _databaseConnectionFactory = databaseConnectionFactory ?? throw new ArgumentNullException(nameof(databaseConnectionFactory));
            _databaseVersionProviderFactory = databaseVersionProviderFactory ?? throw new ArgumentNullException(nameof(databaseVersionProviderFactory));

            if (appConfigProvider == null)
            {
                throw new ArgumentNullException(nameof(appConfigProvider));
            }

            _appConfig = appConfigProvider.Get();
            if (_appConfig == null)
            {
                throw new ArgumentNullException("appConfigProvider.Get()");
            }

            _databaseVersionProvider = _databaseVersionProviderFactory.Create(_logger, _appConfig.DbSchema);
            if (_databaseVersionProvider == null)
            {
                throw new ArgumentNullException("_databaseVersionProvider.Create()");
            }

            _isExternallyManagedDb = _appConfig.IsExternallyManagedDb;
            _vmsConnectionString = _appConfig.VmsConnectionString;
        }

        /// <summary>
        /// The base default is null, the default of the interface type, meaning no replacements;
        /// subclasses return placeholder pairs.
        /// </summary>
        protected virtual IEnumerable<KeyValuePair<string, string>> GetScriptContentReplacements()
        {
            return default;
        }

        /// <summary>
        /// Empty by default; subclasses list their baseline script names, which are passed as-is to
        /// the collector.
        /// </summary>
        protected virtual IEnumerable<string> BaselineScriptNames => new string[0];

        /// <summary>
        /// Hook called from IsReadyToExecute only when a version was read; an exception thrown here
        /// is logged there and makes the service report that it is not ready.
        /// </summary>
        protected virtual void ValidateDbUpdatePossibility(Version currentDbVersion)
        {
        }

        /// <summary>
        /// Returns false without touching the database when ShouldExecute is false, and also when
        /// anything inside throws; true means the version, possibly null, has been stored for
        /// Execute.
        /// </summary>
        public bool IsReadyToExecute()
        {
            if (!ShouldExecute())
            {
                return false;
            }

            try
            {
                // need to clean
                _currentDbVersion = null;

                // Equivalent to: externally managed, or (no delete requested and the database
                // exists). For example, a local database with its delete flag set skips the read,
                // so the version stays null and Execute will run baselines after recreating it.
                if ((!DeleteDatabase && (_isExternallyManagedDb || _masterDbOperations.DbExists(ConnectionString))) || _isExternallyManagedDb)
                {
                    using (var connection = _databaseConnectionFactory.CreateConnection(ConnectionString))
                    {
                        _currentDbVersion = _databaseVersionProvider.GetVersion(connection);
                    }

                    // fallback to Surveillance DB to read version
                    if (_currentDbVersion == null && !_vmsConnectionString.Equals(ConnectionString, StringComparison.Ordinal))
                    {
                        // Reached only when this database gave no version and its connection
                        // string differs ordinally from the VMS one; a second provider with the
                        // same schema reads the VMS database instead, so the VMS version becomes
                        // this service's starting version.
                        var vmsDbVersionProvider = _databaseVersionProviderFactory.Create(_logger, _appConfig.DbSchema);

                        using (var connection = _databaseConnectionFactory.CreateConnection(_vmsConnectionString))
                        {
                            _currentDbVersion = _vmsDbVersion = vmsDbVersionProvider.GetVersion(connection);
                        }
                    }
                }

                if (_currentDbVersion != null)
                {
                    ValidateDbUpdatePossibility(_currentDbVersion);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including a missing database or a rejected version, is logged and
                // reported as not ready rather than rethrown.
                _logger.LogError(ex);
                return false;
            }
        }

        #region collect

        /// <summary>
        /// Builds the upgrade list in three groups: versioned scripts for the current version with
        /// temp scripts included, then every script in the Temp folder with post-scripts attached,
        /// then every stored procedure without post-scripts.
        /// </summary>
        private void CollectUpgradeScripts()
        {
            var validScripts = new List<Script>();

            // collect temp scripts for current version
            validScripts.AddRange(_scriptsCollector.GetVersionedScripts(ScriptsPath, _currentDbVersion, addTempScripts: true));

            // run one time scripts for current version, always executed
            validScripts.AddRange(_scriptsCollector.GetAllScripts(Path.Combine(ScriptsPath, "Temp"), isTemp: true, addPostScript: true));

            // stored procedures
            validScripts.AddRange(_scriptsCollector.GetAllScripts(Path.Combine(ScriptsPath, "StoredProcedures"), isTemp: false, addPostScript: false));

            _validScripts = validScripts;
        }

        #endregion

        #region execute

        /// <summary>
        /// Always returns true when it completes; every failure leaves as an exception. It needs
        /// IsReadyToExecute first, otherwise _currentDbVersion is null and baselines run even on an
        /// existing database.
        /// </summary>
        public bool Execute()
        {
            _logger.LogInformation(Name + " installation started");

            var needsBaselineScripts = _currentDbVersion == null;

            if (!_isExternallyManagedDb)
            {
                // Dropping happens first, so a deleted database is then seen as missing, recreated
                // and given baselines.
                DropDbIfRequested();

                if (!_masterDbOperations.DbExists(ConnectionString))
                {
                    CreateNewDb();

                    needsBaselineScripts = true;
                }
            }

            if (needsBaselineScripts)
            {
                RunBaselineScripts();

                // Re-read after the baselines so that upgrade scripts are collected from the
                // version the baselines left behind.
                using (var connection = _databaseConnectionFactory.CreateConnection(ConnectionString))
                {
                    _currentDbVersion = _databaseVersionProvider.GetVersion(connection);
                }
            }
            else if (_appConfig.IsExternallyManagedDb && (_appConfig.DeleteVmsDb || _appConfig.DeleteIdpDb || _appConfig.DeleteIncidentManagerDb || _appConfig.DeleteLogServerDb))
            {
                // Reached only when no baselines are needed. Any of the four delete flags blocks
                // this, not just this service's own, so for example DeleteIdpDb on an externally
                // managed setup also stops the VMS service.
                throw new InvalidArgException(Statics.Messages.NotPossibleToDeleteDbOnExternallyManagedDb);
            }

            // Collection needs the final _currentDbVersion, so it comes after the baselines and
            // before the update.
            CollectUpgradeScripts();

            UpdateExistingDb();

            _logger.LogInformation(Name + " installation has ended");
            _logger.LogInformation(string.Empty);

            return true;
        }

        /// <summary>
        /// Does nothing unless the delete flag is set and the database exists, so a missing
        /// database is not an error.
        /// </summary>
        private void DropDbIfRequested()
        {
            if (!DeleteDatabase || !_masterDbOperations.DbExists(ConnectionString))
            {
                return;
            }

            var db = ConnectionStringHelper.ExtractDbName(ConnectionString);

            _logger.LogInformation("Deleting current " + Name + " database: " + db);

            _masterDbOperations.DropDb(ConnectionString);

            _logger.LogInformation(Name + " database has been deleted");
        }

        private void CreateNewDb()
        {
            var db = ConnectionStringHelper.ExtractDbName(ConnectionString);

            _logger.LogInformation("Create " + Name + " database: " + db);

            _masterDbOperations.CreateDb(ConnectionString);

            _logger.LogInformation(Name + " database has been created");
        }

        /// <summary>
        /// A null list from the collector skips baselines silently; otherwise all baselines run on
        /// one connection with null passed for the version provider and schema, unlike the upgrade
        /// run.
        /// </summary>
        private void RunBaselineScripts()
        {
            var baselineScripts = _scriptsCollector.GetBaselineScripts(BaselineScriptNames);

            if (baselineScripts == null)
            {
                return;
            }

            _logger.LogDebug("Executing Baseline scripts");

            using (var connection = _databaseConnectionFactory.CreateConnection(ConnectionString))
            {
                _scriptsExecutor.Execute(connection, baselineScripts, GetScriptContentReplacements(), null, null);
            }

            _logger.LogDebug("Baseline scripts have been executed");
            _logger.LogDebug(string.Empty);
        }

        /// <summary>
        /// Snapshot isolation is enabled on every run, even when no upgrade scripts were collected;
        /// the scripts then run on a second connection and, unlike baselines, receive the version
        /// provider and schema.
        /// </summary>
        protected virtual void UpdateExistingDb()
        {
            var db = ConnectionStringHelper.ExtractDbName(ConnectionString);

            _logger.LogInformation("Enabling snapshot isolation for database " + db);

            using (var connection = _databaseConnectionFactory.CreateConnection(ConnectionString))
            {
                _dbOperations.EnableSnapshotIsolation(connection);
            }

            if (_validScripts == null || _validScripts.Count == 0)
            {
                return;
            }

            _logger.LogInformation("Update " + Name + " database: " + db);

            using (var connection = _databaseConnectionFactory.CreateConnection(ConnectionString))
            {
                _scriptsExecutor.Execute(connection, _validScripts, GetScriptContentReplacements(), _databaseVersionProvider, _appConfig.DbSchema);
            }
        }

        #endregion
    }
}
