/*
 * Creates a new SqlConnector for the given connection string on each call.
 */
namespace VideoOS.CUDAPlugin.Database
{
    public class SqlConnectorFactory : ISqlConnectorFactory
    {
        public ISqlConnector GetSqlConnector(string connectionString)
        {
            return new SqlConnector(connectionString);
        }
    }
}
