/*
 * Rebuilds the in-memory rule set when a refreshed rule configuration arrives, then tells the
 * server which rule paths are still active. Handle stores the configurations, and UpdateRules
 * applies them in a set order: special non-counter rules through a lookup table, then rules bound
 * to one counter path, then default rules spread over matching active counter instances. Counter
 * rules live in shared repository dictionaries under a key of rule id plus counter path. Counter
 * rules whose key is not produced in a pass mark their paths obsolete, and rules on those paths
 * are removed with their states reported as deleted or changed.
 */
using MediatR;

using VideoOS.DataCollector.Service.Entities;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterDataCollector;
using VideoOS.DataCollector.Service.Rule.Entities.Rules;
using VideoOS.DataCollector.Service.Rule.Entities.State;
using VideoOS.DataCollector.Service.Rule.Refresh;
using VideoOS.DataCollector.Service.Rule.RuleConfiguration.Commands;
using VideoOS.DataCollector.Service.Persistence;
using System.Collections.Concurrent;

namespace VideoOS.DataCollector.Service.Rule.RuleConfiguration.Refresh.EventHandlers.RefreshRules;

using CounterRuleConfiguration = CounterStateRuleConfiguration;

public class RefreshRuleConfigurationEventHandler(IConfigurationCache configurationCache, IActivePerformanceCounterRepository activePerformanceCounterRepository, IRuleRepository repository, IMediator mediator, IStateHandlerFactory stateHandlerFactory, IInstallerServicesRepository servicesRepository, ILogger<RefreshRuleConfigurationEventHandler> logger, ICounterRuleFactory counterRuleFactory, INvidiaGPURuleFactory nvidiaGPURuleFactory) : INotificationHandler<RefreshRuleConfigurationEvent>
{
    /// <summary>
    /// Keys (rule id plus counter path) marked active by the latest UpdateRules pass.
    /// RemoveObsoleteRules reads it to keep any rule on an obsolete path whose own key is still
    /// active.
    /// </summary>
    private HashSet<string> activeCounterRuleKeys = [];

    public async Task Handle(RefreshRuleConfigurationEvent notification, CancellationToken cancellationToken)
    {
        // A missing notification or payload leaves the repository and all rules untouched.
        if (notification?.Item == null)
        {
            return;
        }

        // A configuration with no counter path is flagged default: it is later applied to every
        // matching active counter instance rather than to one path.
        repository.RuleConfigurations = notification.Item.CounterStateRules
                                                     .Select(r => new RuleConfiguration(r, string.IsNullOrEmpty(r.CounterPath))).ToList();

        List<RuleConfiguration> ruleConfiguration = notification.Item.CounterStateRules.Select(r => new RuleConfiguration(r, string.IsNullOrEmpty(r.CounterPath))).ToList();

        await UpdateRules(activePerformanceCounterRepository.Counters.Values, ruleConfiguration, cancellationToken);

        // Collected after the update so the list reflects added and removed rules. The server is
        // told to drop states for any path not in this list, which may hold duplicates from the
        // three rule collections.
        IEnumerable<string> activeRules = GetActiveRulePaths(repository);
        await mediator.Send(new DeleteNonActiveStatesServerCommand(await configurationCache.GetOrAddDataCollectorIdAsync(cancellationToken), activeRules), cancellationToken);
    }

    /// <summary>
    /// Pairs a rule configuration with whether it is a default rule; both are fixed at
    /// construction.
    /// </summary>
    public class RuleConfiguration
    {
        public RuleConfiguration(CounterRuleConfiguration rule, bool isDefault)
        {
            Rule = rule;
            IsDefault = isDefault;
        }

        public bool IsDefault { get; }

        public CounterRuleConfiguration Rule { get; }
    }

