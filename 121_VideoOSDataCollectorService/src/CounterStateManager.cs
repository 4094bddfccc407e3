/*
 * Keeps this data collector's threshold rules, keyed by rule id plus counter path, and turns their
 * state changes into messages sent through the engine's client. ReadConfiguration must run first.
 * It fetches the rule configurations, builds per-path counter rules, special rules chosen by rule
 * id, and default rules (those with no counter path) for each matching counter instance, then
 * starts a timer that asks each rule to sample when due. RefreshConfiguration,
 * RefreshConfigurationWithUpdates and RemoveObsoleteRules later add, refresh or drop rules, and
 * every added rule is subscribed to recording-server down/up events forwarded through this class.
 * State changes and deletions go into a StateChangeQueue created with this instance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using VideoOS.DataCollector.Media;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// Acts as the rule container, as the state-change sender handed to rules, and as the counter
    /// sampler that rules read values through.
    /// </summary>
    internal class CounterStateManager : IDisposable, IRecordingServerStateChangeHandler, IStateChangeSender, ICounterSampler
    {
        /// <summary>
        /// Every rule added here subscribes to this event and to RecordingServerUp; removal paths
        /// unsubscribe them again so dropped rules stop receiving notifications.
        /// </summary>
        private event EventHandler RecordingServerDown;

        private event EventHandler RecordingServerUp;

        /// <summary>
        /// Keys are CounterRuleId concatenated with the counter path with no separator, for example
        /// id "A" and path "\X(_total)\Y" give "A\X(_total)\Y". The timer thread enumerates this
        /// dictionary while configuration methods change it, which the concurrent dictionary
        /// allows.
        /// </summary>
        private ConcurrentDictionary<string, IRule> _counterRules;
        private StateChangeQueue _stateChanges;
        /// <summary>
        /// Configurations whose CounterPath was empty when read, each expanded into one rule per
        /// matching counter instance; set by ReadConfiguration and replaced as a new array on each
        /// change.
        /// </summary>
        private CounterStateRuleConfiguration[] _defaultStateRules;
        /// <summary>
        /// Created at the end of a successful ReadConfiguration and disposed in Dispose.
        /// </summary>
        private Timer _ruleSampleTimer;
        /// <summary>
        /// Multi-counter rules by rule id, created once in the constructor; counter rules with a
        /// matching id send their state changes through the multi rule instead of directly to this
        /// class.
        /// </summary>
        private Dictionary<string, MultiCounterRule> _multiRules;
        private NvidiaInformationWrapper _nInfo;

        /// <summary>
        /// Rule ids that are not plain performance counters, mapped to the method that builds their
        /// rules on first load or on a per-path update.
        /// </summary>
        private Dictionary<string, Action<CounterStateRuleConfiguration>> _nonCounterAddActions;
        /// <summary>
        /// Same ids as _nonCounterAddActions, used by RefreshConfiguration, where the service rule
        /// id only adds rules for newly found services.
        /// </summary>
        private Dictionary<string, Action<CounterStateRuleConfiguration>> _nonCounterRefreshActions;

        /// <summary>
        /// Serialises ReadConfiguration, RefreshConfiguration and RefreshConfigurationWithUpdates,
        /// which all read and replace _defaultStateRules.
        /// </summary>
        private object _configurationLock;

        internal CounterStateManager(DataCollectorEngine engine)
        {
            Engine = engine;
            _configurationLock = new object();
            _counterRules = new ConcurrentDictionary<string, IRule>();
            // The queue receives this instance, so it is created before any rule can report a
            // state change.
            _stateChanges = new StateChangeQueue(this);
            ConfigurationLoaded = false;
            // Multi rules are built before any configuration is read so AddConterRule can find
            // them by rule id.
            _multiRules = MultiRuleFactory.CreateMultiRules(this);
            _nInfo = new NvidiaInformationWrapper();
            
            // Both lookup tables are filled here, before ReadConfiguration can use them.
            this._nonCounterAddActions = GenerateNonCounterActions();
            this._nonCounterRefreshActions = GenerateNonCounterRefreshActions();
        }

        private Dictionary<string, Action<CounterStateRuleConfiguration>> GenerateNonCounterActions()
        {
            // Lookup is case-insensitive, so rule ids in any letter case match; three ids share
            // AddNvidiaGPURule and one builds service rules.
            return new Dictionary<string, Action<CounterStateRuleConfiguration>>(StringComparer.OrdinalIgnoreCase)
            {
                {"063EC923-9E6B-4A95-B949-AE5A76DB8B5C", AddServiceAvailableRule},
                {
                    "FC6A2188-C1AF-48B5-ACB7-E88FE093D30C",
                    AddNvidiaGPURule
                },
                {
                    "238C1803-601B-4441-9FDE-46E7CBE2FF6E",
                    AddNvidiaGPURule
                },
                {
                    "3732961A-025E-4D80-AEF9-5B884E6B2BAF",
                    AddNvidiaGPURule
                }
            };
        }

        private Dictionary<string, Action<CounterStateRuleConfiguration>> GenerateNonCounterRefreshActions()
        {
            // The service id ignores the configuration passed in and calls
            // CreateMissingServiceAvailableRules, leaving existing service rules untouched; the
            // other ids behave as in the add table.
            return new Dictionary<string, Action<CounterStateRuleConfiguration>>(StringComparer.OrdinalIgnoreCase)
            {
                {"063EC923-9E6B-4A95-B949-AE5A76DB8B5C", rule => CreateMissingServiceAvailableRules()},
                {
                    "FC6A2188-C1AF-48B5-ACB7-E88FE093D30C",
                    AddNvidiaGPURule
                },
                {
                    "238C1803-601B-4441-9FDE-46E7CBE2FF6E",
                    AddNvidiaGPURule
                },
                {
                    "3732961A-025E-4D80-AEF9-5B884E6B2BAF",
                    AddNvidiaGPURule
                }
            };
        }

        public void OnRecordingServerDown(object sender, EventArgs args)
        {
            // Fans the notification out to every rule currently subscribed; with no rules the
            // event is null and nothing is called.
            RecordingServerDown?.Invoke(sender, args);
        }

        public void OnRecordingServerUp(object sender, EventArgs args)
        {
            RecordingServerUp?.Invoke(sender, args);
        }

        /// <summary>
        /// Loads all rule configurations from the client and builds the full rule set, then starts
        /// sampling; the configuration argument supplies the locally configured counters that
        /// per-path rules must match.
        /// </summary>
        internal void ReadConfiguration(DataCollectorConfiguration configuration)
        {
            try
            {
                CounterStateRulesConfiguration ruleConfigs;
                // A CommunicationException or ThreadInterruptedException from this call is logged
                // below; other exceptions leave the method.
                ruleConfigs = Engine.Client.GetCounterStateRulesConfiguration(DataCollectorEngine.DataCollectorId);

                // On a missing configuration the method returns with ConfigurationLoaded still
                // false and no sampling timer started.
                if(ruleConfigs == null || ruleConfigs.CounterStateRules == null)
                {
                    return;
                }

                lock (_configurationLock)
                {
                    // Null entries are filtered out here; null entries in the full list are
                    // skipped by the loop below.
                    _defaultStateRules = ruleConfigs.CounterStateRules.Where(r => r != null && string.IsNullOrEmpty(r.CounterPath)).ToArray();

                    foreach (CounterStateRuleConfiguration ruleConfig in ruleConfigs.CounterStateRules)
                    {
                        if (ruleConfig == null)
                        {
                            continue;
                        }

                        // Rule ids in the special table get their own builder and never go through
                        // counter matching.
                        if (_nonCounterAddActions.ContainsKey(ruleConfig.CounterRuleId))
                        {
                            _nonCounterAddActions[ruleConfig.CounterRuleId].Invoke(ruleConfig);
                        }
                        else
                        {
                            // The first locally configured counter with the same category and
                            // counter name, compared case-insensitively, supplies the
                            // trigger-per-value and direction settings.
                            PerformanceCounterConfiguration counterConfiguration = configuration.ConfiguredCounters.FirstOrDefault(
                                i => i.CounterInstance.CategoryName.Equals(ruleConfig.CategoryName, StringComparison.OrdinalIgnoreCase) &&
                                i.CounterInstance.CounterName.Equals(ruleConfig.CounterName, StringComparison.OrdinalIgnoreCase));

                            // Entries with an empty path are skipped here and expanded in the
                            // default loop; entries whose counter is not configured locally get no
                            // rule.
                            if(counterConfiguration != null && !string.IsNullOrEmpty(ruleConfig.CounterPath))
                            {
                                // Rules with an explicit path are created with isDefault false.
                                AddConterRule(ruleConfig, ruleConfig.CounterPath, false, counterConfiguration.CounterInstance.TriggerStatePerValue, counterConfiguration.CounterInstance.CounterDirection);
                            }
                        }
                    }

                    //Create missing default rules
                    foreach (CounterStateRuleConfiguration ruleConfig in _defaultStateRules)
                    {
                        // Each instance gives its own key, rule id plus instance path, so one
                        // default configuration yields as many rules as there are instances, for
                        // example three instances give three rules.
                        PerformanceCounterInstance[] counterInstances = Engine.GetPossibleCounterInstances(ruleConfig.CategoryName, ruleConfig.CounterName);
                        foreach (PerformanceCounterInstance counterInstance in counterInstances)
                        {
                            AddConterRule(ruleConfig, counterInstance.Path, true, counterInstance.TriggerStatePerValue, counterInstance.CounterDirection);
                        }
                    }

                    ConfigurationLoaded = true;
                    // Due time 0 makes the first SampleRules run start at once on a thread-pool
                    // thread, repeating every Config.CounterStateMinSampleIntervalMS; each rule
                    // decides for itself through SampleIfDue whether a sample is due.
                    _ruleSampleTimer = new Timer(SampleRules, null, 0, Config.CounterStateMinSampleIntervalMS);
                }
            }
            catch (ThreadInterruptedException ex)
            {
                // Failures are logged only; ConfigurationLoaded stays false and no timer runs.
                WriteExceptionMessage(ex, "Failed to get counter state configuration.");
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                WriteExceptionMessage(cex, "Failed to get counter state configuration.");
            }
        }

        /// <summary>
        /// Adds one counter rule unless the key rule id plus path is already present, so calling it
        /// again for the same instance does nothing.
        /// </summary>
        private void AddConterRule(CounterStateRuleConfiguration ruleConfig, string path, bool isDefault, bool triggerPerValue, bool direction)
        {
            string key = ruleConfig.CounterRuleId + path;
            if (!_counterRules.ContainsKey(key))
            {
                // Rules whose counter fails the factory's validation are silently skipped, without
                // logging.
                if (CounterRuleFactory.ValidateCounter(ruleConfig, path))
                {
                    // Writes the path into the passed configuration object, so a default
                    // configuration shared across instances ends up holding the path of the last
                    // instance added.
                    ruleConfig.CounterPath = path;
                    IStateChangeSender sender = this;
                    MultiCounterRule multiRule = null;
                    // When the rule id belongs to a multi rule, the instance path is registered
                    // with it and the multi rule becomes the sender for this rule's state changes.
                    if (_multiRules.TryGetValue(ruleConfig.CounterRuleId, out multiRule))
                    {
                        multiRule.RegisterPerformanceCounterInstance(ruleConfig.CounterPath);
                        sender = multiRule;
                    }
                    CounterRule newRule = CounterRuleFactory.CreateCounterRule(this, sender, ruleConfig, isDefault, triggerPerValue, direction, _stateHandlerFactory);
                    // The key was just checked absent, so this adds the new rule.
                    _counterRules.AddOrUpdate(key, newRule, (x, y) => null);
                    // Subscribed only after being stored, matching the unsubscribe steps in the
                    // removal methods.
                    RegisterRecordingServerEvents(newRule);

                    string log = string.Format(CultureInfo.InvariantCulture, "Adding system dashboard threshold: Name: {0}, Counter: {1}, Warning: {2}, Critical: {3}, Time: {4}",
                        ruleConfig.Name, path, ruleConfig.WarningThreshold, ruleConfig.CriticalThreshold, ruleConfig.TimeWindow);
                    DataCollectorEngine.Logger.LogInfo(log);
                }
            }
        }

        private void AddNvidiaGPURule(CounterStateRuleConfiguration ruleConfiguration)
        {
            // Builds a "_total" instance path, for example category "X" and counter "Y" give
            // "\X(_total)\Y".
            string counterPath = string.Format(CultureInfo.InvariantCulture, "\\{0}(_total)\\{1}", ruleConfiguration.CategoryName, ruleConfiguration.CounterName);
            // Same key layout as counter rules: rule id immediately followed by the path.
            string key = string.Format(CultureInfo.InvariantCulture, "{0}{1}", ruleConfiguration.CounterRuleId, counterPath);

            // An existing rule for this key is left as is, so refresh calls through this method
            // change nothing for rules already built.
            if (!_counterRules.ContainsKey(key))
            {
                // The configuration object is updated in place with the computed path before the
                // rule is created from it.
                ruleConfiguration.CounterPath = counterPath;

                // The GPU rule reads its values through _nInfo, which this class owns and
                // disposes.
                NvidiaGPURule newRule = NvidiaGPURuleFactory.CreateGPURule(_nInfo, this, ruleConfiguration, _stateHandlerFactory);
                _counterRules.AddOrUpdate(key, newRule, (_, __) => null);
                RegisterRecordingServerEvents(newRule);

                string log = string.Format(CultureInfo.InvariantCulture, "Adding system dashboard threshold: Name: {0}, Counter: {1}, Warning: {2}, Critical: {3}, Time: {4}",
                    ruleConfiguration.Name, ruleConfiguration.CounterPath, ruleConfiguration.WarningThreshold, ruleConfiguration.CriticalThreshold, ruleConfiguration.TimeWindow);
                DataCollectorEngine.Logger.LogInfo(log);
            }
        }

        /// <summary>
        /// Subscribes the rule's handlers to both forwarded events; callers must pair each call
        /// with unsubscribing on removal.
        /// </summary>
        private void RegisterRecordingServerEvents(IRule rule)
        {
            this.RecordingServerDown += rule.OnRecordingServerDown;
            this.RecordingServerUp += rule.OnRecordingServerUp;
        }

        /// <summary>
        /// Adds a service rule only for installed services that have no rule yet; existing rules
        /// keep their state.
        /// </summary>
        private void CreateMissingServiceAvailableRules()
        {
            //Create new services rules
            foreach (KeyValuePair<string, string> installedService in Engine.InstallerServices)
            {
                // Service rules are matched by the path "DisplayValue(Key)" and keyed by rule id plus
                // that path; for a service with key "svc" and value "Name" the path is "Name(svc)".
                string newKey = string.Format(CultureInfo.CurrentCulture, "{0}({1})", installedService.Value, installedService.Key);
                // The check compares counter paths across all rules of every rule id,
                // case-insensitively.
                if (!_counterRules.Values.Any(i => i.CounterPath.Equals(newKey, StringComparison.OrdinalIgnoreCase)))
                {
                    //create new rule
                    ServiceAvailableRule newRule = ServiceAvailableRuleFactory.CreateServiceAvailableRule(installedService.Value, installedService.Value, installedService.Key, "063EC923-9E6B-4A95-B949-AE5A76DB8B5C", this, this);
                    // The key is the new rule's id plus its counter path, the same layout used
                    // everywhere else.
                    _counterRules.AddOrUpdate(newRule.RuleId + newRule.CounterPath, newRule, (x, y) => null);
                    RegisterRecordingServerEvents(newRule);
                }
            }
        }

        /// <summary>
        /// Re-expands every default configuration so newly appearing counter instances or services
        /// get rules; existing keys are skipped, so repeated calls add only what is new.
        /// </summary>
        internal void RefreshConfiguration()
        {
            lock(_configurationLock)
            {
                foreach (CounterStateRuleConfiguration ruleConfig in _defaultStateRules)
                {
                    // Special ids use the refresh table, for example the service id only fills in
                    // missing services.
                    if (_nonCounterRefreshActions.ContainsKey(ruleConfig.CounterRuleId))
                    {
                        _nonCounterRefreshActions[ruleConfig.CounterRuleId].Invoke(ruleConfig);
                    }
                    else
                    {
                        PerformanceCounterInstance[] counterInstances = Engine.GetPossibleCounterInstances(ruleConfig.CategoryName, ruleConfig.CounterName);
                        foreach (PerformanceCounterInstance counterInstance in counterInstances)
                        {
                            // Default instance rules are created with isDefault true, which
                            // RefreshConfigurationWithUpdates later uses to find them.
                            AddConterRule(ruleConfig, counterInstance.Path, true, counterInstance.TriggerStatePerValue, counterInstance.CounterDirection);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes every rule whose counter path matches one of the given paths exactly (ordinal,
        /// case-sensitive) and queues a delete-state message for each; this method does not take
        /// _configurationLock.
        /// </summary>
        internal void RemoveObsoleteRules(string[] obsoleteCounterPaths)
        {
            List<IRule> obsoleteRules = new List<IRule>();
            // Matches are collected first and removed in a second pass, so the scan and the
            // removals stay apart.
            foreach (string counterPath in obsoleteCounterPaths)
            {
                foreach (IRule rule in _counterRules.Values)
                {
                    if (rule.CounterPath == counterPath)
                    {
                        obsoleteRules.Add(rule);
                    }
                }
            }

            foreach (var rule in obsoleteRules)
            {
                IRule outputRule;
                // Removal uses the rule's own id plus path, so only rules actually present produce
                // a log entry, unsubscription and delete message.
                if (_counterRules.TryRemove(rule.RuleId + rule.CounterPath, out outputRule))
                {
                    DataCollectorEngine.Logger.LogInfo("Deleting state: " + outputRule.CounterPath + " ");
                    RecordingServerDown -= outputRule.OnRecordingServerDown;
                    RecordingServerUp -= outputRule.OnRecordingServerUp;
                    MultiCounterRule multiRule;
                    if (_multiRules.TryGetValue(outputRule.RuleId, out multiRule))
                    {
                        // Keeps the multi rule's set of registered instances in step with the
                        // rules that remain.
                        multiRule.UnRegisterPerformanceCounterInstance(outputRule.CounterPath);
                    }
                    // Reported as NotAvailable with trigger value -1 through the same queue as
                    // normal state changes.
                    AddDeleteState(outputRule, new StateChange(Management.Common.CounterState.NotAvailable, -1));
                }
            }
        }

        //Read the specific update and refresh local stored rules configuration
        internal void RefreshConfigurationWithUpdates(CounterStateRulesConfigurationUpdate[] ruleConfigUpdates, DataCollectorConfiguration configuration)
        {
            // Each update either targets a default configuration (empty path) or one rule for one
            // counter path.
            lock (_configurationLock)
            {
                foreach (CounterStateRulesConfigurationUpdate update in ruleConfigUpdates)
                {
                    // An empty path means the update applies to a default configuration and all
                    // its instance rules.
                    if (string.IsNullOrEmpty(update.RuleConfig.CounterPath))
                    {
                        if (update.Deleted)
                        {
                            // Only drops the stored default configuration; the instance rules
                            // themselves are removed by DoUpdateCounters below.
                            DeleteDefaultRule(update.RuleConfig.CounterRuleId);
                        }
                        else
                        {
                            // The query's source is the array held at this moment, so replacing
                            // _defaultStateRules below does not change what it enumerates.
                            IEnumerable<CounterStateRuleConfiguration> result = (from r in _defaultStateRules where r.CounterRuleId.Equals(update.RuleConfig.CounterRuleId, StringComparison.OrdinalIgnoreCase) select r);
                            // An unknown id becomes a new default configuration: a copy of the
                            // update is appended and expanded onto all current instances.
                            if (!result.Any())
                            {
                                List<CounterStateRuleConfiguration> configs = _defaultStateRules.ToList();
                                configs.Add(new CounterStateRuleConfiguration()
                                {
                                    CategoryName = update.RuleConfig.CategoryName,
                                    CounterName = update.RuleConfig.CounterName,
                                    CounterRuleId = update.RuleConfig.CounterRuleId,
                                    CounterPath = update.RuleConfig.CounterPath,
                                    CriticalThreshold = update.RuleConfig.CriticalThreshold,
                                    Name = update.RuleConfig.Name,
                                    TimeWindow = update.RuleConfig.TimeWindow,
                                    WarningThreshold = update.RuleConfig.WarningThreshold
                                });
                                // The array is replaced rather than changed in place, matching
                                // DeleteDefaultRule.
                                _defaultStateRules = configs.ToArray();

                                PerformanceCounterInstance[] counterInstances = Engine.GetPossibleCounterInstances(update.RuleConfig.CategoryName, update.RuleConfig.CounterName);
                                foreach (PerformanceCounterInstance counterInstance in counterInstances)
                                {
                                    // The update's own configuration is passed, so AddConterRule
                                    // writes the instance path into it rather than into the stored
                                    // copy.
                                    AddConterRule(update.RuleConfig, counterInstance.Path, true, counterInstance.TriggerStatePerValue, counterInstance.CounterDirection);
                                }
                            }
                            
                            // For a known id only the thresholds and time window of the stored
                            // configuration change; name and counter names keep their old values.
                            foreach (CounterStateRuleConfiguration item in result)
                            {
                                item.CriticalThreshold = update.RuleConfig.CriticalThreshold;
                                item.WarningThreshold = update.RuleConfig.WarningThreshold;
                                item.TimeWindow = update.RuleConfig.TimeWindow;
                            }
                        }

                        // Gathers the keys of the rules that came from this default id; rules made
                        // explicit by a per-path update have IsDefault false and are left out. The
                        // id comparison here is case-sensitive.
                        string[] counterPaths = (from cr in _counterRules where cr.Value.IsDefault && cr.Value.RuleId.Equals(update.RuleConfig.CounterRuleId) select cr.Value.RuleId + cr.Value.CounterPath).Select(i => i).ToArray();

                        // Deletes or refreshes each gathered rule with the update's configuration,
                        // depending on update.Deleted.
                        DoUpdateCounters(update, counterPaths);
                    }
                    else
                    {
                        // A non-empty path targets exactly one rule, looked up by rule id plus
                        // path.
                        if (update.Deleted)
                        {
                            IRule rule;
                            if (_counterRules.TryGetValue(update.RuleConfig.CounterRuleId + update.RuleConfig.CounterPath, out rule))
                            {
                                // A deletion for a key that has no rule does nothing.
                                DeleteCounterRule(rule, update.RuleConfig);
                            }
                        }
                        else
                        {
                            IRule rule;
                            if (_counterRules.TryGetValue(update.RuleConfig.CounterRuleId + update.RuleConfig.CounterPath, out rule))
                            {
                                // An explicit update for an instance rule that came from a default
                                // marks it non-default, so later default updates no longer touch
                                // it.
                                rule.IsDefault = false;
                                RefreshCounterRule(rule, update.RuleConfig);
                            }
                            else
                            {
                                // An unknown key with a special id is built by its own builder;
                                // counter ids need a matching locally configured counter.
                                if (_nonCounterAddActions.ContainsKey(update.RuleConfig.CounterRuleId))
                                {
                                    _nonCounterAddActions[update.RuleConfig.CounterRuleId].Invoke(update.RuleConfig);
                                }
                                else
                                {
                                    PerformanceCounterConfiguration counterConfiguration = configuration.ConfiguredCounters.FirstOrDefault(
                                        i => i.CounterInstance.CategoryName.Equals(update.RuleConfig.CategoryName, StringComparison.OrdinalIgnoreCase) &&
                                        i.CounterInstance.CounterName.Equals(update.RuleConfig.CounterName, StringComparison.OrdinalIgnoreCase));

                                    if (counterConfiguration != null)
                                    {
                                        // A counter that is not configured locally leaves the
                                        // update without effect.
                                        AddConterRule(update.RuleConfig, update.RuleConfig.CounterPath, false, counterConfiguration.CounterInstance.TriggerStatePerValue, counterConfiguration.CounterInstance.CounterDirection);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies one update to the rules found under the given keys; keys no longer in the
        /// dictionary are skipped.
        /// </summary>
        private void DoUpdateCounters(CounterStateRulesConfigurationUpdate update, string[] countersToUpdate)
        {
            foreach (string counterPath in countersToUpdate)
            {
                IRule rule;
                if (_counterRules.TryGetValue(counterPath, out rule))
                {
                    if (update.Deleted)
                    {
                        DeleteCounterRule(rule, update.RuleConfig);
                    }
                    else
                    {
                        RefreshCounterRule(rule, update.RuleConfig);
                    }
                }
            }
        }

        /// <summary>
        /// Removes every stored default configuration with this id (case-insensitive) and resets
        /// the matching multi rule's state, if there is one.
        /// </summary>
        private void DeleteDefaultRule(string counterRuleId)
        {
            IEnumerable<CounterStateRuleConfiguration> result = (from r in _defaultStateRules where r.CounterRuleId.Equals(counterRuleId, StringComparison.OrdinalIgnoreCase) select r);
            List<CounterStateRuleConfiguration> configs = _defaultStateRules.ToList();
            
            MultiCounterRule multiRule;
            if (_multiRules.TryGetValue(counterRuleId, out multiRule))
            {
                multiRule.ResetState();
            }

            // Items are removed from the separate list, not the array being enumerated, so the
            // loop can remove while iterating.
            foreach (CounterStateRuleConfiguration item in result)
            {
                configs.Remove(item);
            }

            _defaultStateRules = configs.ToArray();
        }

        /// <summary>
        /// Hands the new thresholds to the rule and logs them with the rule's own counter path.
        /// </summary>
        private static void RefreshCounterRule(IRule rule, CounterStateRuleConfiguration counterStateRuleConfiguration)
        {
            rule.Refresh(counterStateRuleConfiguration);
            string log = string.Format(CultureInfo.InvariantCulture, "Updating system dashboard threshold: Name: {0}, Counter: {1}, Warning: {2}, Critical: {3}, Time: {4}",
                counterStateRuleConfiguration.Name, rule.CounterPath, counterStateRuleConfiguration.WarningThreshold, counterStateRuleConfiguration.CriticalThreshold, counterStateRuleConfiguration.TimeWindow);
            DataCollectorEngine.Logger.LogInfo(log);
        }

        /// <summary>
        /// Removes the rule from the dictionary, unsubscribes it from the forwarded events and
        /// unregisters its path from a matching multi rule; unlike RemoveObsoleteRules, no
        /// delete-state message is queued.
        /// </summary>
        private void DeleteCounterRule(IRule rule, CounterStateRuleConfiguration ruleConfiguration)
        {
            // The key is rebuilt from the rule itself, so the rule is removed under the key it was
            // stored with.
            string key = rule.RuleId + rule.CounterPath;

            if (_counterRules.TryRemove(key, out rule))
            {
                this.RecordingServerDown -= rule.OnRecordingServerDown;
                this.RecordingServerUp -= rule.OnRecordingServerUp;
            }

            MultiCounterRule multiRule;
            if (_multiRules.TryGetValue(rule.RuleId, out multiRule))
            {
                multiRule.UnRegisterPerformanceCounterInstance(rule.CounterPath);
            }

            string log = string.Format(CultureInfo.InvariantCulture, "Removing system dashboard threshold: Name: {0}", ruleConfiguration.Name);
            DataCollectorEngine.Logger.LogInfo(log);
        }

        /// <summary>
        /// Rebuilds all service rules from the current list of installed services under this
        /// configuration's name and id; state handlers of earlier rules with the same key are
        /// carried over so their state continues.
        /// </summary>
        private void AddServiceAvailableRule(CounterStateRuleConfiguration ruleConfiguration)
        {
            Dictionary<string, IStateHandler> sateHandlers = new Dictionary<string, IStateHandler>();
            // With an empty dictionary there is nothing to carry over, so every service rule is
            // built fresh.
            if (_counterRules.Count > 0)
            {
                //reuse state handlers
                foreach (KeyValuePair<string, IRule> rules in _counterRules)
                {
                    // Every service rule is removed here, whatever its id, and rebuilt below only
                    // for services still installed; services no longer installed lose their rule
                    // without a delete-state message.
                    if (rules.Value is ServiceAvailableRule)
                    {
                        // Keys come from the dictionary, so each is unique and Add cannot meet a
                        // duplicate.
                        sateHandlers.Add(rules.Key, rules.Value.StateHandler);
                        IRule output;
                        // The concurrent dictionary allows removing entries while it is being
                        // enumerated.
                        if (_counterRules.TryRemove(rules.Key, out output))
                        {
                            RecordingServerDown -= output.OnRecordingServerDown;
                            RecordingServerUp -= output.OnRecordingServerUp;
                        }
                    }
                }
            }
            //Update all service up rules
            foreach (KeyValuePair<string, string> installedService in Engine.InstallerServices)
            {
                // The key is the rule id followed by "Value(Key)", the same form used for every
                // service rule key, so earlier state handlers are reused here.
                string key = ruleConfiguration.CounterRuleId + string.Format(CultureInfo.CurrentCulture, "{0}({1})", installedService.Value, installedService.Key);
                IStateHandler sateHandler;
                ServiceAvailableRule newRule;
                // A handler is reused only when the old key matches exactly, which requires the
                // same rule id, service value and service key.
                if (sateHandlers.TryGetValue(key, out sateHandler))
                {
                    newRule = ServiceAvailableRuleFactory.CreateServiceAvailableRule(ruleConfiguration.Name, installedService.Value, installedService.Key, ruleConfiguration.CounterRuleId, this, this, sateHandler);
                }
                else
                {
                    newRule = ServiceAvailableRuleFactory.CreateServiceAvailableRule(ruleConfiguration.Name, installedService.Value, installedService.Key, ruleConfiguration.CounterRuleId, this, this);
                }

                // Any rule with this key was removed above, so this adds the new rule.
                _counterRules.AddOrUpdate(key, newRule, (x, y) => null);
                RegisterRecordingServerEvents(newRule);
            }
        }

        /// <summary>
        /// Queues a deletion record for the rule's id and path with the given state and trigger
        /// value.
        /// </summary>
        public void AddDeleteState(IRuleBase rule, StateChange state)
        {
            // Logs the queue length on every call, which shows a backlog when sends keep failing.
            DataCollectorEngine.Logger.LogInfo("Current queue size: {0}", _stateChanges.Count);
            try
            {
                _stateChanges.AddChange(new DeletedCounterStateData()
                {
                    CounterRuleId = rule.RuleId,
                    CounterPath = rule.CounterPath,
                    DataCollectorId = DataCollectorEngine.DataCollectorId,
                    State = (int)state.CounterState,
                    TriggerValue = state.TriggerValue
                });
            }
            catch (System.ObjectDisposedException ode)
            {
                WriteExceptionMessage(ode, "Failed to delete state because rule was disposed");
            }
        }

        /// <summary>
        /// Queues a state-change record in the same shape as AddDeleteState, with this collector's
        /// id attached.
        /// </summary>
        public void AddStateChanged(IRuleBase rule, StateChange state)
        {
            DataCollectorEngine.Logger.LogInfo("Current queue size: {0}", _stateChanges.Count);
            try
            {
                _stateChanges.AddChange(new CounterStateChangeData()
                {
                    CounterRuleId = rule.RuleId,
                    CounterPath = rule.CounterPath,
                    DataCollectorId = DataCollectorEngine.DataCollectorId,
                    State = (int)state.CounterState,
                    TriggerValue = state.TriggerValue
                });
            }
            catch (System.ObjectDisposedException ode)
            {
                WriteExceptionMessage(ode, "Failed to set state changed because rule was disposed");
            }
        }

        /// <summary>
        /// Returns true only when the client call completes; interrupted, communication and timeout
        /// failures are logged and give false, while other exceptions propagate.
        /// </summary>
        public bool SendStateChanged(CounterStateChangeData data)
        {
            try
            {
                Engine.Client.SendCounterStateChanged(data);
                return true;
            }
            catch (ThreadInterruptedException ex)
            {
                WriteExceptionMessage(ex, "Failed to send state changed " + (data.CounterPath ?? string.Empty));
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                WriteExceptionMessage(cex, "Failed to send state changed " + (data.CounterPath ?? string.Empty));
            }
            catch (System.TimeoutException texc)
            {
                WriteExceptionMessage(texc, "Failed to send state changed " + (data.CounterPath ?? string.Empty));
            }
            return false;
        }

        /// <summary>
        /// Same contract as SendStateChanged but calls the client's delete operation.
        /// </summary>
        public bool SendDeleteState(CounterStateChangeData data)
        {
            try
            {
                Engine.Client.DeleteStateData(data);
                return true;
            }
            catch (ThreadInterruptedException ex)
            {
                WriteExceptionMessage(ex, "Failed to send delete state" + (data.CounterPath ?? string.Empty));
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                WriteExceptionMessage(cex, "Failed to send delete state " + (data.CounterPath ?? string.Empty));
            }
            catch (System.TimeoutException texc)
            {
                WriteExceptionMessage(texc, "Failed to send delete state " + (data.CounterPath ?? string.Empty));
            }
            return false;
        }

        /// <summary>
        /// Returns null when the request is interrupted or fails to communicate, so callers must
        /// handle null.
        /// </summary>
        internal HistoricSample[] GetHistoricSamples(HistoricSampleRequestData sampleRequestData)
        {
            try
            {
                return Engine.Client.GetHistoricSamples(sampleRequestData);
            }
            catch (ThreadInterruptedException ex)
            {
                WriteExceptionMessage(ex, "Failed to get historic samples.");
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                WriteExceptionMessage(cex, "Failed to get historic samples.");
            }
            return null;
        }

        /// <summary>
        /// Timer callback that visits every rule present during enumeration; rules added or removed
        /// meanwhile may or may not be visited on this pass.
        /// </summary>
        private void SampleRules(object state)
        {
            foreach (KeyValuePair<string, IRule> rule in _counterRules)
            {
                rule.Value.SampleIfDue();
            }
        }

        /// <summary>
        /// Counter values for rules are read through the engine by path.
        /// </summary>
        public PerformanceCounterValue GetCounterSample(string counterPath)
        {
            return Engine.GetCounterSample(counterPath);
        }

        /// <summary>
        /// Stops sampling before releasing what sampling uses: the timer first, then _nInfo, then
        /// the queue.
        /// </summary>
        public void Dispose()
        {
            if (_ruleSampleTimer != null)
            {
                using (WaitHandle waitHandle = new AutoResetEvent(false))
                {
                    // Timer.Dispose(WaitHandle) signals the handle once pending callbacks have
                    // finished; the wait is capped at 5000 ms, after which disposal continues
                    // anyway.
                    _ruleSampleTimer.Dispose(waitHandle);
                    waitHandle.WaitOne(TimeSpan.FromMilliseconds(5000));
                }
            }
            if(_nInfo != null)
            {
                _nInfo.Dispose();
            }
            _stateChanges.Dispose();
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so the factory exists for every
        /// rule built by AddConterRule and AddNvidiaGPURule.
        /// </summary>
        private IStateHandlerFactory _stateHandlerFactory = new StateHandlerFactory();

        internal DataCollectorEngine Engine { get; private set; }
        /// <summary>
        /// Becomes true only once ReadConfiguration has built the rules, just before the sampling
        /// timer starts.
        /// </summary>
        internal bool ConfigurationLoaded { get; private set; }

        /// <summary>
        /// Logs the context message and the exception message as two error entries; the stack trace
        /// is not logged.
        /// </summary>
        private static void WriteExceptionMessage(Exception ex, string errorMessage)
        {
            DataCollectorEngine.Logger.LogError(errorMessage);
            DataCollectorEngine.Logger.LogError(ex.Message);
        }
    }
}
