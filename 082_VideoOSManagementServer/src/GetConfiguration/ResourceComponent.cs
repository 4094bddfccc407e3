/*
 * Base class that stores a connection string for derived components to read.
 */
namespace VideoOS.Management.Server.GetConfiguration;

internal class ResourceComponent
{
    protected string _connectionString;

    internal ResourceComponent(string connectionString)
    {
        _connectionString = connectionString;
    }
}
