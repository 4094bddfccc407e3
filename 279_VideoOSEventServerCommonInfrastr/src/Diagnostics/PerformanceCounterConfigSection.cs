using System.Configuration;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.Common.Infrastructure.Diagnostics
{
    /// <summary>
    /// Configuration section for perf counters (config file).
    /// </summary>
    public class PerformanceCounterConfigSection : ConfigurationSection
    {
        /// <summary>
        /// Maps the "PerformanceCounters" child element. Each &lt;add counter="..."/&gt; in it is
        /// keyed by name, so a duplicate name is rejected by the configuration system.
        /// </summary>
        [ConfigurationProperty("PerformanceCounters", IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(PerformanceCounterConfigCollection))]
        public PerformanceCounterConfigCollection PerformanceCounters => (PerformanceCounterConfigCollection)this["PerformanceCounters"];
    }
}
