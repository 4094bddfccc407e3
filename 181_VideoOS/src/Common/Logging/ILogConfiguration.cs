using System.Collections.Generic;

namespace VideoOS.Common.Logging
{
    /// <summary>
    /// Represent the configuration for a logger
    /// </summary>
    public interface ILogConfiguration
    {
        /// <summary>
        /// Gets the target configurations
        /// </summary>
        IEnumerable<ITargetConfiguration> TargetConfigurations { get; }

        /// <summary>
        /// Gets a value indicating whether to use asynchronous logging
        /// </summary>
        bool LogAsync { get; }

        /// <summary>
        /// Gets keywords to use for surpressing messages containing the keyword
        /// </summary>
        IEnumerable<string> MessageSuppressingKeyWords { get; }
    }
}
