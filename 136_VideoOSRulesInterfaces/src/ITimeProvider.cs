using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// A time provider for the rule framework to use.
    /// </summary>
    public interface ITimeProvider
    {
        /// <summary>
        /// Gets the date time now.
        /// </summary>
        DateTime Now { get; }

        /// <summary>
        /// Gets the date time now in UTC format.
        /// </summary>
        DateTime NowUtc { get; }
    }
}
