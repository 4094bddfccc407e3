/*
 * Creates a database connection from a connection string; callers dispose it, as VmsDbOperations
 * does with using.
 */
using VideoOS.Utilities.Database;

namespace VideoOS.SqlUpdate.Core.Connection
{
    public class DatabaseConnectionFactory : IDatabaseConnectionFactory
    {
        public DatabaseConnection CreateConnection(string connectionString)
        {
            // The cast gives the null a type, fixing which constructor overload the call binds to.
            return new DatabaseConnection(connectionString, (Microsoft.Extensions.Logging.ILogger)null);
        }
    }
}
