/*
 * Connects the event type, source and action providers to the management server's rule system
 * through VMO clients, and feeds events into that rule system. Start first loads and reconciles
 * the full configuration, then subscribes to each provider's ConfigurationChange so later changes
 * are pushed through CallWithRetry. Incoming access control and rule engine events are serialized
 * to XML, mapped to a plugin event id, queued in a bulk processor and sent to the server in
 * batches. Each kind of work has its own VMO client, and the two clients used from event threads
 * are guarded by locks. Stop sets a shutdown flag that ends retry loops before it releases
 * subscriptions, providers and clients.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Xml;
using VideoOS.EventServer.AccessControl;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.EventServer.Events.Domain.Processor;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.EventServer.Events.Domain.RuleSystem;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Utilities.BulkProcessing;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using VideoOS.Event.Server.Clients;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.XPCORuleSystem.EventTypeUpdate;
using VideoOS.EventServer.XPCORuleSystem.ActionUpdate;
using VideoOS.EventServer.XPCORuleSystem.EventTypeUpdate;

namespace VideoOS.EventServer.XPCORuleSystem
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
	/// <summary>
	/// Call Start once after construction and Stop before Dispose; Stop disconnects the clients,
	/// while Dispose only disposes them.
	/// </summary>
	internal class XPCORuleSystemManager : IDisposable
	{
		/// <summary>
		/// Supply event types, event groups and state groups; their Ids together form the set of
		/// owned providers passed to the cleanup and update helpers.
		/// </summary>
		private readonly IEnumerable<IDrarivelEventTypeProvider> _eventTypeProviders;
		private readonly IEnumerable<IActionProvider> _actionProviders;
		private readonly IEnumerable<ISourceProvider> _sourceProviders;
		/// <summary>
		/// Filled in Start with the handlers of every action provider, so Stop can stop the same
		/// instances later.
		/// </summary>
		private IEnumerable<IActionHandler<ActionExecutionParams>> _actionHandlers;

		/// <summary>
		/// Kept so Stop and Dispose can end each subscription; Stop also clears them to null.
		/// </summary>
		private IDisposable _ruleConfigurationSubscription;
		private IDisposable _sourceConfigurationSubscription;
		private IDisposable _eventTypeConfigurationSubscription;
		private IDisposable _actionConfigurationSubscription;
		private IDisposable _accessControlEventSubscription;
		private IDisposable _ruleEngineEventSubscription;

		/// <summary>
		/// Guards _eventTriggerVMOClient between batch sends from the bulk processor and
		/// StopVMOClients.
		/// </summary>
		private readonly object _eventTriggerVMOClientLock = new object();
		/// <summary>
		/// Guards _repositoryVMOClient, which TriggerVMOEvent, EnsureRepositoryVmoClientConnection,
		/// the plugin event refresh and StopVMOClients all use.
		/// </summary>
		private readonly object _repositoryVMOClientLock = new object();

		/// <summary>
		/// One client per configuration kind, each passed by ref to CallWithRetry, which creates it
		/// when null and stores it back here.
		/// </summary>
		private IVmoClient _eventTypeUpdateVMOClient;
		private IVmoClient _sourceUpdateVMOClient;
		private IVmoClient _actionUpdateVMOClient;
		private IVmoClient _eventTriggerVMOClient;
		private IVmoClient _repositoryVMOClient;
		private bool _disposed;
		/// <summary>
		/// Volatile because CallWithRetry loops on task pool threads read it while Stop writes it
		/// on another thread.
		/// </summary>
		private volatile bool _shutdown;

		/// <summary>
		/// Maps event messages to type ids and tracks which types are active; ProcessEvents reads
		/// it and UpdateEventTypesAndGroups fills it.
		/// </summary>
		private readonly EventTypeLookupCache _eventTypeCache = new EventTypeLookupCache();
		/// <summary>
		/// Used with Distinct so that groups it counts as equal are reduced to one before they are
		/// keyed by ID.
		/// </summary>
		private readonly EventTypeUpdate.EventGroupComparer _eventGroupComparer = new EventTypeUpdate.EventGroupComparer();
		private readonly BulkProcessor<PluginEventInfo> _eventBulkProcessor;

		internal XPCORuleSystemManager(
			IEnumerable<IDrarivelEventTypeProvider> eventTypeProviders,
			IEnumerable<ISourceProvider> sourceProviders,
			IEnumerable<IActionProvider> actionProviders)
		{
			_eventTypeProviders = eventTypeProviders;
			_sourceProviders = sourceProviders;
			_actionProviders = actionProviders;
			// ProcessQueuedVMOEvents receives batches of queued PluginEventInfo,
			// FailedProcessedEvents reports failed batches, and the last argument caps the batch
			// size.
			_eventBulkProcessor = new BulkProcessor<PluginEventInfo>(ProcessQueuedVMOEvents, FailedProcessedEvents, GetMaxBulkEventSize());
		}

		internal void Start(IObservable<ActionExecutionParams> observableActions,
			IObservable<Unit> observableRuleConfigurationChange, IObservable<EventPattern<BaseEventArgs>> accessControlEventObservable,
			IObservable<EventPattern<BaseEventArgs>> ruleEventObservable)
		{
			// Runs synchronously, so cleanup and the full load finish before any change
			// subscription or event subscription exists.
			InitialConfigurationLoad();

			// Subscribing before each provider's Start means a ConfigurationChange raised during
			// Start is not lost.
			_eventTypeConfigurationSubscription = SubscribeProviders(_eventTypeProviders, UpdateEventTypes);

			foreach (var eventTypeProvider in _eventTypeProviders)
			{
				eventTypeProvider.Start();
			}

			_sourceConfigurationSubscription = SubscribeProviders(_sourceProviders, UpdateSources);
			foreach (var sourceProvider in _sourceProviders)
			{
				sourceProvider.Start();
			}

			_actionConfigurationSubscription = SubscribeProviders(_actionProviders, UpdateActions);
			// Each handler is started with the shared action stream before its provider starts,
			// and all handlers are collected for Stop.
			var actionHandlers = new List<IActionHandler<ActionExecutionParams>>();
			foreach (var actionProvider in _actionProviders)
			{
				var handlers = actionProvider.GetActionHandlers();
				foreach (var actionHandler in handlers)
				{
					actionHandler.Start(observableActions);
				}
				actionHandlers.AddRange(handlers);
				actionProvider.Start();
			}
			_actionHandlers = actionHandlers;

			// Errors in this stream end the subscription for good; they are only logged.
			_ruleConfigurationSubscription = observableRuleConfigurationChange.Subscribe(u => UpdateRuleConfiguration(), ex => WriteError("Used rule event subscription stopped. Event server restart is needed to reestablish the functionality", ex));

			// ObserveOn moves the event work to the task pool so the publishing thread does not
			// wait on serialization or VMO lookups.
			_accessControlEventSubscription = accessControlEventObservable.ObserveOn(TaskPoolScheduler.Default).Subscribe(a => ProccessAccessControlEvents(a), ex => WriteError("Access control event subscription stopped. No events will get pushed to the rule system. Event server restart is needed to reestablish the functionality", ex));

			_ruleEngineEventSubscription = ruleEventObservable.ObserveOn(TaskPoolScheduler.Default).Subscribe(a => ProccessRuleEngineEvents(a), ex => WriteError("Rule event subscription stopped. No events will get pushed to the rule system. Event server restart is needed to reestablish the functionality", ex));
		}

		internal void Stop()
		{
			// Set first so that any CallWithRetry loop still running exits at its next check
			// instead of retrying against a server that is going away.
			_shutdown = true;

			// Event inputs are cut first so no new events are queued while providers and clients
			// shut down.
			if (_ruleEngineEventSubscription != null)
			{
				_ruleEngineEventSubscription.Dispose();
				_ruleEngineEventSubscription = null;
			}

			if (_accessControlEventSubscription != null)
			{
				_accessControlEventSubscription.Dispose();
				_accessControlEventSubscription = null;
			}

			// Providers are stopped before their change subscriptions are disposed.
			if (_eventTypeProviders != null)
			{
				foreach (var eventTypeProvider in _eventTypeProviders)
				{
					eventTypeProvider.Stop();
				}
			}

			if (_sourceProviders != null)
			{
				foreach (var sourceProvider in _sourceProviders)
				{
					sourceProvider.Close();
				}
			}

			if (_actionProviders != null)
			{
				foreach (var actionProvider in _actionProviders)
				{
					actionProvider.Close();
				}
			}

			if (_actionHandlers != null)
			{
				foreach (var actionHandler in _actionHandlers)
				{
					actionHandler.Stop();
				}
			}

			if (_ruleConfigurationSubscription != null)
			{
				_ruleConfigurationSubscription.Dispose();
				_ruleConfigurationSubscription = null;
			}

			if (_sourceConfigurationSubscription != null)
			{
				_sourceConfigurationSubscription.Dispose();
				_sourceConfigurationSubscription = null;
			}

			if (_actionConfigurationSubscription != null)
			{
				_actionConfigurationSubscription.Dispose();
				_actionConfigurationSubscription = null;
			}

			if (_eventTypeConfigurationSubscription != null)
			{
				_eventTypeConfigurationSubscription.Dispose();
				_eventTypeConfigurationSubscription = null;
			}

			// Clients are released last because provider shutdown above may still raise updates
			// that use them.
			StopVMOClients();
		}

		/// <summary>
		/// The three update clients are used only by the configuration paths, which are stopped by
		/// now, so they are released without a lock.
		/// </summary>
		private void StopVMOClients()
		{
			if (_eventTypeUpdateVMOClient != null)
			{
				_eventTypeUpdateVMOClient.ServerConnection.Disconnect();
				_eventTypeUpdateVMOClient.Dispose();
				_eventTypeUpdateVMOClient = null;
			}

			if (_sourceUpdateVMOClient != null)
			{
				_sourceUpdateVMOClient.ServerConnection.Disconnect();
				_sourceUpdateVMOClient.Dispose();
				_sourceUpdateVMOClient = null;
			}

			if (_actionUpdateVMOClient != null)
			{
				_actionUpdateVMOClient.ServerConnection.Disconnect();
				_actionUpdateVMOClient.Dispose();
				_actionUpdateVMOClient = null;
			}

			// Taken so a batch send in progress finishes before its client is disconnected and set
			// to null.
			lock (_eventTriggerVMOClientLock)
			{
				if (_eventTriggerVMOClient != null)
				{
					_eventTriggerVMOClient.ServerConnection.Disconnect();
					_eventTriggerVMOClient.Dispose();
					_eventTriggerVMOClient = null;
				}
			}
			lock (_repositoryVMOClientLock)
			{
				if (_repositoryVMOClient != null)
				{
					_repositoryVMOClient.ServerConnection.Disconnect();
					_repositoryVMOClient.Dispose();
					_repositoryVMOClient = null;
				}
			}
		}

		#region Event Bulk Processing

		private void FailedProcessedEvents(Exception ex, PluginEventInfo[] failedEvents)
		{
			// Only the count and message are logged at debug level; the events are not queued
			// again here.
			if (failedEvents != null && failedEvents.Length > 0)
			{
				Log.Debug(nameof(XPCORuleSystemManager), string.Format(CultureInfo.InvariantCulture,
					"Error sending {0} events to Management Server. Exception message: {1}", failedEvents.Length,
					ex.Message));
			}
		}

		private static int GetMaxBulkEventSize()
		{
			// Default batch size; for example a setting of "0" or "-5" parses and then falls back
			// to 1000, and a missing or empty setting keeps 1000.
			int maxBulkEventSize = 1000;
			var maxEventPerBulk = ConfigurationManager.AppSettings["XpcoRuleEngineMaxEventBulkSize"];
			if (!string.IsNullOrEmpty(maxEventPerBulk))
			{
				if (int.TryParse(maxEventPerBulk, out maxBulkEventSize))
				{
					if (maxBulkEventSize < 1)
					{
						maxBulkEventSize = 1000;
					}
				}
			}

			return maxBulkEventSize;
		}

		#endregion

		#region Rule Event Subscriptions

		private void ProccessAccessControlEvents(EventPattern<BaseEventArgs> eventPattern)
		{
			var baseEventArgs = eventPattern.EventArgs;
			if (baseEventArgs != null)
			{
				// Any exception other than OutOfMemoryException is logged with every event name in
				// the batch, and the rest of the batch is dropped.
				CallWithCatch(ProcessAccessControlEvents, e => string.Format(CultureInfo.CurrentCulture, "Failed to trigger event(s) in rule system. The event(s) were not processed in the rule system. Event(s) = {0}", GetEventNames(e)), baseEventArgs.BaseEvents);
			}
		}

		private object ProcessAccessControlEvents(ICollection<BaseEvent> baseEvents)
		{
			// Events that fail to serialize are skipped; the error was already logged by
			// TrySerializeEvent.
			foreach (var bEvent in baseEvents)
			{
				if (TrySerializeEvent(bEvent, out var serializedEvent))
				{
					// Needs an AccessControlEvent with a full source chain, because the source's
					// ObjectId becomes the SourceId of every triggered event.
					if (bEvent is AccessControlEvent accessControlEvent
						&& accessControlEvent.EventHeader != null
						&& accessControlEvent.EventHeader.Source != null
						&& accessControlEvent.EventHeader.Source.FQID != null)
					{
						// Related items of a device kind are split by FolderType, like the
						// analytics references in ProcessEvents; items of other kinds are ignored.
						var relatedDevices = new List<Guid>();
						var relatedDeviceGroups = new List<Guid>();
						if (accessControlEvent.RelatedSurveillanceItems != null)
						{
							foreach (var sourceDevice in accessControlEvent.RelatedSurveillanceItems)
							{
								if (sourceDevice.Kind.IsDeviceKind())
								{
									if (sourceDevice.FolderType == FolderType.No)
									{
										// FQID is a single device, no folder
										relatedDevices.Add(sourceDevice.ObjectId);
									}
									else
									{
										// FQID is part of a group of devices. FolderType.Camera, FolderType.Microphone etc 
										relatedDeviceGroups.Add(sourceDevice.ObjectId);
									}
								}
							}
						}
						// One trigger for the event type and one per category, all with the same
						// payload; an event with two categories is queued three times.
						TriggerVMOEvent(accessControlEvent.AccessControlEventTypeId, serializedEvent, accessControlEvent.EventHeader.Source.FQID.ObjectId, relatedDevices.ToArray(), relatedDeviceGroups.ToArray());

						foreach (var eventCategory in accessControlEvent.EventCategories)
						{
							TriggerVMOEvent(eventCategory, serializedEvent, accessControlEvent.EventHeader.Source.FQID.ObjectId, relatedDevices.ToArray(), relatedDeviceGroups.ToArray());
						}
					}
					else
					{
						Log.Debug(nameof(XPCORuleSystemManager), string.Format(CultureInfo.CurrentCulture, "Failed to trigger event against the rule system. Invalid event, missing source. Event = {0}", bEvent?.EventHeader != null ? bEvent.EventHeader.Message : "<Unknown>"));
					}
				}
			}

			return null;
		}

		private void ProccessRuleEngineEvents(EventPattern<BaseEventArgs> eventPattern)
		{
			var baseEventArgs = eventPattern.EventArgs;
			if (baseEventArgs != null)
			{
				// Same error handling as the access control path, but through ProcessEvents, which
				// needs the message id resolved from the type cache.
				CallWithCatch(ProcessEvents, e => string.Format(CultureInfo.CurrentCulture, "Failed to trigger events in rule system. The events was not process in the rule system. Events = {0}", GetEventNames(e)), baseEventArgs.BaseEvents);
			}
		}

		private static bool TrySerializeEvent(BaseEvent bEvent, out string serializedEvent)
		{
			Exception ex;
			try
			{
				var sb = new StringBuilder();

				// The serializer comes from SerializerFactory for the runtime type, so derived
				// event types serialize with their own fields.
				using (var xmlWriter = XmlWriter.Create(sb))
				{
					// Only the four exception types below are caught; any other one escapes to the
					// CallWithCatch around the caller and ends that batch.
					var serializer = SerializerFactory.Create(bEvent.GetType());
					serializer.WriteObject(xmlWriter, bEvent);
				}

				serializedEvent = sb.ToString();

				return true;
			}
			catch (ArgumentException e)
			{
				ex = e;
			}
			catch (InvalidDataContractException e)
			{
				ex = e;
			}
			catch (SerializationException e)
			{
				ex = e;
			}
			catch (QuotaExceededException e)
			{
				ex = e;
			}

			// The event and its header may be null here, so each part falls back to "<null>" in
			// the log text.
			var eventType = bEvent?.EventHeader?.Type != null ? bEvent.EventHeader.Type : "<null>";
			var eventMessage = bEvent?.EventHeader?.Message != null ? bEvent.EventHeader.Message : "<null>";
			WriteError(string.Format(CultureInfo.CurrentCulture, "Error serializing event. Type: '{0}', Message: '{1}'", eventType, eventMessage), ex);

			serializedEvent = null;
			return false;
		}

		private object ProcessEvents(ICollection<BaseEvent> baseEvents)
		{
			foreach (var bEvent in baseEvents)
			{
				// The source FQID is needed both for the type lookup by Kind and for the SourceId
				// sent to the server.
				if (bEvent.EventHeader != null && bEvent.EventHeader.Source != null &&
					bEvent.EventHeader.Source.FQID != null)
				{
					var messageId = bEvent.EventHeader.MessageId;
					// An empty MessageId is resolved from the message text and source kind; if the
					// lookup also yields Guid.Empty the event falls to the log branch below.
					if (messageId.Equals(Guid.Empty))
					{
						//If invalid messageId, check if message match a DRARIVEL message id
						messageId = _eventTypeCache.LookupIdFromMessage(bEvent.EventHeader.Message, bEvent.EventHeader.Source.FQID.Kind);
					}

					// Only ids the cache marks active are sent; an unknown or inactive id is
					// logged as a clashing message and dropped.
					if (!messageId.Equals(Guid.Empty) && _eventTypeCache.IsActiveEventType(messageId))
					{
						if (TrySerializeEvent(bEvent, out var serializedEvent))
						{

							var relatedDevices = new List<Guid>();
							var relatedDeviceGroups = new List<Guid>();
							var analyticsEvent = bEvent as AnalyticsEvent;
							// For example, a camera source adds its own ObjectId to
							// relatedDevices, and each device reference of an AnalyticsEvent adds
							// either a device or a device group.
							if (bEvent.EventHeader.Source.FQID.Kind.IsDeviceKind())
							{
								relatedDevices.Add(bEvent.EventHeader.Source.FQID.ObjectId);
							}
							if (analyticsEvent?.ReferenceList != null)
							{
								foreach (var reference in analyticsEvent.ReferenceList)
								{
									if (reference?.FQID != null && reference.FQID.Kind.IsDeviceKind())
									{
										if (reference.FQID.FolderType == FolderType.No)
										{
											// FQID is a single device, no folder
											relatedDevices.Add(reference.FQID.ObjectId);
										}
										else
										{
											// FQID is part of a group of devices. FolderType.Camera, FolderType.Microphone etc 
											relatedDeviceGroups.Add(reference.FQID.ObjectId);
										}
									}
								}
							}

							// Queues the event and returns; the server call happens later in a
							// batch.
							TriggerVMOEvent(messageId, serializedEvent, bEvent.EventHeader.Source.FQID.ObjectId, relatedDevices.ToArray(), relatedDeviceGroups.ToArray());
						}
					}
					else
					{
						Log.Debug(nameof(XPCORuleSystemManager), string.Format(CultureInfo.CurrentCulture, "Failed to trigger event against the rule system. Clashing event message. Event = {0}", bEvent.EventHeader.Message));
					}
				}
				else
				{
					Log.Debug(nameof(XPCORuleSystemManager), string.Format(CultureInfo.CurrentCulture, "Failed to trigger event against the rule system. Invalid event, missing source. Event = {0}", bEvent.EventHeader != null ? bEvent.EventHeader.Message : "<Unknown>"));
				}
			}

			return null;
		}

		private void TriggerVMOEvent(Guid eventTypeId, string sourceEvent, Guid sourceId, Guid[] relatedDevices, Guid[] relatedDeviceGroups)
		{
			try
			{
				// The lock is held while the client is ensured and used for the lookup;
				// EnsureRepositoryVmoClientConnection takes the same lock again, which Monitor
				// allows on the same thread.
				lock (_repositoryVMOClientLock)
				{
					_repositoryVMOClient = EnsureRepositoryVmoClientConnection();

					if (_repositoryVMOClient != null)
					{
						// The id must be a plugin event the server knows; otherwise the event is
						// logged and not queued.
						var eventType = _repositoryVMOClient.Repositories.GetObjectById<PluginEvent>(eventTypeId, false);
						if (eventType != null)
						{
							var isDeviceEvent = false;
							// It counts as a device event only when the plugin event is a
							// DRARIVELDeviceEvent and at least one related device was found.
							if (eventType is DRARIVELDeviceEvent && relatedDevices.Length > 0)
							{
								isDeviceEvent = true;
							}
							var singlEvent = new PluginEventInfo
							{
								PluginEventId = eventTypeId,
								SourceId = sourceId,
								CustomData = sourceEvent,
								MetadataDeviceIds = relatedDevices,
								MetadataDeviceGroupIds = relatedDeviceGroups,
								IsDeviceEvent = isDeviceEvent
							};

							// Enqueuing only adds to the bulk processor's queue; sending happens
							// in ProcessQueuedVMOEvents.
							_eventBulkProcessor.EnqueueItem(singlEvent);
						}
						else
						{
							Log.Error(nameof(XPCORuleSystemManager), "Failed to enqueue event. Failed to lookup event in VMO");
						}
					}
					else
					{
						Log.Error(nameof(XPCORuleSystemManager), "Failed to enqueue event. Failed to create client");
					}
				}
			}
			catch (VmoException e)
			{
				WriteError("Failed to enqueue event", e);
			}
		}

		private void ProcessQueuedVMOEvents(PluginEventInfo[] events)
		{
			// A null or empty batch is logged and skipped without touching the client.
			if (events == null || events.Length == 0)
			{
				Log.Error(nameof(XPCORuleSystemManager), "Failed to trigger events against the rule system. No events to trigger");
				return;
			}

			try
			{
				lock (_eventTriggerVMOClientLock)
				{
					// The client is created on first use and reopened if its connection was
					// closed, for example after Stop or a failed call.
					if (_eventTriggerVMOClient == null)
					{
						_eventTriggerVMOClient = EventServerVmoClientFactory.CreateVmoClient();
					}
					else if (!_eventTriggerVMOClient.ServerConnection.IsOpen)
					{
						_eventTriggerVMOClient.ServerConnection.Connect();
					}

					if (_eventTriggerVMOClient != null)
					{
						var proxy = _eventTriggerVMOClient.ServerConnection.GetClientProxy<ManagementServerProxy>();
						// The whole batch goes in one proxy call; a VmoException is logged below,
						// and other exceptions leave this method.
						proxy.TriggerPluginEventBulk(events.ToArray());
					}
					else
					{
						Log.Error(nameof(XPCORuleSystemManager), "Failed to trigger events against the rule system. Failed to create client");
					}
				}
			}
			catch (VmoException e)
			{
				WriteError("Failed to trigger events against the rule system", e);
			}
		}

		#endregion

		#region Update VMO

		private void InitialConfigurationLoad()
		{
			Log.Info(this, "XPCO rule config initial load started.");

			// Cleanup runs against the full set of provider Ids before any provider's data is
			// written.
			CleanupEventTypes();
			CleanupSources();
			CleanupActions();

			// Each provider is loaded with initial set to true, so a provider that reports nothing
			// yet is skipped instead of clearing its entries.
			foreach (var provider in _eventTypeProviders)
			{
				UpdateEventTypesWithCatch(provider, true);
			}

			foreach (var provider in _sourceProviders)
			{
				UpdateSourceWithCatch(provider, true);
			}

			foreach (var provider in _actionProviders)
			{
				UpdateActionsWithCatch(provider, true);
			}

			Log.Info(this, "XPCO rule config initial load complete.");
		}

		private void UpdateEventTypes(EventPattern<object> providerArgs)
		{
			UpdateEventTypesAndGroups(providerArgs.Sender as IDrarivelEventTypeProvider, false);
		}

		private void UpdateEventTypesWithCatch(IDrarivelEventTypeProvider provider, bool initial)
		{
			CallWithCatch(UpdateEventTypesAndGroups, (p, i) => string.Format(CultureInfo.CurrentCulture, "Failed to update events from provider = {0}", provider.Name), provider, initial);
		}

		private object UpdateEventTypesAndGroups(IDrarivelEventTypeProvider provider, bool initial)
		{
			// Materialized once because the lists are counted, logged and handed to the helper.
			var eventTypes = provider.GetEventTypes().ToList();
			// ToDictionary would throw on a repeated key, so groups are first reduced with the
			// comparer and then keyed by ID.
			var eventGroups = provider.GetEventGroups().Distinct(_eventGroupComparer).ToDictionary(g => g.ID);
			var stateGroups = provider.GetStateGroups().ToList();

			if (initial && !eventTypes.Any() && eventGroups.Count == 0 && !stateGroups.Any())
			{
				// The producer has not been registered yet
				return null;
			}

			//Do not update cache for access control events.
			if (provider.Id != AccessControl.EventServerPluginIntegration.AccessControlPluginDefinition.PluginDefinitionId)
				_eventTypeCache.UpdateCache(eventTypes.Select(e => e.EventType), provider.Id);

			// Logged after the cache update and before the server update, which may block while
			// CallWithRetry retries.
			Log.Info(this, $"Updating {eventTypes.Count()} event types, {eventGroups.Count} event groups " +
						   $"and {stateGroups.Count()} state groups from {provider.Name}.");

			// _shutdown is passed as a copy; CallWithRetry also reads the field so a later Stop
			// still ends its loop.
			CallWithRetry<object>(client =>
			{
				EventUpdateHelper.UpdateVMOEvents(client, provider, eventTypes, eventGroups,
					new HashSet<Guid>(_eventTypeProviders.Select(p => p.Id)));

				return null;
			}, _shutdown, ref _eventTypeUpdateVMOClient);

			// State groups are written after the event types, through a separate helper that does
			// not use the update client.
			Event.Server.XPCORuleSystem.EventTypeUpdate.StateGroupUpdateHelper.AddOrUpdateStateGroups(stateGroups);

			// Refreshes the plugin events on the repository client, if one exists, so
			// TriggerVMOEvent's lookups by id can find the new event types.
			lock (_repositoryVMOClientLock)
			{
				_repositoryVMOClient?.ManagementServer.PluginEvents.Refresh(true);
			}

			Log.Info(this, "Done updating event types from " + provider.Name + ".");

			return null;
		}

		private void CleanupEventTypes()
		{
			CallWithRetry<object>(client =>
			{
				EventUpdateHelper.CleanupVMOEvents(client,
					new HashSet<Guid>(_eventTypeProviders.Select(p => p.Id)));

				return null;
			}, _shutdown, ref _eventTypeUpdateVMOClient);
		}

		private void UpdateSources(EventPattern<object> providerArgs)
		{
			UpdateSourceWithCatch(providerArgs.Sender as ISourceProvider, false);
		}

		private void UpdateSourceWithCatch(ISourceProvider provider, bool initial)
		{
			CallWithCatch(UpdateSources, (p, i) => string.Format(CultureInfo.CurrentCulture, "Failed to update actions from provider = {0}", provider.Name), provider, initial);
		}

		private object UpdateSources(ISourceProvider provider, bool initial)
		{
			var eventSources = provider.GetEventSources();
			// On the initial load an empty list is skipped; a later change with an empty list is
			// still passed to the helper.
			if (!initial || eventSources.Any())
			{
				Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Updating {0} event sources from {1}.", eventSources.Count(), provider.Name));

				CallWithRetry<object>(client =>
				{
					// The last argument is true when the provider's configuration can change while
					// offline or when this is not the initial load.
					SourceUpdateHelper.UpdateVMOSources(client, eventSources, provider.Id,
						new HashSet<Guid>(_sourceProviders.Select(p => p.Id)),
						provider.ConfigurationCanChangeWhileOffline || !initial);

					return null;
				}, _shutdown, ref _sourceUpdateVMOClient);

				Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Done updating event sources from {0}.", provider.Name));
			}

			return null;
		}

		private void CleanupSources()
		{
			CallWithRetry<object>(client =>
			{
				SourceUpdateHelper.CleanupVMOSources(client,
					new HashSet<Guid>(_sourceProviders.Select(p => p.Id)));

				return null;
			}, _shutdown, ref _sourceUpdateVMOClient);
		}

		private void UpdateActions(EventPattern<object> providerArgs)
		{
			UpdateActionsWithCatch(providerArgs.Sender as IActionProvider, false);
		}

		private void UpdateActionsWithCatch(IActionProvider provider, bool initial)
		{
			CallWithCatch(UpdateActions, (p, i) => string.Format(CultureInfo.CurrentCulture, "Failed to update actions from provider = {0}", provider.Name), provider, initial);
		}

		private object UpdateActions(IActionProvider provider, bool initial)
		{
			var actionDefinitions = provider.GetActionDefinitions();
			// Same rule as sources: an empty list is ignored only during the initial load.
			if (!initial || actionDefinitions.Any())
			{
				Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Updating {0} actions from {1}.", actionDefinitions.Count(), provider.Name));

				CallWithRetry<object>(client =>
				{
					ActionUpdateHelper.UpdateVMOActions(client, provider, actionDefinitions,
						new HashSet<Guid>(_actionProviders.Select(p => p.Id)));

					return null;
				}, _shutdown, ref _actionUpdateVMOClient);

				Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Done updating actions from {0}.", provider.Name));
			}

			return null;
		}

		private void CleanupActions()
		{
			CallWithRetry<object>(client =>
			{
				ActionUpdateHelper.CleanupVMOActions(client,
					new HashSet<Guid>(_actionProviders.Select(p => p.Id)));

				return null;
			}, _shutdown, ref _actionUpdateVMOClient);
		}

		private static void UpdateRuleConfiguration()
		{
			//internal rule configuration updated (rules, schedules)
		}

		/// <summary>
		/// Returns null after logging when creating or connecting fails; the field may still hold
		/// the unconnected client.
		/// </summary>
		private IVmoClient EnsureRepositoryVmoClientConnection()
		{
			try
			{
				lock (_repositoryVMOClientLock)
				{
					if (_repositoryVMOClient == null)
					{
						_repositoryVMOClient = EventServerVmoClientFactory.CreateVmoClient();
					}
					else if (!_repositoryVMOClient.ServerConnection.IsOpen)
					{
						_repositoryVMOClient.ServerConnection.Connect();
					}

					return _repositoryVMOClient;
				}
			}
			catch (VmoException e)
			{
				WriteError("Failed to create Vmo client", e);
			}

			return null;
		}

		/// <summary>
		/// Runs the call against the given client, creating it when null and reconnecting it when
		/// its connection is closed. A TimeoutException or CommunicationException disconnects the
		/// client and loops to try again after a short pause, with no retry limit. FaultException and
		/// VmoException go straight to the caller, since retrying them is not expected to help. The
		/// client is passed by ref so a newly created instance is stored back in the caller's
		/// field. When the loop does not run, default(T) is returned.
		/// </summary>
		private T CallWithRetry<T>(Func<IVmoClient, T> call, bool shutDown, ref IVmoClient client)
		{
			// shutDown is a copy of the flag taken when the call was made, so the field is also
			// checked to see a Stop that happens while it is retrying.
			while (!shutDown && !_shutdown)
			{
				try
				{
					// Each pass first makes sure there is a client with an open connection before
					// running the call.
					if (client == null)
					{
						client = EventServerVmoClientFactory.CreateVmoClient();
					}
					else if (!client.ServerConnection.IsOpen)
					{
						client.ServerConnection.Connect();
					}

					return call(client);
				}
				catch (FaultException)
				{
					throw;
				}
				catch (TimeoutException e)
				{
					// The failed connection is dropped before the pause; the next pass reconnects
					// it when IsOpen reports it closed.
					if (client != null)
					{
						client.ServerConnection.Disconnect();
					}
					Log.Info(nameof(XPCORuleSystemManager), string.Format(CultureInfo.CurrentCulture, "Retrying vmo update. Exception: {0}", e));
				}
				catch (CommunicationException e)
				{
					if (client != null)
					{
						client.ServerConnection.Disconnect();
					}
					Log.Info(nameof(XPCORuleSystemManager), string.Format(CultureInfo.CurrentCulture, "Retrying vmo update. Exception: {0}", e));
				}
				catch (VmoException)
				{
					throw;
				}

				// The pause is skipped when Stop has been called, so the loop condition ends the
				// retry at once.
				if (!_shutdown)
				{
					Thread.Sleep(1000);
				}
			}

			return default(T);
		}

		/// <summary>
		/// Turns any exception except OutOfMemoryException into a logged error and returns
		/// default(T), so provider and event streams keep running.
		/// </summary>
		private static T CallWithCatch<TArgs, T>(Func<TArgs, T> call, Func<TArgs, string> exceptionText, TArgs args)
		{
			try
			{
				return call(args);
			}
			catch (Exception e)
			{
				// Rethrown because the process cannot go on without memory.
				if (e is OutOfMemoryException)
				{
					// There is no reason to continue; the service will exit
					throw;
				}

				WriteError(exceptionText(args), e);
			}

			return default(T);
		}

		private static T CallWithCatch<A1, A2, T>(Func<A1, A2, T> call, Func<A1, A2, string> exceptionText, A1 arg1, A2 arg2)
		{
			try
			{
				return call(arg1, arg2);
			}
			catch (Exception e)
			{
				if (e is OutOfMemoryException)
				{
					// There is no reason to continue; the service will exit
					throw;
				}

				WriteError(exceptionText(arg1, arg2), e);
			}

			return default(T);
		}

		/// <summary>
		/// Merges ConfigurationChange from all given providers into one stream; the Sender of each
		/// EventPattern is the provider that raised it.
		/// </summary>
		private static IDisposable SubscribeProviders<T>(IEnumerable<T> providers, Action<EventPattern<object>> updateFunc)
			where T : IConfiguration
		{
			var observations = new List<IObservable<EventPattern<object>>>();

			foreach (var provider in providers)
			{
				// FromEventPattern attaches the handler only on subscription and detaches it when
				// the merged subscription is disposed.
				observations.Add(Observable.FromEventPattern(h => provider.ConfigurationChange += h, h => provider.ConfigurationChange -= h));
			}

			// Updates run on the task pool, so an update from one provider can run while another
			// is still in progress.
			return Observable.Merge(observations).ObserveOn(TaskPoolScheduler.Default).Subscribe(a =>
			{
				updateFunc(a);
			}, ex =>
			{
				WriteError("XPCO Rule config subscription stopped.", ex);
			});
		}

		#endregion

		private static string GetEventNames(ICollection<BaseEvent> baseEvents)
		{
			// Reads EventHeader.Message of each event and joins them with ", " for error logs.
			return string.Join(", ", baseEvents.Select(e => e.EventHeader.Message));
		}

		private static void WriteError(string errorText, Exception ex)
		{
			Log.Error(nameof(XPCORuleSystemManager), errorText, ex);
		}

		#region IDisposable implementation

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The flag makes a repeat call a no-op; unlike StopVMOClients, this path only disposes
			// the clients and does not disconnect them first.
			if (!_disposed)
			{
				if (disposing)
				{
					// Dispose all managed objects here
					if (_ruleEngineEventSubscription != null)
					{
						_ruleEngineEventSubscription.Dispose();
					}

					if (_accessControlEventSubscription != null)
					{
						_accessControlEventSubscription.Dispose();
					}

					if (_ruleConfigurationSubscription != null)
					{
						_ruleConfigurationSubscription.Dispose();
					}

					if (_sourceConfigurationSubscription != null)
					{
						_sourceConfigurationSubscription.Dispose();
					}

					if (_actionConfigurationSubscription != null)
					{
						_actionConfigurationSubscription.Dispose();
					}

					if (_eventTypeConfigurationSubscription != null)
					{
						_eventTypeConfigurationSubscription.Dispose();
					}

					if (_eventTypeUpdateVMOClient != null)
					{
						_eventTypeUpdateVMOClient.Dispose();
					}

					if (_sourceUpdateVMOClient != null)
					{
						_sourceUpdateVMOClient.Dispose();
					}

					if (_actionUpdateVMOClient != null)
					{
						_actionUpdateVMOClient.Dispose();
					}

					if (_eventTriggerVMOClient != null)
					{
						_eventTriggerVMOClient.Dispose();
					}
					if (_repositoryVMOClient != null)
					{
						_repositoryVMOClient.Dispose();
					}
					// The bulk processor is disposed last, after every client it might send
					// through.
					if (_eventBulkProcessor != null)
					{
						_eventBulkProcessor.Dispose();
					}
				}
				_disposed = true;
			}
		}

		#endregion
	}
}
