/*
 * Loads and saves the event server configuration, and loads configuration data by id. Saving takes
 * the new and old timestamps and reports whether it saved along with the resulting timestamp.
 */
using System;
using VideoOS.EventServer.Common.Domain.Config.Data;
using VideoOS.EventServer.Common.Domain.Configuration;

namespace VideoOS.EventServer.Common.Infrastructure.Configuration
{
    public interface IConfigurationRepository
    {
        /// <summary>
        /// Load configuration from server
        /// </summary>
        /// <returns>Root node</returns>
        Tuple<string, DateTime> LoadConfiguration();

        (bool saved, DateTime newTimestamp) SaveConfiguration(Domain.Configuration.Configuration configuration, DateTime newTimestamp, DateTime oldTimestamp);

        ConfigurationData LoadConfigurationData(Guid id);
    }
}
