using System.Collections.Generic;

namespace VideoOS.EventServer.Alarms.Domain.PropertyUpdate
{
    /// <summary>
    /// Property manager interface
    /// </summary>
    public interface IPropertyManager
    {
        /// <summary>
        /// Gets the properties for the item
        /// </summary>
        KeyValuePair<string, string>[] GetProperties(string key);

        /// <summary>
        /// Starts the background thread
        /// </summary>
        void Start();

        /// <summary>
        /// Closes the background thread
        /// </summary>
        void Close();
    }
}
