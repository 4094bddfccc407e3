/*
 * Configures the base database service for the VMS database and adds checks around it. Before any
 * update, it rejects databases older than a minimum version or of a higher type than the
 * configured product maps to. During the update, it refuses to run unless the stored encrypted
 * master key matches the configured one, and afterwards it records the database type for the
 * product. Scripts come from the root of the scripts path rather than from a subfolder.
 */
using System;
using System.Collections.Generic;
using VideoOS.SqlUpdate.Core.Common;
using VideoOS.SqlUpdate.Core.Configuration;
using VideoOS.SqlUpdate.Core.Connection;
using VideoOS.SqlUpdate.Core.Logger;
using VideoOS.SqlUpdate.Core.Operations;
using VideoOS.SqlUpdate.Core.Providers;
using VideoOS.SqlUpdate.Core.Scripts;
using VideoOS.Common.Crypto;

namespace VideoOS.SqlUpdate.Core.Services
{
    public class VmsDbService : BaseDbService
    {
        /// <summary>
        /// Used both to read the database type before updating and to write it afterwards.
        /// </summary>
        private readonly IVmsDbOperations _vmsDbOperations;

        public override string Name { get { return "VMS"; } }

        protected override string ConnectionString { get { return _appConfig.VmsConnectionString; } }

        protected override string ScriptsPath { get { return _appConfig.ScriptsPath; } }

        protected override bool DeleteDatabase { get { return _appConfig.DeleteVmsDb; } }

        public override bool ShouldExecute()
        {
            return !string.IsNullOrEmpty(_appConfig.VmsConnectionString);
        }

        protected override IEnumerable<string> BaselineScriptNames =>
            new List<string>
            {
                "0.0.1.Schemas",
                "0.0.2.UserDefinedTypes",
                "0.0.3.Tables",
                "0.0.4.Data",
                "0.0.5.Indexes",
                "0.0.6.ForeignKeys",
                "0.0.7.UserDefinedFunctions",
                "0.0.8.Views",
                "0.0.9.Triggers",
            };

        /// <summary>
        /// Called by IsReadyToExecute with a non-null version, so its exceptions end in a logged
        /// not-ready result. Version compares component by component, with a missing component
        /// counting as lower: 20.3.19 and 20.3 both fail, while 20.3.20 and 21.1 pass.
        /// </summary>
        protected override void ValidateDbUpdatePossibility(Version currentDbVersion)
        {
            var currentDatabase = ConnectionStringHelper.ExtractDbName(_appConfig.VmsConnectionString);
            var vmsDbVersion320 = new Version("20.3.20");
            if (currentDbVersion != null && currentDbVersion < vmsDbVersion320)
            {
                throw new VmsDbUpdateNotPossibleException(Statics.Messages.VmsDbVersionTooLow(currentDatabase, currentDbVersion, vmsDbVersion320));
            }

            // The type check relies on the enum's ordering; an Unknown type skips it, and the
            // version alone decides.
            var currentDbType = _vmsDbOperations.GetVmsDbType();
            if (currentDbType == VmsDbType.Unknown)
            {
                // database probably is older than the vmsDbVersion320
                // this check will be performed in the future upgrades
                return;
            }

            var newDbType = VmsDbTypeMapper.Map(_appConfig.Product);
            // A current type ordered above the one mapped from the configured product stops the
            // update; equal or lower types pass.
            if (currentDbType > newDbType)
            {
                throw new VmsDbUpdateNotPossibleException(Statics.Messages.VmsDbTypeTooHigh(currentDatabase, currentDbType, newDbType));
            }
        }

        /// <summary>
        /// Supplies six placeholders: the IDP and VMS database names, the plain and encrypted
        /// master key, and the new database's home site id and license TLS data, all taken from the
        /// config.
        /// </summary>
        protected override IEnumerable<KeyValuePair<string, string>> GetScriptContentReplacements()
        {
            var currentDatabase = ConnectionStringHelper.ExtractDbName(_appConfig.VmsConnectionString);

            return new[]
            {
                new KeyValuePair<string, string>("{IdpDatabaseName}", ConnectionStringHelper.ExtractDbName(_appConfig.IdpConnectionString)),
                new KeyValuePair<string, string>("{DatabaseName}", currentDatabase),
                new KeyValuePair<string, string>("{MasterEncryptionKey}", _appConfig.MasterKey),
                new KeyValuePair<string, string>("{EncryptedMasterEncryptionKey}", _appConfig.MasterKeyEncrypted),
                new KeyValuePair<string, string>("{NewDatabaseHomeSiteId}", _appConfig.NewDatabaseHomeSiteId),
                new KeyValuePair<string, string>("{NewDatabaseLicenseTlsData}", _appConfig.NewDatabaseLicenseTlsData),
            };
        }

        /// <summary>
        /// Runs the master key check on its own connection before any script, so a mismatch throws
        /// before snapshot isolation or upgrades touch the database; after the base update, the
        /// database type is written from the configured product.
        /// </summary>
        protected override void UpdateExistingDb()
        {
            // the stored encrypted master key must match the one supplied
            using (var connection = _databaseConnectionFactory.CreateConnection(ConnectionString))
            {
                // Reads the stored key from the row with this fixed Id; the cast gives null when
                // no row comes back.
                var masterKeyQuery = "SELECT TOP 1 [Key] FROM [dbo].[EncryptionKeys] WHERE [Id] = '49c1d447-0c9f-4814-8c34-73937fe87073'";

                using (var command = connection.CreateCommand(masterKeyQuery))
                {
                    var storedMasterKey = (string)command.ExecuteScalar();

                    // A null configured value is compared as an empty string, and the comparison
                    // is ordinal string equality.
                    if (storedMasterKey != (_appConfig.MasterKeyEncrypted ?? string.Empty))
                    {
                        throw new InvalidOperationException("Trying to update database with wrong master key.");
                    }
                }
            }

            base.UpdateExistingDb();

            var currentDbType = VmsDbTypeMapper.Map(_appConfig.Product);
            // IsDatabaseBeforeVersion7 is evaluated before SetVmsDbType is called, so it sees the
            // database as the upgrade left it.
            _vmsDbOperations.SetVmsDbType(currentDbType, isDbBeforeVersion7: _vmsDbOperations.IsDatabaseBeforeVersion7());
        }

        public VmsDbService
        (
            ILogger logger,
            IAppConfigProvider appConfigProvider,
            IMasterDbOperations masterDbOperations,
            IDbOperations dbOperations,
            IVmsDbOperations vmsDbOperations,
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
            _vmsDbOperations = vmsDbOperations ?? throw new ArgumentNullException(nameof(vmsDbOperations));
        }
    }
}
