/*
 * Singleton that hands one settings dictionary from a writer to a reader under a lock. Reading
 * Configuration takes the dictionary and clears it, so each stored set is delivered once and
 * HasConfiguration turns false afterwards.
 */
using System.Collections.Generic;

namespace VideoOS.Mobile.Server.Service.Configuration
{
    internal class ExternalConfig
    {
        ExternalConfig()
        {
        }

        static public ExternalConfig Instance = new ExternalConfig();

        private Dictionary<string, string> _settings;

        private readonly object _locker = new object();

        public bool HasConfiguration
        {
            get
            {
                lock (_locker)
                {
                    return (_settings != null);
                }
            }
        }

        public Dictionary<string, string> Configuration
        {
            get
            {
                Dictionary<string, string> retSettings;
                lock (_locker)
                {
                    retSettings = _settings;

                    // A second read returns null until a new dictionary is assigned.
                    _settings = null; //Clear current settings
                }
                return retSettings;
            }
            set
            {
                lock (_locker)
                {
                    // Assigning null is ignored, so it cannot discard pending settings.
                    if (value != null)
                    {
                        _settings = value;
                    }
                }
            }
        }
    }
}
