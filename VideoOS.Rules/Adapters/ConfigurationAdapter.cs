using System;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Rules.Adapters
{
    /// <summary>
    /// The server's configuration tables that the rule engine reads (event types, device and server
    /// groups, time profiles, rule variables, recorders and rules), handed to RuleEngine.SetConfiguration.
    /// </summary>
    public sealed class ConfigurationAdapter
    {
        public ConfigurationAdapter(ConfigurationDataSet configurationDataSet)
        {
            ConfigurationDataSet = configurationDataSet ?? throw new ArgumentNullException("configurationDataSet");
        }

        public ConfigurationDataSet ConfigurationDataSet { get; }
    }
}
