/*
 * Holds the settings shared by every configuration variant; they are fixed at construction and
 * read-only afterwards.
 */
namespace VideoOS.SqlUpdate.Core.Configuration
{
    public abstract class AppConfigBase
    {
        public string Product { get; }
        public string AccountName { get; }
        public string Password { get; }
        public string DbSchema { get; }
        public SqlUpdateAction SqlUpdateAction { get; }
        public bool ScriptsUsePlaceholders { get; }

        public AppConfigBase(SqlUpdateAction sqlUpdateAction, bool scriptsUsePlaceholders, string product = default, string accountName = default, string password = default, string dbSchema = default)
        {
            SqlUpdateAction = sqlUpdateAction;
            ScriptsUsePlaceholders = scriptsUsePlaceholders;

            Product = product;
            AccountName = accountName;
            Password = password;
            // A null schema falls back to dbo, so DbSchema is never null, while the other optional
            // values may stay null.
            DbSchema = dbSchema ?? "dbo";
        }
    }
}
