using NLog;

namespace VideoOS.Common.Telemetry.Configuration
{
    /// <summary>
    /// Configuration for localized logging.
    /// </summary>
    public class LocalizedLoggerConfiguration : LoggerConfiguration
    {
        /// <summary>
        /// Gets or sets the string specifies the language formatting of the NLog configuration.
        /// </summary>
        public string LogLanguage { get; set; }
    }
}
