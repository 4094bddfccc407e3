using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace VideoOS.Common.Logging
{
    /// <summary>
    /// JSON section classes. Properties have private setters and are filled only by the
    /// Newtonsoft.Json deserializer through [JsonProperty].
    /// </summary>
    public class FileTargetConfiguration : FileTargetConfigurationBase { }
    public class ConsoleTargetConfiguration : TargetConfiguration { }
    /// <summary>
    /// Name becomes the NLog target name of the additional file log.
    /// </summary>
    public class AdditionalFileTargetConfiguration : FileTargetConfigurationBase
    {
        /// <summary>
        /// Gets the name of the logger
        /// </summary>
        [JsonProperty]
        public string Name { get; private set; }
    }

    public class FileTargetConfigurationBase : TargetConfiguration
    {
        /// <summary>
        /// Gets the log folder to use
        /// </summary>
        [JsonProperty]
        public string LogFolder { get; private set; }
        /// <summary>
        /// Gets a value indicating whether to use archiving
        /// </summary>
        [JsonProperty]
        public bool Archive { get; private set; }
        /// <summary>
        /// Gets the size to above which to archive
        /// </summary>
        [JsonProperty]
        public long ArchiveAboveSize { get; private set; }

        /// <summary>
        /// Get the retention value in days
        /// </summary>
        [JsonProperty]
        public int RetentionTimeDays { get; private set; }

    }

    public class TargetConfiguration
    {
        /// <summary>
        /// Gets the log level
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public LogLevels LogLevel { get; private set; }
    }
}
