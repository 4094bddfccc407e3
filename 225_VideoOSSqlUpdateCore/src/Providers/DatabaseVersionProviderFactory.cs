/*
 * Creates a DatabaseVersionProvider for a given logger and schema, so callers get version
 * providers through an interface.
 */
using Microsoft.Extensions.Logging;

namespace VideoOS.SqlUpdate.Core.Providers
{
    internal class DatabaseVersionProviderFactory : IDatabaseVersionProviderFactory
    {
        public IDatabaseVersionProvider Create(ILogger logger, string dbSchema)
        {
            return new Providers.DatabaseVersionProvider(logger, dbSchema);
        }
    }
}
