using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// The type of a rule.
    /// </summary>
    [Flags]
    public enum RuleType
    {
        /// <summary>
        /// No rule type.
        /// </summary>
        None = 0,

        /// <summary>
        /// An event-based rule.
        /// </summary>
        Event = 1,

        /// <summary>
        /// A time-interval-based rule.
        /// </summary>
        TimeInterval = 2,

        /// <summary>
        /// A timer-based rule.
        /// </summary>
        Timer = 4,

        /// <summary>
        /// A recurring-time-based rule.
        /// </summary>
        RecurringTime = 8,

        /// <summary>
        /// All rule types.
        /// </summary>
        All = 255
    }
}
