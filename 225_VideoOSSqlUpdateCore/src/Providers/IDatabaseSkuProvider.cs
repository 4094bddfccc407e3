/*
 * Reads which product type a database is, given a connection and a master key string.
 */
using VideoOS.SqlUpdate.Core.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.SqlUpdate.Core.Providers
{
    public interface IDatabaseSkuProvider
    {
        VmsDbType GetSku(DatabaseConnection databaseConnection, string masterKey);
    }
}
