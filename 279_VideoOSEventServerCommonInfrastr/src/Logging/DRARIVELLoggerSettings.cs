using System.Configuration;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.Common.Infrastructure.Logging
{
    /// <summary>
    /// DRARIVELLoggerSettings class define a logger from XML config file (app.config or web.config)
    /// </summary>
    public class DRARIVELLoggerSettings : ConfigurationSection
    {
        /// <summary>
        /// Path is not a ConfigurationProperty, so it never comes from the config file and has to
        /// be set in code.
        /// </summary>
        private string _logPath;

        /// <summary>
        /// Constructor
        /// </summary>
        public DRARIVELLoggerSettings()
        {
            // Nothing
        }

        /// <summary>
        /// Level of Log data record by the logger (with the tag name is "level")
        /// </summary>
        [ConfigurationProperty("level")]
        public string Level
        {
            // Returns null when the attribute is absent. DRARIVELLogEntry calls ToLowerInvariant on it
            // only after checking that the settings object is not null.
            get => (string)this["level"];

            set => this["level"] = value;
        }

        /// <summary>
        /// Number of days log is archived (with the tag name is "archive")
        /// </summary>
        [ConfigurationProperty("archive")]
        public string Archive
        {
            // Kept as a string; the caller has to parse it into a day count.
            get => (string)this["archive"];

            set => this["archive"] = value;
        }

        /// <summary>
        /// Path and Main part of Log File Name
        /// </summary>
        public string Path
        {
            get => _logPath; set => _logPath = value;
        }
    }
}
