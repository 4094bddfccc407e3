/*
 * Supplies the database connection string through a single read-only property.
 */
namespace VideoOS.IdentityServer.Configuration
{
    public interface IDatabaseConfiguration
    {
        string ConnectionString { get; }
    }
}
