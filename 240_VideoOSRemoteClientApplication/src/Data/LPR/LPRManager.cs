/*
 * Collects license-plate recognition events pushed by each site server and passes LPR requests to
 * the rest of the client through environment messages. Init asks for the sites and registers the
 * view item add-in. It then starts message communication for each site's server and registers a
 * new-event filter there, keeping each filter token with its server id so Close can unregister it.
 * NewEventIndicationHandler keeps only analytics events of the LPR type that carry an LPR source
 * rule. It caches them per video source, up to MaxCacheSize each, and then raises
 * LPREventReceived. The static helpers each serialize a params object into a message: the
 * Send-based ones parse a reply, and the Post-based ones return at once.
 */
extern alias lpr;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using lpr::VideoOS.LPRPlugin.Communication;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application.Data.LPR.Common;
using VideoOS.RemoteClient.Application.Data.LPR.ViewItemAddIn;
using VideoOS.RemoteClient.Application.Data.ViewItemAddIn;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.RemoteClient.Application.Data.LPR
{
    internal class LPRManager
    {
        #region Properties

        /// <summary>
        /// Cap per video source list, shared by every instance because it is static. Lowering it
        /// later does not shrink lists that are already longer, since each add removes at most one
        /// entry.
        /// </summary>
        public static int MaxCacheSize = 100;

        public static Guid LPRSystemOverviewNodeId = new Guid("81FF8CC9-000B-4988-AA08-16CC2FABBDA6");

        #endregion

        #region Private fields

        /// <summary>
        /// Each entry pairs a server id with the token from RegisterCommunicationFilter. Close
        /// needs the server id to find the communication object and the token to unregister the
        /// filter.
        /// </summary>
        private readonly List<Tuple<ServerId, object>> _newEventIndicationHandlerMessageCommunicationFilterObjects = new List<Tuple<ServerId, object>>();
        /// <summary>
        /// Keyed by the id of the event's LPR source rule, with each list ordered oldest first. The
        /// dictionary instance is also the lock object shared by the handler, GetLPREvents and
        /// Close.
        /// </summary>
        private Dictionary<Guid, List<LPREvent>> _lprEventCache = new Dictionary<Guid, List<LPREvent>>();

        #endregion

        #region Internal methods

        internal void Init()
        {
            // GetAllSites falls back to an empty list, so with no sites nothing is registered at
            // all, not even the add-in.
            var sites = GetAllSites();
            if (!sites.Any())
                return;

            // Register view item add-in
            ViewItemAddInManager.Instance.AddViewItemAddIn(new LPRViewItemAddIn());

            // Register message communication filter per site server
            foreach (var site in sites)
            {
                // The site id is looked up as a Server item, and sites with no such configuration
                // item get no filter.
                var item = VideoOS.Platform.Configuration.Instance.GetItem(site.Id, Kind.Server);
                if (item == null)
                    continue;

                // Start comes before Get so that Get returns a communication object for this
                // server.
                MessageCommunicationManager.Start(item.FQID.ServerId);
                var messageCommunication = MessageCommunicationManager.Get(item.FQID.ServerId);
                var messageIdReceiverObject = messageCommunication.RegisterCommunicationFilter(
                    NewEventIndicationHandler,
                    new CommunicationIdFilter(MessageId.Server.NewEventsIndication, "LPR Event", null),
                    null,
                    EndPointType.Server);

                _newEventIndicationHandlerMessageCommunicationFilterObjects.Add(new Tuple<ServerId, object>(item.FQID.ServerId, messageIdReceiverObject));
            }
        }

        /// <summary>
        /// Clearing the token list lets a later Init register fresh filters without leaving stale
        /// tokens. The cache is cleared under its lock because the handler may still be adding
        /// events.
        /// </summary>
        internal void Close()
        {
            // Unregister message communication filters
            foreach (var pair in _newEventIndicationHandlerMessageCommunicationFilterObjects)
            {
                var messageCommunication = MessageCommunicationManager.Get(pair.Item1);
                if (messageCommunication != null)
                {
                    messageCommunication.UnRegisterCommunicationFilter(pair.Item2);
                }
            }
            _newEventIndicationHandlerMessageCommunicationFilterObjects.Clear();

            lock (_lprEventCache)
            {
                _lprEventCache.Clear();
            }
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while new events
        /// arrive. An unknown id yields an empty list.
        /// </summary>
        internal IEnumerable<LPREvent> GetLPREvents(Guid videoSourceId)
        {
            var lprEvents = new List<LPREvent>();
            lock (_lprEventCache)
            {
                if (_lprEventCache.ContainsKey(videoSourceId))
                {
                    lprEvents.AddRange(_lprEventCache[videoSourceId]);
                }
            }
            return lprEvents;
        }

        /// <summary>
        /// Returns the SiteInfos of the first reply whose deserialization is non-null. Replies that
        /// don't parse are skipped, and an empty list is returned if none parse.
        /// </summary>
        internal static IEnumerable<SiteInfo> GetAllSites()
        {
            var request = new Message(MessageIds.GetAllSitesMessageId, new GetAllSitesParams().Serialize());
            foreach (var response in EnvironmentManager.Instance.SendMessage(request))
            {
                var siteInfoListResponse = GetAllSitesResponse.Deserialize(response as string);
                if (siteInfoListResponse != null)
                {
                    return siteInfoListResponse.SiteInfos;
                }
            }

            return new List<SiteInfo>();
        }

        /// <summary>
        /// Same reply handling as GetAllSites, but the request is restricted to the given site id.
        /// </summary>
        internal static IEnumerable<SiteInfo> GetSites(Guid siteId)
        {
            var request = new Message(MessageIds.GetSitesMessageId, new GetSitesParams
            {
                SiteId = siteId
            }.Serialize());

            foreach (var response in EnvironmentManager.Instance.SendMessage(request))
            {
                var siteInfoListResponse = GetSitesResponse.Deserialize(response as string);
                if (siteInfoListResponse != null)
                {
                    return siteInfoListResponse.SiteInfos;
                }
            }

            return new List<SiteInfo>();
        }

        /// <summary>
        /// Only the first reply is tried, unlike the site queries. The method returns null when
        /// there is no reply, so callers must check for it.
        /// </summary>
        internal static GetVideoSourcesResponse GetVideoSources(Guid siteId)
        {
            var request = new Message(MessageIds.GetVideoSourcesMessageId, new GetVideoSourcesParams
            {
                SiteId = siteId
            }.Serialize());

            var result = EnvironmentManager.Instance.SendMessage(request);
            if (result.Count > 0)
            {
                return GetVideoSourcesResponse.Deserialize(result[0] as string);
            }
            return null;
        }

        /// <summary>
        /// Posted without waiting, so the caller gets no result or confirmation back.
        /// </summary>
        internal static void AddToList(string licensePlate)
        {
            var request = new Message(MessageIds.AddToListMessageId, new AddToListParams
            {
                LicensePlate = licensePlate
            }.Serialize());

            EnvironmentManager.Instance.PostMessage(request);
        }

        /// <summary>
        /// Posted without waiting. The site, list id, list name and plate all go into the request.
        /// </summary>
        internal static void RemoveFromList(Guid siteId, Guid listId, string listName, string licensePlate)
        {
            var request = new Message(MessageIds.RemoveFromListMessageId, new RemoveFromListParams
            {
                SiteId = siteId,
                ListId = listId,
                ListName = listName,
                LicensePlate = licensePlate
            }.Serialize());

            EnvironmentManager.Instance.PostMessage(request);
        }

        internal static void SetSearchFilter(string licensePlate, string countryCode)
        {
            var request = new Message(MessageIds.SetSearchFilterMessageId, new SetSearchFilterParams
            {
                LicensePlate = licensePlate,
                CountryCode = countryCode
            }.Serialize());

            EnvironmentManager.Instance.PostMessage(request);
        }

        /// <summary>
        /// Runs the blocking SendMessage on a pool task and maps the first reply's PropertyInfos to
        /// key/value pairs. The returned task always completes with a list, which is empty when the
        /// send faults, no reply comes, or the reply has no properties.
        /// </summary>
        internal static Task<List<KeyValuePair<string, string>>> GetLicensePlateListPropertiesAsync(Guid siteId, string licensePlate, Guid listId)
        {
            var tcs = new TaskCompletionSource<List<KeyValuePair<string, string>>>();
            Task.Factory.StartNew<GetLicensePlateListPropertiesResponse>(() =>
            {
                var request = new Message(MessageIds.GetLicensePlateListPropertiesMessageId, new GetLicensePlateListPropertiesParams
                {
                    SiteId = siteId,
                    LicensePlate = licensePlate,
                    ListId = listId
                }.Serialize());

                var result = EnvironmentManager.Instance.SendMessage(request);
                if (result.Any())
                {
                    return GetLicensePlateListPropertiesResponse.Deserialize(result[0] as string);
                }
                return null;
            })
            .ContinueWith(t =>
            {
                var propertyValues = new List<KeyValuePair<string, string>>();
                // IsFaulted is checked first because reading Result on a faulted task would throw
                // inside the continuation. Then SetResult would never run and the returned task
                // would never complete.
                if (!t.IsFaulted && t.Result != null && t.Result.PropertyInfos != null)
                {
                    propertyValues.AddRange(t.Result.PropertyInfos.Select(x => new KeyValuePair<string, string>(x.Key, x.Value)));
                }
                tcs.SetResult(propertyValues);
            });

            return tcs.Task;
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Pairs the resolved LPR source id with its analytics event. ListProperties starts null
        /// and has a public setter for callers to fill.
        /// </summary>
        public class LPREvent
        {
            public LPREvent(Guid lprVideoSourceId, AnalyticsEvent analyticsEvent)
            {
                LPRVideoSourceId = lprVideoSourceId;
                AnalyticsEvent = analyticsEvent;
                ListProperties = null;
            }

            public Guid LPRVideoSourceId { get; private set; }
            public AnalyticsEvent AnalyticsEvent { get; private set; }
            public List<KeyValuePair<string, string>> ListProperties { get; set; }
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
        /// The empty default handler lets the event be raised without a null check when nobody has
        /// subscribed.
        /// </summary>
        public event EventHandler<LPREventReceivedEventArgs> LPREventReceived = (a, b)
            => { };

        /// <summary>
        /// Returns null for every message. Events that are not AnalyticsEvent, have another header
        /// type, or lack a rule of the LPR source type are skipped one by one without stopping the
        /// loop.
        /// </summary>
        private object NewEventIndicationHandler(Message message, FQID dest, FQID source)
        {
            var events = message.Data as IEnumerable<BaseEvent>;
            if (events == null)
                return null;

            foreach (var baseEvent in events)
            {
                var analyticsEvent = baseEvent as AnalyticsEvent;
                if (analyticsEvent == null || analyticsEvent.EventHeader.Type != Common.Constants.LPREventType)
                    continue;

                // The first rule of the LPR source type supplies the id, and later matching rules
                // are ignored.
                var lprVideoSourceId = Guid.Empty;
                if (analyticsEvent.RuleList != null)
                {
                    foreach (Rule rule in analyticsEvent.RuleList)
                    {
                        if (rule.Type == Common.Constants.LPRSourceType)
                        {
                            lprVideoSourceId = rule.ID;
                            break;
                        }
                    }
                }

                if (lprVideoSourceId == Guid.Empty)
                    continue;

                var lprEvent = new LPREvent(lprVideoSourceId, analyticsEvent);

                // Cache event
                lock (_lprEventCache)
                {
                    if (!_lprEventCache.ContainsKey(lprVideoSourceId))
                    {
                        _lprEventCache.Add(lprVideoSourceId, new List<LPREvent>());
                    }
                    _lprEventCache[lprVideoSourceId].Add(lprEvent);
                    // With MaxCacheSize at 100, adding the 101st event makes the count 101, so
                    // index 0, the oldest event, is removed and the list is back to 100.
                    if (_lprEventCache[lprVideoSourceId].Count > MaxCacheSize)
                    {
                        _lprEventCache[lprVideoSourceId].RemoveAt(0);
                    }
                }

                Trace.WriteLine("NewEventIndicationHandler" + analyticsEvent.EventHeader.ID.ToString());
                // Raised after the cache update and outside the lock, so subscribers see the event
                // in GetLPREvents and their work does not block readers.
                LPREventReceived(this, new LPREventReceivedEventArgs(lprEvent));
            }
            return null;
        }

        #endregion
    }
}
