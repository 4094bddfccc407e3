using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using VideoOS.Management.Common;
using VideoOS.Management.Service;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Processes events in the rule engine.
    /// </summary>
    internal sealed class RuleProcessor
    {
        private IGroupConfiguration groupConfiguration;
        private Queue inputQueue = new Queue();
        private DeferredRuleActionList deferredRuleActionList = new DeferredRuleActionList();
        private Hashtable rulesByStartActionTarget = new Hashtable();
        private Hashtable rulesByStopActionTarget = new Hashtable();
        private Hashtable ruleTriggerGroups = new Hashtable();
        private Hashtable ruleSources = new Hashtable();
        private Hashtable anySources = new Hashtable();
        private Hashtable rules = new Hashtable();
        private Dictionary<Guid, List<GlobalizedEventInfo>> globalizedTriggerEvents = new Dictionary<Guid, List<GlobalizedEventInfo>>();

        private class GlobalizedEventInfo
        {
            public GlobalizedEventInfo(Guid ruleId, string ruleName, Guid eventTypeId, string eventName)
            {
                RuleId = ruleId;
                RuleName = ruleName;
                EventTypeId = eventTypeId;
                EventName = eventName;
                Sources = new HashSet<Guid>();
            }

            public Guid RuleId { get; private set; }
            public string RuleName { get; private set; }
            public Guid EventTypeId { get; private set; }
            public string EventName { get; private set; }
            public HashSet<Guid> Sources { get; private set; }
        }

        /// <summary>
        /// Thread synchronization object.
        /// </summary>
        private object ruleCollectionsLock = new object();

        /// <summary>
        /// Parent controlling the rule processing.
        /// </summary>
        private RuleEngine ruleEngine;

        /// <summary>
        /// The thread processing events.
        /// </summary>
        private volatile bool isRunning = false;
        private Thread workThread;
        private Scheduler scheduler = new Scheduler();

        /// <summary>
        /// Initialization of the rule processor.
        /// </summary>
        /// <param name="ruleEngine">Rule Engine for the rules.</param>
        /// <param name="groupConfiguration">IGroupConfiguration object to keep track of group/member membership.</param>
        public RuleProcessor(RuleEngine ruleEngine, IGroupConfiguration groupConfiguration)
        {
            this.groupConfiguration = groupConfiguration;
            this.groupConfiguration.GroupMemberAdded += this.GroupConfiguration_GroupMemberAdded;
            this.groupConfiguration.GroupMemberDeleted += this.GroupConfiguration_GroupMemberDeleted;
            this.ruleEngine = ruleEngine;
        }

        /// <summary>
        /// An event is about to processed by the rule engine.
        /// </summary>
        public event EventHandler<EventProcessingEventArgs> EventProcessing;
        private void OnEventProcessing(EventProcessingEventArgs e)
        {
            ruleEngine.Logger.LogDebug("OnEventProcessing, EventTypeId: {0}", e.TriggerEventBase.EventTypeId);
            if (this.EventProcessing != null)
            {
                this.EventProcessing(this, e);
            }
        }

        /// <summary>
        /// An auxiliary event is triggered by the rule engine.
        /// </summary>
        public event EventHandler<EventProcessingEventArgs> TriggerEventAsGlobal;
        private void OnTriggerEventAsGlobal(EventProcessingEventArgs e)
        {
            ruleEngine.Logger.LogInfo("OnTriggerEventAsGlobal, EventTypeId: {0}", e.TriggerEventBase.EventTypeId);
            if (this.TriggerEventAsGlobal != null)
            {
                this.TriggerEventAsGlobal(this, e);
            }
        }

        /// <summary>
        /// An event has been processed (and all relevant rules have been handled).
        /// </summary>
        public event EventHandler<EventProcessingEventArgs> EventProcessed;
        private void OnEventProcessed(EventProcessingEventArgs e)
        {
            ruleEngine.Logger.LogDebug("OnEventProcessed, EventTypeId: {0}", e.TriggerEventBase.EventTypeId);
            if (this.EventProcessed != null)
            {
                this.EventProcessed(this, e);
            }
        }

        /// <summary>
        /// A rule is about to be processed by the rule engine
        /// </summary>
        public event EventHandler<RuleProcessingEventArgs> RuleProcessing;
        private void OnRuleProcessing(RuleProcessingEventArgs e)
        {
            if (RuleProcessing != null)
            {
                RuleProcessing(this, e);
            }
        }

        /// <summary>
        /// An error was encountered while processing a rule.
        /// </summary>
        public event EventHandler<RuleProcessingErrorEventArgs> RuleProcessingError;
        private void OnRuleProcessingError(RuleProcessingErrorEventArgs e)
        {
            if (RuleProcessingError != null)
            {
                RuleProcessingError(this, e);
            }
        }

        /// <summary>
        /// A rule has been fully processed by the rule engine.
        /// </summary>
        public event EventHandler<RuleProcessingEventArgs> RuleProcessed;
        private void OnRuleProcessed(RuleProcessingEventArgs e)
        {
            if (RuleProcessed != null)
            {
                RuleProcessed(this, e);
            }
        }

        /// <summary>
        /// A rule action is about to be processed by the rule engine.
        /// </summary>
        public event EventHandler<RuleActionProcessingEventArgs> RuleActionProcessing;
        private void OnRuleActionProcessing(RuleActionProcessingEventArgs e)
        {
            if (RuleActionProcessing != null)
            {
                RuleActionProcessing(this, e);
            }
        }

        /// <summary>
        /// A rule action was processed by the rule engine.
        /// </summary>
        public event EventHandler<RuleActionProcessingEventArgs> RuleActionProcessed;
        private void OnRuleActionProcessed(RuleActionProcessingEventArgs e)
        {
            if (RuleActionProcessed != null)
            {
                RuleActionProcessed(this, e);
            }
        }

        /// <summary>
        /// Clear state received from web service.
        /// </summary>
        public event EventHandler<RuleEventArgs> RuleClearStateExternal;
        private void OnRuleClearStateExternal(RuleEventArgs e)
        {
            if (this.RuleClearStateExternal != null)
            {
                this.RuleClearStateExternal(this, e);
            }
        }

        /// <summary>
        /// Starts the processing thread.
        /// </summary>
        public void Start()
        {
            ruleEngine.Logger.LogInfo("RuleProcessor starting");

            isRunning = true;
            workThread = new Thread(new ThreadStart(RuleProcessorThreadFunction));
            workThread.Name = "RuleProcessor-WorkThread";
            workThread.IsBackground = true;
            workThread.Start();
        }

        /// <summary>
        /// Stops the processing thread.
        /// </summary>
        public void Stop()
        {
            ruleEngine.Logger.LogInfo("RuleProcessor stopping");

            isRunning = false;
            // Pulse wakes the worker if it is blocked in GetNextInput. It then sees isRunning as
            // false and leaves the loop, which lets Join return.
            lock (inputQueue)
            {
                Monitor.Pulse(inputQueue);
            }

            // It is actually possible for the worker thread to be null at this point.
            if (workThread != null)
                workThread.Join();

            // Tasks are cancelled only after the worker has ended, so no new schedules can be
            // added while the cancel runs.
            scheduler.CancelAllTasks();

            ruleEngine.Logger.LogInfo("RuleProcessor stopped");
        }

        /// <summary>
        /// Enable queueing of events to the RuleProcessor, see further description of business logic in RuleEngine.InitializeRulesFromDataSource()
        /// </summary>
        public void EnableEventQueueing()
        {
            // Sets the flag without starting the worker thread, so events are accepted into the
            // queue and held until Start runs.
            isRunning = true;
        }

        /// <summary>
        /// Update the IGroupConfiguration
        /// </summary>
        /// <param name="groupHelper"></param>
        public void UpdateGroupConfiguration(IGroupConfigurationHelper groupHelper)
        {
            lock (ruleCollectionsLock)
            {
                groupConfiguration.SetOrUpdateConfiguration(groupHelper, false);
            }
        }

        /// <summary>
        /// Gets the rules attached to a specific trigger group.
        /// </summary>
        /// <param name="groupId">The group id of the trigger group.</param>
        /// <returns>An array with rules.</returns>
        public Rule[] GetRulesByGroupId(Guid groupId)
        {
            lock (ruleCollectionsLock)
            {
                ArrayList rules = ruleTriggerGroups[groupId] as ArrayList;
                if (rules == null)
                {
                    return new Rule[] { };
                }
                return rules.ToArray(typeof(Rule)) as Rule[];
            }
        }

        /// <summary>
        /// Adds a new rule to the rule processor.
        /// </summary>
        /// <param name="rule">The rule to add.</param>
        public void AddRule(Rule rule)
        {
            lock (ruleCollectionsLock)
            {
                if (rules.ContainsKey(rule.ID))
                {
                    ruleEngine.Logger.LogWarning("Attempting to add a rule which has already been registered");
                    return;
                }

                rules.Add(rule.ID, rule);

                RegisterGlobalizedEvents(rule);

                // Start rule - register trigger sources and action targets
                RegisterRuleBySubRuleSources(rule.StartRule);
                RegisterRuleBySubRuleActionTargets(rule.StartRule);
                // Stop rule - register trigger sources and action targets
                if (rule.StopRule != null)
                {
                    // If the subrule is of type "RuleType.Timer" or "RuleType.TimeInterval"
                    // we don't want to process any event received from the source,
                    // although we do want to process events received
                    // from the stop target(s).
                    // Therefore we don't register it
                    if (rule.StopRule.RuleType != RuleType.Timer &&
                        rule.StopRule.RuleType != RuleType.TimeInterval)
                        RegisterRuleBySubRuleSources(rule.StopRule);

                    RegisterRuleBySubRuleActionTargets(rule.StopRule);
                }
            }
        }

        /// <summary>
        /// Puts the specified object (event, TriggerEventBase or RuleActionExecutionRequest)
        /// onto the event queue to be processed by the rule processor.
        /// </summary>
        /// <param name="evt">The object to be processed.</param>
        private void EnqueueEvent(object evt)
        {
            lock (inputQueue)
            {
                inputQueue.Enqueue(evt);

                // Log a warning if the input queue grows bigger than 1.
                // This may indicate that the rule engine is falling behind.
                if (inputQueue.Count > 1)
                    ruleEngine.Logger.LogWarning(string.Format(CultureInfo.InvariantCulture, "Event queue size = {0}", inputQueue.Count));

                // PulseAll matches the single Wait in GetNextInput. The worker takes every queued
                // item in turn, because it dequeues without waiting while the count is above zero.
                Monitor.PulseAll(inputQueue);
            }
        }

        /// <summary>
        /// Registers a sub-rule with it's source.
        /// </summary>
        /// <param name="subRule">Instance of the sub-rule to process.</param>
        private void RegisterRuleBySubRuleSources(SubRule subRule)
        {
            if (subRule == null)
            {
                return;
            }

            lock (ruleCollectionsLock)
            {
                ruleEngine.Logger.LogInfo(@"Setting up {0}Rule to listen for events, Rule: {1} ({2}); EventTypeId: {3}", subRule.IsStartRule ? "Start" : "Stop", subRule.ParentRule.ID, subRule.ParentRule.Name, subRule.Trigger.EventTypeId);

                // Register trigger group ids.
                foreach (Guid groupId in subRule.Trigger.GetSourceTargetGroupIds())
                {
                    ArrayList subRules = ruleTriggerGroups[groupId] as ArrayList;
                    if (subRules == null)
                    {
                        subRules = new ArrayList();
                        ruleTriggerGroups[groupId] = subRules;
                    }
                    // A rule whose start and stop triggers both name a group is listed once.
                    if (!subRules.Contains(subRule.ParentRule))
                    {
                        subRules.Add(subRule.ParentRule);
                    }
                }

                // An AnySource trigger is registered only under anySources and returns before any
                // per-source registration. Its other listed sources are therefore never added to
                // ruleSources.
                if (subRule.Trigger.GetSources().Contains(SourceGuid.AnySource))
                {
                    AddSubRuleToEventType(anySources, subRule, SourceGuid.AnySource);
                    return;
                }

                // Register sources.
                foreach (Guid sourceId in subRule.Trigger.GetSources())
                {
                    Hashtable eventTypeIds = ruleSources[sourceId] as Hashtable;
                    if (eventTypeIds == null)
                    {
                        eventTypeIds = new Hashtable();
                        ruleSources[sourceId] = eventTypeIds;
                    }
                    AddSubRuleToEventType(eventTypeIds, subRule, sourceId);
                }
            }
        }

        private void AddSubRuleToEventType(Hashtable eventTypeIds, SubRule subRule, Guid ruleSource)
        {
            ArrayList eventTypeSubRules = eventTypeIds[subRule.Trigger.EventTypeId] as ArrayList;
            if (eventTypeSubRules == null)
            {
                eventTypeSubRules = new ArrayList();
                eventTypeIds[subRule.Trigger.EventTypeId] = eventTypeSubRules;
            }
            // The check keeps one entry per sub-rule, so registering the same member again after a
            // group change does nothing.
            if (!eventTypeSubRules.Contains(subRule))
            {
                eventTypeSubRules.Add(subRule);
                ruleEngine.Logger.LogDebug("  Adding source, SourceId: {0}", ruleSource);
            }
        }

        /// <summary>
        /// Registers a sub-rule with it's action targets.
        /// </summary>
        /// <param name="subRule">Instance of the sub-rule to process.</param>
        private void RegisterRuleBySubRuleActionTargets(SubRule subRule)
        {
            // Determine which table to use.
            Hashtable actionTargets = subRule.IsStartRule ? rulesByStartActionTarget : rulesByStopActionTarget;
            // Register action targets.
            foreach (IRuleAction action in subRule.Actions)
            {
                foreach (ActionTarget actionTarget in action.ActionTargets)
                {
                    if (actionTarget.TargetType != ActionTargetType.None)
                    {
                        foreach (Guid targetId in actionTarget.TargetItems)
                        {
                            ArrayList rules = actionTargets[targetId] as ArrayList;
                            if (rules == null)
                            {
                                rules = new ArrayList();
                                actionTargets[targetId] = rules;
                            }
                            if (!rules.Contains(subRule.ParentRule))
                            {
                                rules.Add(subRule.ParentRule);
                            }
                        }
                        foreach (Guid targetGroup in actionTarget.TargetGroups)
                        {
                            ArrayList rules = actionTargets[targetGroup] as ArrayList;
                            if (rules == null)
                            {
                                rules = new ArrayList();
                                actionTargets[targetGroup] = rules;
                            }
                            if (!rules.Contains(subRule.ParentRule))
                            {
                                rules.Add(subRule.ParentRule);
                            }
                        }
                    }
                }
            }
        }

        private void RegisterGlobalizedEvents(Rule rule)
        {
            // If we have a start and stop rule based on "Device Event"
            if (rule.StartRule.RuleType == RuleType.Event
                && rule.StopRule != null
                && rule.StopRule.RuleType == RuleType.Event)
            {
                var triggerEventDef = ruleEngine.FindEventDefinitionFromEventTypeId(rule.StartRule.Trigger.EventTypeId);
                if (triggerEventDef == null)
                {
                    ruleEngine.Logger.LogWarning("RegisterGlobalizedEvents: Unable to find start event with id {0}", rule.StartRule.Trigger.EventTypeId);
                    return;
                }
                if (!triggerEventDef.OccursGlobally)
                    return;

                var stopEventDef = ruleEngine.FindEventDefinitionFromEventTypeId(rule.StopRule.Trigger.EventTypeId);
                if (stopEventDef == null)
                {
                    ruleEngine.Logger.LogWarning("RegisterGlobalizedEvents: Unable to find stop event with id {0}", rule.StopRule.Trigger.EventTypeId);
                    return;
                }
                if (stopEventDef.OccursGlobally)
                    return;

                // globalizedTriggerEvents has its own lock because ProcessTriggerEvent reads it
                // without holding ruleCollectionsLock.
                lock (globalizedTriggerEvents)
                {
                    List<GlobalizedEventInfo> globalizedEventInfos;
                    if (!globalizedTriggerEvents.TryGetValue(rule.StopRule.Trigger.EventTypeId, out globalizedEventInfos))
                    {
                        globalizedEventInfos = new List<GlobalizedEventInfo>();
                        // The key is the stop event type. ProcessTriggerEvent looks incoming
                        // events up by their own type against this table.
                        globalizedTriggerEvents.Add(rule.StopRule.Trigger.EventTypeId, globalizedEventInfos);
                    }
                    // There is one info per rule and event type. Sources are merged into a set, so
                    // registering again after a member change only adds new sources.
                    var globalizedEventInfo = globalizedEventInfos.FirstOrDefault(i => i.RuleId == rule.ID);
                    if (globalizedEventInfo == null)
                    {
                        globalizedEventInfo = new GlobalizedEventInfo(rule.ID, rule.Name, stopEventDef.ID, stopEventDef.Name);
                        globalizedEventInfos.Add(globalizedEventInfo);
                    }
                    foreach (var source in rule.StopRule.Trigger.GetSources())
                    {
                        globalizedEventInfo.Sources.Add(source);
                    }
                    ruleEngine.Logger.LogInfo("Globalize event '{0}' ({1}) by rule '{2}' ({3}) for the following sources: {4}",
                        globalizedEventInfo.EventTypeId, globalizedEventInfo.EventName,
                        globalizedEventInfo.RuleId, globalizedEventInfo.RuleName,
                        String.Join(", ", globalizedEventInfo.Sources));
                }
            }
        }

        /// <summary>
        /// Removes a rule from the rule processor.
        /// </summary>
        /// <param name="ruleId">The id of the rule to remove.</param>
        public Rule RemoveRule(Guid ruleId)
        {
            lock (ruleCollectionsLock)
            {
                Rule rule = rules[ruleId] as Rule;
                if (rule == null)
                {
                    ruleEngine.Logger.LogWarning("Attempting to remove a rule which has not been registered");
                    return null;
                }

                UnregisterGlobalizedEvents(rule);

                // Start rule - remove from trigger sources and action targets
                UnregisterRuleBySubRuleSources(rule.StartRule);
                UnregisterRuleBySubRuleActionTargets(rule.StartRule);
                // Stop rule - remove from trigger sources and action targets
                if (rule.StopRule != null)
                {
                    // If the subrule is of type "RuleType.Timer" or "RuleType.TimeInterval"
                    // we don't want to process any event received from the source,
                    // although we do want to process events received
                    // from the stop target(s).
                    // Therefore we don't register/unregister it
                    if (rule.StopRule.RuleType != RuleType.Timer &&
                        rule.StopRule.RuleType != RuleType.TimeInterval)
                        UnregisterRuleBySubRuleSources(rule.StopRule);

                    UnregisterRuleBySubRuleActionTargets(rule.StopRule);
                }

                rules.Remove(ruleId);

                return rule;
            }
        }

        /// <summary>
        /// Unregisters a sub-rule from it's source.
        /// </summary>
        /// <param name="subRule">Instance of the sub-rule to process.</param>
        private void UnregisterRuleBySubRuleSources(SubRule subRule)
        {
            lock (ruleCollectionsLock)
            {
                ruleEngine.Logger.LogInfo(@"Removing sub rule, Rule: {0} ({1}); EventTypeId: {2}", subRule.ParentRule.ID, subRule.ParentRule.Name, subRule.Trigger.EventTypeId);

                // Unregister trigger group ids.
                foreach (Guid groupId in subRule.Trigger.GetSourceTargetGroupIds())
                {
                    ArrayList subRules = ruleTriggerGroups[groupId] as ArrayList;
                    if (subRules != null && subRules.Contains(subRule.ParentRule))
                    {
                        subRules.Remove(subRule.ParentRule);
                        if (subRules.Count == 0)
                        {
                            ruleTriggerGroups.Remove(groupId);
                        }
                    }
                }

                // Unregister sources.
                // (Remove empty collections after the loop).
                ArrayList rulesToRemove = new ArrayList();
                // Every source is scanned, not just the trigger's current sources, so entries
                // added later for group members are also removed.
                foreach (DictionaryEntry entry in ruleSources)
                {
                    Hashtable eventTypeIds = entry.Value as Hashtable;
                    if (eventTypeIds != null)
                    {
                        ArrayList eventTypeSubRules = eventTypeIds[subRule.Trigger.EventTypeId] as ArrayList;
                        if (eventTypeSubRules != null && eventTypeSubRules.Contains(subRule))
                        {
                            eventTypeSubRules.Remove(subRule);
                            if (eventTypeSubRules.Count == 0)
                            {
                                ruleEngine.Logger.LogInfo("  No more rules registered on the event type, SourceId: {0}", entry.Key);
                                eventTypeIds.Remove(subRule.Trigger.EventTypeId);
                                if (eventTypeIds.Keys.Count == 0)
                                {
                                    ruleEngine.Logger.LogInfo("  No more event types registered on the source");
                                    rulesToRemove.Add(entry.Key);
                                }
                            }
                        }
                    }
                }

                foreach (Guid removed in rulesToRemove)
                {
                    ruleSources.Remove(removed);
                }

                // anySources is never null, but the check is harmless. A sub-rule may appear here
                // and also in ruleSources only if it was registered by member addition.
                Hashtable allEventTypeIds = anySources;
                if (allEventTypeIds != null)
                {
                    ArrayList eventTypeSubRules = allEventTypeIds[subRule.Trigger.EventTypeId] as ArrayList;
                    if (eventTypeSubRules != null && eventTypeSubRules.Contains(subRule))
                    {
                        eventTypeSubRules.Remove(subRule);
                        if (eventTypeSubRules.Count == 0)
                        {
                            ruleEngine.Logger.LogInfo("  No more rules registered on the event type, SourceId: {0}", SourceGuid.AnySource);
                            allEventTypeIds.Remove(subRule.Trigger.EventTypeId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unregisters a sub-rule from it's action targets.
        /// </summary>
        /// <param name="subRule">Instance of the sub-rule to process.</param>
        private void UnregisterRuleBySubRuleActionTargets(SubRule subRule)
        {
            Hashtable actionTargets = subRule.IsStartRule ? rulesByStartActionTarget : rulesByStopActionTarget;
            foreach (IRuleAction action in subRule.Actions)
            {
                foreach (ActionTarget actionTarget in action.ActionTargets)
                {
                    if (actionTarget.TargetType != ActionTargetType.None)
                    {
                        foreach (Guid targetId in actionTarget.TargetItems)
                        {
                            ArrayList rules = actionTargets[targetId] as ArrayList;
                            if (rules != null)
                            {
                                if (rules.Contains(subRule.ParentRule))
                                {
                                    rules.Remove(subRule.ParentRule);
                                }
                                if (rules.Count == 0)
                                {
                                    actionTargets.Remove(targetId);
                                }
                            }
                        }
                        foreach (Guid targetGroup in actionTarget.TargetGroups)
                        {
                            ArrayList rules = actionTargets[targetGroup] as ArrayList;
                            if (rules != null)
                            {
                                if (rules.Contains(subRule.ParentRule))
                                {
                                    rules.Remove(subRule.ParentRule);
                                }
                                if (rules.Count == 0)
                                {
                                    actionTargets.Remove(targetGroup);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void UnregisterGlobalizedEvents(Rule rule)
        {
            // We only care about this type of rule
            if (rule.StopRule != null
                && rule.StopRule.RuleType == RuleType.Event)
            {
                lock (globalizedTriggerEvents)
                {
                    List<GlobalizedEventInfo> globalizedEventInfos;
                    if (globalizedTriggerEvents.TryGetValue(rule.StopRule.Trigger.EventTypeId, out globalizedEventInfos))
                    {
                        globalizedEventInfos.RemoveAll(info => info.RuleId == rule.ID);
                        if (globalizedEventInfos.Count == 0)
                        {
                            globalizedTriggerEvents.Remove(rule.StopRule.Trigger.EventTypeId);
                        }
                    }
                }
            }
        }

        internal SubRule[] GetSubRules(TriggerEventBase triggerEventBase)
        {
            lock (ruleCollectionsLock)
            {
                List<SubRule> result = new List<SubRule>();
                var subRules = anySources[triggerEventBase.EventTypeId] as ArrayList;
                if (subRules != null)
                    result.AddRange(subRules.OfType<SubRule>());
                var eventTypeHashtable = ruleSources[triggerEventBase.SourceId] as Hashtable;
                if (eventTypeHashtable != null)
                {
                    subRules = eventTypeHashtable[triggerEventBase.EventTypeId] as ArrayList;
                    if (subRules != null)
                        result.AddRange(subRules.OfType<SubRule>());
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// Use this method to modify a rule.
        /// This method is thread safe, so you can modify a rule while processing.
        /// </summary>
        /// <param name="rule">The modified rule.</param>
        public void ModifyRule(Rule rule)
        {
            // Lock inside the ModifyRule function to avoid syncronization problems.
            // Otherwise the rule would be unavailable for a while.
            lock (ruleCollectionsLock)
            {
                // Remove the existing rule.
                RemoveRule(rule.ID);
                // Re-add the modified rule.
                AddRule(rule);
            }
        }

        /// <summary>
        /// Adds a new manual unregister trigger event to the process queue.
        /// </summary>
        /// <param name="unregisterTriggerEvent">The trigger event to add.</param>
        public void AddUnregisterTriggerEvent(UnregisterTriggerEvent unregisterTriggerEvent)
        {
            // Events sent before Start or EnableEventQueueing, or after Stop, are dropped without
            // any log.
            if (!isRunning)
            {
                return;
            }

            ruleEngine.Logger.LogInfo("Unregister event received, EventTypeId: {0}; SourceId: {1}", unregisterTriggerEvent.EventTypeId, unregisterTriggerEvent.SourceId);

            AddEvent(unregisterTriggerEvent);
        }

        /// <summary>
        /// Adds a new trigger event to the process queue.
        /// </summary>
        /// <param name="triggerEvent">The trigger event to add.</param>
        public void AddTriggerEvent(TriggerEvent triggerEvent)
        {
            if (!isRunning)
            {
                return;
            }

            ruleEngine.Logger.LogDebug("Trigger Event received, Event: {0} ({1}); SourceId: {2}", triggerEvent.EventTypeId, triggerEvent.Name, triggerEvent.SourceId);

            AddEvent(triggerEvent);
        }


        /// <summary>
        /// Adds a rule action execution request to the process queue.
        /// </summary>
        /// <param name="ruleActionExecutionRequest">The execution request to add.</param>
        public void AddRuleActionExecutionRequest(IRuleActionExecutionRequest ruleActionExecutionRequest)
        {
            if (!isRunning)
            {
                return;
            }

            ruleEngine.Logger.LogInfo("RuleActionExecutionRequest added, Event: {0} ({1}); RuleId: {2}; RuleActionInstanceId: {3}", ruleActionExecutionRequest.TriggerEvent.EventTypeId, ruleActionExecutionRequest.TriggerEvent.Name, ruleActionExecutionRequest.RuleId, ruleActionExecutionRequest.RuleActionInstanceId);

            EnqueueEvent((object)ruleActionExecutionRequest);
        }

        /// <summary>
        /// Adds a target change event to the process queue.
        /// </summary>
        /// <param name="targetChangeEvent">The target change event to add.</param>
        public void AddTargetChangeEvent(TargetChangeEvent targetChangeEvent)
        {
            if (!isRunning)
            {
                return;
            }

            ruleEngine.Logger.LogInfo("TargetChangeEvent added, TargetId: {0}; TargetType: {1}; ActionType: {2}", targetChangeEvent.TargetId, targetChangeEvent.TargetType, targetChangeEvent.ActionType);

            EnqueueEvent((object)targetChangeEvent);
        }

        /// <summary>
        /// Adds a clear state external request to the process queue.
        /// </summary>
        /// <param name="ruleId">The rule id to be cleared</param>
        public void AddClearStateExternalEvent(Guid ruleId)
        {
            if (!isRunning)
            {
                return;
            }

            ruleEngine.Logger.LogInfo("RuleClearStateExternal added, RuleId: {0}", ruleId);

            EnqueueEvent(new RuleClearStateExternal(ruleId));
        }

        /// <summary>
        /// Add the event.
        /// </summary>
        /// <param name="eventBase">The object with the event details.</param>
        private void AddEvent(TriggerEventBase eventBase)
        {
            EnqueueEvent(eventBase);
        }

        /// <summary>
        /// This thread function continuesly dequeues and processes trigger events.
        /// </summary>
        private void RuleProcessorThreadFunction()
        {
            ruleEngine.Logger.LogInfo("RuleProcessor started");
            while (true)
            {
                try
                {
                    // The flag is checked both before and after the blocking read so that a Stop
                    // during the wait ends the loop without processing the item.
                    if (!isRunning)
                    {
                        break;
                    }

                    object input = GetNextInput();
                    if (!isRunning)
                    {
                        break;
                    }

                    if (input == null)
                    {
                        continue;
                    }

                    if (input is TriggerEventBase)
                    {
                        ProcessTriggerEvent((TriggerEventBase)input);
                    }
                    else if (input is RuleActionExecutionRequest)
                    {
                        ProcessRuleActionExecutionRequest((RuleActionExecutionRequest)input);
                    }
                    else if (input is TargetChangeEvent)
                    {
                        ProcessTargetChangeEvent((TargetChangeEvent)input);
                    }
                    else if (input is RuleClearStateExternal)
                    {
                        ProcessRuleClearStateExternal((RuleClearStateExternal)input);
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    ruleEngine.Logger.LogError("An unhandled error occurred in the rule processor. Error: {0}; StackTrace: {1}", ex.Message, ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Handles clear state from web service
        /// </summary>
        /// <param name="ruleClearStateExternal"></param>
        private void ProcessRuleClearStateExternal(RuleClearStateExternal ruleClearStateExternal)
        {
            ruleEngine.Logger.LogDebug("ProcessRuleClearStateExternal(), RuleId: {0}", ruleClearStateExternal.RuleId);

            OnRuleClearStateExternal(new RuleEventArgs(ruleClearStateExternal.RuleId));
        }

        /// <summary>
        /// Processes a target change event.
        /// </summary>
        /// <param name="targetChangeEvent">The event to process.</param>
        private void ProcessTargetChangeEvent(TargetChangeEvent targetChangeEvent)
        {
            ruleEngine.Logger.LogDebug("ProcessTargetChangeEvent(), TargetId: {0}", targetChangeEvent.TargetId);
            switch (targetChangeEvent.ActionType)
            {
                case TargetChangeActionTypes.Activated:
                    HandleRulesAffectedByTargetActivated(targetChangeEvent);
                    break;
                default:
                    ruleEngine.Logger.LogError("An unsupported TargetChangeEvent was processed by the RuleProcessor. TargetChangeEvent: {0}", targetChangeEvent.ActionType);
                    break;
            }
        }

        /// <summary>
        /// Processes a rule action execution request.
        /// </summary>
        /// <param name="ruleActionExecutionRequest">The execution request to process.</param>
        private void ProcessRuleActionExecutionRequest(RuleActionExecutionRequest ruleActionExecutionRequest)
        {
            ruleEngine.Logger.LogDebug("ProcessRuleActionExecutionRequest(), Event: {0} ({1})", ruleActionExecutionRequest.TriggerEvent.EventTypeId, ruleActionExecutionRequest.TriggerEvent.Name);
            SubRule[] subRules = null;
            // Relative-time events are registered under no source, because timer stop rules are
            // never registered by source, so the stop rule is found through the rule table.
            if (ruleActionExecutionRequest.TriggerEvent.EventTypeId == RuleEngine.RelativeTimeEventId)
            {
                // This reads the rule table without taking ruleCollectionsLock.
                Rule rule = rules[ruleActionExecutionRequest.RuleId] as Rule;
                if (rule == null || rule.StopRule == null)
                {
                    return;
                }
                subRules = new SubRule[] { rule.StopRule };
            }
            else
            {
                subRules = GetSubRules(ruleActionExecutionRequest.TriggerEvent);
            }
            foreach (SubRule subRule in subRules)
            {
                // Several rules can share a source and event type, so the request is narrowed to
                // its own rule and then to the one action instance.
                if (subRule.ParentRule.ID != ruleActionExecutionRequest.RuleId)
                {
                    continue;
                }
                foreach (IRuleAction action in subRule.Actions)
                {
                    if (action.InstanceId == ruleActionExecutionRequest.RuleActionInstanceId)
                    {
                        if (subRule.RuleType == RuleType.Event)
                        {
                            this.ProcessTriggerEventRuleAction(subRule.ParentRule, action, ruleActionExecutionRequest.ExpandedTargets, ruleActionExecutionRequest.TriggerEvent);
                        }
                        else if (subRule.RuleType == RuleType.Timer)
                        {
                            try
                            {
                                ScheduleRuleAction(subRule.ParentRule, action, ruleActionExecutionRequest.ExpandedTargets, ruleActionExecutionRequest.TriggerEvent);
                            }
                            catch (OutOfMemoryException)
                            {
                                throw;
                            }
                            catch (Exception exception)
                            {
                                ruleEngine.Logger.LogWarning("Error scheduling action when processing rule. Error: {0}", exception.Message);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Processes a trigger event.
        /// </summary>
        /// <param name="triggerEventBase">The trigger event to process.</param>
        private void ProcessTriggerEvent(TriggerEventBase triggerEventBase)
        {
            try
            {
                ruleEngine.Logger.LogDebug("ProcessTriggerEvent(), EventTypeId: {0}", triggerEventBase.EventTypeId);
                OnEventProcessing(new EventProcessingEventArgs(triggerEventBase));

                // Check for deferred trigger event and global trigger event
                if (triggerEventBase is TriggerEvent)
                {
                    TriggerEvent triggerEvent = (TriggerEvent)triggerEventBase;

                    EventMetaData metaData;
                    // A deferred event only completes earlier deferred actions of its session and
                    // never starts rules itself.
                    if (triggerEvent.MetaData.TryGetValue("System.EventIsDeferred", out metaData) && metaData.GetValueAsBool())
                    {
                        ProcessDeferredTriggerEvent(triggerEvent);
                        return;
                    }

                    // The event is marked global after the handlers run, so this check passes at
                    // most once for a given event object.
                    if (!triggerEvent.IsGlobal)
                    {
                        var source = triggerEvent.SourceId;
                        bool globalize = false;
                        lock (globalizedTriggerEvents)
                        {
                            List<GlobalizedEventInfo> globalizedEventInfos;
                            if (globalizedTriggerEvents.TryGetValue(triggerEventBase.EventTypeId, out globalizedEventInfos))
                            {
                                // Only sources stored for the rule are matched. A rule listening
                                // on AnySource stores the AnySource guid, which matches any source.
                                globalize = globalizedEventInfos.Any(info => info.Sources.Contains(source) || info.Sources.Contains(SourceGuid.AnySource));
                            }
                        }
                        if (globalize)
                        {
                            this.OnTriggerEventAsGlobal(new EventProcessingEventArgs(triggerEventBase));
                            triggerEvent.IsGlobal = true;
                        }
                    }
                }

                // Get subrules.
                var subRules = GetSubRules(triggerEventBase);

                foreach (SubRule subRule in subRules)
                {
                    try
                    {
                        // The if check is mostly for efficiency.
                        // Since rules are rarely updated, the code does not rely (explicitly) on this being thread safe.
                        // Rather, when rules are updated, all relevant trigger events are registered again.
                        if (!subRule.ParentRule.Enabled)
                            continue;

                        if (subRule is TimeIntervalSubRule || subRule is RecurrentTimeSubRule)
                        {
                            // Make sure we handle only normal events and not remote events.
                            if (triggerEventBase.IsRemoteEvent)
                            {
                                continue;
                            }

                            // Make sure we handle only start rules.
                            if (subRule.IsStopRule)
                            {
                                // Stop rules are handled by the scheduler.
                                continue;
                            }

                            OnRuleProcessing(new RuleProcessingEventArgs(subRule.ParentRule, triggerEventBase));
                            if (subRule is TimeIntervalSubRule)
                            {
                                // Handle start rule.
                                ProcessTimeIntervalRule(subRule.ParentRule, (TriggerEvent)triggerEventBase);
                            }
                            else if (subRule is RecurrentTimeSubRule)
                            {
                                ProcessRecurrentTimeRule(subRule.ParentRule, (TriggerEvent)triggerEventBase);
                            }
                            OnRuleProcessed(new RuleProcessingEventArgs(subRule.ParentRule, triggerEventBase));
                        }
                        else
                        {
                            OnRuleProcessing(new RuleProcessingEventArgs(subRule.ParentRule, triggerEventBase));

                            if (subRule.IsStopRule)
                            {
                                ProcessStopRule(subRule.ParentRule, triggerEventBase);
                            }
                            else if (subRule.IsStartRule)
                            {
                                ProcessStartRule(subRule.ParentRule, triggerEventBase);
                            }

                            OnRuleProcessed(new RuleProcessingEventArgs(subRule.ParentRule, triggerEventBase));
                        }
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception exception)
                    {
                        ruleEngine.Logger.LogWarning("Error processing rule. Error: {0}", exception.Message);
                        OnRuleProcessingError(new RuleProcessingErrorEventArgs(subRule.ParentRule, triggerEventBase, exception));
                    }
                }
            }
            finally
            {
                OnEventProcessed(new EventProcessingEventArgs(triggerEventBase));
            }
        }

        /// <summary>
        /// Processes a deferred trigger event.
        /// </summary>
        /// <param name="triggerEvent">The trigger event to process.</param>
        private void ProcessDeferredTriggerEvent(TriggerEvent triggerEvent)
        {
            EventMetaData metaData;
            // Without a session id the deferred actions cannot be matched, so the event is
            // dropped.
            if (!triggerEvent.MetaData.TryGetValue("System.EventSessionId", out metaData))
            {
                ruleEngine.Logger.LogError("A trigger event marked as 'deferred' did not contain the 'session id' meta data. Event: {0} ({1})", triggerEvent.EventTypeId, triggerEvent.Name);
                return;
            }
            string sessionId = metaData.GetValueAsString();

            DeferredRuleAction[] deferredRuleActions;
            if (deferredRuleActionList.TryGetDeferredRuleActions(sessionId, triggerEvent.EventTypeId, out deferredRuleActions))
            {
                foreach (DeferredRuleAction deferredRuleAction in deferredRuleActions)
                {
                    try
                    {
                        ProcessTriggerEventRuleAction(deferredRuleAction.Rule, deferredRuleAction.RuleAction, deferredRuleAction.ExpandedTargets, triggerEvent);
                        // An action is removed from the deferred list only after it runs without
                        // error. A failed action stays listed and can run again on the next
                        // matching event of the session.
                        deferredRuleActionList.Remove(deferredRuleAction);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception exception)
                    {
                        ruleEngine.Logger.LogWarning("Error executing deferred rule action. Error: {0}", exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the next input.
        /// </summary>
        /// <returns>The next event or <code>null</code> if no event and a non-blocking mode is used.</returns>
        private object GetNextInput()
        {
            lock (inputQueue)
            {
                // Checked under the queue lock so a Stop that cleared the flag is seen before
                // blocking in Wait.
                if (!isRunning)
                {
                    return null;
                }

                if (inputQueue.Count > 0)
                {
                    return inputQueue.Dequeue();
                }

                // Wait without a timeout returns only after a Pulse or PulseAll. The count is
                // checked again afterwards because Stop also pulses with nothing queued.
                if (!Monitor.Wait(inputQueue))
                {
                    return null;
                }

                if (inputQueue.Count == 0)
                {
                    return null;
                }

                return inputQueue.Dequeue();
            }
        }

        /// <summary>
        /// Processes start rule.
        /// </summary>
        /// <param name="rule">The rule to process.</param>
        /// <param name="triggerEventBase">The event that triggers the rule.</param>
        private void ProcessStartRule(Rule rule, TriggerEventBase triggerEventBase)
        {
            // Check condition. Only react if the conditions are true.
            if (triggerEventBase is TriggerEvent)
            {
                TriggerEvent triggerEvent = (TriggerEvent)triggerEventBase;
                // The stop timer below is only armed when the start condition accepted the event.
                // A rejected start never schedules a stop.
                bool startRuleProcessedOK = ProcessEventSubRule((EventSubRule)rule.StartRule, triggerEvent);

                // Queue stop timer event if there is a rule that has a stop timer and
                // the start rule tigger event was accepted.
                if (rule.StopRule != null && rule.StopRule is TimerSubRule && startRuleProcessedOK)
                {
                    TimerSubRule stopTimerSubRule = (TimerSubRule)rule.StopRule;
                    // TimerValue is read as whole seconds, so a value of 90 gives a stop time 1
                    // minute 30 seconds after the start event's time.
                    TimeSpan stopTimerSpan = new TimeSpan(0, 0, 0, stopTimerSubRule.TimerValue);

                    TriggerEvent newTriggerEvent = triggerEvent.Clone();
                    // The clone is retyped as the relative-time event.
                    // ProcessRuleActionExecutionRequest recognises this type id and looks the stop
                    // rule up directly by rule id instead of by source.
                    newTriggerEvent.EventTypeId = RuleEngine.RelativeTimeEventId;
                    // Cleared so the scheduled stop is handled as a local event whatever the
                    // origin of the start event.
                    newTriggerEvent.IsRemoteEvent = false;
                    // Add the time to the event, it becomes the "time for stop timer"
                    newTriggerEvent.Time = newTriggerEvent.Time.Add(stopTimerSpan);

                    foreach (IRuleAction action in stopTimerSubRule.Actions)
                    {
                        ActionTargetCollection actionTargets;
                        try
                        {
                            actionTargets = this.BuildRuleActionExpandedTargets(rule.StopRule, action, triggerEvent, triggerEvent.MetaData);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception exception)
                        {
                            ruleEngine.Logger.LogWarning("Error building expanded target list for action when scheduling action. Error: {0}", exception.Message);
                            continue;
                        }

                        try
                        {
                            ScheduleRuleAction(stopTimerSubRule.ParentRule, action, actionTargets, newTriggerEvent);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception exception)
                        {
                            ruleEngine.Logger.LogWarning("Error scheduling action when processing rule. Error: {0}", exception.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Processes stop rule.
        /// </summary>
        /// <param name="rule">The rule to process.</param>
        /// <param name="triggerEventBase">The event that triggers the rule.</param>
        private void ProcessStopRule(Rule rule, TriggerEventBase triggerEventBase)
        {
            if (triggerEventBase is TriggerEvent)
            {
                TriggerEvent triggerEvent = (TriggerEvent)triggerEventBase;
                ProcessEventSubRule((EventSubRule)rule.StopRule, triggerEvent);
            }
            else if (triggerEventBase is UnregisterTriggerEvent)
            {
                UnregisterTriggerEvent unregisterTriggerEvent = (UnregisterTriggerEvent)triggerEventBase;
                ProcessUnregisterEvent(rule.StopRule, unregisterTriggerEvent);
            }
        }

        /// <summary>
        /// Processes unregister trigger event (normally stop trigger).
        /// </summary>
        /// <param name="subRule">The sub-rule containing the actions to execute.</param>
        /// <param name="unregisterTriggerEvent">The manual unregister trigger event that triggered the rule.</param>
        private void ProcessUnregisterEvent(SubRule subRule, UnregisterTriggerEvent unregisterTriggerEvent)
        {
            foreach (IRuleAction action in subRule.Actions)
            {
                ActionTargetCollection actionTargets;

                try
                {
                    actionTargets = BuildRuleActionExpandedTargets(subRule, action, unregisterTriggerEvent);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    ruleEngine.Logger.LogWarning("Error building expanded target list for action when processing rule. Error: {0}", exception.Message);
                    continue;
                }

                ProcessUnregisterEventSubRuleAction(action, actionTargets, unregisterTriggerEvent);
            }
        }

        /// <summary>
        /// Processes unregister trigger event (normally stop trigger) for a single action.
        /// </summary>
        /// <param name="action">The action to handle the event.</param>
        /// <param name="expandedTargets">The expanded targets of the action.</param>
        /// <param name="unregisterTriggerEvent">The manual unregister trigger event that triggered the rule.</param>
        private void ProcessUnregisterEventSubRuleAction(IRuleAction action, ActionTargetCollection expandedTargets, UnregisterTriggerEvent unregisterTriggerEvent)
        {
            if (action.HasPositiveDelay)
            {
                // All scheduled rule actions from the same source device are cancelled, including
                // those of other rules, because only the source id is compared.
                foreach (TaskInfo taskInfo in scheduler.GetAllScheduledTasks())
                {
                    ScheduledRuleAction schedTask = taskInfo.Task as ScheduledRuleAction;
                    if (schedTask != null)
                    {
                        // task to be cancelled has the same regarding rule and source (device like camera)
                        if (schedTask.TriggerEvent.SourceId == unregisterTriggerEvent.SourceId)
                        {
                            scheduler.CancelTask(taskInfo.TaskId);
                        }
                    }
                }
            }
            // Execute action, which "connects" it with the servers as needed. 
            try
            {
                action.HandleUnregisterEvent(expandedTargets, unregisterTriggerEvent);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ruleEngine.Logger.LogWarning("Error handling unregister event for action. Error: {0}", exception.Message);
            }
        }

        /// <summary>
        /// Processes time interval rules.
        /// </summary>
        /// <param name="rule">The rule to process.</param>
        /// <param name="triggerEvent">The event that triggers the rule.</param>
        private void ProcessTimeIntervalRule(Rule rule, TriggerEvent triggerEvent)
        {
            TimeIntervalSubRule startRule = (TimeIntervalSubRule)rule.StartRule;
            if (startRule.Condition.IsTrue(triggerEvent))
            {
                // The flag makes the rule edge-triggered. The start actions run once when the
                // condition becomes true and the stop actions run once when it becomes false
                // again.
                if (startRule.IsIntervalStarted)
                {
                    return;
                }

                startRule.IsIntervalStarted = true;

                foreach (IRuleAction action in rule.StartRule.Actions)
                {
                    ActionTargetCollection actionTargets;
                    try
                    {
                        actionTargets = BuildRuleActionExpandedTargets(rule.StartRule, action, triggerEvent);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception exception)
                    {
                        ruleEngine.Logger.LogWarning("Error building expanded target list for action when processing rule. Error: {0}", exception.Message);
                        continue;
                    }

                    ProcessTriggerEventRuleAction(rule, action, actionTargets, triggerEvent);
                }
            }
            else
            {
                if (!startRule.IsIntervalStarted)
                {
                    return;
                }

                startRule.IsIntervalStarted = false;

                // The flag is still cleared when no stop rule exists, so a later true condition
                // starts the rule again.
                if (rule.StopRule == null)
                {
                    return;
                }

                foreach (IRuleAction action in rule.StopRule.Actions)
                {
                    ActionTargetCollection actionTargets;

                    try
                    {
                        actionTargets = BuildRuleActionExpandedTargets(rule.StopRule, action, triggerEvent);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception exception)
                    {
                        ruleEngine.Logger.LogWarning("Error building expanded target list for action when processing rule. Error: {0}", exception.Message);
                        continue;
                    }

                    ProcessTriggerEventRuleAction(rule, action, actionTargets, triggerEvent);
                }
            }
        }

        /// <summary>
        /// Processes recurrent time rules.
        /// </summary>
        /// <param name="rule">The rule to process.</param>
        /// <param name="triggerEvent">The event that triggers the rule.</param>
        private void ProcessRecurrentTimeRule(Rule rule, TriggerEvent triggerEvent)
        {
            RecurrentTimeSubRule recurrentTimeSubRule = (RecurrentTimeSubRule)rule.StartRule;
            if (recurrentTimeSubRule.Condition.IsTrue(triggerEvent))
            {
                // Recurrent time rules does not have a concept of "start and stop", the stop rule is ignored.
                foreach (IRuleAction action in rule.StartRule.Actions)
                {
                    ActionTargetCollection actionTargets;
                    try
                    {
                        actionTargets = BuildRuleActionExpandedTargets(rule.StartRule, action, triggerEvent);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception exception)
                    {
                        ruleEngine.Logger.LogWarning("Error building expanded target list for action when processing rule. Error: {0}", exception.Message);
                        continue;
                    }

                    ProcessTriggerEventRuleAction(rule, action, actionTargets, triggerEvent);
                }
            }
        }

        /// <summary>
        /// Processes the event sub rule if the event is valid.
        /// </summary>
        /// <param name="subRule">The sub rule</param>
        /// <param name="triggerEvent">The event that triggers the sub rule.</param>
        /// <returns>Returns <code>true</code> if the event was accepted, <code>false</code> otherwise.</returns>
        private bool ProcessEventSubRule(EventSubRule subRule, TriggerEvent triggerEvent)
        {
            // Remote events skip the condition, because it is only checked for local events, and
            // their actions always run.
            if ((!triggerEvent.IsRemoteEvent) && (!subRule.Condition.IsTrue(triggerEvent)))
            {
                return false;
            }

            foreach (IRuleAction action in subRule.Actions)
            {
                ActionTargetCollection actionTargets;
                try
                {
                    actionTargets = BuildRuleActionExpandedTargets(subRule, action, triggerEvent, triggerEvent.MetaData);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    ruleEngine.Logger.LogWarning("Error building expanded target list for action when processing rule. Error: {0}", exception.Message);
                    continue;
                }

                ProcessTriggerEventRuleAction(subRule.ParentRule, action, actionTargets, triggerEvent);
            }
            return true;
        }

        /// <summary>
        /// Process rule action triggered by a trigger event.
        /// </summary>
        /// <param name="rule">The rule the action belongs to.</param>
        /// <param name="action">The action to process.</param>
        /// <param name="triggerEvent">The event that triggers the action.</param>
        private void ProcessTriggerEventRuleAction(Rule rule, IRuleAction action, ActionTargetCollection expandedTargets, TriggerEvent triggerEvent)
        {
            // A deferred action waits for a later event of its session. It is not scheduled or run
            // now.
            if (action.DeferExecution(triggerEvent))
            {
                deferredRuleActionList.Add(new DeferredRuleAction(rule, action, expandedTargets, triggerEvent));
                return;
            }

            if (action.HasPositiveDelay)
            {
                try
                {
                    ScheduleRuleAction(rule, action, expandedTargets, triggerEvent);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    ruleEngine.Logger.LogWarning("Error scheduling action when processing rule. Error: {0}", exception.Message);
                }
            }
            else
            {
                try
                {
                    ExecuteRuleAction(rule, action, expandedTargets, triggerEvent);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    ruleEngine.Logger.LogWarning("Error executing action when processing rule. Error: {0}", exception.Message);
                }
            }
        }

        /// <summary>
        /// Event method for the GroupConfiguration's GroupMemberAdded event.
        /// This is called whenever a member is added to a group with the specified groupId. This event is fired if any other group down the hieriarchy is modified.
        /// This event is called by the IGroupConfiguration interface automatically once it has gotten the information from a changedMembers message sent
        /// from the management server to us.
        /// </summary>
        /// <param name="sender">The sending object.</param>
        /// <param name="e">GroupMemberChangeEventArgs containing the groupId and the memberId.</param>
        private void GroupConfiguration_GroupMemberAdded(object sender, GroupMemberChangeEventArgs e)
        {
            ruleEngine.Logger.LogDebug("RuleProcessor.GroupConfiguration_GroupMemberAdded(). GroupId: {0}; MemberId: {1}", e.GroupId, e.MemberId);
            lock (ruleCollectionsLock)
            {
                // Find affected rules:
                HandleRulesWithTriggerSourceAffectedByAddedGroupMember(e);
                HandleRulesWithActionsAffectedByAddedGroupMember(e);
            }
        }

        /// <summary>
        /// Handles rules with 'rule sources' affected by an added group member 
        /// </summary>
        private void HandleRulesWithTriggerSourceAffectedByAddedGroupMember(GroupMemberChangeEventArgs e)
        {
            // The lock is re-entrant, because the member-added handler already holds it.
            lock (ruleCollectionsLock)
            {
                // Loop through all rules affected by the added group membership.

                ArrayList allRules = new ArrayList();
                Rule[] rules;
                rules = GetRulesByGroupId(e.GroupId);
                allRules.AddRange(rules);
                // Rules that listen to an ancestor group also cover members added further down the
                // tree, so these groups are collected too, without duplicates.
                foreach (Guid parentGroupId in groupConfiguration.FindAncestorGroupsByGroup(e.GroupId))
                {
                    rules = GetRulesByGroupId(parentGroupId);
                    foreach (Rule rule in rules)
                    {
                        if (!allRules.Contains(rule))
                        {
                            allRules.Add(rule);
                        }
                    }
                }

                foreach (Rule rule in allRules)
                {
                    RegisterNewGroupMember(e, rule);
                }
            }
        }

        private void RegisterNewGroupMember(GroupMemberChangeEventArgs e, Rule rule)
        {
            // This refreshes the globalized sources before the new member is registered.
            RegisterGlobalizedEvents(rule);

            // Start rule - register trigger sources and action targets
            RegisterNewGroupMemberBySource(e.MemberId, rule.StartRule);
            // Stop rule - register trigger sources and action targets
            if (rule.StopRule != null)
            {
                // If the subrule is of type "RuleType.Timer" or "RuleType.TimeInterval"
                // we don't want to process any event received from the source,
                // although we do want to process events received
                // from the stop target(s).
                // Therefore we don't register it
                if (rule.StopRule.RuleType != RuleType.Timer &&
                    rule.StopRule.RuleType != RuleType.TimeInterval)
                    RegisterNewGroupMemberBySource(e.MemberId, rule.StopRule);
            }
        }

        private void RegisterNewGroupMemberBySource(Guid ruleSource, SubRule subRule)
        {
            // The new member is registered only if the trigger's current source list already
            // contains it. A rule that does not resolve the member through its group adds nothing
            // here.
            if (subRule.Trigger.GetSources().Contains(ruleSource))
            {
                Hashtable eventTypeIds = ruleSources[ruleSource] as Hashtable;
                if (eventTypeIds == null)
                {
                    eventTypeIds = new Hashtable();
                    ruleSources[ruleSource] = eventTypeIds;
                }
                AddSubRuleToEventType(eventTypeIds, subRule, ruleSource);
            }
        }

        /// <summary>
        /// Handles rules with actions affected by an added group member 
        /// </summary>
        private void HandleRulesWithActionsAffectedByAddedGroupMember(GroupMemberChangeEventArgs e)
        {
            lock (ruleCollectionsLock)
            {
                ArrayList allRules;
                ArrayList rules = rulesByStartActionTarget[e.GroupId] as ArrayList;
                if (rules != null)
                {
                    // The list is cloned so that rules added from ancestor groups do not change
                    // the registry list.
                    allRules = (ArrayList)rules.Clone();
                }
                else
                {
                    allRules = new ArrayList();
                }

                // The result of this call is discarded. The loop below calls the method again.
                groupConfiguration.FindAncestorGroupsByGroup(e.GroupId);
                foreach (Guid parentGroupId in groupConfiguration.FindAncestorGroupsByGroup(e.GroupId))
                {
                    rules = rulesByStartActionTarget[parentGroupId] as ArrayList;
                    if (rules != null)
                    {
                        foreach (Rule rule in rules)
                        {
                            if (!allRules.Contains(rule))
                            {
                                allRules.Add(rule);
                            }
                        }
                    }
                }

                foreach (Rule rule in allRules)
                {
                    if (rule.Enabled)
                    {
                        // Only interval rules that are running get their start actions applied to
                        // the new member, so it joins work that is already in progress.
                        if (rule.StartRule is TimeIntervalSubRule)
                        {
                            // If the start rule time interval is started and the new trigger member is affected by a start rule,
                            // we fire the start rule so that it includes the new trigger member.
                            if (((TimeIntervalSubRule)rule.StartRule).IsIntervalStarted)
                            {
                                foreach (IRuleAction action in rule.StartRule.Actions)
                                {
                                    foreach (ActionTarget actionTarget in action.ActionTargets)
                                    {
                                        if (actionTarget.TargetType != ActionTargetType.None)
                                        {
                                            var expandedTargets = CreateExpandedTargetList(actionTarget, true);
                                            // IndexOf equals LastIndexOf only when the member
                                            // occurs at most once in the expanded list (duplicates
                                            // allowed), so a member reachable through two paths,
                                            // for example both a target group and a direct target
                                            // item, is skipped here because it was already covered
                                            // before the addition. A member absent from the list
                                            // also gives -1 == -1 and passes this check.
                                            if (Array.IndexOf(expandedTargets, e.MemberId) == Array.LastIndexOf(expandedTargets, e.MemberId))
                                            {
                                                ActionTargetCollection newActionTargetCollection = new ActionTargetCollection();
                                                newActionTargetCollection.Add(new ActionTarget(actionTarget.TargetType));
                                                newActionTargetCollection[0].TargetItems.Add(e.MemberId);

                                                // The synthetic event comes from the rule engine
                                                // itself and is marked global, not tied to the
                                                // member device.
                                                TriggerEvent triggerEvent = new TriggerEvent(RuleEngine.Id, RuleEngine.GroupMemberAddedEventId);
                                                triggerEvent.IsGlobal = true;

                                                ExecuteRuleAction(rule, action, newActionTargetCollection, triggerEvent);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Event method for the GroupConfiguration's GroupMemberDeleted event.
        /// This is called whenever a member is removed from a group with the specified groupId. This event is fired if any other group down the hieriarchy is modified.
        /// </summary>
        /// <param name="sender">The sending object.</param>
        /// <param name="e">GroupMemberChangeEventArgs containing the groupId and the memberId.</param>
        private void GroupConfiguration_GroupMemberDeleted(object sender, GroupMemberChangeEventArgs e)
        {
            ruleEngine.Logger.LogDebug("RuleProcessor.GroupConfiguration_GroupMemberDeleted(). GroupId: {0}; MemberId: {1}", e.GroupId, e.MemberId);
            lock (ruleCollectionsLock)
            {
                // Find affected rules:
                HandleRulesWithTriggerSourceAffectedByDeletedGroupMember(e);
                HandleRulesWithActionsAffectedByDeletedGroupMember(e);
            }
        }

        /// <summary>
        /// Handles rules with 'rule sources' affected by a deleted group member 
        /// </summary>
        private void HandleRulesWithTriggerSourceAffectedByDeletedGroupMember(GroupMemberChangeEventArgs e)
        {
            lock (ruleCollectionsLock)
            {
                // Loop through all rules affected by the deleted group membership.

                ArrayList allRules = new ArrayList();
                Rule[] rules;
                rules = GetRulesByGroupId(e.GroupId);
                allRules.AddRange(rules);
                foreach (Guid parentGroupId in groupConfiguration.FindAncestorGroupsByGroup(e.GroupId))
                {
                    rules = GetRulesByGroupId(parentGroupId);
                    foreach (Rule rule in rules)
                    {
                        if (!allRules.Contains(rule))
                        {
                            allRules.Add(rule);
                        }
                    }
                }

                foreach (Rule rule in allRules)
                {
                    UnregisterGroupMember(e, rule);

                    // Check if we should fire any actions.
                    // In this case we are only interested in "specific devices".
                    if (rule.Enabled && rule.StopRule != null)
                    {
                        Guid[] stopRuleSources = rule.StopRule.Trigger.GetSources();
                        // If the sources don't imply this device, don't fire actions with this device as the target.
                        if (Array.IndexOf(stopRuleSources, e.MemberId) < 0)
                        {
                            foreach (IRuleAction action in rule.StopRule.Actions)
                            {
                                foreach (ActionTarget actionTarget in action.ActionTargets)
                                {
                                    // With no stop sources left, the full target list is expanded
                                    // for a stop event from the deleted member.
                                    if (stopRuleSources.Length == 0)
                                    {
                                        TriggerEvent triggerEvent = new TriggerEvent(e.MemberId, RuleEngine.GroupMemberDeletedEventId);
                                        ActionTargetCollection newActionTargetCollection;
                                        try
                                        {
                                            newActionTargetCollection = this.BuildRuleActionExpandedTargets(rule.StopRule, action, triggerEvent);
                                        }
                                        catch (OutOfMemoryException)
                                        {
                                            throw;
                                        }
                                        catch (Exception exception)
                                        {
                                            ruleEngine.Logger.LogWarning("Error building expanded target list for action when processing action. Error: {0}", exception.Message);
                                            continue;
                                        }
                                        // The targets were expanded against the member's event,
                                        // but the action runs with an event from the engine so
                                        // that it is not tied to that device.
                                        TriggerEvent newTriggerEvent = new TriggerEvent(RuleEngine.Id, RuleEngine.GroupMemberDeletedEventId);
                                        newTriggerEvent.IsGlobal = true;
                                        ExecuteRuleAction(rule, action, newActionTargetCollection, newTriggerEvent);
                                    }
                                    else if (actionTarget.TargetType != ActionTargetType.None && actionTarget.TargetItems.Contains(SpecialActionTargets.TriggeringDevice))
                                    {
                                        // Action only had 'TriggeringDevice' as a target.
                                        ActionTargetCollection newActionTargetCollection = new ActionTargetCollection();
                                        newActionTargetCollection.Add(new ActionTarget(actionTarget.TargetType));
                                        newActionTargetCollection[0].TargetItems.Add(e.MemberId);
                                        TriggerEvent triggerEvent = new TriggerEvent(RuleEngine.Id, RuleEngine.GroupMemberDeletedEventId);
                                        triggerEvent.IsGlobal = true;
                                        ExecuteRuleAction(rule, action, newActionTargetCollection, triggerEvent);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void UnregisterGroupMember(GroupMemberChangeEventArgs e, Rule rule)
        {
            // Unregistering and then registering rebuilds the source set, so the deleted member is
            // dropped from the globalized sources.
            UnregisterGlobalizedEvents(rule);
            RegisterGlobalizedEvents(rule);

            // Start rule - unregister trigger sources
            UnregisterGroupMemberBySource(e.MemberId, rule.StartRule);
            // Stop rule - unregister trigger sources
            if (rule.StopRule != null)
            {
                // If the subrule is of type "RuleType.Timer" or "RuleType.TimeInterval"
                // we don't want to process any event received from the source,
                // although we do want to process events received
                // from the stop target(s).
                // Therefore it was never registered
                if (rule.StopRule.RuleType != RuleType.Timer &&
                    rule.StopRule.RuleType != RuleType.TimeInterval)
                    UnregisterGroupMemberBySource(e.MemberId, rule.StopRule);
            }
        }

        private void UnregisterGroupMemberBySource(Guid ruleSource, SubRule subRule)
        {
            Hashtable eventTypeIds = ruleSources[ruleSource] as Hashtable;
            if (eventTypeIds != null)
            {
                RemoveSubRuleFromEventType(eventTypeIds, subRule, ruleSource);
            }
        }

        /// <summary>
        /// This mirrors the clean-up in UnregisterRuleBySubRuleSources for one source. Empty
        /// event-type tables and empty source entries are removed.
        /// </summary>
        private void RemoveSubRuleFromEventType(Hashtable eventTypeIds, SubRule subRule, Guid ruleSource)
        {
            ArrayList eventTypeSubRules = eventTypeIds[subRule.Trigger.EventTypeId] as ArrayList;
            if (eventTypeSubRules != null && eventTypeSubRules.Contains(subRule))
            {
                eventTypeSubRules.Remove(subRule);
                if (eventTypeSubRules.Count == 0)
                {
                    ruleEngine.Logger.LogInfo("  No more rules registered on the event type, SourceId: {0}", ruleSource);
                    eventTypeIds.Remove(subRule.Trigger.EventTypeId);
                    if (eventTypeIds.Keys.Count == 0)
                    {
                        ruleEngine.Logger.LogInfo("  No more event types registered on the source");
                        ruleSources.Remove(ruleSource);
                    }
                }
            }
        }

        /// <summary>
        /// Handles rules with start actions affected by an activated device.
        /// </summary>
        /// <param name="targetChangeEvent">The target change event.</param>
        private void HandleRulesAffectedByTargetActivated(TargetChangeEvent targetChangeEvent)
        {
            // Only device activations are handled here. Other target kinds are ignored.
            if (targetChangeEvent.TargetType != TargetChangeTargetTypes.Device)
            {
                return;
            }

            lock (ruleCollectionsLock)
            {
                // Collect rules targeting the device directly or through one of its groups.
                ArrayList affectedRules = new ArrayList();
                ArrayList directRules = rulesByStartActionTarget[targetChangeEvent.TargetId] as ArrayList;
                if (directRules != null)
                {
                    // Cloned so that the loop over groups below cannot change the shared registry
                    // list.
                    affectedRules = (ArrayList)directRules.Clone();
                }

                foreach (Guid groupId in groupConfiguration.FindAncestorGroupsByMember(targetChangeEvent.TargetId))
                {
                    ArrayList groupRules = rulesByStartActionTarget[groupId] as ArrayList;
                    if (groupRules == null)
                    {
                        continue;
                    }
                    foreach (Rule groupRule in groupRules)
                    {
                        if (!affectedRules.Contains(groupRule))
                        {
                            affectedRules.Add(groupRule);
                        }
                    }
                }

                foreach (Rule rule in affectedRules)
                {
                    // Only rules within a started time interval apply the start actions to the activated device.
                    TimeIntervalSubRule intervalRule = rule.StartRule as TimeIntervalSubRule;
                    if (!rule.Enabled || intervalRule == null || !intervalRule.IsIntervalStarted)
                    {
                        continue;
                    }

                    foreach (IRuleAction action in rule.StartRule.Actions)
                    {
                        foreach (ActionTarget actionTarget in action.ActionTargets)
                        {
                            if (actionTarget.TargetType == ActionTargetType.None)
                            {
                                continue;
                            }
                            // A duplicate-allowing list is enough here, because the test only asks
                            // whether the device is present.
                            if (Array.IndexOf(CreateExpandedTargetList(actionTarget, true), targetChangeEvent.TargetId) < 0)
                            {
                                continue;
                            }

                            ActionTargetCollection deviceTargets = new ActionTargetCollection();
                            deviceTargets.Add(new ActionTarget(actionTarget.TargetType));
                            deviceTargets[0].TargetItems.Add(targetChangeEvent.TargetId);

                            // The activation event is not marked global, unlike the group-member
                            // events.
                            TriggerEvent activatedEvent = new TriggerEvent(RuleEngine.Id, RuleEngine.TargetItemActivatedEventId);
                            ExecuteRuleAction(rule, action, deviceTargets, activatedEvent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Schedules a rule action with the scheduler.
        /// </summary>
        /// <param name="rule">The rule the action belongs to.</param>
        /// <param name="action">The action to schedule.</param>
        /// <param name="expandedTargets">The expanded targets of the action.</param>
        /// <param name="te">The event that triggers the action.</param>
        private void ScheduleRuleAction(Rule rule, IRuleAction action, ActionTargetCollection expandedTargets, TriggerEvent te)
        {
            string actionName = action.GetType().FullName;
            ruleEngine.Logger.LogInfo("RuleProcessor starting to schedule rule action. Rule: {0} ({1}); ActionName: {2}", rule.ID, rule.Name, actionName);

            OnRuleActionProcessing(new RuleActionProcessingEventArgs(rule, action, expandedTargets, te));
            action.Schedule(scheduler, expandedTargets, te);
            OnRuleActionProcessed(new RuleActionProcessingEventArgs(rule, action, expandedTargets, te));

            ruleEngine.Logger.LogDebug("RuleProcessor finished scheduling rule action. Rule: {0} ({1}); ActionName: {2}", rule.ID, rule.Name, actionName);
        }

        /// <summary>
        /// Executes a rule action immediately.
        /// </summary>
        /// <param name="rule">The rule the action belongs to.</param>
        /// <param name="action">The action to execute.</param>
        /// <param name="expandedTargets">The expanded targets of the action.</param>
        /// <param name="te">The event that triggers the action.</param>
        private void ExecuteRuleAction(Rule rule, IRuleAction action, ActionTargetCollection expandedTargets, TriggerEvent te)
        {
            string actionName = action.GetType().FullName;
            ruleEngine.Logger.LogInfo("RuleProcessor starting to execute rule action. Rule: {0} ({1}); ActionName: {2}", rule.ID, rule.Name, actionName);

            OnRuleActionProcessing(new RuleActionProcessingEventArgs(rule, action, expandedTargets, te));
            action.Execute(expandedTargets, te);
            OnRuleActionProcessed(new RuleActionProcessingEventArgs(rule, action, expandedTargets, te));

            ruleEngine.Logger.LogDebug("RuleProcessor finished executing rule action. RuleId: {0} ({1}); ActionName: {2}", rule.ID, rule.Name, actionName);
        }

        /// <summary>
        /// Handles rules with actions affected by a deleted group member 
        /// </summary>
        private void HandleRulesWithActionsAffectedByDeletedGroupMember(GroupMemberChangeEventArgs e)
        {
            lock (ruleCollectionsLock)
            {
                ArrayList allRules;
                // Only stop action targets are gathered, because a removed member has to be
                // released by the stop actions.
                ArrayList rules = rulesByStopActionTarget[e.GroupId] as ArrayList;
                if (rules != null)
                {
                    allRules = (ArrayList)rules.Clone();
                }
                else
                {
                    allRules = new ArrayList();
                }

                groupConfiguration.FindAncestorGroupsByGroup(e.GroupId);
                foreach (Guid parentGroupId in groupConfiguration.FindAncestorGroupsByGroup(e.GroupId))
                {
                    rules = rulesByStopActionTarget[parentGroupId] as ArrayList;
                    if (rules != null)
                    {
                        foreach (Rule rule in rules)
                        {
                            if (!allRules.Contains(rule))
                            {
                                allRules.Add(rule);
                            }
                        }
                    }
                }

                foreach (Rule rule in allRules)
                {
                    if (rule.Enabled)
                    {
                        // If the member is no longer part of the tree,
                        // and the rule start time is not started OR the rule has no start time, 
                        // we fire the rule so that it does with out the member. 
                        if (!(rule.StartRule is TimeIntervalSubRule) || ((TimeIntervalSubRule)rule.StartRule).IsIntervalStarted)
                        {
                            // StopRule is used without a null check. Presence in the stop-target
                            // table means the rule was registered with a stop rule.
                            foreach (IRuleAction action in rule.StopRule.Actions)
                            {
                                foreach (ActionTarget actionTarget in action.ActionTargets)
                                {
                                    if (actionTarget.TargetType != ActionTargetType.None)
                                    {
                                        Guid[] expandedTargets = CreateExpandedTargetList(actionTarget, false);
                                        // The member is released only when it is no longer
                                        // reachable through any other target path.
                                        if (Array.IndexOf(expandedTargets, e.MemberId) < 0)
                                        {
                                            ActionTargetCollection newActionTargetCollection = new ActionTargetCollection();
                                            newActionTargetCollection.Add(new ActionTarget(actionTarget.TargetType));
                                            newActionTargetCollection[0].TargetItems.Add(e.MemberId);

                                            TriggerEvent triggerEvent = new TriggerEvent(RuleEngine.Id, RuleEngine.GroupMemberDeletedEventId);
                                            triggerEvent.IsGlobal = true;

                                            ExecuteRuleAction(rule, action, newActionTargetCollection, triggerEvent);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a collection containing the expanded targets.
        /// </summary>
        /// <param name="subRule">The sub-rule the action belongs to.</param>
        /// <param name="action">The action to execute.</param>
        /// <param name="triggerEvent">The event that handles the rule.</param>
        /// <returns>An expanded collection of targets.</returns>
        private ActionTargetCollection BuildRuleActionExpandedTargets(SubRule subRule, IRuleAction action, TriggerEventBase triggerEvent)
        {
            return BuildRuleActionExpandedTargets(subRule, action, triggerEvent, null);
        }

        /// <summary>
        /// Returns a collection containing the expanded targets.
        /// </summary>
        /// <param name="subRule">The sub-rule the action belongs to.</param>
        /// <param name="action">The action to execute.</param>
        /// <param name="triggerEvent">The event that handles the rule.</param>
        /// <param name="metaData">The potential meta data for the event.</param>
        /// <returns>An expanded collection of targets.</returns>
        private ActionTargetCollection BuildRuleActionExpandedTargets(SubRule subRule, IRuleAction action, TriggerEventBase triggerEvent, EventMetaDataCollection metaData)
        {
            ActionTargetCollection actionTargetCollection = new ActionTargetCollection();
            foreach (ActionTarget actionTarget in action.ActionTargets)
            {
                ActionTarget newTarget = new ActionTarget(actionTarget.TargetType);
                actionTargetCollection.Add(newTarget);
                switch (actionTarget.TargetType)
                {
                    case ActionTargetType.None:
                        break;
                    case ActionTargetType.Device:
                    case ActionTargetType.DeviceGroup:
                        newTarget.TargetItems.AddRange(CreateExpandedTargetList(actionTarget, false));

                        // The Devices from meta data must be executed before the 'Triggering Device'
                        // since 'DevicesFromMetaData' (if not removed) is also replaced by the 'Triggering Device'
                        int index;
                        // Only the first TriggeringDevice entry is replaced with the event source.
                        // The replacement happens before the metadata step, so a
                        // DevicesFromMetaData entry that is left in place is not turned into the
                        // source by this line.
                        if ((index = newTarget.TargetItems.IndexOf(SpecialActionTargets.TriggeringDevice)) >= 0)
                        {
                            newTarget.TargetItems[index] = triggerEvent.SourceId;
                        }

                        if ((index = newTarget.TargetItems.IndexOf(SpecialActionTargets.DevicesFromMetaData)) >= 0)
                        {
                            // Returns an empty array when metadata is null, for example from the
                            // overload without metadata, or when the metadata is missing or cannot
                            // be parsed. Both cases then take the fallback branch below.
                            Guid[] actionTargetsFromMetadata = CreateTargetDeviceListFromMetaData(metaData);
                            if (actionTargetsFromMetadata.Length > 0)
                            {
                                newTarget.TargetItems.RemoveAt(index);
                                newTarget.TargetItems.AddRange(actionTargetsFromMetadata);
                            }
                            else if (subRule.IsStopRule)
                            {
                                // A stop rule with no devices in its metadata falls back to every
                                // device the rule started. A start rule keeps the
                                // DevicesFromMetaData marker unchanged in the list.
                                newTarget.TargetItems[index] = SpecialActionTargets.AllDevicesStartedByRule;
                            }
                        }
                        break;
                    default:
                        throw new NotImplementedException(string.Format(CultureInfo.InvariantCulture, "Unexpected action target type specified for action. TargetType: '{0}'", actionTarget.TargetType.ToString()));
                }
            }

            return actionTargetCollection;
        }


        /// <summary>
        /// Creates a unique target list from a action target.
        /// </summary>
        /// <param name="actionTarget">The action target to expand.</param>
        /// <param name="allowDuplicates">If enabled the return collection can contain duplicates.</param>
        /// <returns>The return list includes both TargetGroups and TargetItems specified in the action target. Targets are only included once.</returns>
        private Guid[] CreateExpandedTargetList(ActionTarget actionTarget, bool allowDuplicates)
        {
            ICollection<Guid> expandedTargets;
            if (allowDuplicates)
            {
                expandedTargets = new List<Guid>();
            }
            else
            {
                // The HashSet removes duplicates, so a member that is both a group member and a
                // direct item appears once. A List keeps every occurrence, which the callers use
                // to count paths.
                expandedTargets = new HashSet<Guid>();
            }

            if (actionTarget.TargetType == ActionTargetType.None)
            {
                return expandedTargets.ToArray();
            }

            // Add all descendant groups for each target group.
            HashSet<Guid> targetGroups = new HashSet<Guid>();
            foreach (Guid targetGroup in actionTarget.TargetGroups)
            {
                // Add returns false for a group already seen, which skips expanding its
                // descendants twice.
                if (!targetGroups.Add(targetGroup)) continue;

                foreach (Guid descendantGroup in groupConfiguration.FindAllDescendantGroupsByGroup(targetGroup))
                {
                    targetGroups.Add(descendantGroup);
                }
            }

            // Add all members for each target group (group + all descendant groups).
            foreach (Guid targetGroup in targetGroups)
            {
                foreach (Guid member in groupConfiguration.FindChildMembersByGroup(targetGroup))
                    expandedTargets.Add(member);
            }

            // Add all target items.
            foreach (Guid targetItem in actionTarget.TargetItems)
            {
                expandedTargets.Add(targetItem);
            }

            return expandedTargets.ToArray();
        }


        /// <summary>
        /// Creates a target list from meta data.
        /// </summary>
        /// <param name="metaData">The meta data to extract devices from.</param>
        /// <returns>The return list includes both device ids and device group ids specified in the meta data. Targets are only included once.</returns>
        private Guid[] CreateTargetDeviceListFromMetaData(EventMetaDataCollection metaData)
        {
            List<Guid> deviceIds = new List<Guid>();
            if (metaData == null)
            {
                return deviceIds.ToArray();
            }

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;

            string sMetaData = string.Empty;
            try
            {
                EventMetaData eventMetaData;
                if (metaData.TryGetValue("TargetDevices", out eventMetaData))
                {
                    sMetaData = eventMetaData.GetValueAsString();
                    if (!string.IsNullOrEmpty(sMetaData))
                    {
                        ruleEngine.Logger.LogInfo("CreateTargetDeviceListFromMetaData(), metadata: {0}", sMetaData);

                        using (XmlReader xmlReader = XmlReader.Create(new System.IO.StringReader(sMetaData), settings))
                        {
                            // Only device targets come from metadata, whatever target type the
                            // action has.
                            ActionTarget actionTargetsFromMetadata = new ActionTarget(ActionTargetType.Device); //Hardcoded: Only cameras/devices from the meta data!

                            deviceIds = new List<Guid>();

                            XPathDocument xpathDoc = new XPathDocument(xmlReader);
                            XPathNavigator nav = xpathDoc.CreateNavigator();
                            // A descendant path is used, so targetDevices may appear at any depth
                            // in the document.
                            foreach (XPathNavigator navDeviceId in nav.Select("//targetDevices/deviceIds/deviceId"))
                            {
                                if (!string.IsNullOrEmpty(navDeviceId.Value))
                                {
                                    ruleEngine.Logger.LogInfo("CreateTargetDeviceListFromMetaData(), device id from metadata: {0}", navDeviceId.Value);
                                    // The Guid constructor throws on a malformed id. The outer
                                    // catch then logs the error, and an empty list is returned.
                                    actionTargetsFromMetadata.TargetItems.Add(new Guid(navDeviceId.Value));
                                }
                                else
                                {
                                    ruleEngine.Logger.LogInfo("CreateTargetDeviceListFromMetaData(), null or empty device id from metadata received");
                                }
                            }

                            foreach (XPathNavigator navDeviceGroupId in nav.Select("//targetDevices/deviceGroupIds/deviceGroupId"))
                            {
                                if (!string.IsNullOrEmpty(navDeviceGroupId.Value))
                                {
                                    ruleEngine.Logger.LogInfo("CreateTargetDeviceListFromMetaData(), device group id from metadata: {0}", navDeviceGroupId.Value);
                                    actionTargetsFromMetadata.TargetGroups.Add(new Guid(navDeviceGroupId.Value));
                                }
                                else
                                {
                                    ruleEngine.Logger.LogInfo("CreateTargetDeviceListFromMetaData(), null or empty device group id from metadata received");
                                }
                            }

                            deviceIds.AddRange(CreateExpandedTargetList(actionTargetsFromMetadata, false));
                        }
                    }
                    else
                    {
                        ruleEngine.Logger.LogInfo("CreateTargetDeviceListFromMetaData(), null or empty metadata received");
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ruleEngine.Logger.LogError("CreateTargetDeviceListFromMetaData(), parsing of TargetDevices from metadata failed:\n{0}\nMetadata: {1}", exception.Message, sMetaData);
            }

            // On any parse error deviceIds may still be the empty list, so callers take their
            // fallback path.
            return deviceIds.ToArray();
        }

    }
}
