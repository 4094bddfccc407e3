using System;

namespace VideoOS.Event.Server.Config.Data
{
    /// <summary>
    /// Class that holds a data xml configuration data cache.
    /// </summary>
    public class ConfigurationDataCacheData
    {
        /// <summary>
        /// LastAccess changes only when Data is assigned or LastAccess is set directly. Reading
        /// Data does not touch it.
        /// </summary>
        private string _data;
        private DateTime _lastAccess;

        /// <summary>
        /// Initializes an instance of an xml configuration data cache object.
        /// </summary>
        /// <param name="data">The actual configuration data that will be uploaded.</param>
        public ConfigurationDataCacheData(string data)
        {
            // Goes through the Data setter, so LastAccess starts at construction time in UTC.
            Data = data;
        }

        /// <summary>
        /// Gets or sets the data of the current configuration cache.
        /// </summary>
        public string Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                // Every assignment refreshes the timestamp in UTC, even if the new value equals
                // the old one.
                LastAccess = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Gets or sets the last access or set time of the configuration cache.
        /// </summary>
        public DateTime LastAccess
        {
            get
            {
                return _lastAccess;
            }
            set
            {
                _lastAccess = value;
            }
        }
    }
}
