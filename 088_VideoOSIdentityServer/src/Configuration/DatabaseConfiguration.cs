/*
 * Supplies the database connection string, read once in the constructor from
 * SqlConnectionSecureStorage for the IDP server type and fixed afterwards by the private setter.
 */
using VideoOS.Utilities.Database;

namespace VideoOS.IdentityServer.Configuration
{
    public class DatabaseConfiguration : IDatabaseConfiguration
    {
        public DatabaseConfiguration()
        {
            var secureStorage = new SqlConnectionSecureStorage(SqlConnectionServerType.IDP);
            ConnectionString = secureStorage.ReadAndSecureConnectionString();
        }

        /// <summary>
        /// Get the connection string
        /// </summary>
        public string ConnectionString { get; private set; }
    }
}
