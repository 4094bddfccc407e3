using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.EventServer.Alarms.Domain.PropertyUpdate
{
    /// <summary>
    /// Property collector interface
    /// </summary>
    public interface IPropertyCollector
    {
        /// <summary>
        /// Gets the properties for the item
        /// </summary>
        KeyValuePair<string, string>[] Properties { get; }

        /// <summary>
        /// Initializes the property collector
        /// </summary>
        void Init();

        /// <summary>
        /// Closes the property collector
        /// </summary>
        void Close();
    }
}
