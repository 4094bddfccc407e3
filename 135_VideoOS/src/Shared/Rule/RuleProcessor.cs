/*
 * Runs rules for device events on one background worker thread. Public Add methods put trigger
 * events, unregister events, action execution requests and target changes on a shared queue, and
 * the worker takes them off one at a time and sends each to the matching handler. Rules are
 * indexed by the source and event type of their triggers, and by the items and groups their
 * actions target. All of these indexes are guarded by one lock. Device group membership changes
 * arrive on the thread that raises them, and they re-register the affected rules or run their
 * actions directly. Start must be called before queued input is processed, and Stop ends the
 * worker and cancels all scheduled tasks.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Threading;
using VideoOS.Shared.Scheduling;

namespace VideoOS.Shared.Rule
{
	internal sealed class RuleProcessor
	{
		/// <summary>
		/// Source of group ancestry, descendants and child devices; its add and delete member
		/// events are subscribed in the constructor.
		/// </summary>
		private DeviceGroupConfiguration deviceGroupConfiguration;
		/// <summary>
		/// Holds TriggerEventBase, IRuleActionExecutionRequest and TargetChangeEvent objects, and
		/// is also the monitor the producers pulse and the worker waits on.
		/// </summary>
		private Queue inputQueue = new Queue();
		/// <summary>
		/// Volatile so the worker and the Add methods see Stop's write without taking a lock; once
		/// set, new input is dropped and the worker loop ends.
		/// </summary>
		private volatile bool isClosing = false;

		/// <summary>
		/// Maps an action target item id or group id to the rules whose start sub-rule actions name
		/// it; item ids and group ids share this one table.
		/// </summary>
		private Hashtable rulesByStartActionTarget = new Hashtable();
		/// <summary>
		/// Stop-rule counterpart of rulesByStartActionTarget, filled only from stop sub-rules, so
		/// every rule in it has a StopRule.
		/// </summary>
		private Hashtable rulesByStopActionTarget = new Hashtable();
		/// <summary>
		/// Maps a source device group id to the rules whose triggers use that group. A rule whose
		/// start and stop triggers share a group is listed once.
		/// </summary>
		private Hashtable ruleTriggerGroups = new Hashtable();
		/// <summary>
		/// Maps a trigger source id to a Hashtable of event type id to an ArrayList of SubRule;
		/// this is the table GetSubRules and Filter look up.
		/// </summary>
		private Hashtable ruleSources = new Hashtable();
		/// <summary>
		/// Maps rule ID to Rule and decides whether AddRule and RemoveRule treat a rule as
		/// registered.
		/// </summary>
		private Hashtable rules = new Hashtable();
		/// <summary>
		/// Guards all rule tables above; Monitor locks are re-entrant, so the nested locking in
		/// ModifyRule, the Register helpers and the group handlers does not deadlock.
		/// </summary>
		private object ruleCollectionsLock = new object();

		private Thread workThread;
		/// <summary>
		/// Holds delayed actions; Stop cancels all of its tasks, and an unregister event cancels
		/// some of them.
		/// </summary>
		private Scheduler scheduler = new Scheduler();
		/// <summary>
		/// When not null, it is called with each TriggerEvent on the worker thread before any rule
		/// is evaluated for it.
		/// </summary>
		private EventProcessedCallback eventProcessedCallback;

		/// <summary>
		/// Subscribing here means group member changes reach this object as soon as it is
		/// constructed, before Start, and run on the raising thread.
		/// </summary>
		public RuleProcessor(DeviceGroupConfiguration deviceGroupConfiguration, EventProcessedCallback eventProcessedCallback)
		{
			this.deviceGroupConfiguration = deviceGroupConfiguration;
			this.eventProcessedCallback = eventProcessedCallback;

			// Subscribe to DeviceGroupConfiguration events
			deviceGroupConfiguration.DeviceGroupMemberAdded += new DeviceGroupChangeEventHandler(DeviceGroupConfiguration_DeviceGroupMemberAdded);
			deviceGroupConfiguration.DeviceGroupMemberDeleted += new DeviceGroupChangeEventHandler(DeviceGroupConfiguration_DeviceGroupMemberDeleted);
		}

		public event EventHandler<RuleProcessingEventArgs> RuleProcessing;

		public event EventHandler<RuleProcessingEventArgs> RuleProcessed;

		public event EventHandler<RuleProcessingErrorEventArgs> RuleProcessingError;

		public event EventHandler<RuleActionProcessingEventArgs> RuleActionProcessing;

		public event EventHandler<RuleActionProcessingEventArgs> RuleActionProcessed;

		/// <summary>
		/// Each On method checks the event for null and then raises it synchronously on the current
		/// thread, which is the worker thread or the thread raising a group change.
		/// </summary>
		private void OnRuleProcessing(RuleProcessingEventArgs e)
		{
			if(RuleProcessing != null)
			{
				RuleProcessing(this, e);
			}
		}

		private void OnRuleProcessingError(RuleProcessingErrorEventArgs e)
		{
			if(RuleProcessingError != null)
			{
				RuleProcessingError(this, e);
			}
		}

		private void OnRuleProcessed(RuleProcessingEventArgs e)
		{
			if(RuleProcessed != null)
			{
				RuleProcessed(this, e);
			}
		}

		private void OnRuleActionProcessing(RuleActionProcessingEventArgs e)
		{
			if(RuleActionProcessing != null)
			{
				RuleActionProcessing(this, e);
			}
		}

		private void OnRuleActionProcessed(RuleActionProcessingEventArgs e)
		{
			if(RuleActionProcessed != null)
			{
				RuleActionProcessed(this, e);
			}
		}
		
		#region Start - Stop

		/// <summary>
		/// Marked as a background thread, so the worker does not keep the process alive; calling
		/// Start twice would create a second worker reading the same queue.
		/// </summary>
		public void Start()
		{
			RuleEngine.Logger.LogInfo("RuleProcessor starting");
			this.workThread = new Thread(new ThreadStart(this.ThreadFunction));
			this.workThread.Name = "RuleProcessor-WorkThread";
			this.workThread.IsBackground = true;
			this.workThread.Start();
		}

		/// <summary>
		/// The order matters: isClosing is set before the pulse, so a worker blocked in
		/// GetNextInput wakes, sees the flag and exits; then Join waits for it and only then are
		/// scheduled tasks cancelled.
		/// </summary>
		public void Stop()
		{
			RuleEngine.Logger.LogInfo("RuleProcessor stopping");
			this.isClosing = true;
			lock(this.inputQueue)
			{
				Monitor.Pulse(this.inputQueue);
			}

			// When Start was never called, workThread is null and the Join is skipped.
			if(this.workThread != null)
			{
				this.workThread.Join();
			}

			this.scheduler.CancelAllTasks();
			RuleEngine.Logger.LogInfo("RuleProcessor stopped");
		}

		#endregion Start - Stop

		#region Rule collection handling public methods

		/// <summary>
		/// Returns a copy of the list, so callers such as the group handlers can call ModifyRule
		/// while looping over the result without changing the list they are walking.
		/// </summary>
		public Rule[] GetRulesByDeviceGroupId(Guid deviceGroupId)
		{
			lock(this.ruleCollectionsLock)
			{
				ArrayList al = this.ruleTriggerGroups[deviceGroupId] as ArrayList;
				if(al == null)
				{
					return new Rule[0];
				}
				return (Rule[])al.ToArray(typeof(Rule));
			}
		}

		/// <summary>
		/// A duplicate ID is logged and ignored; to replace a rule use ModifyRule. The start
		/// sub-rule is always indexed, and the stop sub-rule only when present.
		/// </summary>
		public void AddRule(Rule rule)
		{
			lock(this.ruleCollectionsLock)
			{
				if(this.rules.ContainsKey(rule.ID))
				{
					RuleEngine.Logger.LogWarning("Attempting to add a rule which has already been registered");
					return;
				}
				this.rules.Add(rule.ID, rule);
				RegisterRuleBySubRuleSources(rule.StartRule);
				RegisterRuleBySubRuleActionTargets(rule.StartRule);
				if(rule.StopRule != null)
				{
					// Timer and TimeInterval stop sub-rules are not put in the source tables, so
					// no incoming event triggers them directly; the timer stop runs through a
					// relative time event scheduled by ProcessStartRule, and the interval stop
					// through ProcessTimeIntervalRule.
					if(rule.StopRule.RuleType != RuleType.Timer && rule.StopRule.RuleType != RuleType.TimeInterval)
					{
						RegisterRuleBySubRuleSources(rule.StopRule);
					}
					RegisterRuleBySubRuleActionTargets(rule.StopRule);
				}
			}
		}

		/// <summary>
		/// Fills ruleTriggerGroups from the trigger's source group ids and ruleSources from its
		/// source ids under the trigger's event type, skipping entries already there, so
		/// registering again adds nothing.
		/// </summary>
		private void RegisterRuleBySubRuleSources(SubRule subRule)
		{
			if(subRule == null)
			{
				return;
			}

			lock(this.ruleCollectionsLock)
			{
				RuleEngine.Logger.LogDebug("Setting up {0}Rule to listen for events, ruleId={1}; eventTypeId={2}", 
					subRule.IsStartRule ? "Start" : "Stop",
					subRule.ParentRule.ID,
					subRule.Trigger.EventTypeId);

				Guid[] groupIds = subRule.Trigger.GetSourceDeviceGroupIds();
				foreach(Guid groupId in groupIds)
				{
					ArrayList ruleGroup = ruleTriggerGroups[groupId] as ArrayList;
					if(ruleGroup == null)
					{
						ruleGroup = new ArrayList();
						ruleTriggerGroups[groupId] = ruleGroup;
					}
					// A rule whose start and stop triggers both name a group is listed once.
					if(ruleGroup.Contains(subRule.ParentRule) == false)
					{
						ruleGroup.Add(subRule.ParentRule);
					}
				}

				// Each source gets its own event type table, and entries are created the first
				// time they are needed, so a source with no rules has no entry at all.
				Guid[] sources = subRule.Trigger.GetSources();
				foreach(Guid source in sources)
				{
					Hashtable eventTypes = ruleSources[source] as Hashtable;
					if(eventTypes == null)
					{
						eventTypes = new Hashtable();
						ruleSources[source] = eventTypes;
					}
                    ArrayList ruleList = eventTypes[subRule.Trigger.EventTypeId] as ArrayList;
					if(ruleList == null)
					{
						ruleList = new ArrayList();
                        eventTypes[subRule.Trigger.EventTypeId] = ruleList;
					}
					if(ruleList.Contains(subRule) == false)
					{
						ruleList.Add(subRule);
						RuleEngine.Logger.LogDebug("  Adding source, sourceId={0}", source);
					}
				}
			}
		}

		/// <summary>
		/// Indexes the parent rule under every item id and group id named by the sub-rule's action
		/// targets; targets of type Unspecified are skipped because they name no items.
		/// </summary>
		private void RegisterRuleBySubRuleActionTargets(SubRule subRule)
		{
			Hashtable ht;
			if(subRule.IsStartRule)
			{
				ht = rulesByStartActionTarget;
			}
			else
			{
				ht = rulesByStopActionTarget;
			}
			foreach(IRuleAction ac in subRule.Actions)
			{
				foreach(ActionTarget target in ac.ActionTargets)
				{
					if(target.TargetType == VideoOS.Shared.Rule.ActionTargetType.Unspecified)
					{
						continue;
					}

					foreach(Guid itemId in target.TargetItems)
					{
						ArrayList rules = ht[itemId] as ArrayList;
						if(rules == null)
						{
							rules = new ArrayList();
							ht[itemId] = rules;
						}
						if(rules.Contains(subRule.ParentRule) == false)
						{
							rules.Add(subRule.ParentRule);
						}
					}
					foreach(Guid groupId in target.TargetGroups)
					{
						ArrayList rules = ht[groupId] as ArrayList;
						if(rules == null)
						{
							rules = new ArrayList();
							ht[groupId] = rules;
						}
						if(rules.Contains(subRule.ParentRule) == false)
						{
							rules.Add(subRule.ParentRule);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the removed rule, or null when the ID is unknown. Unregistration mirrors
		/// AddRule, including skipping the source tables for Timer and TimeInterval stop sub-rules.
		/// </summary>
		public Rule RemoveRule(Guid ruleId)
		{
			lock(this.ruleCollectionsLock)
			{
				Rule rule = this.rules[ruleId] as Rule;
				if(rule == null)
				{
					RuleEngine.Logger.LogWarning("Attempting to remove a rule which has not been registered");
					return null;
				}
				UnregisterRuleBySubRuleSources(rule.StartRule);
				UnregisterRuleBySubRuleActionTargets(rule.StartRule);
				if(rule.StopRule != null)
				{
					if(rule.StopRule.RuleType != RuleType.Timer && rule.StopRule.RuleType != RuleType.TimeInterval)
					{
						UnregisterRuleBySubRuleSources(rule.StopRule);
					}
					UnregisterRuleBySubRuleActionTargets(rule.StopRule);
				}
				this.rules.Remove(ruleId);
				return rule;
			}
		}

		/// <summary>
		/// Unlike registration, this walks every source in ruleSources instead of asking the
		/// trigger for its sources. It removes the sub-rule wherever it is listed under its event
		/// type, and drops event type and source entries that become empty.
		/// </summary>
		private void UnregisterRuleBySubRuleSources(SubRule subRule)
		{
			lock(this.ruleCollectionsLock)
			{
				RuleEngine.Logger.LogDebug("Removing sub rule, ruleId={0} eventTypeId={1}", 
					subRule.ParentRule.ID,
					subRule.Trigger.EventTypeId);
				foreach(Guid groupId in subRule.Trigger.GetSourceDeviceGroupIds())
				{
					ArrayList ruleList = ruleTriggerGroups[groupId] as ArrayList;
					if(ruleList != null)
					{
						if(ruleList.Contains(subRule.ParentRule))
						{
							ruleList.Remove(subRule.ParentRule);
							if(ruleList.Count == 0)
							{
								ruleTriggerGroups.Remove(groupId);
							}
						}
					}
				}

				// Emptied source keys are collected here and removed after the loop, because a
				// Hashtable cannot be changed while it is being enumerated.
				ArrayList sources = new ArrayList();
				foreach(DictionaryEntry ruleSourceEntry in ruleSources)
				{
					Hashtable eventTypes = ruleSourceEntry.Value as Hashtable;
					if(eventTypes != null)
					{
						ArrayList rules = eventTypes[subRule.Trigger.EventTypeId] as ArrayList;
						if(rules != null)
						{
							if(rules.Contains(subRule))
							{
								rules.Remove(subRule);
								if(rules.Count == 0)
								{
									RuleEngine.Logger.LogDebug("  No more rules registered on the event type, sourceId={0}", ruleSourceEntry.Key);
									eventTypes.Remove(subRule.Trigger.EventTypeId);
									if(eventTypes.Keys.Count == 0)
									{
										RuleEngine.Logger.LogDebug("  No more event types registered on the source");
										sources.Add(ruleSourceEntry.Key);
									}
								}
							}
						}
					}
				}
				// Remove empty collections after enumeration
				foreach(Guid id in sources)
				{
					ruleSources.Remove(id);
				}
			}
		}

		/// <summary>
		/// The reverse of RegisterRuleBySubRuleActionTargets. A list left empty is removed from the
		/// table, even when this rule was not in it.
		/// </summary>
		private void UnregisterRuleBySubRuleActionTargets(SubRule subRule)
		{
			Hashtable ht;
			if(subRule.IsStartRule)
			{
				ht = rulesByStartActionTarget;
			}
			else
			{
				ht = rulesByStopActionTarget;
			}
			foreach(IRuleAction ac in subRule.Actions)
			{
				foreach(ActionTarget target in ac.ActionTargets)
				{
					if(target.TargetType == VideoOS.Shared.Rule.ActionTargetType.Unspecified)
					{
						continue;
					}

					foreach(Guid itemId in target.TargetItems)
					{
						ArrayList rules = ht[itemId] as ArrayList;
						if(rules != null)
						{
							if(rules.Contains(subRule.ParentRule))
							{
								rules.Remove(subRule.ParentRule);
							}

							if(rules.Count == 0)
							{
								ht.Remove(itemId);
							}
						}
					}
					foreach(Guid groupId in target.TargetGroups)
					{
						ArrayList rules = ht[groupId] as ArrayList;
						if(rules != null)
						{
							if(rules.Contains(subRule.ParentRule))
							{
								rules.Remove(subRule.ParentRule);
							}
							if(rules.Count == 0)
							{
								ht.Remove(groupId);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes and re-registers an existing rule in the rule collections. This should be called when a 
		/// rule, which has already been added as a rule, is modified.
		/// </summary>
		public void ModifyRule(Rule rule)
		{
			lock(this.ruleCollectionsLock)
			{
				RemoveRule(rule.ID);
				AddRule(rule);
			}
		}

		#endregion Rule collection handling public methods

		/// <summary>
		/// Answers whether any registered sub-rule listens for this source and event type, with the
		/// same lookup as GetSubRules; a false result means queueing the event would match no rule.
		/// </summary>
		public bool Filter(TriggerEventBase eventBase)
		{
			lock(this.ruleCollectionsLock)
			{
				Hashtable eventTypes = this.ruleSources[eventBase.SourceId] as Hashtable;
				if(eventTypes == null)
				{
					return false;
				}
                if(eventTypes.ContainsKey(eventBase.EventTypeId) == false)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Like AddTriggerEvent, this is ignored once Stop has begun; otherwise the event is queued
		/// for the worker.
		/// </summary>
		public void AddUnregisterTriggerEvent(UnregisterTriggerEvent unregisterTriggerEvent)
		{
			if(this.isClosing)
			{
				return;
			}
			if(RuleEngine.Logger.IsDebugEnabled)
			{
				RuleEngine.Logger.LogDebug("Unregister event received, EventTypeId={0}; SourceId={1}",
					unregisterTriggerEvent.EventTypeId,
					unregisterTriggerEvent.SourceId);
			}
			AddEvent(unregisterTriggerEvent);
		}

		public void AddTriggerEvent(TriggerEvent triggerEvent)
		{
			if(this.isClosing)
			{
				return;
			}
			if(RuleEngine.Logger.IsDebugEnabled)
			{
				RuleEngine.Logger.LogDebug("Trigger Event received, EventTypeId={0}; SourceId={1}",
					triggerEvent.EventTypeId,
					triggerEvent.SourceId);
			}
			AddEvent(triggerEvent);
		}

		/// <summary>
		/// Enqueues and pulses under the queue lock, so the worker cannot miss the item between
		/// checking the count and waiting.
		/// </summary>
		public void AddRuleActionExecutionRequest(IRuleActionExecutionRequest ruleActionExecutionRequest)
		{
			if(this.isClosing)
			{
				return;
			}
			if(RuleEngine.Logger.IsDebugEnabled)
			{
				RuleEngine.Logger.LogDebug("RuleActionExecutionRequest added, EventTypeId={0}; RuleId={1}; RuleActionInstanceId={2}",
					ruleActionExecutionRequest.TriggerEvent.EventTypeId,
					ruleActionExecutionRequest.RuleId,
					ruleActionExecutionRequest.RuleActionInstanceId);
			}
			lock(this.inputQueue)
			{
				this.inputQueue.Enqueue(ruleActionExecutionRequest);
				Monitor.PulseAll(this.inputQueue);
			}
		}

		public void AddTargetChangeEvent(TargetChangeEvent targetChangeEvent)
		{
			if(this.isClosing)
			{
				return;
			}
			if(RuleEngine.Logger.IsDebugEnabled)
			{
				RuleEngine.Logger.LogDebug("TargetChangeEvent added, TargetId={0}; TargetType{1}; ActionType={2}",
					targetChangeEvent.TargetId,
					targetChangeEvent.TargetType,
					targetChangeEvent.ActionType);
			}
			lock(this.inputQueue)
			{
				this.inputQueue.Enqueue(targetChangeEvent);
				Monitor.PulseAll(this.inputQueue);
			}
		}

		/// <summary>
		/// PulseAll wakes every thread waiting on the queue; only the worker waits on it here.
		/// </summary>
		private void AddEvent(TriggerEventBase eventBase)
		{
			lock(this.inputQueue)
			{
				this.inputQueue.Enqueue(eventBase);
				Monitor.PulseAll(this.inputQueue);
			}
		}

		#region Private Methods

		/// <summary>
		/// Loops until GetNextInput returns with isClosing set; any input dequeued then, or still
		/// queued, is not processed. Exceptions are logged per input so that one bad input does not
		/// end the thread.
		/// </summary>
		private void ThreadFunction()
		{
			RuleEngine.Logger.LogInfo("RuleProcessor started");
			while(true)
			{
				try
				{
					object input = this.GetNextInput();
					if(this.isClosing == true)
					{
						break;
					}

					if(input != null)
					{
						// Dispatch uses concrete types: only RuleActionExecutionRequest instances
						// go to their handler, and other IRuleActionExecutionRequest types fall
						// through with no action.
						if(input is TriggerEventBase)
						{
							ProcessTriggerEvent((TriggerEventBase)input);
						}
						else if(input is RuleActionExecutionRequest)
						{
							ProcessRuleActionExecutionRequest((RuleActionExecutionRequest)input);
						}
						else if(input is TargetChangeEvent)
						{
							ProcessTargetChangeEvent((TargetChangeEvent)input);
						}
					}
				}
				catch(Exception e)
				{
					RuleEngine.Logger.LogError("An unhandled error occurred in the rule processor. Error: {0}; StackTrace: {1}",
						e.Message, e.StackTrace);
				}
			}
		}

		/// <summary>
		/// Only Activated target changes are handled; any other action type is logged as an error
		/// and ignored.
		/// </summary>
		private void ProcessTargetChangeEvent(TargetChangeEvent targetChangeEvent)
		{
			RuleEngine.Logger.LogDebug("ProcessTargetChangeEvent(), TargetId: {0}", targetChangeEvent.TargetId);

			TargetChangeActionTypes type = targetChangeEvent.ActionType;
			if(type == TargetChangeActionTypes.Activated)
			{
				HandleRulesAffectedByTargetActivated(targetChangeEvent);
			}
			else
			{
				RuleEngine.Logger.LogError("An unsupported TargetChangeEvent was processed bu the RuleProcessor. TargetChangeEvent: {0}",
					targetChangeEvent.ActionType);
			}
		}

		/// <summary>
		/// Runs only the action whose InstanceId matches the request, and only in sub-rules of the
		/// request's rule. A relative time event is resolved to the rule's current stop sub-rule,
		/// and a missing rule or stop rule ends processing without action.
		/// </summary>
		private void ProcessRuleActionExecutionRequest(RuleActionExecutionRequest ruleActionExecutionRequest)
		{
			RuleEngine.Logger.LogDebug("ProcessRuleActionExecutionRequest(), EventTypeId: {0}", ruleActionExecutionRequest.TriggerEvent.EventTypeId);

			SubRule[] subRules = null;
			if(ruleActionExecutionRequest.TriggerEvent.EventTypeId == RuleEngine.RelativeTimeEventId)
			{
				// This is a scheduled relative time event
				Rule rule = this.rules[ruleActionExecutionRequest.RuleId] as Rule;
				if(rule == null || rule.StopRule == null)
				{
					// The rule has been modified or deleted
					return;
				}
				subRules = new SubRule[]{rule.StopRule};
			}
			else
			{
				subRules = GetSubRules(ruleActionExecutionRequest.TriggerEvent);
			}

			foreach(SubRule subRule in subRules)
			{
				if(subRule.ParentRule.ID != ruleActionExecutionRequest.RuleId)
				{
					continue;
				}

				foreach(IRuleAction action in subRule.Actions)
				{
					if(action.InstanceId == ruleActionExecutionRequest.RuleActionInstanceId)
					{	
						// For an event sub-rule the action runs now or is scheduled according to
						// its own delay. For a timer sub-rule it is always scheduled.
						if(subRule is EventSubRule)
						{
							ProcessTriggerEventRuleAction(subRule.ParentRule, action, ruleActionExecutionRequest.ExpandedTargets,ruleActionExecutionRequest.TriggerEvent);
						}
						else if(subRule is TimerSubRule)
						{
							try
							{
								ScheduleRuleAction(subRule.ParentRule, action, ruleActionExecutionRequest.ExpandedTargets, ruleActionExecutionRequest.TriggerEvent);
							}
							catch(Exception e)
							{
								RuleEngine.Logger.LogWarning("Error scheduling action when processing rule. Error: {0}", e.Message);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Each sub-rule listening for the event's source and type is handled on its own.
		/// RuleProcessing is raised before it and RuleProcessed after it, and an exception raises
		/// RuleProcessingError and moves on to the next sub-rule.
		/// </summary>
		private void ProcessTriggerEvent(TriggerEventBase triggerEventBase)
		{
			RuleEngine.Logger.LogDebug("ProcessTriggerEvent(), EventTypeId: {0}", triggerEventBase.EventTypeId);

			if(eventProcessedCallback != null && triggerEventBase is TriggerEvent)
			{
				eventProcessedCallback((TriggerEvent)triggerEventBase);
			}

			SubRule[] subRules = GetSubRules(triggerEventBase);
			foreach(SubRule subRule in subRules)
			{
				try
				{
					// If the rule is disabled skip it
					if(subRule.ParentRule.Enabled == false)
					{
						continue;
					}

					// Time interval rules are handled as a whole through their start sub-rule, so
					// the stop sub-rule and remote events are skipped for them.
					if(subRule is TimeIntervalSubRule)
					{
						// If event is a remote event, do not process.
						if(triggerEventBase.IsRemoteEvent)
						{
							continue;
						}

						// The stop condition of a Time Interval Rule is false
						// by definition so we can drop it right here.
						if(subRule.IsStopRule)
						{
							continue;
						}
						OnRuleProcessing(new RuleProcessingEventArgs(subRule.ParentRule, triggerEventBase));
						ProcessTimeIntervalRule(subRule.ParentRule, (TriggerEvent)triggerEventBase);
						OnRuleProcessed(new RuleProcessingEventArgs(subRule.ParentRule, triggerEventBase));
					}
					else
					{
						OnRuleProcessing(new RuleProcessingEventArgs(subRule.ParentRule, triggerEventBase));
						if(subRule.IsStopRule)
						{
							ProcessStopRule(subRule.ParentRule, triggerEventBase);
						}
						else if(subRule.IsStartRule)
						{
							ProcessStartRule(subRule.ParentRule, triggerEventBase);
						}
						OnRuleProcessed(new RuleProcessingEventArgs(subRule.ParentRule, triggerEventBase));
					}
				}
				catch(Exception e)
				{
					RuleEngine.Logger.LogWarning("Error processing rule. Error: {0}", e.Message);
					OnRuleProcessingError(new RuleProcessingErrorEventArgs(subRule.ParentRule, triggerEventBase, e));
				}
			}
		}

		#region Input queue handling

		/// <summary>
		/// Returns the head of the queue at once when there is one. Otherwise it waits for a pulse
		/// and returns null when it wakes to an empty queue, as after Stop's pulse. ThreadFunction
		/// handles null by checking isClosing and looping.
		/// </summary>
		private object GetNextInput()
		{
			lock(this.inputQueue)
			{
				if(this.inputQueue.Count > 0)
				{
					if(this.inputQueue.Count > 1)
					{
						// A backlog of more than one item is logged as a warning each time an
						// input is taken.
						RuleEngine.Logger.LogWarning("Event queue size > 1");
					}
					return this.inputQueue.Dequeue();
				}
				// Input queue is empty
				if(this.isClosing || Monitor.Wait(this.inputQueue) == false)
				{
					return null;
				}

				if(this.inputQueue.Count == 0)
				{
					return null;
				}
				
				return this.inputQueue.Dequeue();
			}
		}

		#endregion Input queue handling

		#region Rule collection handling

		/// <summary>
		/// Copies the matching sub-rules to an array under the lock, so the worker can loop over
		/// them while other threads add or remove rules. Returns an empty array when the source or
		/// event type is unknown.
		/// </summary>
		private SubRule[] GetSubRules(TriggerEventBase triggerEventBase)
		{
			lock(this.ruleCollectionsLock)
			{
				Hashtable eventTypes = ruleSources[triggerEventBase.SourceId] as Hashtable;
				if(eventTypes == null)
				{
					return new SubRule[0];
				}
				ArrayList rules = eventTypes[triggerEventBase.EventTypeId] as ArrayList;
				if(rules == null)
				{
					return new SubRule[0];
				}
				return (SubRule[])rules.ToArray(typeof(SubRule));
			}
		}

		#endregion Rule collection handling

		#region Rule processing

		/// <summary>
		/// Only a TriggerEvent starts a rule; other TriggerEventBase types are ignored here.
		/// </summary>
		private void ProcessStartRule(Rule rule, TriggerEventBase triggerEventBase)
		{
			if(triggerEventBase is TriggerEvent)
			{
				TriggerEvent te = (TriggerEvent)triggerEventBase;
				// The condition, if any, is evaluated. if true, the action is performed. If no
				// condition, then the action is performed.
				// In addition - handle Stop->Timer rules.
				ProcessEventSubRule((EventSubRule)rule.StartRule, te);
				// For a timer stop rule, a copy of the start event is shifted forward by
				// TimerValue seconds and given the relative time event id. For example, with
				// TimerValue 30 and a start at 12:00:00, the stop actions are scheduled with an
				// event time of 12:00:30, and each action's targets are expanded from the original
				// start event.
				if(rule.StopRule != null && rule.StopRule is TimerSubRule)
				{
					TimerSubRule stopRule = (TimerSubRule)rule.StopRule;
					TimeSpan ts = new TimeSpan(0,0,0,stopRule.TimerValue);
					TriggerEvent relativeTimeEvent = te.Clone();
					relativeTimeEvent.EventTypeId = RuleEngine.RelativeTimeEventId;
					relativeTimeEvent.IsRemoteEvent = false;
					relativeTimeEvent.Time = relativeTimeEvent.Time.Add(ts);
					foreach(IRuleAction action in stopRule.Actions)
					{
						ActionTargetCollection expandedTargets;
						try
						{
							// Actions are based on the start event and therefor we must use the start event here.
							expandedTargets = BuildRuleActionExpandedTargets(action, te);
						}
						catch(Exception e)
						{
							RuleEngine.Logger.LogWarning("Error building expanded target list for action when scheduling action. Error: {0}", e.Message);
							continue;
						}
						try
						{
							this.ScheduleRuleAction(stopRule.ParentRule, action, expandedTargets, relativeTimeEvent);
						}
						catch(Exception e)
						{
							RuleEngine.Logger.LogWarning("Error scheduling action when processing rule. Error: {0}", e.Message);
						}
					}
				}
			}
		}

		/// <summary>
		/// A TriggerEvent evaluates the stop sub-rule's condition and actions. An
		/// UnregisterTriggerEvent instead tells each stop action that its source is gone.
		/// </summary>
		private void ProcessStopRule(Rule rule, TriggerEventBase triggerEventBase)
		{
			if(triggerEventBase is TriggerEvent)
			{
				TriggerEvent te = (TriggerEvent)triggerEventBase;
				ProcessEventSubRule((EventSubRule)rule.StopRule, te);
				return;
			}
			if(triggerEventBase is UnregisterTriggerEvent)
			{
				UnregisterTriggerEvent ute = (UnregisterTriggerEvent)triggerEventBase;
				this.ProcessUnregisterEvent(rule.StopRule, ute);
				return;
			}
		}

		private void ProcessUnregisterEvent(SubRule subRule, UnregisterTriggerEvent unregisterTriggerEvent)
		{
			foreach(IRuleAction action in subRule.Actions)
			{
				ActionTargetCollection expandedTargets;
				try
				{
					expandedTargets = BuildRuleActionExpandedTargets(action, unregisterTriggerEvent);
				}
				catch(Exception e)
				{
					RuleEngine.Logger.LogWarning("Error building expanded target list for action when processing rule. Error: {0}", e.Message);
					continue;
				}
				this.ProcessUnregisterEventSubRuleAction(action, expandedTargets, unregisterTriggerEvent);
			}
		}

		/// <summary>
		/// For an action with a positive delay, every scheduled rule action in the scheduler whose
		/// trigger came from the same source is cancelled, not only the tasks of this action.
		/// HandleUnregisterEvent then runs, and any error it throws is logged.
		/// </summary>
		private void ProcessUnregisterEventSubRuleAction(IRuleAction action, ActionTargetCollection expandedTargets, UnregisterTriggerEvent unregisterTriggerEvent)
		{
			if(action.HasPositiveDelay)
			{
				foreach(TaskInfo taskInfo in this.scheduler.GetAllScheduledTasks())
				{
					ScheduledRuleAction sra = taskInfo.Task as ScheduledRuleAction;
					if(sra != null)
					{
						if(sra.TriggerEvent.SourceId == unregisterTriggerEvent.SourceId)
						{
							scheduler.CancelTask(taskInfo.TaskId);
						}
					}
				}
			}
			try
			{
				action.HandleUnregisterEvent(expandedTargets, unregisterTriggerEvent);
			}
			catch(Exception e)
			{
				RuleEngine.Logger.LogWarning("Error handling unregister event for action. Error: {0}", e.Message);
			}
		}

		/// <summary>
		/// Works on changes of the condition's result, using the IsIntervalStarted flag. For
		/// example, with the condition true, true, false, false on four events, the start actions
		/// run once on the first event and the stop actions once on the third, and the other two
		/// events do nothing.
		/// </summary>
		private void ProcessTimeIntervalRule(Rule rule, TriggerEvent triggerEvent)
		{
			TimeIntervalSubRule subRule = (TimeIntervalSubRule)rule.StartRule;
            if(subRule.Condition.IsTrue(triggerEvent))
			{
				if(subRule.IsIntervalStarted)
				{
					return;
				}
				else
				{
					subRule.IsIntervalStarted = true;
				}
				foreach(IRuleAction action in rule.StartRule.Actions)
				{
					ActionTargetCollection expandedTargets;
					try
					{
						// Actions are based on the start event and therefor we must use the start event here.
						expandedTargets = BuildRuleActionExpandedTargets(action, triggerEvent);
					}
					catch(Exception e)
					{
						RuleEngine.Logger.LogWarning("Error building expanded target list for action when processing rule. Error: {0}", e.Message);
						continue;
					}
					ProcessTriggerEventRuleAction(rule, action, expandedTargets, triggerEvent);
				}
			}
			else
			{
				if(subRule.IsIntervalStarted == false)
				{
					return;
				}
				subRule.IsIntervalStarted = false;
				// The flag is cleared before checking for a stop rule, so an interval without stop
				// actions can still start again.
				if(rule.StopRule == null)
				{
					return;
				}
				foreach(IRuleAction action in rule.StopRule.Actions)
				{
					ActionTargetCollection expandedTargets;
					try
					{
						expandedTargets = BuildRuleActionExpandedTargets(action, triggerEvent);
					}
					catch(Exception e)
					{
						RuleEngine.Logger.LogWarning("Error building expanded target list for action when processing rule. Error: {0}", e.Message);
						continue;
					}
					ProcessTriggerEventRuleAction(rule, action, expandedTargets, triggerEvent);
				}
			}
		}

		/// <summary>
		/// When the condition is false, nothing runs. Otherwise each action's targets are expanded
		/// and it runs; a target build failure skips only that action.
		/// </summary>
		private void ProcessEventSubRule(EventSubRule subRule, TriggerEvent triggerEvent)
		{
			if(subRule.Condition.IsTrue(triggerEvent) == false)
			{
				return;
			}

			foreach(IRuleAction action in subRule.Actions)
			{
				ActionTargetCollection expandedTargets;
				try
				{
					expandedTargets = BuildRuleActionExpandedTargets(action, triggerEvent);
				}
				catch(Exception e)
				{
					RuleEngine.Logger.LogWarning("Error building expanded target list for action when processing rule. Error: {0}", e.Message);
					continue;
				}
				ProcessTriggerEventRuleAction(subRule.ParentRule, action, expandedTargets, triggerEvent);
			}
		}

		/// <summary>
		/// Actions with a positive delay go to the scheduler, and all others run at once. Errors
		/// are logged and not rethrown, so the other actions of the rule still run.
		/// </summary>
		private void ProcessTriggerEventRuleAction(Rule rule, IRuleAction action, ActionTargetCollection expandedTargets, TriggerEvent triggerEvent)
		{
			if(action.HasPositiveDelay)
			{
				try
				{
					ScheduleRuleAction(rule, action, expandedTargets, triggerEvent);
				}
				catch(Exception e)
				{
					RuleEngine.Logger.LogWarning("Error scheduling action when processing rule. Error: {0}", e.Message);
				}
			}
			else
			{
				try
				{
					ExecuteRuleAction(rule, action, expandedTargets, triggerEvent);
				}
				catch(Exception e)
				{
					RuleEngine.Logger.LogWarning("Error executing action when processing rule. Error: {0}", e.Message);
				}
			}
		}
		#endregion

		#region Device Group Event Handling

		/// <summary>
		/// Runs on the thread raising the group change, not on the worker thread, and holds the
		/// collection lock for both steps, so rule tables do not change between them.
		/// </summary>
		private void DeviceGroupConfiguration_DeviceGroupMemberAdded(object sender, DeviceGroupMemberChangeEventArgs e)
		{
			RuleEngine.Logger.LogDebug("RuleProcessor.DeviceGroupConfiguration_DeviceGroupMemberAdded(). DeviceGroupId: {0}; DeviceId: {1}",
				e.DeviceGroupId, e.DeviceId);
			lock(this.ruleCollectionsLock)
			{
				this.HandleRulesWithTriggerSourceAffectedByAddedGroupMember(e);
				this.HandleRulesWithActionsAffectedByAddedGroupMember(e);
			}
		}

		/// <summary>
		/// Rules whose triggers reference the changed group or any of its ancestors are collected
		/// without duplicates and re-registered through ModifyRule, so their source entries are
		/// rebuilt from current trigger data.
		/// </summary>
		private void HandleRulesWithTriggerSourceAffectedByAddedGroupMember(DeviceGroupMemberChangeEventArgs e)
		{
			lock(this.ruleCollectionsLock)
			{
				ArrayList rules = new ArrayList();
				Rule[] gr = GetRulesByDeviceGroupId(e.DeviceGroupId);
				rules.AddRange(gr);
				Guid[] parentGroups = this.deviceGroupConfiguration.FindAncestorGroupsByGroup(e.DeviceGroupId);
				foreach(Guid parent in parentGroups)
				{
					gr = GetRulesByDeviceGroupId(parent);
					foreach(Rule r in gr)
					{
						if(rules.Contains(r) == false)
						{
							rules.Add(r);
						}
					}
				}
				foreach(Rule rule in rules)
				{
					this.ModifyRule(rule);
				}
			}
		}

		/// <summary>
		/// For enabled rules with an active time interval whose start actions target the changed
		/// group or an ancestor, the start actions run at once on the new device only, with a
		/// synthetic member-added event whose source is RuleEngine.Id.
		/// </summary>
		private void HandleRulesWithActionsAffectedByAddedGroupMember(DeviceGroupMemberChangeEventArgs e)
		{
			lock(this.ruleCollectionsLock)
			{
				ArrayList sourceRuleList;
				ArrayList rules = this.rulesByStartActionTarget[e.DeviceGroupId] as ArrayList;
				if(rules != null)
				{
					// The registry list is cloned so that adding ancestor rules does not change
					// the list stored in rulesByStartActionTarget.
					sourceRuleList = (ArrayList)rules.Clone();
				}
				else
				{
					sourceRuleList = new ArrayList();
				}
				Guid[] parentGroups = this.deviceGroupConfiguration.FindAncestorGroupsByGroup(e.DeviceGroupId);
				foreach(Guid parents in parentGroups)
				{
					rules = this.rulesByStartActionTarget[parents] as ArrayList;
					if(rules == null)
					{
						continue;
					}
					foreach(Rule rule in rules)
					{
						if(sourceRuleList.Contains(rule) == false)
						{
							sourceRuleList.Add(rule);
						}
					}
				}
				foreach(Rule rule in sourceRuleList)
				{
					if(rule.Enabled == false)
					{
						continue;
					}
					TimeIntervalSubRule intervalSubRule = rule.StartRule as TimeIntervalSubRule;
					if(intervalSubRule == null || intervalSubRule.IsIntervalStarted == false)
					{
						continue;
					}
					foreach(IRuleAction action in rule.StartRule.Actions)
					{
						foreach(ActionTarget actionTarget in action.ActionTargets)
						{
							if(actionTarget.TargetType != VideoOS.Shared.Rule.ActionTargetType.Device)
							{
								continue;
							}

							// With duplicates kept, a device reachable through more than one group
							// or item of this target appears more than once. For example, a device
							// in both G1 and its child G2, or in G1 and also listed directly,
							// gives two entries, and the action is skipped for it.
							Guid[] expandedDeviceList = this.CreateExpandedDeviceList(actionTarget, true);
							if(Array.IndexOf(expandedDeviceList, e.DeviceId) != Array.LastIndexOf(expandedDeviceList, e.DeviceId))
							{
								// The target device is part of multiple device groups, used by the rule. 
								// The action shall only be performed once
								continue;
							}
							ActionTargetCollection expandedTargets = new ActionTargetCollection();
							expandedTargets.Add(new ActionTarget(ActionTargetType.Device));
							expandedTargets[0].TargetItems.Add(e.DeviceId);
							TriggerEvent relativeTimeEvent = new TriggerEvent(RuleEngine.Id, RuleEngine.DeviceGroupMemberAddedEventId);
							ExecuteRuleAction(rule, action, expandedTargets, relativeTimeEvent);
						}
					}
				}
			}
		}


		private void DeviceGroupConfiguration_DeviceGroupMemberDeleted(object sender, DeviceGroupMemberChangeEventArgs e)
		{
			RuleEngine.Logger.LogDebug("RuleProcessor.DeviceGroupConfiguration_DeviceGroupMemberDeleted(). DeviceGroupId: {0}; DeviceId: {1}",
				e.DeviceGroupId, e.DeviceId);
			lock(this.ruleCollectionsLock)
			{
				this.HandleRulesWithTriggerSourceAffectedByDeletedGroupMember(e);
				this.HandleRulesWithActionsAffectedByDeletedGroupMember(e);
			}
		}

		/// <summary>
		/// After re-registering the affected rules, their stop actions run for the removed device
		/// unless the stop trigger's sources still include it.
		/// </summary>
		private void HandleRulesWithTriggerSourceAffectedByDeletedGroupMember(DeviceGroupMemberChangeEventArgs e)
		{
			lock(this.ruleCollectionsLock)
			{
				ArrayList rules = new ArrayList();
				Rule[] gr = GetRulesByDeviceGroupId(e.DeviceGroupId);
				rules.AddRange(gr);
				Guid[] parentGroups = this.deviceGroupConfiguration.FindAncestorGroupsByGroup(e.DeviceGroupId);
				foreach(Guid parent in parentGroups)
				{
					gr = GetRulesByDeviceGroupId(parent);
					foreach(Rule r in gr)
					{
						if(rules.Contains(r) == false)
						{
							rules.Add(r);
						}
					}
				}
				foreach(Rule rule in rules)
				{
					ModifyRule(rule);
					if(rule.Enabled == false || rule.StopRule == null)
					{
						continue;
					}
					Guid[] devices = rule.StopRule.Trigger.GetSources();
					if(Array.IndexOf(devices, e.DeviceId) >= 0)
					{
						// The deleted device is already part of the trigger, either
						// within the device group or as a single device. The rule will
						// be restarted, so, skip it.
						continue;
					}
					foreach(IRuleAction action in rule.StopRule.Actions)
					{
						foreach(ActionTarget actionTarget in action.ActionTargets)
						{
							// An empty source list is treated as a trigger on all devices. Targets
							// are built from an event whose source is the deleted device, so a
							// Guid.Empty target item is replaced by that device.
							if(devices.Length == 0)
							{
								// The event and rule are based on all devices in all device groups
								TriggerEvent te = new TriggerEvent(e.DeviceId, RuleEngine.DeviceGroupMemberDeletedEventId);
								ActionTargetCollection expandedTargets;
								try
								{
									expandedTargets = BuildRuleActionExpandedTargets(action, te);
								}
								catch(Exception exception)
								{
									RuleEngine.Logger.LogWarning("Error building expanded target list for action when processing action. Error: {0}", exception.Message);
									continue;
								}
								TriggerEvent relativeTimeEvent = new TriggerEvent(RuleEngine.Id, RuleEngine.DeviceGroupMemberDeletedEventId);
								ExecuteRuleAction(rule, action, expandedTargets, relativeTimeEvent);
								continue;
							}
							if(actionTarget.TargetType != VideoOS.Shared.Rule.ActionTargetType.Device)
							{
								continue;
							}

							// A Guid.Empty target item names the triggering device, so the stop
							// action runs on the deleted device alone.
							if(actionTarget.TargetItems.IndexOf(Guid.Empty) >= 0)
							{
								// The trigger was all devices in all groups, so use the deleted device as the target
								ActionTargetCollection expandedTargets = new ActionTargetCollection();
								expandedTargets.Add(new ActionTarget(ActionTargetType.Device));
								expandedTargets[0].TargetItems.Add(e.DeviceId);
								TriggerEvent relativeTimeEvent = new TriggerEvent(RuleEngine.Id, RuleEngine.DeviceGroupMemberDeletedEventId);
								ExecuteRuleAction(rule, action, expandedTargets, relativeTimeEvent);
								continue;
							}
						}
					}
				}
			}
		}
		#endregion Device Group Event Handling

		#region Target Event Handling

		/// <summary>
		/// Only device targets are handled. Rules whose start actions target the device directly or
		/// through any ancestor group, and whose time interval is active, run those actions on this
		/// device alone.
		/// </summary>
		private void HandleRulesAffectedByTargetActivated(TargetChangeEvent targetChangeEvent)
		{
			if(targetChangeEvent.TargetType != TargetChangeTargetTypes.Device)
			{
				return;
			}
			lock(this.ruleCollectionsLock)
			{
				ArrayList rules = this.rulesByStartActionTarget[targetChangeEvent.TargetId] as ArrayList;
				if(rules == null)
				{
					rules = new ArrayList();
				}
				else
				{
					rules = (ArrayList)rules.Clone();
				}
				Guid[] parents = this.deviceGroupConfiguration.FindAncestorGroupsByDevice(targetChangeEvent.TargetId);
				foreach(Guid parent in parents)
				{
                    ArrayList parentRuleList = this.rulesByStartActionTarget[parent] as ArrayList;
					if(parentRuleList != null)
					{
						foreach(Rule parentRule in parentRuleList)
						{
							if(rules.Contains(parentRule) == false)
							{
								rules.Add(parentRule);
							}
						}
					}
				}

				foreach(Rule rule in rules)
				{
					if(rule.Enabled == false)
					{
						continue;
					}
					TimeIntervalSubRule intervalSubRule = rule.StartRule as TimeIntervalSubRule;
					if(intervalSubRule == null || intervalSubRule.IsIntervalStarted == false)
					{
						continue;
					}
					foreach(IRuleAction action in rule.StartRule.Actions)
					{
						foreach(ActionTarget actionTarget in action.ActionTargets)
						{
							if(actionTarget.TargetType != VideoOS.Shared.Rule.ActionTargetType.Device)
							{
								continue;
							}

							Guid[] expandedDeviceList = this.CreateExpandedDeviceList(actionTarget, true);
							// Duplicates are allowed here, but only the device's presence matters,
							// so a device reached through several groups still gets each action
							// once per action target.
							if (Array.IndexOf(expandedDeviceList, targetChangeEvent.TargetId) != -1)
							{
								ActionTargetCollection expandedTargets = new ActionTargetCollection();
								expandedTargets.Add(new ActionTarget(ActionTargetType.Device));
								expandedTargets[0].TargetItems.Add(targetChangeEvent.TargetId);
								TriggerEvent relativeTimeEvent = new TriggerEvent(RuleEngine.Id, RuleEngine.TargetItemActivatedEventId);
								ExecuteRuleAction(rule, action, expandedTargets, relativeTimeEvent);
							}
						}
					}
				}
			}
		}

		#endregion Target Event Handling

		#region Action handling

		/// <summary>
		/// RuleActionProcessing and RuleActionProcessed are raised around handing the action to the
		/// scheduler, so listeners see the scheduling step and not the later delayed run.
		/// </summary>
		private void ScheduleRuleAction(Rule rule, IRuleAction action, ActionTargetCollection expandedTargets, TriggerEvent te)
		{
			if(RuleEngine.Logger.IsDebugEnabled)
			{
				RuleEngine.Logger.LogDebug("RuleProcessor starting to schedule rule action. RuleId: {0}; ActionName: {1}",
					rule.ID, action.GetType().FullName);
			}
			this.OnRuleActionProcessing(new RuleActionProcessingEventArgs(rule, action, expandedTargets, te));
			action.Schedule(this.scheduler, expandedTargets, te);
			this.OnRuleActionProcessed(new RuleActionProcessingEventArgs(rule, action, expandedTargets, te));
		}

		/// <summary>
		/// The events are raised around the action's synchronous Execute. If Execute throws,
		/// RuleActionProcessed is not raised and the exception passes to the caller.
		/// </summary>
		private void ExecuteRuleAction(Rule rule, IRuleAction action, ActionTargetCollection expandedTargets, TriggerEvent te)
		{
			if(RuleEngine.Logger.IsDebugEnabled)
			{
				RuleEngine.Logger.LogDebug("RuleProcessor starting to execute rule action. RuleId: {0}; ActionName: {1}",
					rule.ID, action.GetType().FullName);
			}

			this.OnRuleActionProcessing(new RuleActionProcessingEventArgs(rule, action, expandedTargets, te));
			action.Execute(expandedTargets, te);
			this.OnRuleActionProcessed(new RuleActionProcessingEventArgs(rule, action, expandedTargets, te));
		}

		/// <summary>
		/// For enabled rules whose stop actions target the changed group or an ancestor, the stop
		/// actions run on the removed device. Time interval rules are included only while their
		/// interval is active, and a device still reachable through the target is skipped.
		/// </summary>
		private void HandleRulesWithActionsAffectedByDeletedGroupMember(DeviceGroupMemberChangeEventArgs e)
		{
			lock(this.ruleCollectionsLock)
			{
				ArrayList ruleList;
				ArrayList rules = this.rulesByStopActionTarget[e.DeviceGroupId] as ArrayList;
				if(rules != null)
				{
					ruleList = (ArrayList)rules.Clone();
				}
				else
				{
					ruleList = new ArrayList();
				}
				deviceGroupConfiguration.FindAncestorGroupsByGroup(e.DeviceGroupId);
				Guid[] parentGroups = this.deviceGroupConfiguration.FindAncestorGroupsByGroup(e.DeviceGroupId);
				foreach(Guid parent in parentGroups)
				{
					rules = this.rulesByStopActionTarget[parent] as ArrayList;
					if(rules == null)
					{
						continue;
					}
					foreach(Rule rule in rules)
					{
						if(ruleList.Contains(rule) == false)
						{
							ruleList.Add(rule);
						}
					}
				}
				foreach(Rule rule in ruleList)
				{
					if(rule.Enabled == false)
					{
						continue;
					}
					if(rule.StartRule is TimeIntervalSubRule)
					{
						if(((TimeIntervalSubRule)rule.StartRule).IsIntervalStarted == false)
						{
							continue;
						}
					}
					foreach(IRuleAction action in rule.StopRule.Actions)
					{
						foreach(ActionTarget actionTarget in action.ActionTargets)
						{
							if(actionTarget.TargetType != VideoOS.Shared.Rule.ActionTargetType.Device)
							{
								continue;
							}

							// Duplicates are removed here because only whether the device is still
							// reachable matters.
							Guid[] expandedDeviceList = this.CreateExpandedDeviceList(actionTarget, false);
							if(Array.IndexOf(expandedDeviceList, e.DeviceId) >= 0)
							{
								// The action was already targeting the device directly or indirectly. The
								// stop condition will have an action for any device in any of the relevant
								// device groups.
								continue;
							}
							ActionTargetCollection expandedTargets = new ActionTargetCollection();
							expandedTargets.Add(new ActionTarget(ActionTargetType.Device));
							expandedTargets[0].TargetItems.Add(e.DeviceId);
							TriggerEvent relativeTimeEvent = new TriggerEvent(RuleEngine.Id, RuleEngine.DeviceGroupMemberDeletedEventId);
							ExecuteRuleAction(rule, action, expandedTargets, relativeTimeEvent);
						}
					}
				}
			}
		}

		/// <returns>Target guids expanded from device groups to devices</returns>
		private ActionTargetCollection BuildRuleActionExpandedTargets(IRuleAction action, TriggerEventBase triggerEvent)
		{
			ActionTargetCollection result = new ActionTargetCollection();
			// Produces one result target for each action target, in the same order. Device targets
			// are expanded to device ids, Unspecified targets stay empty, and any other type
			// throws NotImplementedException, which callers log before skipping the action.
			foreach(ActionTarget rat in action.ActionTargets)
			{
				ActionTarget target = new ActionTarget(rat.TargetType);
				result.Add(target);
				switch(rat.TargetType)
				{
					case ActionTargetType.Device:
						target.TargetItems.AddRange(CreateExpandedDeviceList(rat, false));
						// Duplicates were removed, so Guid.Empty appears at most once, and
						// replacing its first index covers it.
						int idx = target.TargetItems.IndexOf(Guid.Empty);
						if(idx >= 0)
						{
							// The guid 0 indicate the same device as the trigger
							target.TargetItems[idx] = triggerEvent.SourceId;
						}
						break;
					case ActionTargetType.Unspecified:
						break;
					default:
						throw new NotImplementedException(string.Format(CultureInfo.InvariantCulture,
							"Unexpected action target type specified for action. TargetType: '{0}'", 
							rat.TargetType.ToString()));
				}
			}
			return result;
		}

		/// <summary>
		/// Returns devices of the listed groups and all of their descendant groups, followed by the
		/// directly listed items. Groups are always taken once; allowDuplicates only controls
		/// whether a device found by more than one path is repeated. A target that is not a Device
		/// target gives an empty array.
		/// </summary>
		private Guid[] CreateExpandedDeviceList(ActionTarget actionTarget, bool allowDuplicates)
		{
			ArrayList deviceList = new ArrayList();
			if(actionTarget.TargetType != ActionTargetType.Device)
			{
				return (Guid[])deviceList.ToArray(typeof(Guid));
			}

			ArrayList groups = new ArrayList();
			foreach(Guid group in actionTarget.TargetGroups)
			{
				if(groups.Contains(group) == false)
				{
					groups.Add(group);
					Guid[] desc = this.deviceGroupConfiguration.FindAllDescendantGroupsByGroup(group);
					foreach(Guid d in desc)
					{
						if(groups.Contains(d) == false)
						{
							groups.Add(d);
						}
					}
				}
			}
			foreach(Guid group in groups)
			{
				Guid[] groupDevices = this.deviceGroupConfiguration.FindChildDevicesByGroup(group);
				foreach(Guid groupDevice in groupDevices)
				{
					if(allowDuplicates || deviceList.Contains(groupDevice) == false)
					{
						deviceList.Add(groupDevice);
					}
				}
			}
			foreach(Guid device in actionTarget.TargetItems)
			{
				if(allowDuplicates || deviceList.Contains(device) == false)
				{
					deviceList.Add(device);
				}
			}
			return (Guid[])deviceList.ToArray(typeof(Guid));
		}

		#endregion Action handling

		#endregion Private Methods
	}
}
