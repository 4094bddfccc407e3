/*
 * Holds the settings for one SQL update run, all fixed in the constructor. Only the action is
 * required, and the placeholder flag defaults to true. Every other string may stay null, except
 * the schema, which falls back to "dbo". Each instance draws its own id for a new database's home
 * site.
 */
using System;

namespace VideoOS.SqlUpdate.Core.Configuration
{
    public partial class AppConfig
    {
        public string Product { get; }
        public string AccountName { get; }
        public string Password { get; }
        public string DbSchema { get; }
        public SqlUpdateAction SqlUpdateAction { get; }
        public bool ScriptsUsePlaceholders { get; }
        public string MinimumSupportedVersion { get; }
        public string ConnectionString { get; }
        public string SecondaryConnectionString { get; }
        public string NewDatabaseHomeSiteId { get; }

        public AppConfig(
            SqlUpdateAction sqlUpdateAction,
            bool scriptsUsePlaceholders = true,
            string product = null,
            string accountName = null,
            string password = null,
            string dbSchema = null,
            string minimumSupportedVersion = null,
            string connectionString = null,
            string secondaryConnectionString = null)
        {
            SqlUpdateAction = sqlUpdateAction;
            ScriptsUsePlaceholders = scriptsUsePlaceholders;
            Product = product;
            AccountName = accountName;
            Password = password;
            // Only null falls back to "dbo"; an empty string is kept as given.
            DbSchema = dbSchema ?? "dbo";
            MinimumSupportedVersion = minimumSupportedVersion;
            ConnectionString = connectionString;
            SecondaryConnectionString = secondaryConnectionString;
            // A fresh GUID per instance, written in upper-case hex, so two configs never share an
            // id.
            NewDatabaseHomeSiteId = Guid.NewGuid().ToString().ToUpperInvariant();
        }
    }
}
