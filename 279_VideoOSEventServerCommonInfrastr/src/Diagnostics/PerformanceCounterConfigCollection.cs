using System.Configuration;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.Common.Infrastructure.Diagnostics
{
    /// <summary>
    /// Collection class for handling PerformanceCounterConfigElement.
    /// </summary>
    public class PerformanceCounterConfigCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Gives the collection the element type to build for each &lt;add/&gt; entry.
        /// </summary>
        protected override ConfigurationElement CreateNewElement() => new PerformanceCounterConfigElement();

        /// <summary>
        /// The counter attribute is used as the key, so names must be unique and must be present.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element) => ((PerformanceCounterConfigElement)element).Name;
    }
}
