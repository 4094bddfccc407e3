using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace VideoOS.Diagnostics.Logging
{
    /// <summary>
    /// File target configuration
    /// </summary>
    public class FileTargetConfiguration:FileTargetConfigurationBase
    {
    }

    /// <summary>
    /// Console target configuration
    /// </summary>
    public class ConsoleTargetConfiguration : TargetConfiguration
    {
    }

    /// <summary>
    /// Additional file target configuration
    /// </summary>
    public class AdditionalFileTargetConfiguration : FileTargetConfigurationBase
    {
        /// <summary>
        /// Becomes the NLog target name for the additional file target.
        /// </summary>
        [JsonProperty]
        public string Name { get; private set; }
    }

    /// <summary>
    /// Base file configuration
    /// </summary>
    public class FileTargetConfigurationBase : TargetConfiguration
    {
        [JsonProperty]
        public string LogFolder { get; private set; }

        /// <summary>
        /// Also controls daily rolling and whether the size limit applies.
        /// </summary>
        [JsonProperty]
        public bool Archive { get; private set; }

        /// <summary>
        /// Get the max size of a log file in bytes until its rolled over or archived depending on <see cref="Archive"/> flag
        /// </summary>
        [JsonProperty]
        public long ArchiveAboveSize { get; private set; }

        /// <summary>
        /// Get a number of days to retain logs.
        /// </summary>
        [JsonProperty]
        public int RetentionTimeDays { get; private set; }
    }

    /// <summary>
    /// Common configuration properties for all logging targets
    /// </summary>
    public class TargetConfiguration
    {
        /// <summary>
        /// Read as a name such as "Warn"; an absent value is Debug, the enum default.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public LogLevels LogLevel { get; private set; }
    }
}
