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
        All = 0xff,
        // The members below are the ones that the admin add-in's rule definitions (080) name. Their values are this tree's
        // own (nothing here gives them): each has a bit of its own above All, and RuleDefinitionAttribute.IsInRuleType
        // tests for any shared bit, so each also carries the rule types it is offered for by RuleDefinitions.GetDefinitionList:
        // time profile conditions for TimeInterval rules, recurring ones for RecurringTime rules, actions for every rule type.
        TimeProfile = 0x100 | TimeInterval,
        Recurring = 0x200 | RecurringTime,
        Action = 0x400 | Event | TimeInterval | Timer | RecurringTime,
        SimpleAction = 0x800 | Event | TimeInterval | Timer | RecurringTime,
        DRARIVELMultiple = 0x1000 | Event | TimeInterval | Timer | RecurringTime,
        StartStopAction = 0x2000 | Event | TimeInterval | Timer | RecurringTime,
        StartStopStopAction = 0x4000 | Event | TimeInterval | Timer | RecurringTime,
        ActionWithConfigurationSupport = 0x8000 | Event | TimeInterval | Timer | RecurringTime,
        MenuCommand = 0x10000 | Event | TimeInterval | Timer | RecurringTime,
        VideoWall = 0x20000 | Event | TimeInterval | Timer | RecurringTime,
        // Stop rule types that the admin add-in's stop actions (080) test for; nothing in this version sets them.
        Always = 0x40000,
        PeriodStart = 0x80000
    }
}
