/*
 * Keeps the collector's threshold rules in step with rule configurations fetched from the server
 * and samples them on a timer. ApplyDatacollectorConfiguration fetches the configurations once,
 * then UpdateRules builds or refreshes rules keyed by rule id plus counter path: specific-path
 * rules first, then the non-counter handlers, then default rules expanded over each matching
 * counter instance, and finally it drops counter rules that are no longer active. Later updates
 * patch the cached configuration and rerun the same pass. Rules push state changes into one shared
 * StateChangeQueue, either directly or through a multi-counter rule, and each rule subscribes to
 * the recording server up and down events this class forwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Globalization;
using System.ServiceModel;
using VideoOS.Management.Common;
using VideoOS.DataCollector.Media;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// An instance of this class is handed to each service-available rule it creates.
    /// </summary>
    internal class RuleManager : IRuleManager, IRecordingServerStateChangeHandler
    {
        /// <summary>
        /// Each read copies the concurrent map into a new dictionary, giving a snapshot, while the
        /// rule objects themselves are the same references.
        /// </summary>
        internal IReadOnlyDictionary<string, IRule> CounterRules => _counterRules.ToDictionary(c => c.Key, c => c.Value);
        internal IReadOnlyDictionary<string, IRule> NonCounterRules => _nonCounterRules.ToDictionary(c => c.Key, c => c.Value);
        internal IReadOnlyDictionary<string, MultiCounterRule> MultiRules => _multiRules.ToDictionary(c => c.Key, c => c.Value);

        /// <summary>
        /// Keyed by rule id concatenated with counter path, so there is one rule of a kind per
        /// path; e.g. id R1 and path \Cat(a)\Cnt give key R1\Cat(a)\Cnt.
        /// </summary>
        private ConcurrentDictionary<string, IRule> _counterRules;
        /// <summary>
        /// Rules not built from a counter instance: GPU rules are keyed like counter rules, and
        /// service-available rules are keyed by rule id plus the service entry.
        /// </summary>
        private ConcurrentDictionary<string, IRule> _nonCounterRules;
        /// <summary>
        /// Cached configurations, patched by RefreshRuleConfigurationWithUpdates and replayed by
        /// UpdateRules without another fetch; null until the first successful fetch.
        /// </summary>
        private RuleConfiguration[] _ruleConfiguration;
        /// <summary>
        /// Created only once the first configuration pass has completed.
        /// </summary>
        private Timer _ruleSampleTimer;
        /// <summary>
        /// Keyed by rule id; a counter rule whose id matches registers its path here and sends its
        /// states through the multi rule.
        /// </summary>
        private Dictionary<string, MultiCounterRule> _multiRules;
        private INvidiaInformationWrapper _nInfo;
        /// <summary>
        /// Maps a rule id, compared case-insensitively, to the handler that builds its non-counter
        /// rules.
        /// </summary>
        private Dictionary<string, Action<CounterStateRuleConfiguration>> _nonCounterAddActions;
        /// <summary>
        /// Set after the first completed pass; from then on ApplyDatacollectorConfiguration skips
        /// the fetch and reuses the cache.
        /// </summary>
        private bool _ruleConfigurationLoaded = false;
        /// <summary>
        /// Serializes rule map and cache changes against timer sampling; Monitor locks are
        /// reentrant, so nested methods can take it again on the same thread.
        /// </summary>
        private object _configurationLock;
        private IStateQueue _stateQueue;
        private IPerfomanceCounterService _perfomanceCounterService;
        private IConfigurationService _configurationService;
        /// <summary>
        /// Fanned out to each rule subscribed through RegisterRecordingServerEvents.
        /// </summary>
        private event EventHandler RecordingServerDown;
        private event EventHandler RecordingServerUp;

        internal RuleManager(IStateChangeSender stateChangeSender, IPerfomanceCounterService perfomanceCounterService, IConfigurationService configurationService)
            : this(stateChangeSender, perfomanceCounterService, configurationService, new NvidiaInformationWrapper())
        { }

        /// <summary>
        /// The state queue is created before the multi rules because they are built around it.
        /// </summary>
        internal RuleManager(IStateChangeSender stateChangeSender, IPerfomanceCounterService perfomanceCounterService, IConfigurationService configurationService, INvidiaInformationWrapper nvidiaInformationWrapper)
        {


            _perfomanceCounterService = perfomanceCounterService;
            _configurationService = configurationService;
            _configurationLock = new object();
            _counterRules = new ConcurrentDictionary<string, IRule>();
            _nonCounterRules = new ConcurrentDictionary<string, IRule>();
            _stateQueue = new StateChangeQueue(stateChangeSender);
            _multiRules = MultiRuleFactory.CreateMultiRules(_stateQueue);
            _nInfo = nvidiaInformationWrapper;
            _nonCounterAddActions = GenerateNonCounterActions();
        }

        /// <summary>
        /// One factory shared by the counter and GPU rules created here; the initializer runs
        /// before the constructor body.
        /// </summary>
        private IStateHandlerFactory _stateHandlerFactory = new StateHandlerFactory();
        /// <summary>
        /// Rule ids listed here bypass counter rule creation and go to dedicated handlers; several
        /// ids can share one handler.
        /// </summary>
        private Dictionary<string, Action<CounterStateRuleConfiguration>> GenerateNonCounterActions()
        {
            return new Dictionary<string, Action<CounterStateRuleConfiguration>>(StringComparer.OrdinalIgnoreCase)
            {
                ["063EC923-9E6B-4A95-B949-AE5A76DB8B5C"] = UpdateServiceAvailableRules,
                ["FC6A2188-C1AF-48B5-ACB7-E88FE093D30C"] = AddOrUpdateNvidiaGPURule,
                ["238C1803-601B-4441-9FDE-46E7CBE2FF6E"] = AddOrUpdateNvidiaGPURule,
                ["3732961A-025E-4D80-AEF9-5B884E6B2BAF"] = AddOrUpdateNvidiaGPURule
            };
        }

        public void OnRecordingServerDown(object sender, EventArgs args)
        {
            // Does nothing while no rule has subscribed.
            RecordingServerDown?.Invoke(sender, args);
        }

        public void OnRecordingServerUp(object sender, EventArgs args)
        {
            RecordingServerUp?.Invoke(sender, args);
        }

        /// <summary>
        /// On failure or a null rule list the method returns with the flag still unset, so the next
        /// call fetches again; once loaded, a call only reruns UpdateRules against the cache.
        /// </summary>
        public void ApplyDatacollectorConfiguration(DataCollectorConfiguration configuration)
        {
            // No need to load configuration multiple times.
            if (!_ruleConfigurationLoaded)
            {
                // Load counter rule configuration when role is started
                try
                {
                    // A thread interrupt or communication failure is logged and the call returns,
                    // so the next call tries the fetch again.
                    var counterStateRulesConfiguration = _configurationService.GetCounterStateRulesConfiguration(DataCollectorEngine.DataCollectorId);
                    // Returning here leaves nothing cached and the sampling timer unstarted.
                    if (counterStateRulesConfiguration?.CounterStateRules == null)
                    {
                        return;
                    }

                    // Copy to _ruleConfiguration so we can update without roundtrip to server if needed.
                    _ruleConfiguration = counterStateRulesConfiguration.CounterStateRules.Select(r => new RuleConfiguration(r, string.IsNullOrEmpty(r.CounterPath))).ToArray();
                }
                catch (System.Threading.ThreadInterruptedException e)
                {
                    DataCollectorEngine.Logger.LogError("Failed to get counter state configuration. Exception: " + e);
                    return;
                }
                catch (CommunicationException ex)
                {
                    DataCollectorEngine.Logger.LogError("Failed to get counter state configuration. Exception: " + ex);
                    return;
                }
            }

            // Runs on every call that gets this far, with the cache filled either just now or by
            // an earlier call.
            UpdateRules(configuration, _ruleConfiguration);

            if (!_ruleConfigurationLoaded)
            {
                // Only on the first completed pass, the paths of the counter, non-counter and
                // multi rules are gathered and passed with the collector id to
                // DeleteNonActiveStates.
                var allCounterRules = _counterRules.Values.Select(r => r.CounterPath).ToList();
                allCounterRules.AddRange(_nonCounterRules.Values.Select(r => r.CounterPath).ToList());
                allCounterRules.AddRange(_multiRules.Values.Select(r => r.CounterPath).ToList());

                _configurationService.DeleteNonActiveStates(DataCollectorEngine.DataCollectorId, allCounterRules.ToArray());
                // Because the flag is set before the timer is created, a later call can never
                // start a second timer; a due time of 0 makes the first sample run at once.
                _ruleConfigurationLoaded = true;
                // Start a minimum sampling interval timer
                _ruleSampleTimer = new Timer(SampleRules, null, 0, Config.CounterStateMinSampleIntervalMS);
            }
        }

        /// <summary>
        /// An update matches by rule id plus either the default flag (empty path) or the exact
        /// path; e.g. an R1 update with an empty path replaces the default R1 entry but not R1 for
        /// path P. A match is removed, and the new configuration is added unless the update is
        /// marked deleted.
        /// </summary>
        public void RefreshRuleConfigurationWithUpdates(CounterStateRulesConfigurationUpdate[] ruleConfigUpdates, DataCollectorConfiguration configuration)
        {
            lock (_configurationLock)
            {
                // Update _ruleConfiguration according to updates.
                // NOTE: Relies on RuleId & null/notnull CounterPath to be unique among rules.
                var updatedRuleConfigurations = _ruleConfiguration.ToList();
                foreach (var update in ruleConfigUpdates)
                {
                    bool updateIsDefualtRule = string.IsNullOrEmpty(update.RuleConfig.CounterPath);
                    var existingRule = updatedRuleConfigurations.FirstOrDefault(r =>
                                r.Rule.CounterRuleId == update.RuleConfig.CounterRuleId &&
                                (updateIsDefualtRule ? r.IsDefault : (!r.IsDefault && r.Rule.CounterPath == update.RuleConfig.CounterPath))); // Match specific counter path rule

                    if (existingRule != null)
                    {
                        updatedRuleConfigurations.Remove(existingRule);
                    }

                    if (!update.Deleted)
                    {
                        updatedRuleConfigurations.Add(new RuleConfiguration(update.RuleConfig, updateIsDefualtRule));
                    }
                }
                // The cache is replaced only after every update has been applied, and the rules
                // are then rebuilt from it inside the same lock.
                _ruleConfiguration = updatedRuleConfigurations.ToArray();
                UpdateRules(configuration, _ruleConfiguration);
            }
        }

        /// <summary>
        /// Only the counter and non-counter maps are searched; multi rules are touched only through
        /// the paths registered with them.
        /// </summary>
        public void RemoveObsoleteRules(string[] obsoleteCounterPaths)
        {
            RemoveObsoleteRules(obsoleteCounterPaths, _counterRules);
            RemoveObsoleteRules(obsoleteCounterPaths, _nonCounterRules);
        }

        /// <summary>
        /// Matches are collected before any removal; each is then removed by rule id plus path and
        /// announced with a Normal state and trigger value -1.
        /// </summary>
        private void RemoveObsoleteRules(string[] obsoleteCounterPaths, ConcurrentDictionary<string, IRule> rules)
        {
            lock (_configurationLock)
            {
                List<IRule> rulesForRemoval = new List<IRule>();
                foreach (var counterPath in obsoleteCounterPaths)
                {
                    // Find rules using obsolete counters
                    foreach (var rule in rules.Values)
                    {
                        if (rule.CounterPath == counterPath)
                        {
                            rulesForRemoval.Add(rule);
                        }
                    }
                }

                foreach (var counterRule in rulesForRemoval)
                {
                    // Remove and Delete
                    if (rules.TryRemove(counterRule.RuleId + counterRule.CounterPath, out IRule removedRule))
                    {
                        // A removed rule's path is unregistered from its multi rule, and that
                        // multi rule's state is reset.
                        if (_multiRules.TryGetValue(removedRule.RuleId, out MultiCounterRule multiRule))
                        {
                            multiRule.UnRegisterPerformanceCounterInstance(removedRule.CounterPath);
                            multiRule.ResetState();
                        }
                        DataCollectorEngine.Logger.LogInfo($"Deleting state: {removedRule.CounterPath} ");
                        AddDeleteState(removedRule, new StateChange(CounterState.Normal, -1));
                    }
                }
            }
        }

        /// <summary>
        /// Order matters: specific rules come first so that default expansion can skip their paths,
        /// and the keys gathered by both passes decide which counter rules survive. Non-counter
        /// rules are never removed here.
        /// </summary>
        private void UpdateRules(DataCollectorConfiguration configuration, RuleConfiguration[] ruleConfiguration)
        {
            lock (_configurationLock)
            {
                // Counter rule keys built in this pass; any existing counter rule whose key is not
                // collected is removed at the end.
                HashSet<string> activeCounterRules = new HashSet<string>();
                // Keyed by rule id and path, like the counter rule keys.
                var specificCounterRules = ruleConfiguration.Where(r => !r.IsDefault).ToDictionary(r => r.Rule.CounterRuleId + r.Rule.CounterPath, r => r);
                // ToDictionary above throws ArgumentException if two specific configurations share
                // both rule id and path.
                activeCounterRules = UpdateNonDefaultRules(specificCounterRules, configuration, activeCounterRules);
                // Runs the handler for each configuration whose rule id is listed in the
                // non-counter table, whether that configuration is default or specific.
                foreach (var ruleConfig in ruleConfiguration.Where(r => _nonCounterAddActions.ContainsKey(r.Rule.CounterRuleId)))
                {
                    _nonCounterAddActions[ruleConfig.Rule.CounterRuleId].Invoke(ruleConfig.Rule);
                }

                activeCounterRules = UpdateDefaultRules(specificCounterRules, ruleConfiguration, activeCounterRules);

                // Process existing rules
                RemoveInactiveCounterRules(activeCounterRules);
            }
        }

        /// <summary>
        /// Keys are copied to a list before removal; each removed rule is unhooked from its multi
        /// rule and announced with a Normal, -1 deletion state.
        /// </summary>
        private void RemoveInactiveCounterRules(HashSet<string> activeCounterRules)
        {
            foreach (var ruleKey in _counterRules.Keys.Where(k => !activeCounterRules.Contains(k)).ToList())
            {
                if (_counterRules.TryRemove(ruleKey, out IRule removedRule))
                {
                    if (_multiRules.TryGetValue(removedRule.RuleId, out MultiCounterRule multiRule))
                    {
                        multiRule.UnRegisterPerformanceCounterInstance(removedRule.CounterPath);
                        multiRule.ResetState();
                    }
                    DataCollectorEngine.Logger.LogInfo($"Deleting state: {removedRule.CounterPath} ");
                    AddDeleteState(removedRule, new StateChange(CounterState.Normal, -1));
                }
            }
        }

        /// <summary>
        /// A specific rule becomes active only when a configured counter matches its category and
        /// counter names, compared case-insensitively, and its path is non-empty. That counter
        /// supplies the per-value trigger and direction flags. An unmatched rule adds no key, so
        /// any existing rule for it is removed later.
        /// </summary>
        private HashSet<string> UpdateNonDefaultRules(Dictionary<string, RuleConfiguration> specificCounterRules, DataCollectorConfiguration configuration, HashSet<string> activeCounterRules)
        {
            foreach (var ruleConfig in specificCounterRules.Values)
            {
                var counterInstance = configuration.ConfiguredCounters.FirstOrDefault(i => i.CounterInstance.CategoryName.Equals(
                    ruleConfig.Rule.CategoryName, StringComparison.OrdinalIgnoreCase) && i.CounterInstance.CounterName.Equals(
                    ruleConfig.Rule.CounterName, StringComparison.OrdinalIgnoreCase));

                if (counterInstance != null && !string.IsNullOrEmpty(ruleConfig.Rule.CounterPath))
                {
                    var key = AddOrUpdateConterRule(ruleConfig.Rule,
                        ruleConfig.Rule.CounterPath,
                        false,
                        counterInstance.CounterInstance.TriggerStatePerValue,
                        counterInstance.CounterInstance.CounterDirection);

                    if (key != null)
                    {
                        activeCounterRules.Add(key);
                    }
                }
            }
            return activeCounterRules;
        }

        /// <summary>
        /// Each default configuration is expanded over every instance the counter service reports
        /// for its category and counter name, using each instance's own trigger and direction
        /// flags.
        /// </summary>
        private HashSet<string> UpdateDefaultRules(Dictionary<string, RuleConfiguration> specificCounterRules, RuleConfiguration[] ruleConfiguration, HashSet<string> activeCounterRules)
        {
            // Add or update default rules for all counters 
            foreach (var ruleConfig in ruleConfiguration.Where(r => r.IsDefault))
            {
                // Get all matching performance counter instances
                var counterPathInstances = _perfomanceCounterService.GetPossibleCounterInstances(ruleConfig.Rule.CategoryName, ruleConfig.Rule.CounterName);

                foreach (var counterInstance in counterPathInstances)
                {
                    // Only update if we don't have a more specific rule added for this counter path
                    if (!specificCounterRules.Values.Any(s => s.Rule.CounterPath == counterInstance.Path))
                    {
                        // The check compares paths only, so a specific rule on a path suppresses
                        // the defaults of every rule id on that path.
                        var key = AddOrUpdateConterRule(ruleConfig.Rule, counterInstance.Path, isDefault: true, counterInstance.TriggerStatePerValue, counterInstance.CounterDirection);
                        if (key != null)
                        {
                            activeCounterRules.Add(key);
                        }
                    }
                }
            }
            return activeCounterRules;
        }


        /// <summary>
        /// Returns the key, or null when validation fails, which leaves that key inactive. A new
        /// rule gets the path written onto the passed configuration object, which is one shared
        /// object across all instances of a default configuration; an existing rule is refreshed in
        /// place.
        /// </summary>
        private string AddOrUpdateConterRule(CounterStateRuleConfiguration ruleConfig, string path, bool isDefault, bool triggerPerValue, bool direction)
        {
            if (!CounterRuleFactory.ValidateCounter(ruleConfig, path))
            {
                return null;
            }

            string ruleKey = ruleConfig.CounterRuleId + path; // Only one rule of the same kind per path
            if (!_counterRules.TryGetValue(ruleKey, out IRule rule))
            {
                ruleConfig.CounterPath = path; //Make specific to path
                IStateQueue rulestateQueue = _stateQueue;
                // Add state rule for counter
                if (_multiRules.TryGetValue(ruleConfig.CounterRuleId, out MultiCounterRule multiRule))
                {
                    // The multi rule tracks this path and then stands in as the new rule's state
                    // queue.
                    multiRule.RegisterPerformanceCounterInstance(ruleConfig.CounterPath);
                    rulestateQueue = multiRule;
                }

                rule = CounterRuleFactory.CreateCounterRule(_perfomanceCounterService, rulestateQueue, ruleConfig, isDefault, triggerPerValue, direction, _stateHandlerFactory);
                _counterRules.AddOrUpdate(ruleKey, rule, (x, y) => null);
                // Subscribes the new rule to the forwarded recording server events.
                RegisterRecordingServerEvents(rule);

                string msg = string.Format(CultureInfo.InvariantCulture, "Adding system dashboard threshold: Name: {0}, Counter: {1}, Warning: {2}, Critical: {3}, Time: {4}", ruleConfig.Name, path, ruleConfig.WarningThreshold, ruleConfig.CriticalThreshold, ruleConfig.TimeWindow);
                DataCollectorEngine.Logger.LogInfo(msg);
            }
            else
            {
                // Refresh configuration
                rule.Refresh(ruleConfig);
            }

            return ruleKey;
        }

        /// <summary>
        /// GPU rules always use the _total instance; e.g. category GPU, counter Load and id R1 give
        /// path \GPU(_total)\Load and key R1\GPU(_total)\Load.
        /// </summary>
        private void AddOrUpdateNvidiaGPURule(CounterStateRuleConfiguration ruleConfiguration)
        {
            lock (_configurationLock)
            {
                string path = string.Format(CultureInfo.InvariantCulture, @"\{0}(_total)\{1}", ruleConfiguration.CategoryName, ruleConfiguration.CounterName);
                string ruleKey = string.Format(CultureInfo.InvariantCulture, "{0}{1}", ruleConfiguration.CounterRuleId, path); // Only one rule of the same kind per path

                if (!_nonCounterRules.TryGetValue(ruleKey, out IRule rule))
                {
                    ruleConfiguration.CounterPath = path; //Make specific to path
                    NvidiaGPURule nRule = NvidiaGPURuleFactory.CreateGPURule(_nInfo, _stateQueue, ruleConfiguration, _stateHandlerFactory);
                    _nonCounterRules.AddOrUpdate(ruleKey, nRule, (_, __) => null);
                    RegisterRecordingServerEvents(nRule);

                    string msg = string.Format(CultureInfo.InvariantCulture, "Adding system dashboard threshold: Name: {0}, Counter: {1}, Warning: {2}, Critical: {3}, Time: {4}", ruleConfiguration.Name, ruleConfiguration.CounterPath, ruleConfiguration.WarningThreshold, ruleConfiguration.CriticalThreshold, ruleConfiguration.TimeWindow);
                    DataCollectorEngine.Logger.LogInfo(msg);
                }
                else
                {
                    rule.Refresh(ruleConfiguration);
                }
            }
        }

        private void RegisterRecordingServerEvents(IRule rule)
        {
            this.RecordingServerDown += rule.OnRecordingServerDown;
            this.RecordingServerUp += rule.OnRecordingServerUp;
        }

        /// <summary>
        /// Rebuilds every service-available rule. Existing ones are removed and unsubscribed, with
        /// their state handlers kept by key. Then one rule is created per installer service entry,
        /// reusing a saved handler when the new key matches so that its state carries over.
        /// </summary>
        private void UpdateServiceAvailableRules(CounterStateRuleConfiguration ruleConfiguration)
        {
            Dictionary<string, IStateHandler> oldStates = new Dictionary<string, IStateHandler>();
            // Enumerating a ConcurrentDictionary does not throw when entries are removed during
            // the loop.
            foreach (KeyValuePair<string, IRule> rulePair in _nonCounterRules)
            {
                if (rulePair.Value is ServiceAvailableRule)
                {
                    oldStates.Add(rulePair.Key, rulePair.Value.StateHandler);
                    if (_nonCounterRules.TryRemove(rulePair.Key, out var removedRule))
                    {
                        this.RecordingServerDown -= removedRule.OnRecordingServerDown;
                        this.RecordingServerUp -= removedRule.OnRecordingServerUp;
                    }
                }
            }

            foreach (var serviceEntry in _configurationService.InstallerServices)
            {
                // The key joins the rule id with the entry's string form, which for a KeyValuePair
                // includes both the key and the value.
                string ruleKey = ruleConfiguration.CounterRuleId + serviceEntry;

                ServiceAvailableRule rule;
                if (oldStates.TryGetValue(ruleKey, out var stateHandler))
                {
                    rule = ServiceAvailableRuleFactory.CreateServiceAvailableRule(ruleConfiguration.Name, serviceEntry.Value, serviceEntry.Key, ruleConfiguration.CounterRuleId, this, this._stateQueue, stateHandler);
                }
                else
                {
                    rule = ServiceAvailableRuleFactory.CreateServiceAvailableRule(ruleConfiguration.Name, serviceEntry.Value, serviceEntry.Key, ruleConfiguration.CounterRuleId, this, this._stateQueue);
                }
                _nonCounterRules.AddOrUpdate(ruleKey, rule, (x, y) => null);
                RegisterRecordingServerEvents(rule);
            }
        }

        /// <summary>
        /// Enqueues a deletion record carrying the rule's id and path and this collector's id;
        /// callers in this class pass a Normal state with trigger value -1.
        /// </summary>
        public void AddDeleteState(IRuleBase rule, StateChange state)
        {
            // Called from rules that might be disposed
            try
            {
                _stateQueue.Enqueue(new DeletedCounterStateData()
                {
                    CounterRuleId = rule.RuleId,
                    CounterPath = rule.CounterPath,
                    DataCollectorId = DataCollectorEngine.DataCollectorId,
                    State = (int)state.CounterState,
                    TriggerValue = state.TriggerValue
                });
            }
            catch (ObjectDisposedException e)
            {
                DataCollectorEngine.Logger.LogError("Failed to delete state because rule was disposed. Exception: " + e);
            }
        }

        /// <summary>
        /// Timer callback that holds the configuration lock, so sampling never overlaps a rule
        /// rebuild; SampleIfDue lets each rule decide whether its own interval has elapsed. Multi
        /// rules are not sampled here.
        /// </summary>
        private void SampleRules(object state)
        {
            lock (_configurationLock)
            {
                // Force rule sampling 
                foreach (var rule in _counterRules)
                {
                    rule.Value.SampleIfDue();
                }
                foreach (var rule in _nonCounterRules)
                {
                    rule.Value.SampleIfDue();
                }
            }
        }

        public PerformanceCounterValue GetCounterSample(string counterPath)
        {
            return _perfomanceCounterService.GetCounterSample(counterPath);
        }

        /// <summary>
        /// Timer.Dispose(WaitHandle) signals once pending callbacks have finished; waiting up to
        /// five seconds lets a running sample finish before the state queue is disposed.
        /// </summary>
        public void Dispose()
        {
            if (_ruleSampleTimer != null)
            {
                using (WaitHandle waitHandle = new AutoResetEvent(false))
                {
                    _ruleSampleTimer.Dispose(waitHandle);
                    waitHandle.WaitOne(5000);
                }
            }

            ((IDisposable)_nInfo)?.Dispose();
            _stateQueue?.Dispose();
        }

        /// <summary>
        /// Pairs a configuration with its default flag, fixed at creation from whether the path was
        /// empty, so the flag stays correct after AddOrUpdateConterRule writes a path onto the same
        /// object.
        /// </summary>
        internal class RuleConfiguration
        {
            public RuleConfiguration(CounterStateRuleConfiguration rule, bool isDefault)
            {
                Rule = rule;
                IsDefault = isDefault;
            }

            public bool IsDefault { get; }
            public CounterStateRuleConfiguration Rule { get; }
        }
    }

}
