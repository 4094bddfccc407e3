/*
 * Stores rules in three dictionaries, split into counter, non-counter and multi-counter rules,
 * plus the current list of rule configurations. The multi-counter map is seeded at construction
 * with three rules, each keyed by one of the constant identifiers and tied to a counter category
 * path.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using VideoOS.DataCollector.Service.Rule.Entities.Rules;
using VideoOS.DataCollector.Service.Rule.RuleConfiguration.Refresh.EventHandlers.RefreshRules;

namespace VideoOS.DataCollector.Service.Persistence;

public class RuleRepository : IRuleRepository
{
    internal const string DiskFreeSpace = "47B9163F-D9EB-43B4-BB3F-4BCCA591D5F4";
    internal const string DatabaseAvailableState = "E8240A18-9A93-424D-B45C-E83DCDD99EB5";
    internal const string ArchiveAvailableState = "D128E0E8-57E5-481E-8936-74423687CA82";
    public ConcurrentDictionary<string, IRule> CounterRules { get; } =
        new ConcurrentDictionary<string, IRule>();

    public ConcurrentDictionary<string, IRule> NonCounterRules { get; } =
        new ConcurrentDictionary<string, IRule>();

    /// <summary>
    /// Keys are compared case-insensitively, so an identifier in lower or upper case finds the same
    /// multi-counter rule.
    /// </summary>
    public ConcurrentDictionary<string, IMultiCounterRule> MultiRules { get; } =
        new ConcurrentDictionary<string, IMultiCounterRule>(StringComparer.OrdinalIgnoreCase);

    public IEnumerable<RefreshRuleConfigurationEventHandler.RuleConfiguration> RuleConfigurations { get; set; } =
        new List<RefreshRuleConfigurationEventHandler.RuleConfiguration>();

    public RuleRepository()
    {
        // The dictionary is new and the three keys are distinct, so TryAdd never finds them
        // present and all three entries are added.
        MultiRules.TryAdd(DiskFreeSpace, new MultiCounterRule("\\VideoOS Recording Server Database Disk", DiskFreeSpace));
        MultiRules.TryAdd(DatabaseAvailableState, new MultiCounterRule("\\VideoOS Recording Server Storage Database", DatabaseAvailableState));
        MultiRules.TryAdd(ArchiveAvailableState, new MultiCounterRule("\\VideoOS Recording Server Storage Archive", ArchiveAvailableState));
    }
}
