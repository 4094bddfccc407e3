using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace VideoOS.Common.Logging
{
    /// <summary>
    /// Represents the persisted log configuration.
    /// Use to deserialize from json file.
    /// </summary>
    public class PersistedLogConfiguration
    {
        /// <summary>
        /// Gets the configuration for the console log target
        /// </summary>
        [JsonProperty]
        public ConsoleTargetConfiguration ConsoleTargetConfiguration { get; private set; }

        /// <summary>
        /// Gets the configuration for the file target
        /// </summary>
        [JsonProperty]
        public FileTargetConfiguration FileTargetConfiguration { get; private set; }

        /// <summary>
        /// Gets the configuration for the additional file target
        /// </summary>
        [JsonProperty]
        public AdditionalFileTargetConfiguration AdditionalFileTargetConfiguration { get; private set; }

        /// <summary>
        /// Gets true if using asynchronous logging
        /// </summary>
        [JsonProperty]
        public bool LogAsync { get; private set; }

        /// <summary>
        /// Gets a list of keyword strings to suppress on
        /// </summary>
        [JsonProperty]
        public IEnumerable<string> MessageSuppressingKeyWords { get; private set; } = new List<string>();
    }
}
