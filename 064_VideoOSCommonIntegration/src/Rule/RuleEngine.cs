/*
 * Turns configuration rows into runnable rules and feeds events into a RuleProcessor that
 * evaluates them. SetConfiguration loads a full ConfigurationDataSet.
 * UpdateConfigurationFromDiffGram splits diffgram changes into a ConfigureRulesInfo and submits it
 * to an IResponseSink as a ConfigureRulesCommand, and ConfigureRules applies such change sets one
 * step at a time. Each rule is built from its XML Definition into a start SubRule and an optional
 * stop SubRule, whose triggers, conditions and actions draw on the shared event-definition table,
 * group configuration and action-factory map. A periodic generator built with 1 and Minutes
 * injects timer events carrying the engine's own Id as source, and the processor's progress events
 * are raised again with the engine as sender.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO.Compression;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.SharedTimeProfile;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Rule
{
    #region RuleEngine

    /// <summary>
    /// Contains logic that does all the work in processing events. If a rule consumes CPU resources, then this is the reason...
    /// </summary>
    public sealed class RuleEngine : IRuleEngine, IRuleActionDataProvider, IEventReceiver
	{
        internal static readonly Guid TargetItemActivatedEventId = new Guid("B0109E36-5CED-4E3F-B637-4E645A823DBF");
        internal static readonly Guid TargetItemDeactivatedEventId = new Guid("B02CE8FA-21DC-469E-8C07-BD9616289694");
	    internal static readonly Guid GroupMemberAddedEventId = new Guid("A01CD5DA-EF57-476B-814B-344F776DA600");
        internal static readonly Guid GroupMemberDeletedEventId = new Guid("A02E59BD-45D3-4DC7-901E-8B57C4DA31C9");

        /// <summary>
        /// Event type ids taken from the built-in definitions. CreateRuleTrigger uses
        /// PeriodicTimeEventId for TimeInterval and RecurringTime rules and RelativeTimeEventId for
        /// Timer rules, and PeriodicTimeEventGenerator_Timer stamps PeriodicTimeEventId on every
        /// tick.
        /// </summary>
        internal static readonly Guid PeriodicTimeEventId = Definition.BuiltInEventTypes.EventIDs.PeriodicTimerEvent;
        internal static readonly Guid RelativeTimeEventId = Definition.BuiltInEventTypes.EventIDs.RelativeTimerEvent;

        /// <summary>
        /// Source id stamped on every periodic timer event this engine creates. It is also the only
        /// entry in the source list of triggers built for TimeInterval and RecurringTime rules,
        /// which is how those triggers match the engine's own ticks.
        /// </summary>
        internal static readonly Guid Id = new Guid("A6EAFB52-F591-451d-B02E-522D3F875811");
        /// <summary>
        /// Static, so every RuleEngine instance writes to the same "RuleSystem" log.
        /// </summary>
        private static VideoOS.Diagnostics.Logging.ILog logger = VideoOS.Diagnostics.Logging.LogManager.GetLogger("RuleSystem");

        #region Private fields

        /// <summary>
        /// Holds the rules and the event queues. Every Add call, rule change and Start/Stop on the
        /// engine is forwarded here, and its events come back through the private handlers wired in
        /// the constructor.
        /// </summary>
        private RuleProcessor ruleProcessor;
        /// <summary>
        /// The same instance is passed to the processor at construction. SetConfiguration writes
        /// into it directly, while ConfigureRuleGroups sends incremental changes through
        /// ruleProcessor.UpdateGroupConfiguration instead.
        /// </summary>
        private IGroupConfiguration groupConfiguration;
        private TimeProfileConfiguration timeProfileConfiguration;
        /// <summary>
        /// Each tick becomes a TriggerEvent through PeriodicTimeEventGenerator_Timer.
        /// GenerateEventNow forces an extra tick right away after Start, or when ConfigureRules
        /// finds a time-related change.
        /// </summary>
        private PeriodicTimeEventGenerator periodicTimeEventGenerator;
        // RuleVariableManager property is defined in the Public class section below
        private Hashtable actionFactoryMap;
		private string actionPluginsPath;
        /// <summary>
        /// Maps an event type Guid to its EventDefinition. Public readers and the configuration
        /// methods lock SyncRoot. The private Register and Unregister helpers take no lock
        /// themselves and depend on their callers holding it.
        /// </summary>
        private System.Collections.Hashtable eventDefinitions;
        #endregion

        #region Events

        /// <summary>
        /// Called by AddTriggerEvent after the definition is attached and before the event is
        /// queued. Handlers therefore see each event at arrival, ahead of any processing events for
        /// it.
        /// </summary>
        internal void OnTriggerEventReceived(TriggerEvent triggerEvent)
        {
            if (_triggerEventReceived != null)
                _triggerEventReceived(this, new TriggerEventEventArgs(triggerEvent));
        }

        private event EventHandler<TriggerEventEventArgs> _triggerEventReceived;

        /// <summary>
        /// Explicit add/remove accessors forward to the private _triggerEventReceived field.
        /// OnTriggerEventReceived checks that field for null before invoking it, so raising with no
        /// subscribers does nothing.
        /// </summary>
        public event EventHandler<TriggerEventEventArgs> TriggerEventReceived
        {
            add { _triggerEventReceived += value; }
            remove { _triggerEventReceived -= value; }
        }

        /// <summary>
        /// Raised from ruleProcessor_EventProcessing when the processor begins work on a
        /// TriggerEvent.
        /// </summary>
        internal void OnTriggerEventProcessing(TriggerEvent triggerEvent)
        {
            if (TriggerEventProcessing != null)
                TriggerEventProcessing(this, new TriggerEventEventArgs(triggerEvent));
        }

        public event EventHandler<TriggerEventEventArgs> TriggerEventProcessing;

        /// <summary>
        /// Raised from ruleProcessor_TriggerEventAsGlobal. Only TriggerEvent instances get this
        /// far; other TriggerEventBase kinds reported as global raise nothing.
        /// </summary>
        internal void OnTriggerEventAsGlobal(TriggerEvent triggerEvent)
        {
            if (TriggerEventAsGlobal != null)
                TriggerEventAsGlobal(this, new TriggerEventEventArgs(triggerEvent));
        }

        public event EventHandler<TriggerEventEventArgs> TriggerEventAsGlobal;

        /// <summary>
        /// Raised from ruleProcessor_EventProcessed once the processor has finished with a
        /// TriggerEvent.
        /// </summary>
        internal void OnTriggerEventProcessed(TriggerEvent triggerEvent)
        {
            if (TriggerEventProcessed != null)
                TriggerEventProcessed(this, new TriggerEventEventArgs(triggerEvent));
        }

        public event EventHandler<TriggerEventEventArgs> TriggerEventProcessed;

        /// <summary>
        /// Raised by AddUnregisterTriggerEvent before the request is handed to the processor.
        /// </summary>
        internal void OnUnregisterEventReceived(UnregisterTriggerEvent unregisterTriggerEvent)
        {
            if (UnregisterEventReceived != null)
                UnregisterEventReceived(this, new UnregisterTriggerEventEventArgs(unregisterTriggerEvent));
        }

        public event EventHandler<UnregisterTriggerEventEventArgs> UnregisterEventReceived;

        /// <summary>
        /// Counterpart of OnTriggerEventProcessing, chosen by ruleProcessor_EventProcessing when
        /// the queued item is an UnregisterTriggerEvent.
        /// </summary>
        internal void OnUnregisterEventProcessing(UnregisterTriggerEvent unregisterTriggerEvent)
        {
            if (UnregisterEventProcessing != null)
                UnregisterEventProcessing(this, new UnregisterTriggerEventEventArgs(unregisterTriggerEvent));
        }

        public event EventHandler<UnregisterTriggerEventEventArgs> UnregisterEventProcessing;

        /// <summary>
        /// Counterpart of OnTriggerEventProcessed for unregister requests.
        /// </summary>
        internal void OnUnregisterEventProcessed(UnregisterTriggerEvent unregisterTriggerEvent)
        {
            if (UnregisterEventProcessed != null)
                UnregisterEventProcessed(this, new UnregisterTriggerEventEventArgs(unregisterTriggerEvent));
        }

        public event EventHandler<UnregisterTriggerEventEventArgs> UnregisterEventProcessed;

        /// <summary>
        /// RuleProcessing through RuleClearStateExternal are the processor's rule events raised
        /// again with the same args object and this engine as sender.
        /// </summary>
        public event EventHandler<RuleProcessingEventArgs> RuleProcessing;

        public event EventHandler<RuleProcessingEventArgs> RuleProcessed;

        public event EventHandler<RuleActionProcessingEventArgs> RuleActionProcessing;

        public event EventHandler<RuleActionProcessingEventArgs> RuleActionProcessed;

        public event EventHandler<RuleEventArgs> RuleClearStateExternal;

        #endregion

        #region Public Access Properties

        /// <summary>
        /// Returns the static "RuleSystem" logger, so log output does not depend on which engine
        /// instance writes it.
        /// </summary>
        public VideoOS.Diagnostics.Logging.ILog Logger
        {
            get { return logger; }
        }

        /// <summary>
        /// The explicit IRuleEngine implementation returns the same instance as the public
        /// GroupConfiguration property.
        /// </summary>
        IGroupConfiguration IRuleEngine.GroupConfiguration
        {
            get { return groupConfiguration; }
        }

        /// <summary>
        /// The device group configuration used in RuleEngine text components.
        /// </summary>
        public IGroupConfiguration GroupConfiguration
        {
            [DebuggerStepThrough]
            get { return groupConfiguration; }
        }

        public TimeProfileConfiguration TimeProfileConfiguration
        {
            [DebuggerStepThrough]
            get { return timeProfileConfiguration; }
        }

        /// <summary>
        /// Read by DynamicRegisterRuleActions when it sets up its RuleActionFactoryManager, so
        /// assign it before calling that method.
        /// </summary>
        public string ActionPluginsPath
        {
            [DebuggerStepThrough]
            get { return actionPluginsPath; }
            [DebuggerStepThrough]
            set { actionPluginsPath = value; }
        }

        /// <summary>
        /// Fixed at construction from the constructor argument.
        /// </summary>
        public bool IsFailover { get; private set; }

        /// <summary>
        /// Created in the constructor. SetConfiguration loads it from the full data set, and
        /// ConfigureRules updates it from change sets before any rule is rebuilt.
        /// </summary>
        public RuleVariableManager RuleVariableManager { get; private set; }
		#endregion

		#region Constructors

		/// <summary>
		/// Creates a non-failover engine.
		/// </summary>
		public RuleEngine()
			: this(false)
		{
		}

		/// <summary>
		/// The order of creation matters. The variable manager and group configuration exist before
		/// RuleProcessor is created, because the processor receives the engine and the group
		/// configuration. Processor events are subscribed before anything can be queued. The two
		/// variable action factories registered at the end are ordinary map entries:
		/// ClearRegisteredActionFactories removes them too, and a plugin using either name fails to
		/// register and is only logged.
		/// </summary>
		public RuleEngine(bool isFailover)
		{
			IsFailover = isFailover;

            this.RuleVariableManager = new RuleVariableManager();
			groupConfiguration = new GroupConfiguration();
            // Processor and engine share one group configuration instance, so changes made through
            // either are seen by both.
            ruleProcessor = new RuleProcessor(this, groupConfiguration);
            timeProfileConfiguration = new TimeProfileConfiguration();
			actionFactoryMap = new Hashtable();
            eventDefinitions = new Hashtable();

            // These private handlers turn processor events into the engine's own public events.
            ruleProcessor.EventProcessing += ruleProcessor_EventProcessing;
            ruleProcessor.EventProcessed += ruleProcessor_EventProcessed;
            ruleProcessor.TriggerEventAsGlobal += ruleProcessor_TriggerEventAsGlobal;

            ruleProcessor.RuleProcessing += ruleProcessor_RuleProcessing;
            ruleProcessor.RuleProcessed += ruleProcessor_RuleProcessed;
            ruleProcessor.RuleActionProcessing += ruleProcessor_RuleActionProcessing;
            ruleProcessor.RuleActionProcessed += ruleProcessor_RuleActionProcessed;
            ruleProcessor.RuleClearStateExternal += ruleProcessor_RuleClearStateExternal;

            // Built but not started here; Start starts it.
            periodicTimeEventGenerator = new PeriodicTimeEventGenerator(1, PeriodicTimeGranularity.Minutes);
            periodicTimeEventGenerator.Timer += PeriodicTimeEventGenerator_Timer;

			//
			// Default actions:
			//
			RegisterActionFactory(new SetVariableRuleActionFactory(this));
			// Each factory is registered under the name in its FactoryAttribute. A second factory
			// with either name would throw.
			RegisterActionFactory(new ResetVariableRuleActionFactory(this));
        }
		#endregion

		#region Processing and control

        /// <summary>
        /// The processor starts before the timer. The tick forced by GenerateEventNow therefore
        /// reaches a running processor, and time-based rules are evaluated at startup instead of at
        /// the first regular minute tick.
        /// </summary>
        public void Start()
        {
            ruleProcessor.Start();
            periodicTimeEventGenerator.Start();
            periodicTimeEventGenerator.GenerateEventNow();
        }

        /// <summary>
        /// Stops in reverse order, so the timer is halted before the processor that consumes its
        /// events.
        /// </summary>
        public void Stop()
        {
            periodicTimeEventGenerator.Stop();
            ruleProcessor.Stop();
        }

        /// <summary>
        /// Only puts the processor into queueing mode. Unlike Start, it neither starts the timer
        /// nor forces a tick.
        /// </summary>
        public void StartEventQueue()
        {
            ruleProcessor.EnableEventQueueing();
        }

        /// <summary>
        /// Attaches the registered EventDefinition for the event's type, raises
        /// TriggerEventReceived, then queues the event. The definition is null when the type is not
        /// registered, because GetEventTypeDefinition turns a missing key or lookup failure into
        /// null. Periodic timer ticks also enter the engine here.
        /// </summary>
        public void AddTriggerEvent(TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            triggerEvent.Definition = GetEventTypeDefinition(triggerEvent.EventTypeId);
            OnTriggerEventReceived(triggerEvent);
            ruleProcessor.AddTriggerEvent(triggerEvent);
        }

        /// <summary>
        /// No event definition is attached to unregister requests. The request is announced through
        /// UnregisterEventReceived and then passed on.
        /// </summary>
        public void AddUnregisterTriggerEvent(UnregisterTriggerEvent unregisterTriggerEvent)
        {
            OnUnregisterEventReceived(unregisterTriggerEvent);
            ruleProcessor.AddUnregisterTriggerEvent(unregisterTriggerEvent);
        }

		/// <summary>
		/// Passed straight to the processor; no engine event is raised for it.
		/// </summary>
		public void AddRuleActionExecutionRequest(IRuleActionExecutionRequest ruleActionExecutionRequest)
        {
			ruleProcessor.AddRuleActionExecutionRequest(ruleActionExecutionRequest);
		}
		#endregion

		#region Rule and Configuration Management

        /// <summary>
        /// Loads a complete configuration in this order: event types, the group tree, time
        /// profiles, rule variables, and finally rules. Each rule is therefore built after the
        /// tables it may consult are filled. Rules are only added here; existing ones are not
        /// removed. A rule that fails to build is logged with its id and name and skipped, so the
        /// others still load. OutOfMemoryException is always rethrown.
        /// </summary>
        public void SetConfiguration(ConfigurationDataSet configurationDataSet)
        {
            if (configurationDataSet == null)
                throw new ArgumentNullException("configurationDataSet");

            // The whole batch runs under one lock because RegisterEventTypeDefinition takes none.
            // A bad definition row is logged inside the helper and skipped.
            lock (eventDefinitions.SyncRoot)
            {
                foreach (ConfigurationDataSet.EventTypesRow eventTypeRow in configurationDataSet.EventTypes.Rows)
                    RegisterEventTypeDefinition(eventTypeRow.Definition);
            }

            // Group operations are collected in a helper and applied in one call once every table
            // has been read.
            var groupHelper = new GroupConfigurationHelper();
            foreach (ConfigurationDataSet.DeviceGroupsRow deviceGroupRow in configurationDataSet.DeviceGroups.Rows)
            {
                // A null parent column makes the group a root, recorded with Guid.Empty as its
                // parent.
                groupHelper.GroupAdd(
                    new Guid(deviceGroupRow.IDDeviceGroup),
                    deviceGroupRow.IsIDParentDeviceGroupNull() ? Guid.Empty : new Guid(deviceGroupRow.IDParentDeviceGroup));
            }

            foreach (ConfigurationDataSet.DeviceGroupMembersRow deviceGroupMemberRow in configurationDataSet.DeviceGroupMembers.Rows)
            {
                groupHelper.GroupMemberAdd(
                    new Guid(deviceGroupMemberRow.IDDeviceGroup),
                    new Guid(deviceGroupMemberRow.IDDevice));
            }

            foreach (ConfigurationDataSet.ServerGroupRow serverGroupRow in configurationDataSet.ServerGroup.Rows)
            {
                // Server groups mark a root with an empty or whitespace parent string rather than
                // a null column; both map to Guid.Empty.
                groupHelper.GroupAdd(
                    new Guid(serverGroupRow.IDServerGroup),
                    string.IsNullOrWhiteSpace(serverGroupRow.IDParentGroup) ? Guid.Empty : new Guid(serverGroupRow.IDParentGroup));
            }

            // Server group members is only for recorders!
            foreach (ConfigurationDataSet.ServerGroupMembershipRow serverGroupMemberRow in configurationDataSet.ServerGroupMembership.Rows)
            {
                groupHelper.GroupMemberAdd(new Guid(serverGroupMemberRow.IDServerGroup), new Guid(serverGroupMemberRow.IDObject));
            }

            // device group tree should always be able to look for "All recording servers" even if there are not recording servers
            groupHelper.GroupAdd(RecorderGroupings.AllRecordingServers, Guid.Empty);

            // Every recorder row becomes a member of the AllRecordingServers group added just
            // above. For example, three recorder rows give that group three members.
            foreach (ConfigurationDataSet.RecordersRow recorderRow in configurationDataSet.Recorders)
                groupHelper.GroupMemberAdd(RecorderGroupings.AllRecordingServers, new Guid(recorderRow.IDRecorder));

            // Applied directly to the shared groupConfiguration, which the processor also holds.
            if (groupHelper.HasChanges)
                groupConfiguration.SetOrUpdateConfiguration(groupHelper, true);

            timeProfileConfiguration.SetConfiguration(configurationDataSet);
            this.RuleVariableManager.SetConfiguration(configurationDataSet);

            // Rules come last so that their triggers resolve sources against the group
            // configuration just updated and their actions find the registered factories.
            foreach (ConfigurationDataSet.RulesRow ruleRow in configurationDataSet.Rules.Rows)
            {
                try
                {
                    // BuildRule throws on malformed XML, an unknown rule type or action, a missing
                    // event type or sources, or a malformed id. The catch below turns any of these
                    // into a log entry, and only this rule is lost.
                    Rule rule = BuildRule(ruleRow);
                    ruleProcessor.AddRule(rule);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Logger.LogError("Error building rule, Rule: {0} ({1}); exception: {2}", ruleRow.IDRule, ruleRow.Name, ex);
                }
            }
        }

        /// <summary>
        /// Returns the shared registered instance, not a copy; compare
        /// FindEventDefinitionFromEventTypeId. A key that is absent gives null through the
        /// Hashtable indexer. Any other exception except OutOfMemoryException also gives null, so
        /// callers cannot tell a missing type from a failed lookup.
        /// </summary>
        public EventDefinition GetEventTypeDefinition(Guid eventId)
        {
            try
            {
                lock (eventDefinitions.SyncRoot)
                    return eventDefinitions[eventId] as EventDefinition;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Are there any enabled rules that have a start or a stop event that could be from the trigger event?
        /// </summary>
        public bool IsUsedInRule(TriggerEventBase triggerEvent)
        {
            // Asks the processor for the subrules whose triggers could match this event. The
            // result is true at the first one whose parent rule is enabled; an empty list, or only
            // disabled parents, gives false.
            var subrules = ruleProcessor.GetSubRules(triggerEvent);
            foreach (SubRule subRule in subrules)
            {
                if (subRule.ParentRule.Enabled)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The caller must hold eventDefinitions.SyncRoot. Parses the XML and stores the result
        /// under its own ID, replacing any entry with that ID. A parse failure is logged and
        /// returns null, so one bad row does not stop a batch.
        /// </summary>
        private EventDefinition RegisterEventTypeDefinition(string eventDefinitionXml)
        {
            try
            {
                EventDefinition eventDefinition = new EventDefinition(eventDefinitionXml);
                eventDefinitions[eventDefinition.ID] = eventDefinition;
                return eventDefinition;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogError("Failed to register event type definition in RuleEngine. Error: {0}", ex);
                return null;
            }
        }

        /// <summary>
        /// The caller must hold eventDefinitions.SyncRoot. Removing an id that is not in the
        /// Hashtable changes nothing.
        /// </summary>
        private void UnregisterEventTypeDefinition(Guid eventId)
        {
            try
            {
                eventDefinitions.Remove(eventId);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogError("Failed to unregister event type definition in RuleEngine. Error: {0}", ex);
            }
        }

        /// <summary>
        /// Applies a change set in a fixed order: event types, groups, rule variables, rule adds,
        /// updates and removals, then time profiles. Every stage logs its own failures and lets
        /// later stages run, and within the rule loop each change is isolated in the same way.
        /// needEvaluate records whether any time-driven subrule or time profile changed, so that a
        /// single immediate periodic tick can be fired at the end.
        /// </summary>
        public void ConfigureRules(ConfigureRulesInfo rulesInfo)
        {
            if (rulesInfo == null)
                throw new ArgumentNullException("rulesInfo");

            bool needEvaluate = false;

            // Event types and groups are applied first, so rules rebuilt later in this call see
            // the new definitions and the new group tree.
            ConfigureRuleEvents(rulesInfo);
            ConfigureRuleGroups(rulesInfo);

            try
            {
                this.RuleVariableManager.UpdateConfiguration(rulesInfo);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogError("RuleEngine: Unable to update rule variable configuration. Error: {0}", ex);
            }

            foreach (ConfigureRulesInfo.RuleConfigInfo ruleAction in rulesInfo.RuleChanges)
            {
                try
                {
                    ConfigureRulesInfo.RuleAction action = ruleAction.Action;
                    switch (action)
                    {
                        case ConfigureRulesInfo.RuleAction.Add:
                            Rule ruleAdd = BuildRule(ruleAction.RuleRow);
                            ruleProcessor.AddRule(ruleAdd);
                            // Only TimeInterval and Timer subrules set the flag. For example, an
                            // Event start rule with a Timer stop rule sets it through the stop
                            // part, while an Event rule with an Event stop leaves it unchanged.
                            needEvaluate |= ruleAdd.StartRule.RuleType == RuleType.TimeInterval || ruleAdd.StartRule.RuleType == RuleType.Timer;
                            if (ruleAdd.StopRule != null)
                                needEvaluate |= ruleAdd.StopRule.RuleType == RuleType.TimeInterval || ruleAdd.StopRule.RuleType == RuleType.Timer;
                            break;

                        case ConfigureRulesInfo.RuleAction.Update:
                            // The rule is rebuilt from the row's current Definition and the
                            // complete new Rule is passed to ModifyRule.
                            Rule ruleUpdate = BuildRule(ruleAction.RuleRow);
                            ruleProcessor.ModifyRule(ruleUpdate);
                            needEvaluate |= ruleUpdate.StartRule.RuleType == RuleType.TimeInterval || ruleUpdate.StartRule.RuleType == RuleType.Timer;
                            if (ruleUpdate.StopRule != null)
                                needEvaluate |= ruleUpdate.StopRule.RuleType == RuleType.TimeInterval || ruleUpdate.StopRule.RuleType == RuleType.Timer;
                            //Calling this if rule changed to disable or priority or changed entirely => Ideally for a full rule and not caring what changed but does cause a ClearExternal to run when some changes are made that dont require it.
                            if (ruleAction.RuleRow.Enabled != ruleAction.RuleRow.GetEnabled(DataRowVersion.Original)
                                || ruleAction.RuleRow.Priority != ruleAction.RuleRow.GetPriority(DataRowVersion.Original)
                                || ruleAction.RuleRow.Definition != ruleAction.RuleRow.GetDefinition(DataRowVersion.Original))
                                ruleProcessor.AddClearStateExternalEvent(ruleUpdate.ID);
                            break;

                        // When the change comes from UpdateConfigurationFromDiffGram, the row's
                        // deletion has been rejected there, so its current IDRule can be read.
                        // After removal, a clear-state-external event is queued for the same id.
                        case ConfigureRulesInfo.RuleAction.Remove:
                            Guid ruleId = new Guid(ruleAction.RuleRow.IDRule);
                            ruleProcessor.RemoveRule(ruleId);
                            ruleProcessor.AddClearStateExternalEvent(ruleId);
                            break;
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The log names the rule by id and name, then the loop moves on to the next
                    // change.
                    Logger.LogError("ConfigureRules: Error updating rule, Rule: {0} ({1}), exception: {2}", ruleAction.RuleRow.IDRule,
                                    ruleAction.RuleRow.Name, ex);
                }
            }

            // The bool from the time profile update is OR-ed in. A time profile change with no
            // rule edits can therefore still force an immediate tick, so time-based rules see it
            // without waiting for the next regular tick.
            needEvaluate |= timeProfileConfiguration.UpdateConfiguration(rulesInfo);
            if (needEvaluate)
                periodicTimeEventGenerator.GenerateEventNow();
        }

        /// <summary>
        /// Turns the Added and Deleted rows of the five change tables into helper operations and
        /// hands them to the processor in one UpdateGroupConfiguration call. Modified rows are
        /// ignored, so a changed parent id does not move a group. Any exception skips the final
        /// call, so none of the collected group changes are applied, and the error is logged.
        /// </summary>
        private void ConfigureRuleGroups(ConfigureRulesInfo rulesInfo)
        {
            try
            {
                GroupConfigurationHelper groupConfigurationHelper = new GroupConfigurationHelper();

                if (rulesInfo.DeviceGroupChanges != null)
                {
                    foreach (ConfigurationDataSet.DeviceGroupsRow deviceGroupRow in rulesInfo.DeviceGroupChanges)
                    {
                        switch (deviceGroupRow.RowState)
                        {
                            case DataRowState.Added:
                                groupConfigurationHelper.GroupAdd(
                                    new Guid(deviceGroupRow.IDDeviceGroup), 
                                    deviceGroupRow.IsIDParentDeviceGroupNull() ? Guid.Empty : new Guid(deviceGroupRow.IDParentDeviceGroup));
                                break;
                            case DataRowState.Deleted:
                                // Values of a deleted DataRow can only be read through
                                // DataRowVersion.Original; reading its current version throws.
                                groupConfigurationHelper.GroupDelete(new Guid(deviceGroupRow.GetIDDeviceGroup(DataRowVersion.Original)));
                                break;
                            case DataRowState.Modified:
                                // Nothing to do.
                                break;
                            default:
                                // Ignore action, as there is no need to change this groupLookup object...
                                break;
                        }
                    }
                }

                if (rulesInfo.DeviceGroupMemberChanges != null)
                {
                    // Membership rows follow the same pattern: Added rows add a member, and
                    // Deleted rows remove it using the original group and device ids.
                    foreach (ConfigurationDataSet.DeviceGroupMembersRow deviceGroupMemberRow in rulesInfo.DeviceGroupMemberChanges.Rows)
                    {
                        switch (deviceGroupMemberRow.RowState)
                        {
                            case DataRowState.Added:
                                groupConfigurationHelper.GroupMemberAdd(
                                    new Guid(deviceGroupMemberRow.IDDeviceGroup),
                                    new Guid(deviceGroupMemberRow.IDDevice));
                                break;
                            case DataRowState.Deleted:
                                groupConfigurationHelper.GroupMemberDelete(
                                    new Guid(deviceGroupMemberRow.GetIDDeviceGroup(DataRowVersion.Original)),
                                    new Guid(deviceGroupMemberRow.GetIDDevice(DataRowVersion.Original)));
                                break;
                            case DataRowState.Modified:
                                // Nothing to do.
                                break;
                            default:
                                // Ignore action, as there is no need to change this groupLookup object...
                                break;
                        }
                    }
                }

                if (rulesInfo.ServerGroupChanges != null)
                {
                    foreach (ConfigurationDataSet.ServerGroupRow serverGroupRow in rulesInfo.ServerGroupChanges)
                    {
                        switch (serverGroupRow.RowState)
                        {
                            case DataRowState.Added:
                                groupConfigurationHelper.GroupAdd(
                                    new Guid(serverGroupRow.IDServerGroup),
                                    string.IsNullOrWhiteSpace(serverGroupRow.IDParentGroup) ? Guid.Empty : new Guid(serverGroupRow.IDParentGroup));
                                break;
                            case DataRowState.Deleted:
                                groupConfigurationHelper.GroupDelete(new Guid(serverGroupRow.GetIDServerGroup(DataRowVersion.Original)));
                                break;
                            case DataRowState.Modified:
                                // Nothing to do.
                                break;
                            default:
                                // Ignore action, as there is no need to change this groupLookup object...
                                break;
                        }
                    }
                }

                if (rulesInfo.ServerGroupMembershipChanges != null)
                {
                    // Server group members is only for recorders!
                    foreach (ConfigurationDataSet.ServerGroupMembershipRow serverGroupMemberRow in rulesInfo.ServerGroupMembershipChanges.Rows)
                    {
                        switch (serverGroupMemberRow.RowState)
                        {
                            case DataRowState.Added:
                                groupConfigurationHelper.GroupMemberAdd(
                                    new Guid(serverGroupMemberRow.IDServerGroup),
                                    new Guid(serverGroupMemberRow.IDObject));
                                break;
                            case DataRowState.Deleted:
                                groupConfigurationHelper.GroupMemberDelete(
                                    new Guid(serverGroupMemberRow.GetIDServerGroup(DataRowVersion.Original)),
                                    new Guid(serverGroupMemberRow.GetIDObject(DataRowVersion.Original)));
                                break;
                            case DataRowState.Modified:
                                // Nothing to do.
                                break;
                            default:
                                // Ignore action, as there is no need to change this groupLookup object...
                                break;
                        }
                    }
                }

                // Recorder changes keep the AllRecordingServers group in step, mirroring what
                // SetConfiguration builds from the full recorder table.
                if (rulesInfo.RecorderChanges != null)
                {
                    foreach (ConfigurationDataSet.RecordersRow recorderRow in rulesInfo.RecorderChanges.Rows)
                    {
                        switch (recorderRow.RowState)
                        {
                            case DataRowState.Added:
                                groupConfigurationHelper.GroupMemberAdd(
                                    RecorderGroupings.AllRecordingServers,
                                    new Guid(recorderRow.IDRecorder));
                                break;
                            case DataRowState.Deleted:
                                groupConfigurationHelper.GroupMemberDelete(
                                    RecorderGroupings.AllRecordingServers,
                                    new Guid(recorderRow.GetIdRecorder(DataRowVersion.Original)));
                                break;
                            case DataRowState.Modified:
                                // Nothing to do.
                                break;
                            default:
                                // Ignore action, as there is no need to change this groupLookup object...
                                break;
                        }
                    }
                }

                // The processor is called only when at least one operation was collected.
                if (groupConfigurationHelper.HasChanges)
                {
                    ruleProcessor.UpdateGroupConfiguration(groupConfigurationHelper);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogError("RuleEngine: Unable to update group configuration. Error: {0}", ex);
            }
        }

        /// <summary>
        /// Updates event definitions under the table lock. Added rows are registered. Modified rows
        /// first drop the entry under the original id and then register the new XML, which also
        /// covers a changed id. Deleted rows drop the entry under the original id. A failure on one
        /// row is logged and the loop continues.
        /// </summary>
        private void ConfigureRuleEvents(ConfigureRulesInfo rulesInfo)
        {
            if (rulesInfo.EventTypesChanges != null)
            {
                lock (eventDefinitions.SyncRoot)
                {
                    foreach (ConfigurationDataSet.EventTypesRow eventTypeRow in rulesInfo.EventTypesChanges)
                    {
                        switch (eventTypeRow.RowState)
                        {
                            case DataRowState.Added:
                                RegisterEventTypeDefinition(eventTypeRow.Definition);
                                break;

                            case DataRowState.Modified:
                                try
                                {
                                    // The id column name comes from the typed data set's
                                    // ReadOnlyInstance, and its Original version is read because a
                                    // modified row may carry a new id.
                                    string originalEventId = (string) eventTypeRow[
                                        ConfigurationDataSet.ReadOnlyInstance.EventTypes.IDEventTypeColumn.ColumnName,
                                        DataRowVersion.Original];
                                    Guid eventId = new Guid(originalEventId);
                                    UnregisterEventTypeDefinition(eventId);
                                    RegisterEventTypeDefinition(eventTypeRow.Definition);
                                }
                                catch (OutOfMemoryException)
                                {
                                    throw;
                                }
                                catch (Exception ex)
                                {
                                    Logger.LogError("Failed to register modified event type definition in RuleEngine. Error: {0}", ex);
                                }
                                break;

                            case DataRowState.Deleted:
                                try
                                {
                                    // A deleted row has no current values, so the original id is
                                    // the only one available.
                                    string originalEventId = (string)eventTypeRow[
                                                                         ConfigurationDataSet.ReadOnlyInstance.EventTypes.IDEventTypeColumn.ColumnName,
                                                                         DataRowVersion.Original];
                                    Guid eventId = new Guid(originalEventId);
                                    UnregisterEventTypeDefinition(eventId);
                                }
                                catch (OutOfMemoryException)
                                {
                                    throw;
                                }
                                catch (Exception ex)
                                {
                                    Logger.LogError("Failed to unregister deleted event type definition in RuleEngine. Error: {0}", ex);
                                }
                                break;

                            default:
                                // Ignore action, as there is no need to change these event type definitions...
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits a diffgram data set into per-table change sets. GetChanges gives null for a table
        /// with no changes, and ConfigureRuleEvents and ConfigureRuleGroups check for that null.
        /// Changed rule rows are sorted into add, update and remove actions. Nothing is applied
        /// here: when anything changed, the set is submitted to the response sink as a command.
        /// </summary>
        public void UpdateConfigurationFromDiffGram(ConfigurationDataSet configurationDataSetDiff, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            if (configurationDataSetDiff == null)
                throw new ArgumentNullException("configurationDataSetDiff");
            if (responseSink == null)
                throw new ArgumentNullException("responseSink");
            if (callContextInfo == null)
                throw new ArgumentNullException("callContextInfo");

            ConfigureRulesInfo rulesInfo = new ConfigureRulesInfo();

            rulesInfo.EventTypesChanges = (ConfigurationDataSet.EventTypesDataTable) configurationDataSetDiff.EventTypes.GetChanges();
            rulesInfo.DeviceGroupChanges = (ConfigurationDataSet.DeviceGroupsDataTable) configurationDataSetDiff.DeviceGroups.GetChanges();
            rulesInfo.DeviceGroupMemberChanges = (ConfigurationDataSet.DeviceGroupMembersDataTable) configurationDataSetDiff.DeviceGroupMembers.GetChanges();
            rulesInfo.ServerGroupChanges = (ConfigurationDataSet.ServerGroupDataTable)configurationDataSetDiff.ServerGroup.GetChanges();
            rulesInfo.ServerGroupMembershipChanges = (ConfigurationDataSet.ServerGroupMembershipDataTable)configurationDataSetDiff.ServerGroupMembership.GetChanges();
            rulesInfo.TimeProfileChanges = (ConfigurationDataSet.TimeProfileDataTable) configurationDataSetDiff.TimeProfile.GetChanges();
            rulesInfo.RuleVariablesChanges = (ConfigurationDataSet.RuleVariablesDataTable) configurationDataSetDiff.RuleVariables.GetChanges();
            rulesInfo.RecorderChanges = (ConfigurationDataSet.RecordersDataTable) configurationDataSetDiff.Recorders.GetChanges();

            ConfigurationDataSet.RulesDataTable ruleChangesFromConfig = (ConfigurationDataSet.RulesDataTable) configurationDataSetDiff.Rules.GetChanges();
            if (ruleChangesFromConfig != null)
            {
                foreach (ConfigurationDataSet.RulesRow rulesRow in ruleChangesFromConfig.Rows)
                {
                    // RowState is tested as flags in the order Added, Modified, Deleted; the first
                    // match decides the action.
                    if ((rulesRow.RowState & DataRowState.Added) == DataRowState.Added)
                    {
                        rulesInfo.AddRuleChange(ConfigureRulesInfo.RuleAction.Add, rulesRow);
                    }
                    else if ((rulesRow.RowState & DataRowState.Modified) == DataRowState.Modified)
                    {
                        rulesInfo.AddRuleChange(ConfigureRulesInfo.RuleAction.Update, rulesRow);
                    }
                    else if ((rulesRow.RowState & DataRowState.Deleted) == DataRowState.Deleted)
                    {
                        rulesRow.RejectChanges(); // Needed so the translation to xml possible.
                        // After RejectChanges the row holds its original values and is no longer
                        // marked deleted, so the removal is carried by the RuleAction, not by
                        // RowState.
                        rulesInfo.AddRuleChange(ConfigureRulesInfo.RuleAction.Remove, rulesRow);
                    }
                }
            }

            // Only if any changes are found should processing occur
            if (rulesInfo.HasAnyChanges)
                ProcessConfigureRules(rulesInfo, responseSink, callContextInfo);
        }

        #endregion

        #region Action loading, registration and unregistration

		/// <summary>
		/// Scans ActionPluginsPath through a new RuleActionFactoryManager and registers each
		/// factory it finds under the manager's key name, passing ruleActionData to each factory.
		/// The scan holds the map lock, and RegisterActionFactory takes the same lock again, which
		/// Monitor allows on the same thread. A factory that fails to load, or whose name is
		/// already taken, is logged by message only and skipped.
		/// </summary>
		public void DynamicRegisterRuleActions(IRuleActionDataProvider ruleActionData)
        {
            lock (actionFactoryMap.SyncRoot)
            {
                Logger.LogInfo("Dynamically loading actions from '{0}'", ActionPluginsPath);

                RuleActionFactoryManager factoryManager = new RuleActionFactoryManager();
                factoryManager.RuleActionsPath = ActionPluginsPath;
                factoryManager.Refresh();

                foreach (string name in factoryManager.FactoryInfos.Keys)
                {
                    try
                    {
                        // Register action factory using the 'RegisterActionFactory' method:
                        RegisterActionFactory(name, factoryManager.GetFactory(name, ruleActionData));
                        Logger.LogInfo("Rule action factory dynamically loaded. Action name: '{0}'", name);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError("Failed to initialize RuleEngine with dynamically loaded action factory. Error: '{0}'", ex.Message);
                    }
                }
            }
		}

		/// <summary>
		/// Registers action factory with RuleEngine. Action factory encapsulates creation of rule actions.
		/// </summary>
		/// <param name="factory">The RuleActionFactoryBase subclass instance that handles creation of RuleActionBase subclass instances.</param>
		public void RegisterActionFactory(RuleActionFactoryBase factory)
        {
			if (factory == null)
				throw new ArgumentNullException("factory");

			//
			// Retrieve action factory name:
			//
			RuleActionFactoryAttribute attr = factory.FactoryAttribute;
			// The name comes from the factory's own attribute, so two factories whose attributes
			// carry the same name collide.
			RegisterActionFactory(attr.RuleActionName, factory);
		}
		/// <summary>
		/// Registers action factory with RuleEngine. Action factory encapsulates creation of rule actions.
		/// </summary>
		/// <param name="name">The name under which the action is registered.</param>
		/// <param name="actionFactory">The RuleActionFactoryBase subclass instance that handles creation of RuleActionBase subclass instances.</param>
		private void RegisterActionFactory(string name, RuleActionFactoryBase actionFactory)
        {
            lock (actionFactoryMap.SyncRoot)
            {
                if (actionFactory == null)
                    throw new ArgumentNullException("actionFactory");

                // Duplicates are rejected, not replaced. Registering a second factory under an
                // existing name throws RuleEngineApplicationException, and the first factory stays
                // registered.
                if (actionFactoryMap.ContainsKey(name))
                    throw new Exceptions.RuleEngineApplicationException(
                        string.Format(CultureInfo.InvariantCulture, "ActionFactory object with the specified name is already registered. Name: '{0}'", name));

                actionFactoryMap[name] = actionFactory;
                Logger.LogInfo("Rule action factory registered with rule engine. Action name: '{0}'", name);
            }
        }

        /// <summary>
        /// Removes every factory, including the two default variable factories. Rules with actions
        /// built afterwards fail in CreateAction until factories are registered again.
        /// </summary>
        public void ClearRegisteredActionFactories()
        {
            lock (actionFactoryMap.SyncRoot)
            {
                actionFactoryMap.Clear();
            }
        }
        #endregion

        #region Private Rule handling methods

        /// <summary>
        /// Does not apply the changes itself; it only wraps them in a command and submits it to the
        /// sink together with the call context.
        /// </summary>
        private void ProcessConfigureRules(ConfigureRulesInfo rulesInfo, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            ConfigureRulesCommand command = new ConfigureRulesCommand(rulesInfo);
            responseSink.ProcessAsync(command, callContextInfo);
        }

        /// <summary>
        /// Builds a Rule from the row's XML Definition. The root must contain a StartRule element
        /// with a RuleType child, and a missing node, or a type that cannot start a rule, throws
        /// RuleConfigurationException. The subrule, trigger and condition all come from that one
        /// RuleType node, and BuildStopRule attaches the optional stop part.
        /// </summary>
        private Rule BuildRule(ConfigurationDataSet.RulesRow row)
        {
            XmlDocument ruleXml = new XmlDocument();
            ruleXml.LoadXml(row.Definition);
            // The id is parsed from the IDRule string. A malformed value throws FormatException,
            // which SetConfiguration and ConfigureRules log.
            Rule rule = new Rule(new Guid(row.IDRule), row.Name);
            rule.Enabled = row.Enabled;

            XmlNode startRuleNode = ruleXml.DocumentElement.SelectSingleNode("StartRule");
            if (startRuleNode == null)
                throw new RuleConfigurationException("Failed to initialize rule. No start rule was specified.");
            XmlNode startRuleTypeNode = startRuleNode.SelectSingleNode("RuleType");
            if (startRuleTypeNode == null)
                throw new RuleConfigurationException("Failed to initialize rule. No rule type was specified.");
            rule.StartRule = CreateSubRule(startRuleTypeNode);
            // The subrule is created first so that its own CanBeStartRule decides whether the
            // parsed type may start a rule.
            if (!rule.StartRule.CanBeStartRule)
                throw new RuleConfigurationException(
                    string.Format(CultureInfo.InvariantCulture, "The specified rule type ({0}) cannot be a start rule.", rule.StartRule.RuleType.ToString()));
            rule.StartRule.Trigger = CreateRuleTrigger(startRuleTypeNode);
            rule.StartRule.Condition = new RuleCondition();
            // Receives the Conditions node, which is null when absent, the type node, and the
            // engine as context.
            rule.StartRule.Condition.Initialize(startRuleNode.SelectSingleNode("Conditions"), startRuleTypeNode, this);
            rule.StartRule.Actions = InitializeActions(rule.StartRule, startRuleNode.SelectSingleNode("Actions"));

            BuildStopRule(rule, ruleXml.DocumentElement.SelectSingleNode("StopRule"));

            return rule;
        }

        /// <summary>
        /// Which stop rule is allowed depends on the start type. An Event start takes a stop rule
        /// of any type CreateSubRule accepts, built like a start rule. A TimeInterval start takes
        /// only a TimeInterval stop, and a Timer start ignores the stop node. A missing StopRule or
        /// RuleType node leaves StopRule null. Any other start type with a stop RuleType throws
        /// NotImplementedException.
        /// </summary>
        private void BuildStopRule(Rule mainRule, XmlNode stopRuleNode)
        {
            if (stopRuleNode == null)
                return; // This is a rule without a stop node.

            XmlNode innerRuleTypeNode = stopRuleNode.SelectSingleNode("RuleType");
            if (innerRuleTypeNode == null)
                return;

            switch (mainRule.StartRule.RuleType)
            {
                case RuleType.Event:
                    mainRule.StopRule = CreateSubRule(innerRuleTypeNode);
					mainRule.StopRule.Trigger = CreateRuleTrigger(innerRuleTypeNode);
                    mainRule.StopRule.Condition = new RuleCondition();
                    mainRule.StopRule.Condition.Initialize(stopRuleNode.SelectSingleNode("Conditions"), innerRuleTypeNode, this);
                    mainRule.StopRule.Actions = InitializeActions(mainRule.StopRule, stopRuleNode.SelectSingleNode("Actions"));

                    //
                    // Additional initialization for timer rule
                    //
                    if (mainRule.StopRule is TimerSubRule)
                    {
                        // A Timer stop needs a non-empty TimerValue child. For example, "30" gives
                        // 30 and "0" or "-5" is raised to 1, while "abc" or a number beyond Int32
                        // becomes a RuleConfigurationException.
                        TimerSubRule timerRule = (TimerSubRule)mainRule.StopRule;

                        XmlNode timerNode = innerRuleTypeNode.SelectSingleNode("TimerValue");
                        if (timerNode == null || timerNode.InnerText.Length == 0)
                            throw new RuleConfigurationException("No timer value specified for TimerRule");
                        try
                        {
                            timerRule.TimerValue = Convert.ToInt32(timerNode.InnerText, CultureInfo.InvariantCulture);
                            if (timerRule.TimerValue < 1)
                                timerRule.TimerValue = 1;
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch
                        {
                            throw new RuleConfigurationException("Invalid timer value specified in TimerRule");
                        }
                    }
                    break;

                case RuleType.TimeInterval:
                    RuleType innerRuleType;
                    try
                    {
                      // The stop type is parsed again, ignoring case, only to check that it
                      // matches the TimeInterval start.
                      innerRuleType = (RuleType)Enum.Parse(typeof(RuleType), innerRuleTypeNode.Attributes["type"].Value, true);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        throw new RuleConfigurationException(
                            string.Format(CultureInfo.InvariantCulture, "Could not parse RuleType into enumeration. String value:'{0}'", innerRuleTypeNode.InnerText), ex);
                    }
                    if (innerRuleType != RuleType.TimeInterval)
                        throw new RuleConfigurationException("Rule type mismatch. Start rules of the type 'TimeInterval' can only have StopRules of type 'TimeInterval'");

                    // Built from the enum, not from the node, and the condition is initialized
                    // with null arguments, so any Conditions node under this StopRule is not read.
                    mainRule.StopRule = CreateSubRule(RuleType.TimeInterval);
                    mainRule.StopRule.Trigger = CreateRuleTrigger(innerRuleTypeNode);
                    mainRule.StopRule.Condition = new RuleCondition();
                    mainRule.StopRule.Condition.Initialize(null, null, null);
                    mainRule.StopRule.Actions = InitializeActions(mainRule.StopRule, stopRuleNode.SelectSingleNode("Actions"));
                    break;

                // A Timer start rule gets no stop rule, even when a StopRule node is present.
                case RuleType.Timer:
                    break;

                default:
                    throw new NotImplementedException(
                        string.Format(CultureInfo.InvariantCulture, "New rule type ({0}) not implemented in BuildStopRule() in the RuleEngine", mainRule.StartRule.RuleType.ToString()));
			}
		}

        /// <summary>
        /// Parses the node's "type" attribute ignoring case, so "timeinterval" gives TimeInterval.
        /// A missing attribute or an unknown name is wrapped in RuleConfigurationException.
        /// </summary>
        private SubRule CreateSubRule(XmlNode ruleTypeNode)
        {
            if (ruleTypeNode == null)
                throw new RuleConfigurationException("No rule type was specified for the rule");

            RuleType ruleType;
            try
            {
                ruleType = (RuleType)Enum.Parse(typeof(RuleType), ruleTypeNode.Attributes["type"].Value, true);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new RuleConfigurationException(
                    string.Format(CultureInfo.InvariantCulture, "Could not parse RuleType into enumeration. String value:'{0}'", ruleTypeNode.InnerText), ex);
            }
            return CreateSubRule(ruleType);
        }

        /// <summary>
        /// Maps each of the four supported RuleType values to a new SubRule; any other value
        /// throws.
        /// </summary>
        private SubRule CreateSubRule(RuleType ruleType)
        {
            switch (ruleType)
            {
                case RuleType.Event:
                    return new EventSubRule();

                case RuleType.TimeInterval:
                    return new TimeIntervalSubRule();

                case RuleType.Timer:
                    return new TimerSubRule();
                
                case RuleType.RecurringTime:
                    return new RecurrentTimeSubRule();

                default:
                    throw new RuleConfigurationException(
                        string.Format(CultureInfo.InvariantCulture, "Unexpected rule type was specified for the rule. RuleType: '{0}'", ruleType.ToString()));
            }
        }

        /// <summary>
        /// Event rules need an EventType child holding the event type Guid, plus at least one
        /// source once the Sources node is resolved against the group configuration. TimeInterval
        /// and RecurringTime rules trigger on the periodic timer event, with this engine's Id as
        /// the only source. Timer rules trigger on the relative timer event with no source
        /// conditions.
        /// </summary>
        public RuleTrigger CreateRuleTrigger(XmlNode ruleTypeNode)
        {
            if (ruleTypeNode == null)
                throw new RuleConfigurationException("Failed to initialize rule trigger. No rule type was specified for the rule.");

            RuleType ruleType;
            try
            {
                ruleType = (RuleType)Enum.Parse(typeof(RuleType), ruleTypeNode.Attributes["type"].Value, true);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new RuleConfigurationException(
                    string.Format(CultureInfo.InvariantCulture, "Could not parse RuleType into enumeration. String value:'{0}'", ruleTypeNode.InnerText), ex);
            }
            switch (ruleType)
            {
                case RuleType.Event:
                    XmlNode eventTypeNode = ruleTypeNode.SelectSingleNode("EventType");
                    if (eventTypeNode == null)
                        throw new RuleConfigurationException("No event type was specified for the rule");
                    RuleTrigger trigger = new RuleTrigger(new Guid(eventTypeNode.InnerText));

                    XmlNode sourcesNode = ruleTypeNode.SelectSingleNode("Sources");
                    trigger.InitializeSources(sourcesNode, groupConfiguration);
                    // Zero source conditions after initialization rejects the whole rule.
                    if (trigger.SourceConditions.Length == 0)
                        throw new RuleConfigurationException("No valid source specified for rule.");

                    return trigger;

                case RuleType.TimeInterval:
                case RuleType.RecurringTime:
                    RuleTrigger sc = new RuleTrigger(PeriodicTimeEventId);
                    sc.SourceConditions = new SourceCondition[1];
                    // The one-entry list holds only Id, matching the source that
                    // PeriodicTimeEventGenerator_Timer puts on every tick.
                    sc.SourceConditions[0] = new ListSourceCondition(new Guid[] { Id });
                    return sc;

                case RuleType.Timer:
                    RuleTrigger rc = new RuleTrigger(RelativeTimeEventId);
                    rc.SourceConditions = new SourceCondition[0];
                    return rc;

                default:
                    throw new RuleConfigurationException(
                        string.Format(CultureInfo.InvariantCulture, "Unexpected rule type was specified for the rule. RuleType: '{0}'", ruleType.ToString()));
            }
        }

        /// <summary>
        /// An absent Actions node gives an empty array. Otherwise every child node becomes one
        /// action, in document order, and the first child that fails throws and abandons the whole
        /// rule.
        /// </summary>
        private IRuleAction[] InitializeActions(SubRule rule, XmlNode actionsNode)
        {
            if (actionsNode == null)
                return new IRuleAction[] { };

            ArrayList actionArrayList = new ArrayList();
            foreach (XmlNode actionNode in actionsNode.ChildNodes)
            {
                actionArrayList.Add(CreateAction(rule, actionNode));
            }

            return (IRuleAction[])actionArrayList.ToArray(typeof(IRuleAction));
        }

        /// <summary>
        /// Finds the factory by the node's "name" attribute, creates the action and sets its
        /// instance id. It then adds one ActionTarget whose items and groups are read from the
        /// parameters named in the factory attribute. An unknown action name throws
        /// NotImplementedException. A parameter named by the attribute but missing from the node
        /// throws RuleConfigurationException.
        /// </summary>
        private IRuleAction CreateAction(SubRule rule, XmlNode actionNode)
        {
            string actionName = actionNode.Attributes["name"].Value;
            // Everything from the first colon on is dropped before lookup, so "Name:2" is looked
            // up as "Name".
            if (actionName.Contains(":"))
            {
                actionName = actionName.Split(':')[0]; // Not supporting versioning now.
            }

            RuleActionFactoryBase actionFactory = null;
            lock (actionFactoryMap.SyncRoot)
            {
                // The lock covers only the lookup, and the factory is used outside it. An unknown
                // name gives null from the Hashtable indexer.
                actionFactory = actionFactoryMap[actionName] as RuleActionFactoryBase;
            }
            if (actionFactory == null)
                throw new NotImplementedException(string.Format(CultureInfo.InvariantCulture, "Unknown action specified for rule. Action name:'{0}'", actionName));

            IRuleAction ruleAction = actionFactory.CreateRuleAction(rule, actionNode);
            ruleAction.InstanceId = RuleActionFactoryBase.ParseInstanceId(actionNode);

            //
            // Determine and add target item properties.
            // This is required so to be able to target custom action items in setup etc.
            //
            RuleActionFactoryAttribute actionFactoryAttr = actionFactory.FactoryAttribute;
            ActionTarget actionTarget = new ActionTarget(actionFactoryAttr.ActionTargetType);
            ruleAction.ActionTargets.Add(actionTarget);
            // An empty attribute name means the factory declares no target item parameter, so the
            // target gets no items from the node.
            if (actionFactoryAttr.TargetItemsAttributeName.Length > 0)
            {
                XmlNode targetItemParameter = RuleActionFactoryBase.GetActionParameterByName(actionNode, actionFactoryAttr.TargetItemsAttributeName);
                if (targetItemParameter == null)
                    throw new RuleConfigurationException(
                        string.Format(CultureInfo.InvariantCulture, "'{0}' parameter for '{1}' action was not found", actionFactoryAttr.TargetItemsAttributeName, actionName));
                actionTarget.TargetItems.AddRange(RuleActionFactoryBase.BuildGuidArray(targetItemParameter));
            }

            // The same rule applies to target groups: a non-empty name makes the parameter
            // mandatory.
            if (actionFactoryAttr.TargetGroupItemsAttributeName.Length > 0)
            {
                XmlNode targetGroupParameter = RuleActionFactoryBase.GetActionParameterByName(actionNode, actionFactoryAttr.TargetGroupItemsAttributeName);
                if (targetGroupParameter == null)
                    throw new RuleConfigurationException(
                        string.Format(CultureInfo.InvariantCulture, "'{0}' parameter for '{1}' action was not found", actionFactoryAttr.TargetGroupItemsAttributeName, actionName));
                actionTarget.TargetGroups.AddRange(RuleActionFactoryBase.BuildGuidArray(targetGroupParameter));
            }

            return ruleAction;
        }

        /// <summary>
        /// Returns a new EventDefinition parsed from the registered one's XML, so changing it
        /// leaves the shared entry untouched. Returns null when the id is not registered.
        /// </summary>
        public EventDefinition FindEventDefinitionFromEventTypeId(Guid eventTypeId)
        {
            EventDefinition eventDefinition = null;
            lock (eventDefinitions.SyncRoot)
            {
                EventDefinition tempEventDef = eventDefinitions[eventTypeId] as EventDefinition;
                if (tempEventDef != null)
                    eventDefinition = new EventDefinition(tempEventDef.SaveAsXml());
            }
            return eventDefinition;
        }

        #endregion

        #region Private RuleProcessor event handlers

        /// <summary>
        /// Each tick becomes a TriggerEvent with this engine's Id as source and the tick's time. It
        /// enters through AddTriggerEvent like any outside event, so it raises TriggerEventReceived
        /// as well.
        /// </summary>
        private void PeriodicTimeEventGenerator_Timer(object sender, PeriodicTimerEventArgs e)
        {
            AddTriggerEvent(new TriggerEvent(Id, PeriodicTimeEventId, e.EventTime));
        }
        /// <summary>
        /// The processor reports both kinds of queued item through one event. They are split here
        /// by runtime type, and any other kind raises nothing.
        /// </summary>
        private void ruleProcessor_EventProcessing(object sender, EventProcessingEventArgs e)
        {
            if (e.TriggerEventBase is TriggerEvent)
                OnTriggerEventProcessing((TriggerEvent) e.TriggerEventBase);
            else if (e.TriggerEventBase is UnregisterTriggerEvent)
                OnUnregisterEventProcessing( (UnregisterTriggerEvent) e.TriggerEventBase);
        }

        private void ruleProcessor_EventProcessed(object sender, EventProcessingEventArgs e)
        {
            if (e.TriggerEventBase is TriggerEvent)
                OnTriggerEventProcessed((TriggerEvent)e.TriggerEventBase);
            else if (e.TriggerEventBase is UnregisterTriggerEvent)
                OnUnregisterEventProcessed((UnregisterTriggerEvent)e.TriggerEventBase);
        }

        /// <summary>
        /// Only TriggerEvent instances are forwarded as global.
        /// </summary>
        private void ruleProcessor_TriggerEventAsGlobal(object sender, EventProcessingEventArgs e)
        {
            if (e.TriggerEventBase is TriggerEvent)
                OnTriggerEventAsGlobal((TriggerEvent) e.TriggerEventBase);
        }

        /// <summary>
        /// The same args object is passed on with the engine as sender.
        /// </summary>
        private void ruleProcessor_RuleProcessing(object sender, RuleProcessingEventArgs e)
        {
            if (RuleProcessing != null)
                RuleProcessing(this, e);
        }

        private void ruleProcessor_RuleProcessed(object sender, RuleProcessingEventArgs e)
        {
            if (RuleProcessed != null)
                RuleProcessed(this, e);
        }

        private void ruleProcessor_RuleActionProcessing(object sender, RuleActionProcessingEventArgs e)
        {
            if (RuleActionProcessing != null)
                RuleActionProcessing(this, e);
        }

        private void ruleProcessor_RuleActionProcessed(object sender, RuleActionProcessingEventArgs e)
        {
            if (RuleActionProcessed != null)
                RuleActionProcessed(this, e);
        }

        private void ruleProcessor_RuleClearStateExternal(object sender, RuleEventArgs e)
        {
            if (RuleClearStateExternal != null)
                RuleClearStateExternal(this, e);
        }
        #endregion

        /// <summary>
        /// Registers a target item or target group as being active, updating its state. This then triggers actions from any TimeInterval rule.
        /// If any actions have targets with the specified ID, whether items or groups, then action state will be set to 'Active'. The action is
        /// then handled accordingly by the systems that uses the RuleEngine.
        /// </summary>
        /// <param name="targetId"></param>
        /// <param name="targetType"></param>
        public void ActionTargetActivated(Guid targetId, TargetChangeTargetTypes targetType)
        {
            // Only logs and queues an Activated TargetChangeEvent; matching it against action
            // targets happens in the processor.
            Logger.LogInfo("Registering active target to execute actions from TimeInterval rules. TargetId: {0}; TargetType: {1}", targetId, targetType);
            ruleProcessor.AddTargetChangeEvent(new TargetChangeEvent(targetId, targetType, TargetChangeActionTypes.Activated));
        }

        /// <summary>
        /// Returns this engine, so an IRuleActionDataProvider obtained from the engine leads back
        /// to the same instance.
        /// </summary>
        IRuleEngine IRuleActionDataProvider.RuleEngine
        {
            [DebuggerStepThrough]
            get { return this; }
        }
    }
    #endregion
}