    /// <summary>
    /// Order matters here. Specific rules run before default ones, so a path with its own rule is
    /// skipped during default expansion. The active-key field is set before removal because
    /// RemoveObsoleteRules reads it.
    /// </summary>
    private async Task UpdateRules(ICollection<PerformanceCounterCollector> activePerformanceCounters, List<RuleConfiguration> ruleConfiguration, CancellationToken cancellationToken)
    {
        HashSet<string> activeCounterRules = [];

        Dictionary<string, RuleConfiguration> nonDefaultCounterRules =
            ruleConfiguration.Where(r => !r.IsDefault).ToDictionary(r => r.Rule.CounterPath);

        await UpdateNonCounterRules(ruleConfiguration, cancellationToken);
        activeCounterRules = await UpdateNonDefaultCounterRules(nonDefaultCounterRules, activePerformanceCounters, activeCounterRules, cancellationToken);
        activeCounterRules = await UpdateDefaultCounterRules(nonDefaultCounterRules, ruleConfiguration, activeCounterRules, activePerformanceCounters, cancellationToken);
        activeCounterRuleKeys = activeCounterRules;

        // Any counter rule whose key was not marked active adds its path to the obsolete list. For
        // example, key "R1\C(a)\N" missing from the active set puts "\C(a)\N" on the list.
        await RemoveObsoleteRules(
                                  repository.CounterRules.Where(r => !activeCounterRules.Contains(r.Key)).
                                              Select(r => r.Value.CounterPath).ToArray(), cancellationToken);
    }

    private async Task UpdateNonCounterRules(List<RuleConfiguration> ruleConfiguration, CancellationToken cancellationToken)
    {
        // The table is built on each call, and its keys compare case-insensitively. A rule id
        // matching in any case goes to the mapped handler; rules with other ids are ignored here.
        var nonCounterAddActions = GenerateNonCounterActions();
        foreach (RuleConfiguration config in ruleConfiguration.Where(r => nonCounterAddActions.ContainsKey(r.Rule.CounterRuleId)))
        {
            // The data collector id is fetched for each matched rule and passed to the handler,
            // which works on NonCounterRules directly.
            nonCounterAddActions[config.Rule.CounterRuleId](config.Rule, await configurationCache.GetOrAddDataCollectorIdAsync(cancellationToken));
        }
    }

    private async Task<HashSet<string>> UpdateNonDefaultCounterRules(Dictionary<string, RuleConfiguration> specificCounterRules,
                                                                     ICollection<PerformanceCounterCollector> activePerformanceCounters, HashSet<string> activeCounterRules, CancellationToken cancellationToken)
    {
        foreach (RuleConfiguration ruleConfig in specificCounterRules.Values)
        {
            // Category and counter names match ignoring case. Only the first matching active
            // counter supplies the trigger-per-value flag and the direction.
            PerformanceCounterCollector? performanceCounter = activePerformanceCounters.FirstOrDefault(i => i.CategoryName.Equals(ruleConfig.Rule.CategoryName, StringComparison.OrdinalIgnoreCase)
                                                                                                             && i.CounterName.Equals(ruleConfig.Rule.CounterName, StringComparison.OrdinalIgnoreCase));
            // A rule with no active counter behind it is neither added nor marked active, so an
            // existing rule under its key falls into the obsolete set.
            if (performanceCounter != null && !string.IsNullOrEmpty(ruleConfig.Rule.CounterPath))
            {
                string? ruleId = await AddOrUpdateCounterRule(ruleConfig.Rule, ruleConfig.Rule.CounterPath, false, performanceCounter.TriggerStatePerValue,
                                                              performanceCounter.CounterDirection,
                                                              cancellationToken);
                if (ruleId != null)
                {
                    activeCounterRules.Add(ruleId);
                }
            }
        }

        return activeCounterRules;
    }

