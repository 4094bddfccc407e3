/*
 * Connects alarm definitions to an events-and-state session. The constructor builds an
 * EventReceiver, which turns each incoming event into a domain event for the alarm processor, and
 * opens the session with the cached login settings of the master site. StartAsync subscribes every
 * enabled definition and then listens for definition changes, which add, replace or drop
 * subscriptions. StopAsync detaches that listener and removes each tracked subscription.
 * Subscriptions are tracked by alarm definition id in a concurrent dictionary, so each id has at
 * most one recorded rule.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Events.Domain;
using VideoOS.Platform;
using VideoOS.Platform.EventsAndState;
using VideoOS.Platform.Login;
using VideoOS.Central.Util;

namespace VideoOS.EventServer.Alarms.Infrastructure
{
    public class ESSConnector : IDisposable
    {
        private readonly IEventsAndStateSession _session;
        private readonly IEventConverter _eventConverter;
        private readonly Domain.Repository.IAlarmDefinitionsRepository _alarmDefinitionsRepository;
        /// <summary>
        /// Maps an alarm definition id to the rule recorded for it. Only ids present here are
        /// removed from the session.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, SubscriptionRule> _subscribedAlarmDefintions = new ConcurrentDictionary<Guid, SubscriptionRule>();
        /// <summary>
        /// Kept so StopAsync can detach the exact delegate that StartAsync attached.
        /// </summary>
        private EventHandler<AlarmDefinitionModifiedEventArgs> _alarmDefinitionModifiedHandler;


        public ESSConnector(Domain.IAlarmProcessor alarmProcessor, IItemRepository itemRepository, IRestResourceConverter sourceConverter, IEventConverter eventConverter, IEnumerable<IDictTryGetValue<Guid, string>> eventIdToMessageConvertors, IAlarmDefinitionsRepository alarmDefinitionsRepository)
        {
            _eventConverter = eventConverter;
            var eventReceiver = new EventReceiver(alarmProcessor, itemRepository, sourceConverter, _eventConverter, eventIdToMessageConvertors);

            LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.MasterSite);
            _session = EventsAndStateSession.Create(loginSettings, eventReceiver);
            _alarmDefinitionsRepository = alarmDefinitionsRepository;
        }



        private bool disposedValue;
        /// <summary>
        /// Guards StartAsync and StopAsync, so a second call without the other one in between does
        /// nothing.
        /// </summary>
        private bool _started;

        public async Task StartAsync()
        {
            if (!_started)
            {
                // Subscriptions are made one at a time, and each is awaited before the next
                // starts.
                foreach (var ad in _alarmDefinitionsRepository.GetAlarmDefinitions().Where((ad) => ad.Enabled))
                {
                    await SubscribeAlarmDefinitionAsync(ad);
                }

                _alarmDefinitionModifiedHandler = async (x, y) =>
                {
                    try
                    {
                        await OnAlarmDefinitionModified(x, y);
                    }
                    catch (FormatException)
                    {
                        // A definition whose event type is not a GUID is left without a subscription.
                    }
                };
                _alarmDefinitionsRepository.AlarmDefinitionModified += _alarmDefinitionModifiedHandler;
                _started = true;
            }
        }

        public async Task StopAsync()
        {
            if (_started)
            {
                _alarmDefinitionsRepository.AlarmDefinitionModified -= _alarmDefinitionModifiedHandler;
                // Enumerating a ConcurrentDictionary while entries are removed from it does not
                // throw, so each awaited unsubscribe can take its own entry out during the loop.
                foreach (var id in _subscribedAlarmDefintions)
                {
                    await UnsubscribeAlarmDefinitionAsync(id.Key);
                }
                _started = false;
            }
        }

        public async Task SubscribeAlarmDefinitionAsync(Domain.Configuration.AlarmDefinition alarmDefinition)
        {
            // Definitions that are disabled or have no event type are ignored here. Any earlier
            // subscription for that id stays in place.
            if (!string.IsNullOrEmpty(alarmDefinition.EventType) && alarmDefinition.Enabled)
            {
                var tokenSource = new CancellationTokenSource();
                // Any earlier subscription for the same id is removed first, so a Changed
                // definition replaces its rule instead of adding a second one.
                await IfExistsUnsubscribeAlarmDefinitionAsync(alarmDefinition.Id);
                var sources = GetSourceIds(alarmDefinition);
                // Guid.Parse throws FormatException when EventType is not a GUID, and this happens
                // before anything is added to the session.
                var events = GetEventTypesds(alarmDefinition);

                var subscriptionRule = new SubscriptionRule(Modifier.Include, ResourceTypes.Any, SourceIds.Any, EventTypes.Any);

                await _session.AddSubscriptionAsync(new List<SubscriptionRule>()
                {
                    subscriptionRule
                }, tokenSource.Token);

                // The rule is recorded only after the session call completes. If
                // AddSubscriptionAsync throws, the id is not tracked.
                _subscribedAlarmDefintions.AddOrUpdate(alarmDefinition.Id, subscriptionRule, (key, oldValue) => subscriptionRule);
            }
        }

        public async Task UnsubscribeAlarmDefinitionAsync(Guid alarmDefinition)
        {
            await IfExistsUnsubscribeAlarmDefinitionAsync(alarmDefinition);
        }

        private async Task IfExistsUnsubscribeAlarmDefinitionAsync(Guid alarmDefinition)
        {
            if (_subscribedAlarmDefintions.ContainsKey(alarmDefinition))
            {
                var tokenSource = new CancellationTokenSource();
                // ContainsKey is only a quick check and TryRemove decides. When two calls race for
                // one id, only the call that removes the entry calls RemoveSubscriptionAsync.
                if (_subscribedAlarmDefintions.TryRemove(alarmDefinition, out SubscriptionRule removed))
                {
                    await _session.RemoveSubscriptionAsync(alarmDefinition, tokenSource.Token);
                }
            }
        }

        private async Task OnAlarmDefinitionModified(object sender, AlarmDefinitionModifiedEventArgs e)
        {
            // Added and Changed both subscribe enabled definitions and unsubscribe disabled ones,
            // and Removed always unsubscribes. Any other action does nothing.
            switch (e.AlarmDefinitionAction)
            {
                case AlarmDefinitionModifiedEventArgs.Action.Added:
                case AlarmDefinitionModifiedEventArgs.Action.Changed:
                    if (e.AlarmDefinition.Enabled)
                    {
                        await SubscribeAlarmDefinitionAsync(e.AlarmDefinition);
                    }
                    else
                    {
                        await UnsubscribeAlarmDefinitionAsync(e.AlarmDefinition.Id);
                    }
                    break;
                case AlarmDefinitionModifiedEventArgs.Action.Removed:
                    await UnsubscribeAlarmDefinitionAsync(e.AlarmDefinition.Id);
                    break;
            }

        }

        /// <summary>
        /// disposedValue makes repeated calls do nothing. Only the session is released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _session?.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A Guid.Empty among the source ids widens the result to any source. For example, sources
        /// {A, Empty} give SourceIds.Any, while {A, B} give those two ids. An empty source list
        /// contains no Guid.Empty, so it yields an empty id list.
        /// </summary>
        private static SourceIds GetSourceIds(Domain.Configuration.AlarmDefinition alarmDefinition)
        {
            var sources = alarmDefinition.Sources.Select(s => s.ObjectId).ToArray();
            if (!sources.Contains(Guid.Empty))
            {
                return new SourceIds(sources);
            }
            return SourceIds.Any;
        }

        /// <summary>
        /// For the external event id, the event types are the definition's source object ids. For
        /// any other id, the result is the single message id that the event converter returns for
        /// it.
        /// </summary>
        private EventTypes GetEventTypesds(Domain.Configuration.AlarmDefinition alarmDefinition)
        {
            var eventId = Guid.Parse(alarmDefinition.EventType);
            return new EventTypes((eventId.Equals(Events.Domain.Utils.EventMessageIds.ExternalEvent) ? alarmDefinition.Sources.Select(s => s.ObjectId).ToArray() : new Guid[] { _eventConverter.GetMessageId(null, eventId) }));
        }
    }
}
