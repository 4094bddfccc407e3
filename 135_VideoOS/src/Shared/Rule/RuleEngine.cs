/*
 * Holds the rule set for the system: rules are built from XML definitions in configuration rows
 * and handed to a RuleProcessor, which evaluates them against posted trigger events and runs their
 * actions. Configuration comes in whole through SetConfiguration or as diffs through
 * ConfigureRules. Event type definitions and device groups must be loaded before rules are built,
 * because building a trigger looks up both. Actions are created by named RuleActionFactory
 * instances that must be registered before any rule that uses them. A minute-based periodic timer
 * feeds the processor with time events, and the processor's notifications are re-raised from this
 * object.
 */
using System;
using System.Collections;
using System.Xml;
using System.Threading;
using System.Globalization;
using System.Data;
using VideoOS.Diagnostics.Logging;
using VideoOS.Shared.Configuration;
using VideoOS.Shared.Commands;
using VideoOS.Shared.CommandHandling;
using VideoOS.Shared.Log;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Rule
{
	/// <summary>
	/// Rule engine object.
	/// </summary>
	public sealed class RuleEngine : IRuleEngine
	{
		/// <summary>
		/// Occurs when a rule is added.
		/// </summary>
		public event EventHandler<RuleEventArgs> RuleAdded;
    	
		/// <summary>
		/// Occurs when a rule is modified.
		/// </summary>
		public event EventHandler<RuleEventArgs> RuleModified;
    	
		/// <summary>
		/// Occurs when a rule is deleted
		/// </summary>
		public event EventHandler<RuleEventArgs> RuleDeleted;

		/// <summary>
		/// Occurs when a trigger Event is sent to the rule engine.
		/// </summary>
		public event EventHandler<TriggerEventEventArgs> EventReceived;

		/// <summary>
		/// Occurs when a unregister trigger Event is sent to the rule engine.
		/// </summary>
		public event EventHandler<UnregisterTriggerEventEventArgs> UnregisterEventReceived;

		/// <summary>
		/// Occurs when the rule engine begins processing a rule.
		/// </summary>
		public event EventHandler<RuleProcessingEventArgs> RuleProcessing;
    	
		/// <summary>
		/// Occurs when the rule engine has processed a rule.
		/// </summary>
		public event EventHandler<RuleProcessingEventArgs> RuleProcessed;

		/// <summary>
		/// Occurs when the rule engine begins executing an ActionList.
		/// </summary>
		public event EventHandler<RuleActionProcessingEventArgs> RuleActionProcessing;

		/// <summary>
		/// Occurs when the rule engine has completed executing an ActionList.
		/// </summary>
		public event EventHandler<RuleActionProcessingEventArgs> RuleActionProcessed;

		/// <summary>
		/// Passed to the RuleProcessor as its EventProcessedCallback in the constructor, so
		/// subscribers hear about each trigger event through this engine rather than through the
		/// processor.
		/// </summary>
		internal void OnEventReceived(TriggerEvent triggerEvent)
		{
			if (EventReceived != null)
			{
				EventReceived(this, new TriggerEventEventArgs(triggerEvent));
			}
		}

		internal void OnUnregisterEventReceived(UnregisterTriggerEvent unregisterTriggerEvent)
		{
			if (UnregisterEventReceived != null)
			{
				UnregisterEventReceived(this, new UnregisterTriggerEventEventArgs(unregisterTriggerEvent));
			}
		}

		/// <summary>
		/// The three rule notifications are raised only from ConfigureRules, after the processor
		/// has already applied the change.
		/// </summary>
		internal void OnRuleAdded(RuleEventArgs e)
		{
			if (RuleAdded != null)
			{
				RuleAdded(this, e);
			}
		}

		internal void OnRuleModified(RuleEventArgs e)
		{
			if (RuleModified != null)
			{
				RuleModified(this, e);
			}
		}

		internal void OnRuleDeleted(RuleEventArgs e)
		{
			if (RuleDeleted != null)
			{
				RuleDeleted(this, e);
			}
		}




		internal static readonly Guid TargetItemActivatedEventId = new Guid("B0109E36-5CED-4E3F-B637-4E645A823DBF");
		internal static readonly Guid TargetItemDeactivatedEventId = new Guid("B02CE8FA-21DC-469E-8C07-BD9616289694");
		internal static readonly Guid DeviceGroupMemberAddedEventId = new Guid("A01CD5DA-EF57-476B-814B-344F776DA600");
		internal static readonly Guid DeviceGroupMemberDeletedEventId = new Guid("A02E59BD-45D3-4DC7-901E-8B57C4DA31C9");
		/// <summary>
		/// Event type carried by the engine's own periodic timer events; TimeInterval triggers
		/// listen for it.
		/// </summary>
		internal static readonly Guid PeriodicTimeEventId = VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.PeriodicTimerEvent;
		/// <summary>
		/// Event type that Timer triggers listen for; this class never posts it, so its events come
		/// from elsewhere.
		/// </summary>
		internal static readonly Guid RelativeTimeEventId = VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.RelativeTimerEvent;
		/// <summary>
		/// Source id that the engine stamps on its periodic timer events; timer-based triggers
		/// accept only a source list that holds this one id, so the two must stay equal.
		/// </summary>
		internal static readonly Guid Id = new Guid("A6EAFB52-F591-451d-B02E-522D3F875811");

		/// <summary>
		/// Gets the device group configuration.
		/// </summary>
		/// <value>The device group configuration.</value>
		public DeviceGroupConfiguration DeviceGroupConfiguration
		{
			get { return deviceGroupConfiguration; }				
		}

		/// <summary>
		/// Gets the time profile configuration.
		/// </summary>
		/// <value>The time profile configuration.</value>
		public TimeProfileConfiguration TimeProfileConfiguration
		{
			get { return timeProfileConfiguration; }				
		}

		/// <summary>
		/// The logger used by the rule engine.
		/// </summary>
		public static readonly ILog Logger = LogManager.GetLogger("RuleSystem");

		/// <summary>
		/// Gets or sets the action plugins path.
		/// </summary>
		/// <value>The action plugins path.</value>
		public string ActionPluginsPath
		{
			get { return actionPluginsPath; }				
			set { actionPluginsPath = value; }				
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RuleEngine"/> class.
		/// </summary>
		/// <param name="timeProfileFactory">TimeProfileFactory used for creating/deleting/checking TimeProfiles.</param>
		public RuleEngine(ITimeProfileFactory timeProfileFactory)
		{
			deviceGroupConfiguration = new DeviceGroupConfiguration();
			// The processor receives the same DeviceGroupConfiguration instance that triggers are
			// built against, so group changes applied here are seen by both.
			ruleProcessor = new RuleProcessor(deviceGroupConfiguration, new EventProcessedCallback(OnEventReceived));
			timeProfileConfiguration = new TimeProfileConfiguration(timeProfileFactory);

			actionFactoryMap = new Hashtable();
			eventDefinitions = new Hashtable();
			

			// The processor's progress events are forwarded through private handlers that re-raise
			// them with this engine as sender.
			ruleProcessor.RuleProcessing += new EventHandler<RuleProcessingEventArgs>(RuleEngine_RuleProcessing);
			ruleProcessor.RuleProcessed += new EventHandler<RuleProcessingEventArgs>(RuleEngine_RuleProcessed);

			ruleProcessor.RuleActionProcessing += new EventHandler<RuleActionProcessingEventArgs>(ruleProcessor_RuleActionProcessing);
			ruleProcessor.RuleActionProcessed += new EventHandler<RuleActionProcessingEventArgs>(ruleProcessor_RuleActionProcessed);

			// One tick per minute, so TimeInterval rules are re-evaluated at most once a minute
			// unless GenerateEventNow is called.
			periodicTimeEventGenerator = new PeriodicTimeEventGenerator(1, PeriodicTimeGranularity.Minutes);
			periodicTimeEventGenerator.Timer += new PeriodicTimeEventGenerator.PeriodicTimerEventHandler(PeriodicTimeEventGenerator_Timer);
		}

		/// <summary>
		/// Starts the rule engine.
		/// </summary>
		public void Start()
		{
			// The processor is started first, so the immediate timer event generated two lines
			// down is posted to a processor that is already running.
			ruleProcessor.Start();
			periodicTimeEventGenerator.Start();
			periodicTimeEventGenerator.GenerateEventNow();	// To handle delay in other computers clock
		}

		/// <summary>
		/// Stops the rule engine.
		/// </summary>
		public void Stop()
		{
			// Reverse order of Start: the timer is stopped first so it posts no further events to
			// a processor that is shutting down.
			periodicTimeEventGenerator.Stop();
			ruleProcessor.Stop();
		}
	
		/// <summary>
		/// Posts a trigger event to the rule engine.
		/// </summary>
		/// <param name="triggerEvent">The event arguments.</param>
		public void AddTriggerEvent(TriggerEvent triggerEvent)
		{
			// Set event definition used to format the event string when processing the event
			lock (eventDefinitions.SyncRoot)
			{
				// Missing keys read as null from a Hashtable, so an event whose type was never
				// registered travels on with a null Definition instead of failing.
				triggerEvent.Definition = eventDefinitions[triggerEvent.EventTypeId] as EventDefinition;
			}
	
			ruleProcessor.AddTriggerEvent(triggerEvent);
		}

		/// <summary>
		/// Posts an unregister trigger event to the rule engine.
		/// </summary>
		/// <param name="unregisterTriggerEvent">The unregister trigger event.</param>
		public void AddUnregisterTriggerEvent(UnregisterTriggerEvent unregisterTriggerEvent)
		{
			ruleProcessor.AddUnregisterTriggerEvent(unregisterTriggerEvent);
		}

		/// <summary>
		/// Adds a new rule action to the execution queue and tries to execute it as soon as possible
		/// </summary>
		/// <param name="ruleActionExecutionRequest">The rule action execution request.</param>
		public void AddRuleActionExecutionRequest(IRuleActionExecutionRequest ruleActionExecutionRequest)
		{
			ruleProcessor.AddRuleActionExecutionRequest(ruleActionExecutionRequest);
		}

		/// <summary>
		/// Sets the content in the configurationDataSet to the RuleEngine.
		/// </summary>
		/// <param name="configurationDataSet">The configuration data set.</param>
    	public void SetConfiguration(VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet configurationDataSet)
    	{
			// Init event names
			lock (eventDefinitions.SyncRoot)
			{
				// Event types are registered first because BuildRule needs them to resolve each
				// trigger's generator type; a rule naming an unregistered type fails to build.
				foreach (VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.EventTypesRow record in configurationDataSet.EventTypes.Rows)
				{
					RegisterEventTypeDefinition(record);
				}
			}

			// Device groups are loaded before rules for the same reason: building an event trigger
			// resolves its sources against this configuration.
			deviceGroupConfiguration.SetConfiguration(configurationDataSet);
			timeProfileConfiguration.SetConfiguration(configurationDataSet);

    		foreach (VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RulesRow row in configurationDataSet.Rules.Rows)
			{
				// Each rule is built separately, so one bad definition is logged and skipped while
				// the remaining rules still load.
				try
				{
					Rule rule = BuildRule(row);
					ruleProcessor.AddRule(rule);
				}
				catch (System.Exception e)
				{
					Logger.LogError("Error building rule, id={0}, exception: {1}",row.IDRule,e);
				}
			}
    	}

		/// <summary>
		/// Parses the row's Definition and keys the entry by the ID read from that definition, not
		/// by the row's own key; a later definition with the same ID replaces the earlier one.
		/// Parse failures are logged and the row is skipped. Callers hold the eventDefinitions
		/// lock.
		/// </summary>
		private void RegisterEventTypeDefinition(VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.EventTypesRow row)
		{
			try
			{
				EventDefinition eventDefinition = new EventDefinition(row.Definition);
				eventDefinitions[eventDefinition.ID] = eventDefinition;
			}
			catch (System.Exception e)
			{
				Logger.LogError("Failed to register event type definition in RuleEngine. Error: {0}",e);
			}
		}

		/// <summary>
		/// Removing an id that is not present does nothing, so a delete for an unknown type is
		/// harmless.
		/// </summary>
		private void UnregisterEventTypeDefinition(Guid eventId)
		{
			try
			{
				eventDefinitions.Remove(eventId);
			}
			catch (System.Exception e)
			{
				Logger.LogError("Failed to unregister event type definition in RuleEngine. Error: {0}",e);
			}
		}

		/// <summary>
		/// Gets the content from the Rule Engine and add it to the specified configurationDataSet.
		/// </summary>
		/// <param name="configurationDataSet">The configuration data set.</param>
		/// <param name="locationId">The location id.</param>
		public void GetConfiguration(VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet configurationDataSet, Guid locationId)
    	{
			// Collects the factory id of every registered factory so that the cleanup loop below
			// can tell which location links are still backed by a loaded factory.
			ArrayList registeredActionIds = new ArrayList();

			foreach (DictionaryEntry entry in actionFactoryMap)
			{
				RuleActionFactory actionFactory = entry.Value as RuleActionFactory;

				// The factory id is read from the first RuleActionFactoryAttribute on the
				// factory's class; the name the factory was registered under plays no part here.
				object[] attributes = actionFactory.GetType().GetCustomAttributes(typeof(VideoOS.Shared.Rule.RuleActionFactoryAttribute), false);
				VideoOS.Shared.Rule.RuleActionFactoryAttribute factoryAttribute =
					attributes[0] as VideoOS.Shared.Rule.RuleActionFactoryAttribute;

				registeredActionIds.Add(factoryAttribute.RuleActionFactoryId);

				VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RuleActionsRow actionRow = 
					configurationDataSet.RuleActions.FindByIDRuleAction(factoryAttribute.RuleActionFactoryId.ToString());
				// A missing row is created; an existing row has its class and assembly names
				// refreshed only where they differ, so unchanged rows keep their unmodified state.
				if (actionRow == null)
				{
					actionRow = configurationDataSet.RuleActions.AddRuleActionsRow(DateTime.UtcNow,
						factoryAttribute.RuleActionFactoryId.ToString(), 
						actionFactory.GetType().FullName, actionFactory.GetType().Assembly.FullName);
				}
				else
				{
					if (actionFactory.GetType().FullName != actionRow.ClassName)
					{
						actionRow.ClassName = actionFactory.GetType().FullName;
					}
					if (actionFactory.GetType().Assembly.FullName != actionRow.AssemblyFile)
					{
						actionRow.AssemblyFile = actionFactory.GetType().Assembly.FullName;
					}
				}
				VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RuleActionLocationRow actionLocationRow = 
					configurationDataSet.RuleActionLocation.FindByIDRuleActionIDLocation(factoryAttribute.RuleActionFactoryId.ToString(),
					locationId.ToString());
				// Links the action to the given location once; an existing link is left as it is.
				if (actionLocationRow == null)
				{
					actionLocationRow = configurationDataSet.RuleActionLocation.AddRuleActionLocationRow(DateTime.UtcNow, 
						factoryAttribute.RuleActionFactoryId.ToString(), locationId.ToString());
				}
			}

			// Removes links for this location whose action id no longer belongs to a registered
			// factory. Example: if the location links actions A and B but only A's factory is
			// loaded, B's link is deleted. Links for other locations are untouched.
			foreach (VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RuleActionLocationRow row in configurationDataSet.RuleActionLocation.Rows)
			{
				if (new Guid(row.IDLocation) == locationId && registeredActionIds.Contains(new Guid(row.IDRuleAction)) == false)
				{
					row.Delete();
				}
			}
    	}
    	
    	
		/// <summary>
		/// Configure rules in rule engine.
		/// </summary>
		/// <param name="rulesInfo">Rules info.</param>
		public void ConfigureRules(ConfigureRulesInfo rulesInfo)
		{
			// Set when any added or updated rule, or the time profile update, involves a
			// TimeInterval or Timer rule, so time rules are evaluated at once instead of on the
			// next minute tick.
			bool anyTimeRule = false;
			
			// Update list of event definitions if any changes
			if (rulesInfo.EventTypesChanges != null)
			{
				// Event type changes are applied before any rule is built, so a rule arriving in
				// the same batch as its event type can resolve it.
				lock (eventDefinitions.SyncRoot)
				{
					foreach (VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.EventTypesRow row in rulesInfo.EventTypesChanges)
					{
						switch (row.RowState)
						{
							case DataRowState.Added:
								RegisterEventTypeDefinition(row);
								break;
							// A modified row is removed under its original id and registered
							// again, so a change of id does not leave the old key behind.
							case DataRowState.Modified:
								try
								{
									// The original version is read because the current value may
									// already hold the new id.
									string typeString = (string)row[VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetNames.EventTypes.IDEventType, DataRowVersion.Original];
									Guid eventId = new Guid(typeString);
									UnregisterEventTypeDefinition(eventId);
									RegisterEventTypeDefinition(row);
								}
								catch (System.Exception e)
								{
									Logger.LogError("Failed to register modified event type definition in RuleEngine. Error: {0}",e);
								}
								break;
							case DataRowState.Deleted:
								try
								{
									// A deleted row's current values cannot be read, so the id
									// comes from the original version.
									string deleteTypeString = (string)row[VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetNames.EventTypes.IDEventType, DataRowVersion.Original];
									Guid deleteEventId = new Guid(deleteTypeString);
									UnregisterEventTypeDefinition(deleteEventId);
								}
								catch (System.Exception e)
								{
									Logger.LogError("Failed to unregister deleted event type definition in RuleEngine. Error: {0}",e);
								}
								break;
						}				
					}
				}
			}

			// Group changes go in before rule changes, since new and updated triggers resolve
			// their sources against the groups.
			deviceGroupConfiguration.UpdateConfiguration(rulesInfo);

			foreach (ConfigureRulesInfo.RuleConfigInfo rule in rulesInfo.RuleChanges)
			{
				switch (rule.Action)
				{
					case ConfigureRulesInfo.RuleAction.Add:
						// Failures here are not caught, so one rule that fails to build stops the
						// loop and the changes after it are not applied.
						Rule newRule = BuildRule(rule.RuleRow);
						ruleProcessor.AddRule(newRule);
						// Example: an Event start rule with a Timer stop rule sets the flag
						// through the stop rule check on the next line.
						anyTimeRule |= newRule.StartRule.RuleType==RuleType.TimeInterval || newRule.StartRule.RuleType==RuleType.Timer;
						if (newRule.StopRule != null)
							anyTimeRule |= newRule.StopRule.RuleType==RuleType.TimeInterval || newRule.StopRule.RuleType==RuleType.Timer;
						OnRuleAdded(new RuleEventArgs(newRule.ID, rule.RuleRow));
						break;
					case ConfigureRulesInfo.RuleAction.Update:
						Rule modifiedRule = BuildRule(rule.RuleRow);
						ruleProcessor.ModifyRule(modifiedRule);
						anyTimeRule |= modifiedRule.StartRule.RuleType==RuleType.TimeInterval || modifiedRule.StartRule.RuleType==RuleType.Timer;
						if (modifiedRule.StopRule != null)
							anyTimeRule |= modifiedRule.StopRule.RuleType==RuleType.TimeInterval || modifiedRule.StopRule.RuleType==RuleType.Timer;
						OnRuleModified(new RuleEventArgs(modifiedRule.ID, rule.RuleRow));
						break;
					// A removal does not affect the flag, even when the removed rule was
					// time-based.
					case ConfigureRulesInfo.RuleAction.Remove:
						ruleProcessor.RemoveRule(new Guid(rule.RuleRow.IDRule));
						OnRuleDeleted(new RuleEventArgs(new Guid(rule.RuleRow.IDRule), rule.RuleRow));
						break;
				}
			}

			// The time profile update returns whether it changed anything that time rules depend
			// on.
			anyTimeRule |= timeProfileConfiguration.UpdateConfiguration(rulesInfo);

			if(anyTimeRule)
				periodicTimeEventGenerator.GenerateEventNow();	// Causes the generation of a periodic timer event right away, needed for Time based Rule evluation
		}

		/// <summary>
		/// Updates the configuration from diff gram, sync. to recording servers if updates are processed.
		/// </summary>
		/// <param name="configurationDataSetDiff">The configuration data set diff.</param>
		/// <param name="responseSink">The response sink.</param>
		public void UpdateConfigurationFromDiffGram(VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet configurationDataSetDiff, IResponseSink responseSink)
		{
			ConfigureRulesInfo rulesInfo = new ConfigureRulesInfo();

			// GetChanges returns only added, modified and deleted rows, or null when a table has
			// none; the null case is what ConfigureRules checks for event types.
			rulesInfo.EventTypesChanges = (VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.EventTypesDataTable)configurationDataSetDiff.EventTypes.GetChanges();
			rulesInfo.DeviceGroupChanges = (VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.DeviceGroupsDataTable)configurationDataSetDiff.DeviceGroups.GetChanges();
			rulesInfo.DeviceGroupMemberChanges = (VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.DeviceGroupMembersDataTable)configurationDataSetDiff.DeviceGroupMembers.GetChanges();
			rulesInfo.TimeProfileChanges = (VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.TimeProfilesDataTable)configurationDataSetDiff.TimeProfiles.GetChanges();
			
			VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RulesDataTable rulesDataTable = (VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RulesDataTable)configurationDataSetDiff.Rules.GetChanges();
			if (rulesDataTable != null)
			{
				foreach (VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RulesRow row in rulesDataTable.Rows)
				{
					// RowState is tested as flags in the order Added, Modified, Deleted, so each
					// row maps to exactly one rule action.
					if ((row.RowState & DataRowState.Added) == DataRowState.Added)
					{
						rulesInfo.AddRuleChange(ConfigureRulesInfo.RuleAction.Add, row);
					}
					else if ((row.RowState & DataRowState.Modified) == DataRowState.Modified)
					{
						rulesInfo.AddRuleChange(ConfigureRulesInfo.RuleAction.Update, row);
					}
					else if ((row.RowState & DataRowState.Deleted) == DataRowState.Deleted)
					{
						// RejectChanges restores the original values of the deleted row so
						// ConfigureRules can still read its IDRule; after this call the row no
						// longer counts as deleted.
						row.RejectChanges();
						rulesInfo.AddRuleChange(ConfigureRulesInfo.RuleAction.Remove, row);
					}
				}
			}
			
			// When nothing changed, no command is sent.
			if (rulesInfo.HasAnyChanges)
			{
				ProcessConfigureRules(rulesInfo, responseSink);
			}
		}

		/// <summary>
		/// Called by the RuleEngine to dynamically create and register RuleActions using the RuleActionFactoryManager.
		/// </summary>
		/// <param name="ruleActionData">The rule action data provider.</param>
		public void DynamicRegisterRuleActions(IRuleActionDataProvider ruleActionData)
		{
			// The nested lock taken in RegisterActionFactory is on the same object and this thread
			// already holds it; Monitor locks are reentrant, so it does not block.
			lock (actionFactoryMap.SyncRoot)
			{
				Logger.LogDebug("Dynamically loading actions from '{0}'", ActionPluginsPath);
				RuleActionFactoryManager ruleActionFactoryManager = new RuleActionFactoryManager();
				ruleActionFactoryManager.RuleActionsPath = ActionPluginsPath;
				// Refresh loads the factory information from ActionPluginsPath, which must be set
				// before this call.
				ruleActionFactoryManager.Refresh();
				
				foreach (string factoryName in ruleActionFactoryManager.FactoryInfos.Keys)
				{
					// A factory that fails to load or has a duplicate name is logged and skipped;
					// the remaining factories are still registered.
					try
					{
						// Register factory using the RuleActionDataProvider as database interface
						RegisterActionFactory(factoryName, ruleActionFactoryManager.GetFactory(factoryName, ruleActionData));
						Logger.LogDebug("Rule action factory dynamically loaded. Action name: '{0}'", factoryName);
					}
					catch (System.Exception e)
					{
						Logger.LogError("Failed to initialize RuleEngine with dynamically loaded action factory. Error: '{0}'", e.Message);
					}
				}
			}
		}

		/// <summary>
		/// Registers an action factory instance with the rule engine.
		/// </summary>
		/// <param name="name">A text that describes the specified action factory.</param>
		/// <param name="actionFactory">An instance of an action factory used to create new instances of actions.</param>
		public void RegisterActionFactory(string name, RuleActionFactory actionFactory)
		{
			// The name is the key that CreateAction later matches against the name attribute of
			// each action node in a rule definition.
			lock (actionFactoryMap.SyncRoot)
			{
				if (actionFactory == null)
				{
					throw new ArgumentNullException("actionFactory");
				}

				// A duplicate name throws instead of replacing, so reloading factories needs
				// ClearRegisteredActionFactories first.
				if (actionFactoryMap.ContainsKey(name))
				{
					throw new ApplicationException(string.Format(CultureInfo.InvariantCulture, "ActionFactory object with the specified name is already registered. Name: '{0}'", name));
				}

				actionFactoryMap[name] = actionFactory;
				Logger.LogDebug("Rule action factory registered with rule engine. Action name: '{0}'", name);
			}
		}

		/// <summary>
		/// Clears all registered actions factories.
		/// </summary>
		public void ClearRegisteredActionFactories()
		{
			// Rules already built keep their action instances; only rules built afterwards find
			// the map empty and fail with unknown actions.
			lock (actionFactoryMap.SyncRoot)
			{
				actionFactoryMap.Clear();
			}
		}


		/// <summary>
		/// Tell the client that active target item for TimeInterval rule has been added
		/// (used to execute rules with 'when start is true' action)
		/// </summary>
		/// <param name="targetId">Target category ID</param>
		/// <param name="targetType">Target category type</param>
		public void ActionTargetActivated(Guid targetId, TargetChangeTargetTypes targetType)
		{
			Logger.LogDebug("Registering active target to execute actions from TimeInterval rules. TargetId: {0}; TargetType: {1}", targetId, targetType);
			ruleProcessor.AddTargetChangeEvent(new TargetChangeEvent(targetId, targetType, TargetChangeActionTypes.Activated));
		}

		#region Private methods
		/// <summary>
		/// The configuration change is wrapped in a command and handed to the sink to process
		/// asynchronously; the boolean passed along is the sink's own setting.
		/// </summary>
		private void ProcessConfigureRules(ConfigureRulesInfo rulesInfo, IResponseSink responseSink)
		{
			ConfigureRulesCommand command = new ConfigureRulesCommand(rulesInfo);
			responseSink.ProcessAsync(command, false);
		}

		/// <summary>
		/// Turns a rule row into a Rule: the Definition XML must hold a StartRule with a RuleType
		/// child whose kind can start a rule. Its trigger, conditions and actions are built in that
		/// order, followed by the optional StopRule. Any failure throws, so a rule is either built
		/// in full or not at all.
		/// </summary>
		private Rule BuildRule(VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RulesRow row)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(row.Definition);

			Rule rule = new Rule(new Guid(row.IDRule));
			rule.Enabled = row.Enabled;

			XmlNode startRuleNode = xmlDocument.DocumentElement.SelectSingleNode("StartRule");
			if (startRuleNode == null)
			{
				throw new RuleConfigurationException("Failed to initialize rule. No start rule was specified.");
			}

			XmlNode ruleTypeNode = startRuleNode.SelectSingleNode("RuleType");
			if (ruleTypeNode == null)
			{
				throw new RuleConfigurationException("Failed to initialize rule. No rule type was specified.");
			}
			rule.StartRule = CreateSubRule(ruleTypeNode);
			// Checked before the trigger is built, so a rule type that cannot start a rule is
			// rejected without touching event definitions or groups.
			if (!rule.StartRule.CanBeStartRule)
			{
				throw new RuleConfigurationException(string.Format(CultureInfo.InvariantCulture, "The specified rule type ({0}) cannot be a start rule.", rule.StartRule.RuleType.ToString()));
			}
			rule.StartRule.Trigger = CreateRuleTrigger(ruleTypeNode);
			// Conditions are initialized with this engine, and a missing Conditions node is passed
			// through as null.
			rule.StartRule.Condition = new RuleCondition();
			rule.StartRule.Condition.Initialize(startRuleNode.SelectSingleNode("Conditions"), this);
			
			rule.StartRule.Actions = InitializeActions(rule.StartRule, startRuleNode.SelectSingleNode("Actions"));

			BuildStopRule(rule, xmlDocument.DocumentElement.SelectSingleNode("StopRule"));
			
			return rule;
		}

		/// <summary>
		/// Adds a stop rule when the definition has a StopRule with a RuleType. Which stop types
		/// are accepted depends on the start rule's type: Event accepts any type CreateSubRule
		/// knows, TimeInterval accepts only TimeInterval, and Timer ignores the stop rule.
		/// </summary>
		private void BuildStopRule(Rule mainRule, XmlNode stopRuleNode)
		{
			if (stopRuleNode == null)
				return;

			XmlNode ruleTypeNode = stopRuleNode.SelectSingleNode("RuleType");
			if (ruleTypeNode == null)
				return;

			switch (mainRule.StartRule.RuleType)
			{
				case RuleType.Event:
					{
						mainRule.StopRule = CreateSubRule(ruleTypeNode);
						mainRule.StopRule.Trigger = CreateRuleTrigger(ruleTypeNode);
						mainRule.StopRule.Condition = new RuleCondition();
						mainRule.StopRule.Condition.Initialize(stopRuleNode.SelectSingleNode("Conditions"), this);
						mainRule.StopRule.Actions = InitializeActions(mainRule.StopRule, stopRuleNode.SelectSingleNode("Actions"));

						// A Timer stop rule needs a TimerValue. Example: "30" stays 30, "0" or
						// "-5" become 1, and "abc" or an empty value throw a
						// RuleConfigurationException.
						if (mainRule.StopRule is TimerSubRule)
						{
							TimerSubRule timerRule=(TimerSubRule)mainRule.StopRule;
							XmlNode timerNode = ruleTypeNode.SelectSingleNode("TimerValue");
							if (timerNode == null || timerNode.InnerText.Length == 0)
								throw new RuleConfigurationException("No timer value specified for TimerRule");
							try
							{
								timerRule.TimerValue = Convert.ToInt32(timerNode.InnerText, CultureInfo.InvariantCulture);
								if (timerRule.TimerValue < 1)
									timerRule.TimerValue = 1; // Cannot be < 1
							}
							catch
							{
								throw new RuleConfigurationException("Invalid timer value specified in TimerRule");
							}
						}



						break;
					}
				// The type is parsed here to check the match before anything is built; the
				// sub-rule is then created from the parsed type rather than from the node.
				case RuleType.TimeInterval:
					{
						RuleType stopRuleType;
						try
						{
							stopRuleType = (RuleType)Enum.Parse(typeof(RuleType), ruleTypeNode.Attributes["type"].Value, true);
						}
						catch (Exception e)
						{
							throw new RuleConfigurationException(string.Format(CultureInfo.InvariantCulture, "Could not parse RuleType into enumeration. String value:'{0}'", ruleTypeNode.InnerText), e);
						}
						if (stopRuleType != RuleType.TimeInterval)
							throw new RuleConfigurationException("Rule type mismatch. Start rules of the type 'TimeInterval' can only have StopRules of type 'TimeInterval'");
						mainRule.StopRule = CreateSubRule(RuleType.TimeInterval);
						mainRule.StopRule.Trigger = CreateRuleTrigger(ruleTypeNode);
						// Never used condition
						mainRule.StopRule.Condition = new RuleCondition();
						// Initialized with neither a node nor an engine, so the conditions of a
						// TimeInterval stop rule are never read from the definition.
						mainRule.StopRule.Condition.Initialize(null, null);
						mainRule.StopRule.Actions = InitializeActions(mainRule.StopRule, stopRuleNode.SelectSingleNode("Actions"));
						break;
					}
				// A Timer start rule keeps no stop rule, whatever the definition says.
				case RuleType.Timer:
					break;
				default:
					throw new NotImplementedException(
						String.Format(CultureInfo.InvariantCulture, "New rule type ({0}) not implemented in BuildStopRule() in the RuleEngine",
						mainRule.StartRule.RuleType.ToString()));
			}
		}

		/// <summary>
		/// Reads the type attribute of the RuleType node, ignoring case, and delegates to the enum
		/// overload; a missing or unknown attribute becomes a RuleConfigurationException that wraps
		/// the cause.
		/// </summary>
		private SubRule CreateSubRule(XmlNode ruleTypeNode)
		{
			if (ruleTypeNode == null)
			{
				throw new RuleConfigurationException("No rule type was specified for the rule");
			}
			
			RuleType ruleType;
			try
			{
				ruleType = (RuleType)Enum.Parse(typeof(RuleType), ruleTypeNode.Attributes["type"].Value, true);
			}
			catch (Exception e)
			{
				throw new RuleConfigurationException(string.Format(CultureInfo.InvariantCulture, "Could not parse RuleType into enumeration. String value:'{0}'",ruleTypeNode.InnerText), e);
			}

			return CreateSubRule(ruleType);
		}

		/// <summary>
		/// Only Event, TimeInterval and Timer have sub-rule classes; any other enum value is
		/// rejected.
		/// </summary>
		private SubRule CreateSubRule( RuleType ruleType)
		{
			switch (ruleType)
			{
				case RuleType.Event:
					return new EventSubRule();
				case RuleType.TimeInterval:
					return new TimeIntervalSubRule();
				case RuleType.Timer:
					return new TimerSubRule();
				default:
					throw new RuleConfigurationException(string.Format(CultureInfo.InvariantCulture, "Unexpected rule type was specified for the rule. RuleType: '{0}'", ruleType.ToString()));
			}
		}

		/// <summary>
		/// Builds the trigger from the same type attribute. Event triggers take their event id from
		/// an EventType child node. TimeInterval triggers listen for PeriodicTimeEventId from the
		/// engine's own Id, and Timer triggers listen for RelativeTimeEventId with no source
		/// conditions.
		/// </summary>
		public RuleTrigger CreateRuleTrigger(XmlNode ruleTypeNode)
		{
			if (ruleTypeNode == null)
			{
				throw new RuleConfigurationException("Failed to initialize rule trigger. No rule type was specified for the rule.");
			}

			RuleType ruleType;
			try
			{
				ruleType = (RuleType)Enum.Parse(typeof(RuleType), ruleTypeNode.Attributes["type"].Value, true);
			}
			catch (Exception e)
			{
				throw new RuleConfigurationException(string.Format(CultureInfo.InvariantCulture, "Could not parse RuleType into enumeration. String value:'{0}'",ruleTypeNode.InnerText), e);
			}

			switch (ruleType)
			{
				case RuleType.Event:
				{
					XmlNode eventTypeNode = ruleTypeNode.SelectSingleNode("EventType");
						if (eventTypeNode == null)
						{
							throw new RuleConfigurationException("No event type was specified for the rule");
						}
						// A non-GUID EventType text throws a FormatException here, not a
						// RuleConfigurationException.
						Guid eventId = new Guid(eventTypeNode.InnerText);
						// Fails with an ApplicationException if the event type is not registered,
						// which is why event definitions are loaded before rules.
						RuleTrigger trigger = new RuleTrigger(eventId, this.FindGeneratorTypeFromEventTypeId(eventId));

						XmlNode sourcesNode = ruleTypeNode.SelectSingleNode("Sources");

						// Event types produced by a timer generator ignore the Sources node and
						// accept only the engine's own Id as the source.
						if (trigger.EventGeneratorType == EventGeneratorType.Timer)
						{
							trigger.SourceConditions = new SourceCondition[1];
							trigger.SourceConditions[0] = new ListSourceCondition(new Guid[] {Id});
						}
						else
						{
							// Sources may name devices or groups resolved through the group
							// configuration; a rule that resolves to no sources is rejected.
							trigger.InitializeSources(sourcesNode, deviceGroupConfiguration);
							if (trigger.SourceConditions.Length == 0)
							{
								throw new RuleConfigurationException("No valid source specified for rule.");
							}
						}

						return trigger;
					}
				case RuleType.TimeInterval:
				{
					RuleTrigger periodicTimerTrigger = new RuleTrigger(PeriodicTimeEventId, EventGeneratorType.Timer);
					periodicTimerTrigger.SourceConditions = new SourceCondition[1];
					periodicTimerTrigger.SourceConditions[0] = new ListSourceCondition(new Guid[] {Id});
					
					return periodicTimerTrigger;
					}
				case RuleType.Timer:
				{
					RuleTrigger relativeTimeTrigger = new RuleTrigger(RelativeTimeEventId, EventGeneratorType.Timer);
					// No source conditions here, not used 
					relativeTimeTrigger.SourceConditions = new SourceCondition[0];
					
					return relativeTimeTrigger;
				}
				default:
					throw new RuleConfigurationException(string.Format(CultureInfo.InvariantCulture, "Unexpected rule type was specified for the rule. RuleType: '{0}'", ruleType.ToString()));
			}


		}

		/// <summary>
		/// Each child of the Actions node becomes one action, kept in document order; a missing
		/// node gives an empty array, and any action that fails to build fails the whole rule.
		/// </summary>
		private IRuleAction[] InitializeActions(SubRule rule, XmlNode actionsNode)
		{
			if (actionsNode == null)
			{
				return new IRuleAction[0];
			}
			
			ArrayList actionList = new ArrayList();
			foreach (XmlNode actionNode in actionsNode.ChildNodes)
			{
				actionList.Add(CreateAction(rule, actionNode));
			}

			return (IRuleAction[])actionList.ToArray(typeof(IRuleAction));
		}

		/// <summary>
		/// The name attribute selects a registered factory; an unknown name throws
		/// NotImplementedException, which BuildRule passes on unchanged.
		/// </summary>
		private IRuleAction CreateAction(SubRule rule, XmlNode actionNode)
		{
			string actionName = actionNode.Attributes["name"].Value;

			RuleActionFactory factory = null;
			lock (actionFactoryMap.SyncRoot)
			{
				factory = actionFactoryMap[actionName] as RuleActionFactory;
			}

			if (factory == null)
			{
				throw new NotImplementedException(
					string.Format(CultureInfo.InvariantCulture, "Unknown action specified for rule. Action name:'{0}'",actionName));
			}

			IRuleAction action = factory.CreateRuleAction(rule, actionNode);
			// The instance id is parsed from the action node independently of the factory's own
			// parsing.
			action.InstanceId = RuleActionFactory.ParseInstanceId(actionNode);

			// The factory's attribute describes the action's target type and the names of the
			// parameters that list its target items and groups.
			object[] attributes = factory.GetType().GetCustomAttributes(typeof(VideoOS.Shared.Rule.RuleActionFactoryAttribute), false);
			VideoOS.Shared.Rule.RuleActionFactoryAttribute factoryAttribute =
				attributes[0] as VideoOS.Shared.Rule.RuleActionFactoryAttribute;

			ActionTarget actionTarget = new ActionTarget(factoryAttribute.ActionTargetType);
			action.ActionTargets.Add(actionTarget);

			// An empty parameter name means the action takes no target items; a non-empty name
			// makes that parameter required.
			if (factoryAttribute.TargetItemsAttributeName.Length > 0)
			{
				XmlNode arg = RuleActionFactory.GetActionParameterByName(actionNode, factoryAttribute.TargetItemsAttributeName);
				if (arg == null)
				{
					throw new RuleConfigurationException(
						string.Format(CultureInfo.InvariantCulture,"'{0}' parameter for '{1}' action was not found",factoryAttribute.TargetItemsAttributeName, actionName));
				}
				actionTarget.TargetItems.AddRange(RuleActionFactory.BuildGuidArray(arg));
			}

			if (factoryAttribute.TargetGroupItemsAttributeName.Length > 0)
			{
				XmlNode arg = RuleActionFactory.GetActionParameterByName(actionNode, factoryAttribute.TargetGroupItemsAttributeName);
				if (arg == null)
				{
					throw new RuleConfigurationException(
						string.Format(CultureInfo.InvariantCulture,"'{0}' parameter for '{1}' action was not found",factoryAttribute.TargetGroupItemsAttributeName, actionName));
				}
				actionTarget.TargetGroups.AddRange(RuleActionFactory.BuildGuidArray(arg));
			}

			// When no items or groups were given, one Guid.Empty item is added, so every action
			// target holds at least one entry.
			if (actionTarget.TargetItems.Count == 0 && actionTarget.TargetGroups.Count == 0)
			{
				actionTarget.TargetItems.Add(Guid.Empty);
			}

			return action;
		}

		/// <summary>
		/// Looks up the registered definition for the event type and parses its GeneratorType text
		/// as an EventGeneratorType, ignoring case. An unregistered type, an empty generator type
		/// or an unparsable value each throw ApplicationException.
		/// </summary>
		private EventGeneratorType FindGeneratorTypeFromEventTypeId(Guid eventTypeId)
		{
			EventDefinition eventDefinition = null;

			lock (eventDefinitions.SyncRoot)
			{
				eventDefinition = eventDefinitions[eventTypeId] as EventDefinition;
				if (eventDefinition == null)
				{
					throw new ApplicationException(string.Format(CultureInfo.InvariantCulture, "Could not find EventType from the specified id. IDEventType: '{0}'", eventTypeId.ToString()));
				}
			}

			// The lock is released before parsing, since the definition object itself is not
			// changed by this method.
			if (eventDefinition.GeneratorType == string.Empty)
			{
				throw new ApplicationException(string.Format(CultureInfo.InvariantCulture, "Could not find EventType from the specified id. IDEventType: '{0}'", eventTypeId.ToString()));
			}

			EventGeneratorType generatorType;
			try
			{
				generatorType = (EventGeneratorType)Enum.Parse(typeof(EventGeneratorType), eventDefinition.GeneratorType, true);
			}
			catch (Exception e)
			{
				throw new ApplicationException(string.Format(CultureInfo.InvariantCulture, "Could not parse GeneratorType string into enumeration. String value:'{0}'", eventDefinition.GeneratorType), e);
			}

			return generatorType;
		}
  
  		#endregion

		/// <summary>
		/// Runs on each periodic tick and routes through AddTriggerEvent, so the timer event gets
		/// its definition attached like any other posted event.
		/// </summary>
		private void PeriodicTimeEventGenerator_Timer(object sender, PeriodicTimerEventArgs e)
		{
			AddTriggerEvent(new TriggerEvent(Id, PeriodicTimeEventId, e.EventTime));
		}

		/// <summary>
		/// Re-raises the processor's notifications with the engine as sender, so subscribers never
		/// see the processor itself.
		/// </summary>
		private void ruleProcessor_RuleActionProcessing(object sender, RuleActionProcessingEventArgs e)
		{
			if (RuleActionProcessing != null)
			{
				RuleActionProcessing(this, e);
			}
		}

		private void ruleProcessor_RuleActionProcessed(object sender, RuleActionProcessingEventArgs e)
		{
			if (RuleActionProcessed != null)
			{
				RuleActionProcessed(this, e);
			}
		}

		private void RuleEngine_RuleProcessing(object sender, RuleProcessingEventArgs e)
		{
			if (RuleProcessing != null)
			{
				RuleProcessing(this, e);
			}
		}

		private void RuleEngine_RuleProcessed(object sender, RuleProcessingEventArgs e)
		{
			if (RuleProcessed != null)
			{
				RuleProcessed(this, e);
			}
		}

		#region IRuleEngine Members

		/// <summary>
		/// Gives callers that hold the interface the same group configuration instance that
		/// triggers are resolved against.
		/// </summary>
		IGroupConfiguration IRuleEngine.GroupConfiguration
		{
			get { return deviceGroupConfiguration; }
		}

		#endregion

		/// <summary>
		/// Shared with the RuleProcessor and used during trigger building; updated by
		/// SetConfiguration and ConfigureRules.
		/// </summary>
		private DeviceGroupConfiguration deviceGroupConfiguration;
		private TimeProfileConfiguration timeProfileConfiguration;

		/// <summary>
		/// Owns the live rule set and the event queues; every rule change and every posted event
		/// goes through it.
		/// </summary>
		private RuleProcessor ruleProcessor;
		private PeriodicTimeEventGenerator periodicTimeEventGenerator;

		/// <summary>
		/// Maps a factory's registered name to its RuleActionFactory instance; guarded by its
		/// SyncRoot wherever it is written or read for building.
		/// </summary>
		private Hashtable actionFactoryMap;
		private string actionPluginsPath;

		/// <summary>
		/// Maps an event type id to its EventDefinition; guarded by its SyncRoot because events are
		/// posted while configuration changes.
		/// </summary>
		private Hashtable eventDefinitions;
	}
}
