/*
 * Supplies the IDP database version to UpdateRunner, falling back to a version taken from the MS
 * database whenever the IDP database reports none. Version writes go only to the IDP database.
 */
using System;
using VideoOS.SqlUpdate.Core.Providers;
using VideoOS.Utilities.Database;

namespace VideoOS.Corporate.Database
{
    internal class IDPVersionProvider : IDatabaseVersionProvider
    {
        private readonly IDatabaseVersionProvider _idpVersionProvider;
        private readonly Version _versionFromMs;

        public IDPVersionProvider(Version versionFromMS, IDatabaseVersionProvider idpDatabaseVersionProvider)
        {
            _versionFromMs = versionFromMS;
            _idpVersionProvider = idpDatabaseVersionProvider;
        }

        public bool IsMigrationVersionProvider => true;

        public Version GetVersion(DatabaseConnection connection)
        {
            var version = _idpVersionProvider.GetVersion(connection);
            if (version != null)
                return version;

            // Reached when the IDP provider returns null; the stored MS version is returned
            // instead, and it may itself be null.
            return _versionFromMs;
        }

        public void SetVersion(DatabaseConnection connection, Version version)
        {
            _idpVersionProvider.SetVersion(connection, version);
        }
    }
}
