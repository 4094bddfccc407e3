using System.Configuration;

namespace VideoOS.EventServer.Utils.Loggers
{
    /// <summary>
    /// Defines logger settings that can be used for registering (and subsequently end up in LogSettings element in MeltaLioCore.config file)
    /// </summary>
    public class DRARIVELLoggerSettings : ConfigurationSection
    {
        /// <summary>
        /// Not a configuration property, so it is never read from or written to the config file; it
        /// only lives in memory.
        /// </summary>
        private string _logPath;

        /// <summary>
        /// Level defines the minimum log level to actually output to log.
        /// Values can be: Debug, Error, Info
        /// </summary>
        [ConfigurationProperty("level")]
        public string Level
        {
            get
            {
                // Returns null when the attribute is absent, since no default value is declared.
                return (string)this["level"];
            }
            set
            {
                this["level"] = value;
            }
        }

        /// <summary>
        /// <para>Archive defines how log files are archived.</para>
        /// <para>Can be daily (one logfile per day), hourly (one logfile per hour) or session (one logfile per session)</para>
        /// </summary>
        [ConfigurationProperty("archive")]
        public string Archive
        {
            get
            {
                // Stored as free text; nothing here checks it against daily, hourly or session.
                return (string)this["archive"];
            }
            set
            {
                this["archive"] = value;
            }
        }

        /// <summary>
        /// Set current path where files are stored
        /// </summary>
        public string Path
        {
            get
            {
                return _logPath;
            }
            set
            {
                _logPath = value;
            }
        }
    }
}