    private async Task<HashSet<string>> UpdateDefaultCounterRules(Dictionary<string, RuleConfiguration> specificCounterRules,
                                                                  List<RuleConfiguration> ruleConfiguration, HashSet<string> activeCounterRules,
                                                                  ICollection<PerformanceCounterCollector> activePerformanceCounters, CancellationToken cancellationToken)
    {
        // Each default rule is spread over the active counters. Names here compare
        // case-sensitively, unlike the specific-rule lookup above.
        foreach (RuleConfiguration ruleConfig in ruleConfiguration.Where(r => r.IsDefault))
        {
            IEnumerable<PerformanceCounterCollector> counterInstances =
                activePerformanceCounters.Where(p => p.CategoryName == ruleConfig.Rule.CategoryName && p.CounterName == ruleConfig.Rule.CounterName);

            foreach (PerformanceCounterCollector instance in counterInstances)
            {
                // A path with its own specific rule keeps that rule. Example: a default rule for
                // category C and counter N, instances \C(a)\N and \C(b)\N, and a specific rule for
                // \C(a)\N: only \C(b)\N gets a default rule.
                if (!specificCounterRules.ContainsKey(instance.Path))
                {
                    string? ruleId = await AddOrUpdateCounterRule(ruleConfig.Rule, instance.Path, true, instance.TriggerStatePerValue, instance.CounterDirection, cancellationToken);
                    if (ruleId != null)
                    {
                        activeCounterRules.Add(ruleId);
                    }
                }
            }
        }

        return activeCounterRules;
    }

