using System.Collections.Generic;
using Newtonsoft.Json;

namespace VideoOS.Diagnostics.Logging
{
    /// <summary>
    /// Configuration defining logging
    /// </summary>
    public class PersistedLogConfiguration
    {
        /// <summary>
        /// Returns the configuration for a console target. If null then logging to console is inactive.
        /// </summary>
        [JsonProperty]
        public ConsoleTargetConfiguration ConsoleTargetConfiguration { get; private set; }

        /// <summary>
        /// Returns the configuration for a file target. If null then logging to file is inactive.
        /// </summary>
        [JsonProperty]
        public FileTargetConfiguration FileTargetConfiguration { get; private set; }

        /// <summary>
        /// Returns the configuration for multile file targets. 
        /// </summary>
        [JsonProperty]
        public AdditionalFileTargetConfiguration AdditionalFileTargetConfiguration { get; private set; }

        /// <summary>
        /// Will enable/disable asynchronous logging.
        /// </summary>
        [JsonProperty]
        public bool LogAsync { get; private set; } = false;

        /// <summary>
        /// Suppress the messages containing the key words -- case insensitive currently
        /// </summary>
        [JsonProperty]
        public IEnumerable<string> MessageSuppressingKeyWords { get; private set; } = new List<string>();
    }
}
