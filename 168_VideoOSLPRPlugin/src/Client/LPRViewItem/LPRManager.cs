/*
 * Keeps a per-video-source cache of licence plate recognition events that servers push, and wraps
 * the message requests the view item sends for sites, video sources, lists and search filters.
 * Init only registers for the communication-ready message. When that message arrives, the handler
 * drops its own registration and subscribes a new-events filter on the server of each site,
 * keeping each subscription with its server id. Incoming analytics events of the LPR type are
 * keyed by the id of their LPR source rule, appended to a capped list and raised again through
 * LPREventReceived. Close removes every subscription and empties the cache, and every access to
 * the cache takes a lock on the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.LPR.Plugin.Client.LPRViewItem
{
    internal class LPRManager
    {
        #region Public methods
        /// <summary>
        /// Per-server subscriptions are made later, in MessageCommunicationInitialized, so the
        /// cache stays empty until the communication-ready message arrives.
        /// </summary>
        internal void Init()
        {
            _messageCommunicationInitializedReceiver = EnvironmentManager.Instance.RegisterReceiver(MessageCommunicationInitialized, new MessageIdFilter(MessageIds.MessageCommunicationInitialized));
        }

        /// <summary>
        /// Runs at most once per registration. For each site it looks up the server item; when one
        /// exists, it starts that server's communication and adds a new-events filter, keeping the
        /// registration object for Close. Sites with no server item in the configuration are
        /// skipped.
        /// </summary>
        private object MessageCommunicationInitialized(Message message, FQID destination, FQID sender)
        {
            // Unregistering first means a repeated communication-ready message cannot subscribe
            // the same servers a second time.
            EnvironmentManager.Instance.UnRegisterReceiver(_messageCommunicationInitializedReceiver);
            _messageCommunicationInitializedReceiver = null;

            var sites = GetAllSites();
            if (sites.Any())
            {
                foreach (var site in sites)
                {
                    var serverItem = VideoOS.Platform.Configuration.Instance.GetItem(site.Id, Kind.Server);
                    if (serverItem != null)
                    {
                        // The server's communication is started before Get is asked for its
                        // manager.
                        MessageCommunicationManager.Start(serverItem.FQID.ServerId);
                        // The filter passes on to NewEventIndicationHandler only new-events
                        // indications of the LPR event type.
                        var registrationObject = MessageCommunicationManager.Get(serverItem.FQID.ServerId).RegisterCommunicationFilter(NewEventIndicationHandler, new CommunicationIdFilter(NewEventsIndicationId, LPREventType));
                        // The server id is stored beside the registration so that Close can find
                        // the matching manager to unregister from.
                        _newEventIndicationHandlerMessageCommunicationFilterObjects.Add(new Tuple<ServerId, object>(serverItem.FQID.ServerId, registrationObject));
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Close can run before the communication-ready message arrives; in that case the pending
        /// receiver is still removed. Each stored filter is then unregistered from its server's
        /// manager, skipping servers for which Get returns null. The subscription list and the
        /// cache are emptied, so a later Init starts from nothing.
        /// </summary>
        internal void Close()
        {
            if (_messageCommunicationInitializedReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_messageCommunicationInitializedReceiver);
                _messageCommunicationInitializedReceiver = null;
            }
            foreach (var tuple in _newEventIndicationHandlerMessageCommunicationFilterObjects)
            {
                var serverFilter = MessageCommunicationManager.Get(tuple.Item1);
                serverFilter?.UnRegisterCommunicationFilter(tuple.Item2);
            }

            _newEventIndicationHandlerMessageCommunicationFilterObjects.Clear();
            
            lock (_lprEventCache)
            {
                _lprEventCache.Clear();
            }
        }

        /// <summary>
        /// Returns a copy of the cached events for the source, oldest first, taken under the lock
        /// so the caller can enumerate it while the handler keeps adding. An unknown id gives an
        /// empty list.
        /// </summary>
        internal IEnumerable<LPREvent> GetLPREvents(Guid videoSourceId)
        {
            var result = new List<LPREvent>();
            lock (_lprEventCache)
            {
                if (_lprEventCache.TryGetValue(videoSourceId, out var lprEvents))
                {
                    result.AddRange(lprEvents);
                }
            }
            return result;
        }

        /// <summary>
        /// Sends the get-all-sites request and returns the site list from the first response that
        /// deserializes to a non-null value. With no responses, or none usable, the result is an
        /// empty list.
        /// </summary>
        internal static IEnumerable<SiteInfo> GetAllSites()
        {
            var message = new Message(MessageIds.GetAllSitesMessageId, new GetAllSitesParams().Serialize());
            foreach (var response in EnvironmentManager.Instance.SendMessage(message))
            {
                var getAllSitesResponse = GetAllSitesResponse.Deserialize(response as string);
                if (getAllSitesResponse != null)
                {
                    return getAllSitesResponse.SiteInfos;
                }
            }
            return new List<SiteInfo>();
        }

        /// <summary>
        /// Same pattern as GetAllSites, but the request carries one site id.
        /// </summary>
        internal static IEnumerable<SiteInfo> GetSites(Guid siteId)
        {
            var message = new Message(MessageIds.GetSitesMessageId, new GetSitesParams { SiteId = siteId }.Serialize());
            foreach (var response in EnvironmentManager.Instance.SendMessage(message))
            {
                var getSitesResponse = GetSitesResponse.Deserialize(response as string);
                if (getSitesResponse != null)
                {
                    return getSitesResponse.SiteInfos;
                }
            }
            return new List<SiteInfo>();
        }

        /// <summary>
        /// Only the first response is read. With no response at all the caller gets null and must
        /// check for it before use.
        /// </summary>
        internal static GetVideoSourcesResponse GetVideoSources(Guid siteId)
        {
            var message = new Message(MessageIds.GetVideoSourcesMessageId, new GetVideoSourcesParams { SiteId = siteId }.Serialize());
            var responses = EnvironmentManager.Instance.SendMessage(message);
            if (responses.Count > 0)
            {
                return GetVideoSourcesResponse.Deserialize(responses[0] as string);
            }
            return null;
        }

        /// <summary>
        /// AddToList, RemoveFromList and SetSearchFilter post their message and return without
        /// reading any answer, unlike the Get methods, which send and read responses.
        /// </summary>
        internal static void AddToList(string licensePlate)
        {
            var message = new Message(MessageIds.AddToListMessageId, new AddToListParams { LicensePlate = licensePlate }.Serialize());
            EnvironmentManager.Instance.PostMessage(message);
        }

        internal static void RemoveFromList(Guid siteId, Guid listId, string listName, string licensePlate)
        {
            var message = new Message(MessageIds.RemoveFromListMessageId, new RemoveFromListParams { SiteId = siteId, ListId = listId, ListName = listName, LicensePlate = licensePlate }.Serialize());
            EnvironmentManager.Instance.PostMessage(message);
        }

        internal static void SetSearchFilter(string licensePlate, string countryCode)
        {
            var message = new Message(MessageIds.SetSearchFilterMessageId, new SetSearchFilterParams { LicensePlate = licensePlate, CountryCode = countryCode }.Serialize());
            EnvironmentManager.Instance.PostMessage(message);
        }

        /// <summary>
        /// Runs the blocking send on a task and returns a task that completes with a list. The list
        /// holds the response's properties as key-value pairs, or is empty when the send faulted,
        /// gave no response or had no property infos. Because the continuation sets a result in
        /// each of these cases, awaiting callers get a list rather than the send's exception.
        /// </summary>
        internal static Task<List<KeyValuePair<string, string>>> GetLicensePlateListPropertiesAsync(Guid siteId, string licensePlate, Guid listId)
        {
            TaskCompletionSource<List<KeyValuePair<string, string>>> taskCompletionSource = new TaskCompletionSource<List<KeyValuePair<string, string>>>();
            Task.Factory.StartNew(new Func<GetLicensePlateListPropertiesResponse>(() =>
            {
                var message = new Message(MessageIds.GetLicensePlateListPropertiesMessageId, new GetLicensePlateListPropertiesParams { SiteId = siteId, LicensePlate = licensePlate, ListId = listId }.Serialize());
                var responses = EnvironmentManager.Instance.SendMessage(message);
                if (responses.Count > 0)
                {
                    return GetLicensePlateListPropertiesResponse.Deserialize(responses[0] as string);
                }
                return null;
            })).ContinueWith((t) =>
             {
                 var keyValuePairs = new List<KeyValuePair<string, string>>();

                 // IsFaulted is tested first because reading Result on a faulted task would
                 // rethrow its exception inside the continuation.
                 if(!t.IsFaulted && t.Result != null && t.Result.PropertyInfos != null)
                    keyValuePairs.AddRange(t.Result.PropertyInfos.Select(x => new KeyValuePair<string, string>(x.Key, x.Value)));
                 
                 taskCompletionSource.SetResult(keyValuePairs);
             });
            return taskCompletionSource.Task;

        }

        #endregion

        #region Private methods
        /// <summary>
        /// Ignores messages whose data is not a sequence of events. For each analytics event of the
        /// LPR type, the id of the first rule typed as an LPR source names the video source. The
        /// event is appended to that source's list under the lock, and listeners are told only
        /// after the lock is released.
        /// </summary>
        private object NewEventIndicationHandler(Message message, FQID dest, FQID source)
        {
            if (!(message.Data is IEnumerable<BaseEvent> newLPREvents))
                return null;

            foreach (BaseEvent baseEvent in newLPREvents)
            {
                if (baseEvent is AnalyticsEvent analyticsEvent && analyticsEvent.EventHeader.Type == LPREventType)
                {
                    // Guid.Empty stands for no LPR source rule found, so such events neither enter
                    // the cache nor raise LPREventReceived.
                    var lprVideoSourceId = Guid.Empty;
                    if(analyticsEvent.RuleList != null)
                    {
                        foreach (var rule in analyticsEvent.RuleList)
                        {
                            if(rule.Type == LPRSourceRuleType)
                            {
                                lprVideoSourceId = rule.ID;
                                break;
                            }
                        }
                    }

                    if(lprVideoSourceId != Guid.Empty)
                    {
                        var lprEvent = new LPREvent(lprVideoSourceId, analyticsEvent);
                        lock(_lprEventCache)
                        {
                            if(!_lprEventCache.TryGetValue(lprVideoSourceId, out var lprEvents))
                            {
                                lprEvents = new List<LPREvent>();
                                _lprEventCache[lprVideoSourceId] = lprEvents;
                            }
                            lprEvents.Add(lprEvent);
                            // Each list keeps at most MaxCacheSize entries by dropping the oldest.
                            // With the default of 100, adding the 101st event removes index 0,
                            // leaving 100 entries with the newest last.
                            if(lprEvents.Count > MaxCacheSize)
                            {
                                lprEvents.RemoveAt(0);
                            }
                        }

                        // Raised after the lock is released, so handlers run without holding the
                        // cache.
                        LPREventReceived(this, new LPREventReceivedEventArgs(lprEvent));
                    }
                }
            }
            return null;
        }
        #endregion

        #region Public events and properties
        /// <summary>
        /// Pairs one analytics event with the id of the video source it was cached under.
        /// ListProperties starts as null and is left for callers to set.
        /// </summary>
        public class LPREvent
        {
            #region Constructors
            public LPREvent(Guid lprVideoSourceId, AnalyticsEvent analyticsEvent)
            {
                LPRVideoSourceId = lprVideoSourceId;
                AnalyticsEvent = analyticsEvent;
                ListProperties = null;
            }
            #endregion
            #region Public properties
            public Guid LPRVideoSourceId { get; private set; }
            public AnalyticsEvent AnalyticsEvent { get; private set; }
            public List<KeyValuePair<string, string>> ListProperties { get; set; }
            #endregion
        }

        public class LPREventReceivedEventArgs : EventArgs
        {
            public LPREventReceivedEventArgs(LPREvent lprEvent)
            {
                LPREvent = lprEvent;
            }

            public LPREvent LPREvent { get; private set; }
        }

        /// <summary>
        /// Initialised with an empty handler so it can be raised without a null check.
        /// </summary>
        public event EventHandler<LPREventReceivedEventArgs> LPREventReceived = (a, b) => {};

        /// <summary>
        /// Public and static, so a new value applies to every source list from the next added
        /// event. A list already above a lowered cap does not shrink, because each new event
        /// removes only one entry.
        /// </summary>
        public static int MaxCacheSize = 100;
        public static Guid LPRSystemOverviewNodeId = new Guid("81FF8CC9-000B-4988-AA08-16CC2FABBDA6");
        #endregion
        #region Private members
        private const string NewEventsIndicationId = "Server.NewEventsIndication";
        private const string LPREventType = "LPR Event";
        private const string LPRSourceRuleType = "LPR Source";
        private object _messageCommunicationInitializedReceiver;
        /// <summary>
        /// Holds one entry per server subscribed in MessageCommunicationInitialized: the server id
        /// and the object that RegisterCommunicationFilter returned.
        /// </summary>
        private List<Tuple<ServerId, Object>> _newEventIndicationHandlerMessageCommunicationFilterObjects = new List<Tuple<ServerId, object>>();
        /// <summary>
        /// Keyed by LPR video source id. Each list is in arrival order and is read and written only
        /// under a lock on this dictionary.
        /// </summary>
        private Dictionary<Guid, List<LPREvent>> _lprEventCache = new Dictionary<Guid, List<LPREvent>>();
        #endregion
    }
}
