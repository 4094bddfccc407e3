using System;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Flag values that can be combined. All = 0xff also covers bits that have no name yet.
    /// </summary>
    [Flags]
    public enum RuleType
    {
        None = 0x00,
        Event = 0x01,
        TimeInterval = 0x02,
        Timer = 0x04,
        RecurringTime = 0x08,
        All = 0xff
    }
}
