/*
 * Routes messages between this service process and the endpoints that poll it. All state sits in
 * static tables that share one lock: the registered filters, a filter index, and per endpoint a
 * queue, a last-seen time and pending filter additions and removals. Messages transmitted by
 * endpoints are queued by destination, or by the filter index when there is none. Messages posted
 * inside the process reach MessageHandler through the receiver that Init registers, and are queued
 * for every filter requester they match. An endpoint becomes known by registering a filter or
 * transmitting; it must be known before Receive, which polls until something is waiting or the
 * timeout passes. Remote calls also pass a cached token check, and their transmissions a namespace
 * rule.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;
using VideoOS.Platform.Util.ImageServer;

namespace VideoOS.Platform.Messaging.Internal
{
    /// <summary>
    /// The message hub of a service process (environment type Service). Endpoints - the remote
    /// clients through the WCF endpoint that <see cref="CommunicationWebService"/> opens, and
    /// this process itself through <see cref="IInProcessCommunicationService"/> - register their
    /// communication filters here, transmit messages, and poll for the messages queued for them.
    /// Messages posted inside this process are queued for every endpoint with a matching filter.
    /// All state is static, so every instance is a view on the same hub.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class CommunicationService : ICommunicationService, IInProcessCommunicationService
    {
        /// <summary>An endpoint that has not been seen for this long is forgotten.</summary>
        private static readonly TimeSpan CheckpointLifetime = TimeSpan.FromSeconds(60);

        /// <summary>A validated token is trusted for this long before it is checked again.</summary>
        private static readonly TimeSpan TokenLifetime = TimeSpan.FromMinutes(1);

        /// <summary>Data classes that never leave this process.</summary>
        private static readonly HashSet<Type> ProhibitedClasses = new HashSet<Type> { typeof(Login.LoginSettings) };

        /// <summary>
        /// Namespaces (first part, or first two parts, of the message id) whose Command and
        /// Indication messages remote endpoints may not transmit unless the security level is Low.
        /// </summary>
        private static readonly HashSet<string> DisallowedTransmitCommandMessageNamespaces = new HashSet<string> { "Control", "LPR", "Server", "SmartClient", "System" };
        /// <summary>
        /// Both lists are tested with the first part and the first two parts of the id, so the
        /// entry "Message.AccessControl" refuses only indications under that prefix. SmartClient is
        /// only in the Command list, so SmartClient indications pass.
        /// </summary>
        private static readonly HashSet<string> DisallowedTransmitIndicationMessageNamespaces = new HashSet<string> { "Control", "LPR", "Server", "System", "Message.AccessControl" };

        /// <summary>
        /// Holds the handle returned by RegisterReceiver. While it is non-null, Init does not
        /// register MessageHandler a second time.
        /// </summary>
        private static object _messageReceiver;

        /// <summary>
        /// Filters registered for messages from any endpoint or from servers; also the lock for
        /// all the endpoint tables below.
        /// </summary>
        private static readonly Dictionary<Guid, CommunicationFilter> _communicationFilters = new Dictionary<Guid, CommunicationFilter>();
        /// <summary>
        /// Holds the same Any/Server filters as _communicationFilters and is updated on every add
        /// and remove. Transmit consults it for messages that have no destination.
        /// </summary>
        private static readonly IFilterIndex _filterIndex = FilterIndexFactory.Create();
        /// <summary>
        /// Its keys are the known endpoints that get broadcasts and filters on any endpoint.
        /// ReceiveFor empties a queue in the same step that hands it out.
        /// </summary>
        private static readonly Dictionary<Guid, Collection<ExternalMessage>> _messageQueueToClients = new Dictionary<Guid, Collection<ExternalMessage>>();
        /// <summary>
        /// An endpoint missing from this table makes Receive throw. FlushInactiveEndPoints ages the
        /// entries by their LastDate.
        /// </summary>
        private static readonly Dictionary<Guid, ActiveEndPointData> _activeEndPoints = new Dictionary<Guid, ActiveEndPointData>();

        /// <summary>Per endpoint: filters of other endpoints that it must be told about on its next Receive.</summary>
        private static readonly Dictionary<Guid, Dictionary<Guid, CommunicationFilter>> _clientRegistreredFiltersToAdd = new Dictionary<Guid, Dictionary<Guid, CommunicationFilter>>();
        /// <summary>Per endpoint: ids of filters that it must be told are gone.</summary>
        private static readonly Dictionary<Guid, Collection<Guid>> _clientRegistreredFiltersToDelete = new Dictionary<Guid, Collection<Guid>>();
        /// <summary>Per endpoint: filters it has been told about.</summary>
        private static readonly Dictionary<Guid, Dictionary<Guid, CommunicationFilter>> _clientRegistreredFilters = new Dictionary<Guid, Dictionary<Guid, CommunicationFilter>>();

        /// <summary>Last known state per item (object id), from the status events seen in this process.</summary>
        private static readonly Dictionary<Guid, ItemState> _itemStateCache = new Dictionary<Guid, ItemState>();
        /// <summary>
        /// Set by the first Server.NewEventsIndication and never cleared. From then on, single
        /// Server.NewEventIndication messages are neither cached nor forwarded, and filters on them
        /// are fed from the batches instead.
        /// </summary>
        private static bool _usingNewEventsIndication;

        /// <summary>
        /// Maps each token to the UTC time until which it is accepted without asking the server. It
        /// is guarded by its own lock, not the endpoint-table lock.
        /// </summary>
        private static readonly Dictionary<string, DateTime> _validatedTokens = new Dictionary<string, DateTime>();

        /// <summary>
        /// Starts forwarding the messages of this process to the endpoints, and makes the hub the
        /// in-process route of this process unless the host has already handed in one.
        /// </summary>
        internal static void Init()
        {
            // Lets Init run more than once without subscribing MessageHandler twice. The "*" id
            // filter hands every message of this process to the handler.
            if (_messageReceiver == null)
            {
                _messageReceiver = EnvironmentManager.Instance.RegisterReceiver(MessageHandler, new MessageIdFilter("*"));
            }
            // A route the host has already set is kept; only a missing one is filled with a new
            // hub instance.
            if (InProcessCommunicationService.Instance == null)
            {
                InProcessCommunicationService.Instance = new CommunicationService();
            }
        }

        #region IInProcessCommunicationService

        /// <inheritdoc />
        public void RegisterCommunicationFilter(CommunicationFilter communicationFilter)
        {
            // In-process callers have no token check and go straight to AddFilter.
            if (communicationFilter == null)
                throw new ArgumentNullException("communicationFilter");
            AddFilter(communicationFilter);
        }

        /// <inheritdoc />
        public void UnRegisterCommunicationFilter(FQID endPoint, Guid id)
        {
            // The filter is looked up by id alone; an unknown id changes nothing.
            RemoveFilter(id);
        }

        /// <inheritdoc />
        public void TransmitMessage(FQID destinationEndPoint, ExternalMessage message)
        {
            if (message == null)
                throw new ArgumentNullException("message");
            // The sender address is null, so an in-process NewEndPointIndication keeps its
            // identity name without an address suffix.
            Transmit(destinationEndPoint, message, null);
        }

        /// <inheritdoc />
        public Collection<object> Receive(FQID clientEndPoint, int timeoutMilliSeconds)
        {
            if (clientEndPoint == null)
                throw new ArgumentNullException("clientEndPoint");
            // Unlike the remote Receive, this route lets the unknown-endpoint exception reach the
            // caller unwrapped.
            return ReceiveFor(clientEndPoint, timeoutMilliSeconds);
        }

        #endregion

        #region ICommunicationService (remote endpoints)

        /// <summary>
        /// The remote contract is implemented explicitly. Each call validates its token before
        /// touching any table, while the public methods above are the in-process route.
        /// </summary>
        void ICommunicationService.RegisterCommunicationFilter(string token, CommunicationFilter communicationFilter)
        {
            if (communicationFilter == null)
                throw new ArgumentNullException("communicationFilter");
            // An empty or rejected token raises a FaultException before the filter is stored.
            ValidateToken(token);
            AddFilter(communicationFilter);
        }

        void ICommunicationService.UnRegisterCommunicationFilter(string token, FQID clientEndPoint, Guid id)
        {
            // The token is checked even when the id is unknown, so an invalid caller always gets
            // the fault.
            ValidateToken(token);
            RemoveFilter(id);
        }

        void ICommunicationService.TransmitMessage(string token, FQID clientEndPoint, ExternalMessage message)
        {
            if (message == null)
                throw new ArgumentNullException("message");
            ValidateToken(token);
            // Only remote senders go through this check, and it passes everything when the
            // security level is Low.
            ThrowIfNotAllowedFromRemote(message);
            // The caller's network address from the WCF context is appended to the identity name
            // when the message is a NewEndPointIndication.
            Transmit(clientEndPoint, message, FindAddress());
        }

        Collection<object> ICommunicationService.Receive(string token, FQID clientEndPoint, int timeoutMilliSeconds)
        {
            if (clientEndPoint == null)
                throw new ArgumentNullException("clientEndPoint");
            ValidateToken(token);
            try
            {
                // Blocks for up to the timeout. Only the unknown-endpoint exception is converted
                // below; other exceptions propagate as they are.
                return ReceiveFor(clientEndPoint, timeoutMilliSeconds);
            }
            catch (MessageFilterNotRegisteredDRARIVELException ex)
            {
                // Typed, so that the client knows to register its filters again.
                throw new FaultException<MessageFilterNotRegisteredDRARIVELException>(ex, ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Forgets endpoints that have not been seen for a minute, with their filters and queues.
        /// </summary>
        internal static void FlushInactiveEndPoints()
        {
            // The flag is set inside the lock but acted on after it, so the change indication is
            // posted without holding the table lock.
            bool endPointsChanged = false;
            lock (_communicationFilters)
            {
                DateTime now = DateTime.UtcNow;
                // The test is strict. An endpoint last seen at t=0 s is still kept by a call at
                // t=60 s but is forgotten at t=61 s. ToList copies the keys so that ForgetEndPoint
                // can remove entries while this loop runs.
                foreach (Guid endPoint in _activeEndPoints.Where(e => e.Value.LastDate + CheckpointLifetime < now).Select(e => e.Key).ToList())
                {
                    Trace("FlushInactiveEndPoints - inactive: " + endPoint);
                    ForgetEndPoint(endPoint);
                    endPointsChanged = true;
                }
            }
            if (endPointsChanged)
                EndPointTableChanged();
        }

        #region Filters

        private static void AddFilter(CommunicationFilter communicationFilter)
        {
            Trace("RegisterCommunicationFilter: " + communicationFilter.CommunicationIdFilter?.MessageId);
            lock (_communicationFilters)
            {
                // Runs before the duplicate check, so even a repeated registration refreshes the
                // requester's last-seen time and gives it a queue. This is how registering a
                // filter makes an endpoint known to Receive.
                ActiveEndPointActivity(communicationFilter.RequesterEndPoint);
                // Only filters stored in the branch below can be found here. A repeated id among
                // them is ignored, not replaced.
                if (_communicationFilters.ContainsKey(communicationFilter.Id))
                    return;

                // Filters on messages from any endpoint or from servers - without an endpoint, or
                // on this service's endpoint - decide what is queued for their requester.
                if ((communicationFilter.EndPointType == EndPointType.Any || communicationFilter.EndPointType == EndPointType.Server)
                    && (communicationFilter.EndPoint == null || communicationFilter.EndPoint.EqualGuids(MessageCommunicationManager.EndPointFQID)))
                {
                    // A duplicate message id for the same requester is only logged; the new filter
                    // is still added.
                    if (IsMessageIdRegisteredFromEndPoint(communicationFilter, out string info))
                    {
                        EnvironmentManager.Instance.Log(true, "CommunicationService", "Same messageId being registered multiple times: " + info);
                    }
                    // The dictionary and the index must stay in step. MessageHandler and IsMatch
                    // read the dictionary, while the index answers for messages that have no
                    // destination.
                    _communicationFilters.Add(communicationFilter.Id, communicationFilter);
                    _filterIndex.TryAddFilter(communicationFilter);
                }

                // A filter on one client's messages is handed to that client.
                if (communicationFilter.EndPointType == EndPointType.Client && communicationFilter.EndPoint != null)
                {
                    // The filter is kept only in the pending list of the client it watches, which
                    // receives it on its next Receive.
                    AddFilterForEndPoint(communicationFilter, communicationFilter.EndPoint.ObjectId);
                }
                // Called for every filter, but it acts only on those of EndPointType Any.
                TryAddAnyCommunicationFilter(communicationFilter);
            }
        }

        private static void RemoveFilter(Guid id)
        {
            lock (_communicationFilters)
            {
                // Only filters stored by AddFilter's first branch are found; any other id returns
                // silently.
                if (!_communicationFilters.TryGetValue(id, out CommunicationFilter filter))
                    return;
                Trace("UnRegisterCommunicationFilter: " + filter.CommunicationIdFilter?.MessageId);
                _communicationFilters.Remove(id);
                _filterIndex.TryRemoveFilter(id);
                if (filter.EndPointType == EndPointType.Client && filter.EndPoint != null)
                {
                    AddFilterToDelete(filter.EndPoint.ObjectId, id);
                }
                // A filter on any endpoint was handed to every endpoint that has a queue, so each
                // of them is told it is gone. Endpoints that were never sent it still get the id.
                if (filter.EndPointType == EndPointType.Any)
                {
                    foreach (Guid client in _messageQueueToClients.Keys.ToList())
                    {
                        AddFilterToDelete(client, id);
                    }
                }
            }
        }

        /// <summary>
        /// A filter on messages from any endpoint is handed to every endpoint, except the filters
        /// on the service's own MessageCommunication messages.
        /// </summary>
        private static void TryAddAnyCommunicationFilter(CommunicationFilter communicationFilter)
        {
            // Filters whose id starts with MessageCommunication. stay with the service. For
            // example, a filter on "Server.NewEventIndication" is handed out, while one on
            // "MessageCommunication.WhoAreOnlineResponse" is not.
            if (communicationFilter.EndPointType == EndPointType.Any
                && communicationFilter.CommunicationIdFilter != null
                && !communicationFilter.CommunicationIdFilter.MessageId.StartsWith("MessageCommunication.", StringComparison.Ordinal))
            {
                // Callers hold the table lock. The keys are copied so the loop is not disturbed by
                // changes to the table.
                foreach (Guid client in _messageQueueToClients.Keys.ToList())
                {
                    AddFilterForEndPoint(communicationFilter, client);
                }
            }
        }

        /// <summary>
        /// Pending additions are keyed by filter id, so a filter handed out twice before a Receive
        /// is delivered once.
        /// </summary>
        private static void AddFilterForEndPoint(CommunicationFilter communicationFilter, Guid endPointId)
        {
            if (!_clientRegistreredFiltersToAdd.TryGetValue(endPointId, out Dictionary<Guid, CommunicationFilter> filters))
            {
                filters = new Dictionary<Guid, CommunicationFilter>();
                _clientRegistreredFiltersToAdd.Add(endPointId, filters);
            }
            filters[communicationFilter.Id] = communicationFilter;
        }

        /// <summary>
        /// Pending deletions are a plain list, so an id queued twice is reported twice.
        /// </summary>
        private static void AddFilterToDelete(Guid endPointId, Guid filterId)
        {
            if (!_clientRegistreredFiltersToDelete.TryGetValue(endPointId, out Collection<Guid> ids))
            {
                ids = new Collection<Guid>();
                _clientRegistreredFiltersToDelete.Add(endPointId, ids);
            }
            ids.Add(filterId);
        }

        /// <summary>
        /// The caller holds the lock. A stored filter counts as a duplicate when it has the same
        /// requester, where two null requesters count as equal, and its id pattern matches the new
        /// filter's message id.
        /// </summary>
        private static bool IsMessageIdRegisteredFromEndPoint(CommunicationFilter newFilter, out string info)
        {
            foreach (CommunicationFilter filter in _communicationFilters.Values)
            {
                bool sameRequester = filter.RequesterEndPoint == null
                    ? newFilter.RequesterEndPoint == null
                    : filter.RequesterEndPoint.EqualGuids(newFilter.RequesterEndPoint);
                if (sameRequester && filter.CommunicationIdFilter.MatchId(newFilter.CommunicationIdFilter.MessageId))
                {
                    string endPointName = string.Empty;
                    // The name is empty when the requester is not in _activeEndPoints.
                    if (filter.RequesterEndPoint != null && _activeEndPoints.TryGetValue(filter.RequesterEndPoint.ObjectId, out ActiveEndPointData endPoint))
                        endPointName = endPoint.IdentityData.IdentityName;
                    info = newFilter.CommunicationIdFilter.MessageId + "  " + endPointName;
                    return true;
                }
            }
            info = string.Empty;
            return false;
        }

        #endregion

        #region Transmit and receive

        /// <summary>
        /// Queues a message from an endpoint for the endpoints it is meant for: the destination
        /// endpoint (or all, for the broadcast endpoint), or without a destination every endpoint
        /// when a registered filter wants the message. MessageCommunication.* messages and the
        /// service requests are answered by the service itself.
        /// </summary>
        private static void Transmit(FQID destinationEndPoint, ExternalMessage message, string senderAddress)
        {
            Trace("TransmitMessage - " + message.MessageId);
            // The sender is marked alive and given a queue even when the service itself answers
            // its message.
            ActiveEndPointActivity(message.SourceEndPoint);
            // Service requests never reach the queues directly. An id that HandleWithinService's
            // switch does not list is dropped.
            if (message.MessageId.StartsWith("MessageCommunication.", StringComparison.Ordinal))
            {
                HandleWithinService(message, senderAddress);
                return;
            }

            lock (_communicationFilters)
            {
                // Every known endpoint is tested, the sender included, and the same message object
                // goes into each matching queue.
                foreach (Guid objectId in _messageQueueToClients.Keys.ToList())
                {
                    if (IsMatch(destinationEndPoint, message, objectId))
                    {
                        _messageQueueToClients[objectId].Add(message);
                        Trace("TransmitMessage queued for " + objectId + ", count now " + _messageQueueToClients[objectId].Count.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        private static bool IsMatch(FQID destinationEndPoint, ExternalMessage message, Guid endPointObjectId)
        {
            // With no destination, the index alone decides. Its answer does not depend on the
            // endpoint, so a hit queues the message for every endpoint.
            if (destinationEndPoint == null)
                return _filterIndex.IsMatch(message);

            // A destination equal to this endpoint, to Guid.Empty or to the broadcast id matches
            // at once. For example, a destination of Guid.Empty queues the message for all known
            // endpoints.
            if (destinationEndPoint.ObjectId == endPointObjectId
                || destinationEndPoint.ObjectId == Guid.Empty
                || destinationEndPoint.ObjectId == MessageCommunication.BroadcastEndPointFQID.ObjectId)
                return true;

            // Otherwise the first filter that matches the message for this destination as a client
            // wins, provided it has no endpoint or this endpoint. Its hit counter grows by one for
            // each endpoint it matches.
            foreach (CommunicationFilter filter in _communicationFilters.Values)
            {
                if (filter.CommunicationIdFilter.Match(message, destinationEndPoint, EndPointType.Client)
                    && (filter.EndPoint == null || filter.EndPoint.ObjectId == endPointObjectId))
                {
                    filter.NumberOfFilterHits++;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Waits up to the timeout for something for the endpoint, and returns all of it: queued
        /// messages (<see cref="ExternalMessage"/>), filters of other endpoints to apply
        /// (<see cref="CommunicationFilter"/>) and ids of such filters that are gone (<see cref="Guid"/>).
        /// </summary>
        /// <exception cref="MessageFilterNotRegisteredDRARIVELException">The endpoint is not known (never registered, or forgotten after a minute of silence): it must register its filters again.</exception>
        private static Collection<object> ReceiveFor(FQID endPoint, int timeoutMilliSeconds)
        {
            Guid id = endPoint.ObjectId;
            lock (_communicationFilters)
            {
                // The check and the refresh happen under the lock before waiting. An endpoint
                // forgotten during the wait finds no queue, and the call returns empty at the
                // timeout.
                if (!_activeEndPoints.ContainsKey(id))
                    throw new MessageFilterNotRegisteredDRARIVELException("Endpoint " + id + " has no filters registered");
                ActiveEndPointActivity(endPoint);
            }

            var result = new Collection<object>();
            // The deadline is computed once, and the loop test comes after the body. A timeout of
            // 0 or less therefore makes one pass, sleeps 10 ms and returns.
            DateTime end = DateTime.UtcNow + TimeSpan.FromMilliseconds(timeoutMilliSeconds);
            do
            {
                lock (_communicationFilters)
                {
                    // Messages are copied out in queue order and the queue is cleared in the same
                    // locked step, so each message is handed to exactly one Receive.
                    if (_messageQueueToClients.TryGetValue(id, out Collection<ExternalMessage> queue) && queue.Count > 0)
                    {
                        foreach (ExternalMessage m in queue)
                            result.Add(m);
                        queue.Clear();
                    }

                    // A new endpoint makes ActiveEndPointActivity hand every Any filter to every
                    // endpoint again. The check against known stops endpoints from being sent a
                    // filter they already have.
                    if (_clientRegistreredFiltersToAdd.TryGetValue(id, out Dictionary<Guid, CommunicationFilter> toAdd) && toAdd.Count > 0)
                    {
                        if (!_clientRegistreredFilters.TryGetValue(id, out Dictionary<Guid, CommunicationFilter> known))
                        {
                            known = new Dictionary<Guid, CommunicationFilter>();
                            _clientRegistreredFilters.Add(id, known);
                        }
                        foreach (CommunicationFilter filter in toAdd.Values)
                        {
                            if (!known.ContainsKey(filter.Id))
                            {
                                result.Add(filter);
                                known.Add(filter.Id, filter);
                            }
                        }
                        toAdd.Clear();
                    }

                    // Removal ids are always reported, even for filters this endpoint was never
                    // sent. There may be no known table, hence the null-conditional remove.
                    // Dropping the id from known lets the same filter be sent again if it is
                    // registered anew.
                    if (_clientRegistreredFiltersToDelete.TryGetValue(id, out Collection<Guid> toDelete) && toDelete.Count > 0)
                    {
                        _clientRegistreredFilters.TryGetValue(id, out Dictionary<Guid, CommunicationFilter> known);
                        foreach (Guid filterId in toDelete)
                        {
                            result.Add(filterId);
                            known?.Remove(filterId);
                        }
                        toDelete.Clear();
                    }

                    // All three kinds are gathered in one pass under one lock, and the call
                    // returns as soon as any of them is present.
                    if (result.Count > 0)
                        return result;
                }
                // Polls every 10 ms with the lock released, so transmissions and registrations can
                // proceed in between.
                System.Threading.Thread.Sleep(10);
            }
            while (DateTime.UtcNow < end);
            // Reached only when the timeout passes with nothing waiting, so the collection is
            // empty.
            return result;
        }

        /// <summary>
        /// Notes that the endpoint is alive, and gives a new endpoint its queue and the filters
        /// on messages from any endpoint.
        /// </summary>
        private static void ActiveEndPointActivity(FQID endPoint)
        {
            if (endPoint == null)
                return;
            // Monitor locks are reentrant, so callers that already hold this lock, such as
            // AddFilter, ReceiveFor and Transmit's callees, can call this method.
            lock (_communicationFilters)
            {
                // An unknown endpoint gets a placeholder entry with an empty name. A later
                // NewEndPointIndication replaces it with the real identity.
                if (_activeEndPoints.TryGetValue(endPoint.ObjectId, out ActiveEndPointData data))
                    data.UpdateLastDate();
                else
                    _activeEndPoints[endPoint.ObjectId] = new ActiveEndPointData(string.Empty, endPoint);

                // A queue is created only once per endpoint. Its creation triggers a new hand-out
                // of all Any filters, which reaches every endpoint with a queue, the new one
                // included.
                if (!_messageQueueToClients.ContainsKey(endPoint.ObjectId))
                {
                    _messageQueueToClients[endPoint.ObjectId] = new Collection<ExternalMessage>();
                    foreach (CommunicationFilter filter in _communicationFilters.Values)
                        TryAddAnyCommunicationFilter(filter);
                }
            }
        }

        /// <summary>
        /// The caller holds the lock. Drops the filters this endpoint requested and all its
        /// per-endpoint entries; filters that others hold on it stay.
        /// </summary>
        private static void ForgetEndPoint(Guid endPoint)
        {
            // The ids are copied with ToList first, because a dictionary cannot be changed while
            // it is being enumerated.
            foreach (Guid id in _communicationFilters.Values.Where(f => f.RequesterEndPoint != null && f.RequesterEndPoint.ObjectId == endPoint).Select(f => f.Id).ToList())
            {
                _communicationFilters.Remove(id);
                _filterIndex.TryRemoveFilter(id);
            }
            _messageQueueToClients.Remove(endPoint);
            _activeEndPoints.Remove(endPoint);
            _clientRegistreredFilters.Remove(endPoint);
            _clientRegistreredFiltersToAdd.Remove(endPoint);
            _clientRegistreredFiltersToDelete.Remove(endPoint);
        }

        /// <summary>
        /// The standard MessageCommunication requests, answered by the service.
        /// </summary>
        private static void HandleWithinService(ExternalMessage message, string senderAddress)
        {
            switch (message.MessageId)
            {
                // Lists every known endpoint, placeholders with empty names included. The answer
                // is queued only for the asking endpoint.
                case MessageCommunication.WhoAreOnlineRequest:
                    lock (_communicationFilters)
                    {
                        var endPoints = new Collection<EndPointIdentityData>();
                        foreach (ActiveEndPointData endPoint in _activeEndPoints.Values)
                            endPoints.Add(endPoint.IdentityData);
                        Answer(message, MessageCommunication.WhoAreOnlineResponse, endPoints);
                    }
                    break;

                case MessageCommunication.NewEndPointIndication:
                    if (message.Data is EndPointIdentityData identity && message.SourceEndPoint != null)
                    {
                        lock (_communicationFilters)
                        {
                            // Changes the identity object inside the message, so every endpoint it
                            // is forwarded to sees the name followed by two spaces and the address
                            // in parentheses.
                            if (senderAddress != null)
                                identity.IdentityName = identity.IdentityName + "  (" + senderAddress + ")";
                            // Replaces any placeholder entry. The queue already exists, because
                            // Transmit called ActiveEndPointActivity for this source.
                            _activeEndPoints[message.SourceEndPoint.ObjectId] = new ActiveEndPointData(identity);
                            // The announcement goes to every queue, the announcer's own included.
                            foreach (Collection<ExternalMessage> queue in _messageQueueToClients.Values)
                                queue.Add(message);
                        }
                        // Posted only after the lock is released.
                        EndPointTableChanged();
                    }
                    break;

                case MessageCommunication.EndPointCloseIndication:
                    if (message.Data is EndPointIdentityData && message.SourceEndPoint != null)
                    {
                        Guid source = message.SourceEndPoint.ObjectId;
                        lock (_communicationFilters)
                        {
                            // An unknown source is ignored. This break leaves the switch,
                            // releasing the lock without posting a table change.
                            if (!_activeEndPoints.ContainsKey(source))
                                break;
                            ForgetEndPoint(source);
                            // Also removes filters that watch the closed endpoint, whoever
                            // requested them.
                            foreach (Guid id in _communicationFilters.Values.Where(f => f.EndPoint != null && f.EndPoint.ObjectId == source).Select(f => f.Id).ToList())
                            {
                                _communicationFilters.Remove(id);
                                _filterIndex.TryRemoveFilter(id);
                            }
                            // The close notice goes to the remaining endpoints; the closed
                            // endpoint's queue was removed by ForgetEndPoint.
                            foreach (Collection<ExternalMessage> queue in _messageQueueToClients.Values)
                                queue.Add(message);
                        }
                        EndPointTableChanged();
                    }
                    break;

                case MessageCommunication.ProvideCurrentStateRequest:
                    var states = new Collection<ItemState>();
                    // Data may be an array of object id strings. Any other data, or none, asks for
                    // every cached item.
                    var wanted = message.Data as string[];
                    lock (_itemStateCache)
                    {
                        foreach (ItemState state in _itemStateCache.Values)
                        {
                            // Compares against Guid.ToString() text, which is the lowercase form
                            // with hyphens, so only ids in exactly that form match.
                            if (wanted == null || wanted.Contains(state.FQID.ObjectId.ToString()))
                                states.Add(state);
                        }
                    }
                    // The two locks are taken one after the other, never nested. Answer reads the
                    // queues and needs the endpoint-table lock.
                    lock (_communicationFilters)
                    {
                        Answer(message, MessageCommunication.ProvideCurrentStateResponse, states);
                    }
                    break;
            }
        }

        /// <summary>Queues an answer from the service for the sender of a request (under the lock).</summary>
        private static void Answer(ExternalMessage request, string messageId, object data)
        {
            // No source, or a source without a queue, means no answer is queued. The request's
            // Reason is carried over to the response.
            if (request.SourceEndPoint == null || !_messageQueueToClients.TryGetValue(request.SourceEndPoint.ObjectId, out Collection<ExternalMessage> queue))
                return;
            queue.Add(new ExternalMessage(messageId)
            {
                SourceEndPointType = EndPointType.Server,
                SourceEndPoint = MessageCommunicationManager.EndPointFQID,
                Source = MessageCommunicationManager.EndPointFQID,
                Destination = request.SourceEndPoint,
                Reason = request.Reason,
                Data = data
            });
        }

        #endregion

        #region Messages of this process

        /// <summary>
        /// Queues a message posted in this process for every endpoint that has a filter on it
        /// (once per endpoint). A batch of events goes to the filters on single events as one
        /// message per event.
        /// </summary>
        private static object MessageHandler(Message message, FQID destination, FQID sender)
        {
            if (message.MessageId == "Server.NewEventIndication")
            {
                // Once batches have been seen, single events stop here and are neither cached nor
                // forwarded.
                if (_usingNewEventsIndication)
                    return null;
                StoreStateForBaseEvent(message.Data as BaseEvent);
            }
            // Non-null only when the batch's data is a sequence of BaseEvent. A batch with other
            // data still sets the flag and is forwarded whole.
            var batch = message.MessageId == "Server.NewEventsIndication" ? message.Data as IEnumerable<BaseEvent> : null;
            if (message.MessageId == "Server.NewEventsIndication")
            {
                _usingNewEventsIndication = true;
                if (batch != null)
                {
                    foreach (BaseEvent baseEvent in batch)
                        StoreStateForBaseEvent(baseEvent);
                }
            }

            // Tests the exact runtime type of Data against the listed classes. It runs after the
            // state cache has been fed.
            if (message.Data != null && ProhibitedClasses.Contains(message.Data.GetType()))
                return null;

            // Built once before the loop and shared by every queue it is added to.
            var external = new ExternalMessage(message.MessageId)
            {
                SourceEndPointType = EndPointType.Server,
                SourceEndPoint = MessageCommunicationManager.EndPointFQID,
                Source = sender,
                Destination = destination,
                Reason = message.Reason,
                RelatedFQID = message.RelatedFQID,
                Data = message.Data
            };

            // Records requesters already served in this call. A requester with several matching
            // filters gets the message once, from the first filter reached.
            var delivered = new HashSet<Guid>();
            lock (_communicationFilters)
            {
                foreach (CommunicationFilter filter in _communicationFilters.Values)
                {
                    // Only filters with a requester count, and the requester must still have a
                    // queue, that is, still be known.
                    if (filter.RequesterEndPoint == null)
                        continue;
                    Guid requester = filter.RequesterEndPoint.ObjectId;
                    if (delivered.Contains(requester) || !_messageQueueToClients.TryGetValue(requester, out Collection<ExternalMessage> queue))
                        continue;
                    try
                    {
                        // A batch is split for requesters whose filter accepts the single-event
                        // id. For example, a batch of 3 events becomes 3 queued
                        // Server.NewEventIndication messages and 3 hits. Other filters are tested
                        // against the batch message itself.
                        if (batch != null && filter.CommunicationIdFilter.MatchId("Server.NewEventIndication"))
                        {
                            delivered.Add(requester);
                            foreach (BaseEvent baseEvent in batch)
                            {
                                queue.Add(new ExternalMessage("Server.NewEventIndication")
                                {
                                    SourceEndPointType = EndPointType.Server,
                                    SourceEndPoint = MessageCommunicationManager.EndPointFQID,
                                    Source = sender,
                                    Destination = destination,
                                    Reason = message.Reason,
                                    RelatedFQID = message.RelatedFQID,
                                    Data = baseEvent
                                });
                                filter.NumberOfFilterHits++;
                            }
                        }
                        else if (filter.CommunicationIdFilter.Match(external, MessageCommunicationManager.EndPointFQID, EndPointType.Server))
                        {
                            delivered.Add(requester);
                            queue.Add(external);
                            filter.NumberOfFilterHits++;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing filter is reported and skipped, and the loop goes on with the
                        // remaining filters.
                        EnvironmentManager.Instance.ExceptionHandler("CommunicationService.MessageHandler", ex);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps the last status (responding, enabled, input/output state, ...) that an event
        /// tells about its source, for ProvideCurrentStateRequest.
        /// </summary>
        private static void StoreStateForBaseEvent(BaseEvent baseEvent)
        {
            // Events with no source FQID or no message text leave the cache untouched.
            if (baseEvent?.EventHeader?.Source?.FQID == null || baseEvent.EventHeader.Message == null)
                return;
            string state = baseEvent.EventHeader.Message;
            // Only status texts are kept: the listed ones plus any text beginning with Input or
            // Output. Every other text returns here.
            switch (state)
            {
                case "Responding":
                case "Not Responding":
                case "Enabled":
                case "Disabled":
                case "Server Responding":
                case "Server Not Responding":
                case "NoLicense":
                case "Communication Stopped":
                    break;
                default:
                    if (!(state.StartsWith("Input", StringComparison.Ordinal) || state.StartsWith("Output", StringComparison.Ordinal)))
                        return;
                    break;
            }
            FQID fqid = baseEvent.EventHeader.Source.FQID;
            // An item without an object id is keyed by its server id, so a server's own status
            // events share one entry.
            Guid objectId = fqid.ObjectId == Guid.Empty ? fqid.ServerId.Id : fqid.ObjectId;
            lock (_itemStateCache)
            {
                // An existing entry keeps its first FQID and takes only the newest state.
                if (_itemStateCache.TryGetValue(objectId, out ItemState itemState))
                    itemState.State = state;
                else
                    _itemStateCache[objectId] = new ItemState { FQID = fqid, State = state };
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Checks the token of a remote endpoint with the management server; a valid token is
        /// remembered for a minute.
        /// </summary>
        private static void ValidateToken(string token)
        {
            if (string.IsNullOrEmpty(token))
                throw new FaultException<NotAuthorizedDRARIVELException>(new NotAuthorizedDRARIVELException("Invalid token"), "Invalid token");
            // A cached token is accepted without a server call until its stored time. The lock is
            // not held during the server request below.
            lock (_validatedTokens)
            {
                if (_validatedTokens.TryGetValue(token, out DateTime validUntil) && validUntil > DateTime.UtcNow)
                    return;
            }
            // With no master site or no URI, no request can be made and the token is rejected.
            ServerId server = EnvironmentManager.Instance.MasterSite?.ServerId;
            Uri uri = server?.Uri;
            // The token is checked against the host and port of the master site's server. A null
            // result counts as invalid.
            UserIdentification user = uri == null ? null : new TokenValidationEx().DoRequest(uri.Host, uri.Port, token);
            if (user == null)
                throw new FaultException<NotAuthorizedDRARIVELException>(new NotAuthorizedDRARIVELException("Invalid token"), "Invalid token");
            lock (_validatedTokens)
            {
                // Expired tokens are pruned only when a token is stored, so the cache does not
                // keep old entries forever.
                foreach (string expired in _validatedTokens.Where(t => t.Value <= DateTime.UtcNow).Select(t => t.Key).ToList())
                    _validatedTokens.Remove(expired);
                // A token validated at time t is accepted from the cache until t+60 s and is then
                // checked with the server again.
                _validatedTokens[token] = DateTime.UtcNow + TokenLifetime;
            }
        }

        /// <summary>
        /// Remote endpoints may not send Command or Indication messages in the system's own
        /// namespaces, unless the security level is Low.
        /// </summary>
        private static void ThrowIfNotAllowedFromRemote(ExternalMessage message)
        {
            if (MessageCommunicationManager.Security == MessageCommunicationManager.SecurityLevel.Low)
                return;
            // Ids with fewer than two dot-separated parts always pass. For example,
            // "Control.StartCommand" ends in Command and its first part Control is listed, so it
            // is refused.
            string[] parts = message.MessageId.Split('.');
            if (parts.Length < 2)
                return;
            string name = parts[0];
            string name2 = parts[0] + "." + parts[1];
            // The ends-with tests run on the whole id. "SmartClient.XCommand" is refused, while
            // "SmartClient.XIndication" passes.
            bool command = message.MessageId.EndsWith("Command", StringComparison.Ordinal)
                && (DisallowedTransmitCommandMessageNamespaces.Contains(name) || DisallowedTransmitCommandMessageNamespaces.Contains(name2));
            bool indication = message.MessageId.EndsWith("Indication", StringComparison.Ordinal)
                && (DisallowedTransmitIndicationMessageNamespaces.Contains(name) || DisallowedTransmitIndicationMessageNamespaces.Contains(name2));
            if (command || indication)
            {
                string text = "Discarding message '" + message.MessageId + "' as sending Indication and Command messages are not allowed.";
                EnvironmentManager.Instance.Log(true, "CommunicationService.TransmitMessage", text);
                // The refusal is logged and then raised as a plain FaultException carrying the
                // same text to the remote caller.
                throw new FaultException(text);
            }
        }

        private static string FindAddress()
        {
            OperationContext context = OperationContext.Current;
            // Returns null outside a WCF call, such as in-process use, or when the remote endpoint
            // property is absent.
            if (context == null || !context.IncomingMessageProperties.ContainsKey(RemoteEndpointMessageProperty.Name))
                return null;
            return ((RemoteEndpointMessageProperty)context.IncomingMessageProperties[RemoteEndpointMessageProperty.Name]).Address;
        }

        private static void EndPointTableChanged()
        {
            // Called only after the table lock has been released.
            EnvironmentManager.Instance.PostMessage(new Message(MessageCommunication.EndPointTableChangedIndication));
        }

        private static void Trace(string text)
        {
            // The trace flag is read on every call, so tracing follows the setting while the
            // process runs.
            if (EnvironmentManager.Instance != null && EnvironmentManager.Instance.TraceMessageCommunication)
                DrarivelTrace.MgsCom("CommunicationService", text);
        }

        #endregion
    }
}
