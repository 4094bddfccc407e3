/*
 * Creates an ISqlConnector for a given connection string.
 */
namespace VideoOS.CUDAPlugin.Database
{
    public interface ISqlConnectorFactory
    {
        ISqlConnector GetSqlConnector(string connectionString);
    }
}