    /// <summary>
    /// Returns the repository key when the rule is created or refreshed, or null when the factory
    /// rejects the counter. Callers mark only the returned keys active.
    /// </summary>
    private async Task<string?> AddOrUpdateCounterRule(CounterRuleConfiguration ruleConfig, string path, bool isDefault, bool triggerPerValue, bool direction,
                                                       CancellationToken cancellationToken)
    {
        if (!counterRuleFactory.ValidateCounter(ruleConfig, path))
        {
            return null;
        }

        // The key joins the rule id and the path, so "R1" and "\C(a)\N" give "R1\C(a)\N". Removal
        // rebuilds the same key from RuleId plus CounterPath.
        string key = ruleConfig.CounterRuleId+path;
        if (!repository.CounterRules.TryGetValue(key, out IRule? counterRule))
        {
            // A copy of the record with the instance path is used, so one default configuration
            // can serve many paths without being changed.
            CounterRuleConfiguration newRuleConfiguration = ruleConfig with {CounterPath = path};
            // If a multi-counter rule shares this rule id, the new path is registered with it
            // before the per-path rule is created.
            if (repository.MultiRules.TryGetValue(newRuleConfiguration.CounterRuleId, out IMultiCounterRule? multiRule))
            {
                multiRule.RegisterPerformanceCounterInstance(newRuleConfiguration.CounterPath);
            }

            counterRule = counterRuleFactory.CreateCounterRule(await configurationCache.GetOrAddDataCollectorIdAsync(cancellationToken), newRuleConfiguration, isDefault, triggerPerValue, direction, stateHandlerFactory);
            // If another entry appears under the key first, TryAdd keeps that entry and the newly
            // built rule is dropped.
            repository.CounterRules.TryAdd(key, counterRule);
            string logMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture,"Adding system dashboard threshold: Name: {0}, Counter: {1}, Warning: {2}, Critical: {3}, Time: {4}", newRuleConfiguration.Name, path,
                                              newRuleConfiguration.WarningThreshold, newRuleConfiguration.CriticalThreshold, newRuleConfiguration.TimeWindow);
            logger.LogInformation(logMessage);
        }
        else
        {
            // An existing rule is refreshed with the unmodified configuration. The log entry is
            // written only when Refresh reports true.
            if (counterRule.Refresh(ruleConfig))
            {
                string logMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture,"Updating system dashboard threshold: Name: {0}, Counter: {1}, Warning: {2}, Critical: {3}, Time: {4}", ruleConfig.Name, counterRule.CounterPath,
                                                  ruleConfig.WarningThreshold, ruleConfig.CriticalThreshold, ruleConfig.TimeWindow);
                logger.LogInformation(logMessage);
            }
        }

        return key;
    }

    /// <summary>
    /// Removes from the counter rules first, then from the non-counter rules, using the same
    /// obsolete path list.
    /// </summary>
    private async Task RemoveObsoleteRules(string[] obsoleteCounterPaths, CancellationToken cancellationToken)
    {
        await RemoveObsoleteRules(obsoleteCounterPaths, repository.CounterRules, cancellationToken);
        await RemoveObsoleteRules(obsoleteCounterPaths, repository.NonCounterRules, cancellationToken);
    }

    private async Task RemoveObsoleteRules(string[] obsoleteCounterPaths, ConcurrentDictionary<string, IRule> rules, CancellationToken cancellationToken)
    {
        // Matches are gathered first and removed afterwards, so the dictionary is not changed
        // while its values are being enumerated.
        List<IRule> deleteStates = [];

        foreach (string path in obsoleteCounterPaths)
        {
            foreach (IRule rule in rules.Values)
            {
                // Several rules can share one path, so a rule on an obsolete path survives if its
                // own key was marked active.
                if (rule.CounterPath == path && !activeCounterRuleKeys.Contains(rule.RuleId + rule.CounterPath))
                {
                    deleteStates.Add(rule);
                }
            }
        }

        foreach (IRule rule in deleteStates)
        {
            // Removal uses RuleId plus CounterPath as the key. If no entry has that key, nothing
            // is removed or reported.
            if (rules.TryRemove(rule.RuleId+rule.CounterPath, out IRule? deletedRule))
            {
                if (repository.MultiRules.TryGetValue(deletedRule.RuleId, out IMultiCounterRule? multiRule))
                {
                    // Unregistering the path may return a state change. It is sent to the server
                    // as a new state only when the flag is true and the change is non-null.
                    if (await multiRule.UnRegisterPerformanceCounterInstance(deletedRule.CounterPath) is (true, { } stateChange))
                    {
                        StateChangeData state = new(await configurationCache.GetOrAddDataCollectorIdAsync(cancellationToken), rule.RuleId, rule.CounterPath, (int)stateChange.CounterState, stateChange.TriggerValue);
                        await mediator.Send(new StateChangeServerCommand(state), cancellationToken);
                    }

                    // The multi-counter rule is reset after each removed instance, whether or not
                    // a state change was sent.
                    multiRule.ResetState();
                }
                else
                {
                    logger.LogInformation(string.Format("Deleting state: {0} ", deletedRule.CounterPath));
                    // Rules outside a multi-counter rule are reported as deleted with state
                    // Undefined and trigger value -1.
                    await SendDeletedState(deletedRule, new StateChange(State.Undefined, -1F), cancellationToken);
                }
            }
        }
    }

    /// <summary>
    /// Concatenates the paths of counter, non-counter and multi rules without removing duplicates.
    /// </summary>
    private IEnumerable<string> GetActiveRulePaths(IRuleRepository repository)
    {
        List<string> activeRules = repository.CounterRules.Values.Select(r => r.CounterPath).ToList();
        activeRules.AddRange(repository.NonCounterRules.Values.Select(r => r.CounterPath).ToList());
        activeRules.AddRange(repository.MultiRules.Values.Select(r => r.CounterPath).ToList());
        return activeRules;
    }

    private async Task SendDeletedState(IRule rule, StateChange stateChange, CancellationToken stoppingToken)
    {
        DeleteStateChangeData state = new(await configurationCache.GetOrAddDataCollectorIdAsync(stoppingToken), rule.RuleId, rule.CounterPath,
                                          (int)stateChange.CounterState, stateChange.TriggerValue);
        await mediator.Send(new DeleteStateServerCommand(state), stoppingToken);
    }

    private void AddOrUpdateNvidiaGpuRule(CounterRuleConfiguration ruleConfiguration, int dataCollectorId)
    {
        // The path always targets the _total instance. For example, category Cat and counter Ctr
        // give \Cat(_total)\Ctr, and the rule key is the rule id followed by that path.
        var counterPath = string.Format(System.Globalization.CultureInfo.InvariantCulture, @"\{0}(_total)\{1}", ruleConfiguration.CategoryName, ruleConfiguration.CounterName);
        var ruleId      = string.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}{1}", ruleConfiguration.CounterRuleId, counterPath);

        if (!repository.NonCounterRules.TryGetValue(ruleId, out IRule? rule))
        {
            // A new rule gets a copy of the configuration with that path. An existing rule is
            // refreshed with the original configuration, and its Refresh result is ignored.
            CounterRuleConfiguration tempRuleConfiguration = ruleConfiguration with {CounterPath = counterPath};
            NvidiaGPURule            gpuRule               = nvidiaGPURuleFactory.CreateGPURule(dataCollectorId, tempRuleConfiguration, stateHandlerFactory);
            repository.NonCounterRules.TryAdd(ruleId, gpuRule);
            string logMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture,"Adding system dashboard threshold: Name: {0}, Counter: {1}, Warning: {2}, Critical: {3}, Time: {4}", tempRuleConfiguration
                                                                                                                                                     .Name,
                                              tempRuleConfiguration.CounterPath, tempRuleConfiguration.WarningThreshold, tempRuleConfiguration.CriticalThreshold, tempRuleConfiguration.TimeWindow);
            logger.LogInformation(logMessage);
        }
        else
        {
            rule.Refresh(ruleConfiguration);
        }
    }

    /// <summary>
    /// Keeps one service-available rule per installed service. Rules for new services are added,
    /// matched ones are kept, and ServiceAvailableRule entries left unmatched are removed.
    /// </summary>
    private void UpdateServiceAvailableRules(CounterRuleConfiguration ruleConfiguration, int dataCollectorId)
    {
        // Starts as the key of every existing ServiceAvailableRule; entries are struck off as
        // services match.
        HashSet<string> serviceAvailableRules = [];

        foreach (KeyValuePair<string, IRule> rule in repository.NonCounterRules)
        {
            if (rule.Value is ServiceAvailableRule)
            {
                serviceAvailableRules.Add(rule.Key);
            }
        }

        foreach (KeyValuePair<string, string> service in servicesRepository.Services)
        {
            // The key is the rule id followed by the pair's text form, which for a KeyValuePair is
            // "[key, value]".
            string ruleId = ruleConfiguration.CounterRuleId + service.ToString();

            if (!repository.NonCounterRules.ContainsKey(ruleId))
            {
                repository.NonCounterRules.TryAdd(ruleId, ServiceAvailableRuleFactory.CreateServiceAvailableRule(dataCollectorId, ruleConfiguration.Name, service.Value, service.Key, ruleConfiguration.CounterRuleId, stateHandlerFactory));
               }
            else
            {
                serviceAvailableRules.Remove(ruleId);
            }
        }

        // Whatever remains matched no current service. This includes service-available rules
        // registered under a different rule id, since the set was filled by type alone.
        foreach (string rule in serviceAvailableRules)
        {
            repository.NonCounterRules.Remove(rule, out _);
        }
    }

    /// <summary>
    /// Maps fixed rule ids to the handler for that kind of non-counter rule. One id goes to the
    /// service-available update, and three share the NVIDIA GPU handler.
    /// </summary>
    private Dictionary<string, Action<CounterRuleConfiguration, int>> GenerateNonCounterActions()
    {
        return new Dictionary<string, Action<CounterRuleConfiguration, int>>(StringComparer.OrdinalIgnoreCase)
        {
            {"063EC923-9E6B-4A95-B949-AE5A76DB8B5C", UpdateServiceAvailableRules},
            {"FC6A2188-C1AF-48B5-ACB7-E88FE093D30C", AddOrUpdateNvidiaGpuRule},
            {"238C1803-601B-4441-9FDE-46E7CBE2FF6E", AddOrUpdateNvidiaGpuRule},
            {"3732961A-025E-4D80-AEF9-5B884E6B2BAF", AddOrUpdateNvidiaGpuRule}
        };
    }
}
