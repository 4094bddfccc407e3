/*
 * Lets code obtain database connections through a factory that can be replaced.
 */
using VideoOS.Utilities.Database;

namespace VideoOS.SqlUpdate.Core.Connection
{
    public interface IDatabaseConnectionFactory
    {
        DatabaseConnection CreateConnection(string connectionString);
    }
}
