/*
 * Relays messages between this server's in-process message bus and remote endpoints that reach it
 * through a service contract and poll for their traffic. Remote endpoints register filters, push
 * messages with TransmitMessage and long-poll Receive. Server-side messages arrive through
 * MessageHandler, which Init registers, and are appended to per-endpoint queues when a filter
 * matches. Receive drains one endpoint's queue together with pending filter add and delete
 * notices. All tables are static and shared by every call, guarded by locking
 * _communicationFilters, with the item state cache under its own lock. Endpoints get a queue on
 * first activity, and FlushInactiveEndPoints drops those idle longer than CheckpointLifetime.
 */
using System.Linq;

namespace VideoOS.Event.Server.DRARIVEL.CommunicationService {
    
    
    /// <summary>
    /// The known types let the data contract serializer carry these platform types where a contract
    /// member is typed as object, such as the mixed Collection&lt;object&gt; that Receive returns
    /// or the Data of a forwarded message.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="Existing code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CommunicationService", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.Alarm))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.EventHeader))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.EventSource))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.FQID))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.ServerId))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.FolderType))]
    public class CommunicationService : ICommunicationService {
        
        /// <summary>
        /// Handle returned by RegisterReceiver in Init. A non-null value means the bus callback is
        /// already in place, so a later Init only replaces the token validator and never registers
        /// a second receiver.
        /// </summary>
        private static object _messageReceiver;
        
        /// <summary>
        /// Every service entry point passes its token to this validator and treats a null result as
        /// a rejection. Init must run first; until then the field is null and any call fails with a
        /// NullReferenceException before doing any work.
        /// </summary>
        private static VideoOS.Event.Server.UserValidation.TokenValidation _tokenValidation;
        
        /// <summary>
        /// Compared against the exact runtime type of a bus message's Data in IsMessageProhibited,
        /// so subclasses are not caught. A matching message is never copied to any remote queue.
        /// </summary>
        private static readonly System.Collections.Generic.HashSet<System.Type> ProhibitedClasses = new System.Collections.Generic.HashSet<System.Type>() {
                typeof(VideoOS.Platform.Login.LoginSettings)};
        
        /// <summary>
        /// An endpoint counts as gone once its LastDate plus these 60 seconds is earlier than the
        /// current UTC time. Any register, transmit or receive call from the endpoint refreshes the
        /// date through ActiveEndPointActivity, so a client polling Receive more often than once a
        /// minute is never flushed.
        /// </summary>
        private static readonly System.TimeSpan CheckpointLifetime = System.TimeSpan.FromSeconds(60);
        
        /// <summary>
        /// All registered filters keyed by filter Id. The instance also serves as the lock object
        /// for the queues, the active endpoint table and the pending add, delete and registered
        /// tables, so any code touching those must hold this lock.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<System.Guid, VideoOS.Platform.Messaging.Internal.CommunicationFilter> _communicationFilters = new System.Collections.Generic.Dictionary<System.Guid, VideoOS.Platform.Messaging.Internal.CommunicationFilter>();
        
        /// <summary>
        /// Secondary lookup that holds only the filters admitted to _communicationFilters. Every
        /// removal from the dictionary also calls TryRemoveFilter, so the two stay in step. It is
        /// consulted only when a transmitted message has no destination endpoint.
        /// </summary>
        private static readonly IFilterIndex _filterIndex = FilterIndexFactory.Create();
        
        /// <summary>
        /// Outbox per endpoint object id. Having a key here is what makes an endpoint eligible for
        /// delivery, and the key set is also the list of clients that Any filters and deletion
        /// notices are spread to. Entries are created by ActiveEndPointActivity, emptied by Receive
        /// and removed on flush or close.
        /// </summary>
        private static System.Collections.Generic.Dictionary<System.Guid, System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.ExternalMessage>> _messageQueueToClients = new System.Collections.Generic.Dictionary<System.Guid, System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.ExternalMessage>>();
        
        /// <summary>
        /// Last activity and identity per endpoint, read by FlushInactiveEndPoints,
        /// WhoAreOnlineRequest, the dump and the duplicate registration log text.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<System.Guid, ActiveEndPointData> _activeEndPoints = new System.Collections.Generic.Dictionary<System.Guid, ActiveEndPointData>();
        
        /// <summary>
        /// Per endpoint, filters still to be handed to that endpoint on its next Receive. Keying
        /// the inner table by filter Id keeps the same filter from being queued twice before it is
        /// collected.
        /// </summary>
        private static System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.Dictionary<System.Guid, VideoOS.Platform.Messaging.Internal.CommunicationFilter>> _clientRegistreredFiltersToAdd = new System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.Dictionary<System.Guid, VideoOS.Platform.Messaging.Internal.CommunicationFilter>>();
        
        /// <summary>
        /// Per endpoint, filter ids still to be reported as removed on its next Receive. Unlike the
        /// add table this list does not skip duplicates, so an id queued twice is reported twice.
        /// </summary>
        private static System.Collections.Generic.Dictionary<System.Guid, System.Collections.ObjectModel.Collection<System.Guid>> _clientRegistreredFiltersToDelete = new System.Collections.Generic.Dictionary<System.Guid, System.Collections.ObjectModel.Collection<System.Guid>>();
        
        /// <summary>
        /// Per endpoint, the filters already handed out by Receive. Receive checks it so that a
        /// filter queued again, for example by ActiveEndPointActivity re-spreading Any filters, is
        /// not handed to the same endpoint a second time.
        /// </summary>
        private static System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.Dictionary<System.Guid, VideoOS.Platform.Messaging.Internal.CommunicationFilter>> _clientRegistreredFilters = new System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.Dictionary<System.Guid, VideoOS.Platform.Messaging.Internal.CommunicationFilter>>();
        
        /// <summary>
        /// Last known state text per item, keyed by the item's object id or by its server id when
        /// the object id is empty. It has its own lock and answers ProvideCurrentStateRequest.
        /// </summary>
        private static System.Collections.Generic.Dictionary<System.Guid, VideoOS.Platform.Messaging.ItemState> _itemStateCache = new System.Collections.Generic.Dictionary<System.Guid, VideoOS.Platform.Messaging.ItemState>();
        
        /// <summary>
        /// Set the first time a bulk Server.NewEventsIndication is seen. From then on
        /// MessageHandler returns early on single Server.NewEventIndication messages, skipping both
        /// caching and forwarding. Nothing in this class resets it.
        /// </summary>
        private static bool _usingNewEventsIndication;
        
        /// <summary>
        /// Checked in TransmitMessage when security is not Low, against message ids ending in
        /// "Command". The key is the first dot-separated segment, or "Message." plus the second
        /// segment when the id starts with "Message".
        /// </summary>
        private static System.Collections.Generic.HashSet<string> DisallowedTransmitCommandMessageNamespaces = new System.Collections.Generic.HashSet<string>() {
                "Control",
                "LPR",
                "Server",
                "SmartClient",
                "System"};
        
        /// <summary>
        /// Counterpart for ids ending in "Indication". It differs from the command set: it adds
        /// "Message.AccessControl" and leaves out "SmartClient", so "SmartClient.XIndication"
        /// passes while "SmartClient.XCommand" is refused.
        /// </summary>
        private static System.Collections.Generic.HashSet<string> DisallowedTransmitIndicationMessageNamespaces = new System.Collections.Generic.HashSet<string>() {
                "Control",
                "LPR",
                "Server",
                "System",
                "Message.AccessControl"};
        
        /// <summary>
        /// Stores the validator on every call but subscribes MessageHandler to the bus only once.
        /// AnyFilter makes every in-process message reach MessageHandler, which then decides per
        /// filter what to forward.
        /// </summary>
        internal static void Init(VideoOS.Event.Server.UserValidation.TokenValidation tokenValidation) {
            _tokenValidation = tokenValidation;
            if ((_messageReceiver == null)) {
                _messageReceiver = VideoOS.Platform.EnvironmentManager.Instance.RegisterReceiver(new VideoOS.Platform.MessageReceiver(MessageHandler), new VideoOS.Platform.Messaging.AnyFilter());
            }
        }
        
        /// <summary>
        /// Adds a remote endpoint's filter. The null check runs before token validation, so a null
        /// filter gives ArgumentNullException even with a bad token, and a bad token gives
        /// NotAuthorizedDRARIVELException. A filter whose Id is already known skips all table
        /// updates but still triggers the two message-specific side effects further down.
        /// </summary>
        void ICommunicationService.RegisterCommunicationFilter(string token, VideoOS.Platform.Messaging.Internal.CommunicationFilter communicationFilter) {
            if ((communicationFilter == null)) {
                throw new System.ArgumentNullException("communicationFilter");
            }
            if ((_tokenValidation.Validate(token) == null)) {
                throw new VideoOS.Platform.NotAuthorizedDRARIVELException("Invalid token");
            }
            try {
                if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                    DrarivelTrace.MgsCom("CommunicationService", ("RegisterCommunicationFilter: ---- " 
                                    + communicationFilter.CommunicationIdFilter.MessageId));
                }
                // The lock is held for the whole registration, so a concurrent TransmitMessage or
                // MessageHandler never sees the filter half-entered in the filter table, the index
                // and the pending client tables.
                lock (_communicationFilters) {
                    if ((_communicationFilters.ContainsKey(communicationFilter.Id) == false)) {
                        // if the filter is for communication between SMC - all other messages should be filtered out
                        if (((communicationFilter.EndPointType == VideoOS.Platform.Messaging.EndPointType.Any) 
                                    || (communicationFilter.EndPointType == VideoOS.Platform.Messaging.EndPointType.Server))) {
                            // if no filter on endpoint - or it is filter on communication between SMC - all other messages should be filtered out
                            if (((communicationFilter.EndPoint == null) 
                                        || communicationFilter.EndPoint.EqualGuids(VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID))) {
                                // Only Any or Server filters aimed at no endpoint, or at this
                                // server's own endpoint, enter the table matched against bus
                                // messages. A Client filter for some other endpoint is never
                                // matched here; it only travels to that client through the pending
                                // add table.
                                string info = string.Empty;
                                // A repeated message id from the same requester is only logged;
                                // the new filter is still added, and the dump later reports the
                                // count as a duplicate.
                                if (IsMessageIdRegisteredFromEndPoint(communicationFilter, out info)) {
                                    VideoOS.Platform.EnvironmentManager.Instance.Log(true, "CommunicationService", ("Same messageId being registered multiple times: " 
                                                    + info));
                                }
                                // The dictionary and the index are updated together under the
                                // lock. Any path that removes a filter must also call
                                // TryRemoveFilter, or the index keeps answering for a filter that
                                // is gone.
                                _communicationFilters.Add(communicationFilter.Id, communicationFilter);
                                _filterIndex.TryAddFilter(communicationFilter);
                                // For testing purpose - assume that all new end points will receive messages
                                ActiveEndPointActivity(communicationFilter.RequesterEndPoint);
                            }
                        }
                        // These run for every new Id, whether or not the filter entered the table
                        // above. Because ActiveEndPointActivity may already have spread Any
                        // filters, including this one, to a brand-new endpoint,
                        // TryAddAnyCommunicationFilter can repeat that work; the Id check in
                        // AddCommunicationFilter absorbs the repeat.
                        TryAddClientCommunicationFilter(communicationFilter);
                        TryAddAnyCommunicationFilter(communicationFilter);
                    }
                    // On a SmartWall environment, each registration for this exact id, new or
                    // repeated, posts Internal.SmartWallStart on the local bus.
                    if (string.Equals(communicationFilter.CommunicationIdFilter.MessageId, "Control.VideoWallIndication", System.StringComparison.Ordinal) 
                                && (VideoOS.Platform.EnvironmentManager.Instance.EnvironmentType == VideoOS.Platform.EnvironmentType.SmartWall)) {
                        VideoOS.Platform.EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("Internal.SmartWallStart"));
                    }
                    // Switches MeasureSendPostHandlers on for the process when an endpoint asks
                    // for timer dump results. Nothing in this class switches it back off.
                    if (string.Equals(communicationFilter.CommunicationIdFilter.MessageId, "MessageCommunication.DumpElapseTimersResult", System.StringComparison.Ordinal)) {
                        VideoOS.Platform.EnvironmentManager.Instance.MeasureSendPostHandlers = true;
                    }
                }
            }
            catch (System.Exception ex) {
                // The exception is reported to the platform handler and then rethrown unchanged,
                // so the remote caller still receives a fault.
                VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler("RegisterCommunicationFilter", ex);
                throw;
            }
        }
        
        /// <summary>
        /// Client filters bound to an endpoint are queued for that endpoint's next Receive.
        /// AddCommunicationFilter does not need the endpoint to have a message queue yet, so a
        /// filter registered before the client first polls waits in the pending table until it
        /// does.
        /// </summary>
        private static void TryAddClientCommunicationFilter(VideoOS.Platform.Messaging.Internal.CommunicationFilter communicationFilter) {
            // if a filter is for a client they must be register after the client log in and start to collect in a queue
            if (((communicationFilter.EndPointType == VideoOS.Platform.Messaging.EndPointType.Client) 
                        && (communicationFilter.EndPoint != null))) {
                AddCommunicationFilter(communicationFilter, communicationFilter.EndPoint.ObjectId);
            }
        }
        
        /// <summary>
        /// Any filters are spread to every endpoint that currently has a queue, except those whose
        /// message id starts with "MessageCommunication.". For example, an Any filter for
        /// "Control.X" with three queued endpoints is queued three times, while one for
        /// "MessageCommunication.PingRequest" goes to nobody. Endpoints that show up later receive
        /// the spread through ActiveEndPointActivity.
        /// </summary>
        private static void TryAddAnyCommunicationFilter(VideoOS.Platform.Messaging.Internal.CommunicationFilter communicationFilter) {
            // if a filter is for any endpoint they must be register for all end points after the match has been established
            // but not for all external messageId's
            if (((communicationFilter.EndPointType == VideoOS.Platform.Messaging.EndPointType.Any) 
                        && (communicationFilter.CommunicationIdFilter.MessageId.StartsWith("MessageCommunication.", System.StringComparison.Ordinal) == false))) {
                // The loop writes only to the pending add table, but iterating over a copied key
                // list keeps it independent of any change to the queue table.
                System.Collections.Generic.List<System.Guid> clientList = new System.Collections.Generic.List<System.Guid>(_messageQueueToClients.Keys);
                foreach (System.Guid client in clientList) {
                    AddCommunicationFilter(communicationFilter, client);
                }
            }
        }
        
        /// <summary>
        /// Creates the endpoint's pending table on first use and ignores a filter whose Id is
        /// already pending. It does not check whether the endpoint already received the filter;
        /// Receive makes that check when it drains the table.
        /// </summary>
        private static void AddCommunicationFilter(VideoOS.Platform.Messaging.Internal.CommunicationFilter communicationFilter, System.Guid objectId) {
            System.Collections.Generic.Dictionary<System.Guid, VideoOS.Platform.Messaging.Internal.CommunicationFilter> filters = null;
            if ((_clientRegistreredFiltersToAdd.TryGetValue(objectId, out filters) == false)) {
                filters = new System.Collections.Generic.Dictionary<System.Guid, VideoOS.Platform.Messaging.Internal.CommunicationFilter>();
                _clientRegistreredFiltersToAdd.Add(objectId, filters);
            }
            if ((filters.ContainsKey(communicationFilter.Id) == false)) {
                filters.Add(communicationFilter.Id, communicationFilter);
            }
        }
        
        /// <summary>
        /// Removes one filter by Id from the table and the index, then queues deletion notices: a
        /// Client filter to its bound endpoint, an Any filter to every endpoint that currently has
        /// a queue. Server filters produce no notice. An unknown Id is a silent no-op: nothing is
        /// removed, messageId stays null and nothing is traced.
        /// </summary>
        void ICommunicationService.UnRegisterCommunicationFilter(string token, VideoOS.Platform.FQID endPoint, System.Guid id) {
            if ((_tokenValidation.Validate(token) == null)) {
                throw new VideoOS.Platform.NotAuthorizedDRARIVELException("Invalid token");
            }
            try {
                string messageId = null;
                lock (_communicationFilters) {
                    if (_communicationFilters.ContainsKey(id)) {
                        VideoOS.Platform.Messaging.Internal.CommunicationFilter c = _communicationFilters[id];
                        messageId = c.CommunicationIdFilter.MessageId;
                        _communicationFilters.Remove(id);
                        _filterIndex.TryRemoveFilter(id);
                        if (((c.EndPointType == VideoOS.Platform.Messaging.EndPointType.Client) 
                                    && (c.EndPoint != null))) {
                            AddToClientRegistreredFiltersToDelete(c.EndPoint.ObjectId, c.Id);
                        }
                        if ((c.EndPointType == VideoOS.Platform.Messaging.EndPointType.Any)) {
                            System.Collections.Generic.List<System.Guid> clientList = new System.Collections.Generic.List<System.Guid>(_messageQueueToClients.Keys);
                            foreach (System.Guid client in clientList) {
                                AddToClientRegistreredFiltersToDelete(client, c.Id);
                            }
                        }
                    }
                }
                // The trace is written after the lock is released, so it cannot hold up other
                // threads waiting on the filter table.
                if ((VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication && (messageId != null))) {
                    DrarivelTrace.MgsCom("CommunicationService", ("UnRegisterCommunicationFilter: ---- " + messageId));
                }
            }
            catch (System.Exception ex) {
                VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler("UnRegisterCommunicationFilter", ex);
                throw;
            }
        }
        
        /// <summary>
        /// Appends without a duplicate check. Receive reports every entry, so one filter id queued
        /// twice for an endpoint reaches that endpoint twice.
        /// </summary>
        private static void AddToClientRegistreredFiltersToDelete(System.Guid endPointId, System.Guid filterId) {
            System.Collections.ObjectModel.Collection<System.Guid> c = null;
            if ((_clientRegistreredFiltersToDelete.TryGetValue(endPointId, out c) == false)) {
                c = new System.Collections.ObjectModel.Collection<System.Guid>();
                _clientRegistreredFiltersToDelete.Add(endPointId, c);
            }
            c.Add(filterId);
        }
        
        /// <summary>
        /// Accepts a message from a remote endpoint. Checks run in a fixed order: null message,
        /// token (a plain FaultException here), namespace restrictions, data class check. Only then
        /// is the message either answered in-process or fanned out to matching endpoint queues.
        /// Every rejection is a thrown FaultException, so the sender learns the message was not
        /// delivered.
        /// </summary>
        void ICommunicationService.TransmitMessage(string token, VideoOS.Platform.FQID destinationEndPoint, VideoOS.Platform.Messaging.ExternalMessage message) {
            if ((message == null)) {
                throw new System.ArgumentNullException("message");
            }
            if ((_tokenValidation.Validate(token) == null)) {
                throw new System.ServiceModel.FaultException("Invalid token");
            }
            // The namespace rule applies only when security is above Low. Id "Control.XCommand"
            // splits into two parts, giving key "Control", which is in the command set, so it is
            // refused. "Message.AccessControl.YIndication" gives key "Message.AccessControl" and
            // is refused. "Message.Z" has only two parts, so the key stays "Message". An id with
            // no dot skips the rule entirely.
            if ((VideoOS.Platform.Messaging.MessageCommunicationManager.Security != VideoOS.Platform.Messaging.MessageCommunicationManager.SecurityLevel.Low)) {
                string[] parts = message.MessageId.Split('.');
                if ((parts.Length > 1)) {
                    string name = parts.First();
                    if (((name == "Message") 
                                && (parts.Length > 2))) {
                        name = (name + ("." + parts[1]));
                    }
                    if (((message.MessageId.EndsWith("Command", System.StringComparison.InvariantCulture) 
                                && DisallowedTransmitCommandMessageNamespaces.Contains(name)) 
                                || (message.MessageId.EndsWith("Indication", System.StringComparison.InvariantCulture) 
                                    && DisallowedTransmitIndicationMessageNamespaces.Contains(name)))) {
                        string logString = ("Discarding message \'" 
                                    + (message.MessageId + "\' as sending Indication and Command messages are not allowed."));
                        VideoOS.Platform.EnvironmentManager.Instance.Log(true, "CommunicationService.TransmitMessage", logString);
                        throw new System.ServiceModel.FaultException(logString);
                    }
                }
            }
            // When the verifier refuses the pair of message id and data class, the message is
            // logged as discarded and the caller gets a FaultException that carries the same text.
            if ((DataClassVerifier.IsDataClassAllowed(message.MessageId, message.DataClass) == false)) {
                string logString = ("Message \'" 
                            + (message.MessageId + ("\' with prohibited data class type \'" 
                                + (message.DataClass + "\' discarded."))));
                VideoOS.Platform.EnvironmentManager.Instance.Log(true, "CommunicationService.TransmitMessage", (logString + " For further info check KB article."));
                throw new System.ServiceModel.FaultException(logString);
            }
            if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                DrarivelTrace.MgsCom("CommunicationService", ("TransmitMessage called Begin - " + message.MessageId));
            }
            try {
                // Let this modify the end point time stamp
                ActiveEndPointActivity(message.SourceEndPoint);
                // These ids are answered by this service and never fanned out. The prefix test is
                // ordinal and has no trailing dot, so any id beginning with "MessageCommunication"
                // is handled in-process; the other six must match exactly.
                if ((message.MessageId.StartsWith("MessageCommunication", System.StringComparison.Ordinal) 
                            || ((string.Equals(message.MessageId, "Server.GetIPAddresRequest", System.StringComparison.Ordinal) 
                                || (string.Equals(message.MessageId, "Server.GetMapRequest", System.StringComparison.Ordinal) 
                                    || (string.Equals(message.MessageId, "Analytics.GetAnalyticsMessagesRequest", System.StringComparison.Ordinal) 
                                        || (string.Equals(message.MessageId, "TRACEFUNCTIONCALLS", System.StringComparison.Ordinal) 
                                            || (string.Equals(message.MessageId, "MESSAGECOMTRACE", System.StringComparison.Ordinal) 
                                                || string.Equals(message.MessageId, "TRACESENDDETAILS", System.StringComparison.Ordinal))))))))) {
                    HandleWithinService(message);
                }
                else {
                    if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                        DrarivelTrace.MgsCom("CommunicationService", ("TransmitMessage called Before lock - " + message.MessageId));
                    }
                    // Matching and enqueueing happen under the shared lock, so a concurrent
                    // Receive cannot clear a queue between the match and the Add.
                    lock (_communicationFilters) {
                        if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                            DrarivelTrace.MgsCom("CommunicationService", ("TransmitMessage called Inside lock - " + message.MessageId));
                        }
                        // Records which endpoints already received this message, so each queue
                        // gets the message at most once per call.
                        System.Collections.Generic.Dictionary<System.Guid, bool> _clientMessageDeliveredCheck = new System.Collections.Generic.Dictionary<System.Guid, bool>();
                        // Every endpoint with a queue is a candidate, the sender included; the
                        // sender gets its own message back whenever IsMatch accepts it for its own
                        // id.
                        System.Collections.Generic.List<System.Guid> clientList = new System.Collections.Generic.List<System.Guid>(_messageQueueToClients.Keys);
                        foreach (System.Guid objectId in clientList) {
                            if ((_clientMessageDeliveredCheck.ContainsKey(objectId) == false)) {
                                // The same message instance is added to every accepted queue, so
                                // every recipient's Receive returns that one object.
                                if (IsMatch(destinationEndPoint, message, objectId)) {
                                    _messageQueueToClients[objectId].Add(message);
                                    _clientMessageDeliveredCheck.Add(objectId, true);
                                    LogMessage("TransmitMessage add to queue", message);
                                    if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                                        DrarivelTrace.MgsCom("CommunicationService", ((("TransmitMessage add message to " 
                                                        + (objectId + ", Count now=")) 
                                                        + _messageQueueToClients[objectId].Count.ToString(System.Globalization.CultureInfo.InvariantCulture))));
                                    }
                                }
                                else {
                                    if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                                        DrarivelTrace.MgsCom("CommunicationService", ((("TransmitMessage NOT add message to " 
                                                        + (objectId + " ,destInList.Count ")) 
                                                        + _clientMessageDeliveredCheck.Count.ToString(System.Globalization.CultureInfo.InvariantCulture))));
                                    }
                                }
                            }
                        }
                    }
                    if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                        DrarivelTrace.MgsCom("CommunicationService", ("TransmitMessage called after lock - " + message.MessageId));
                    }
                }
            }
            catch (System.Exception ex) {
                VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler("TransmitMessage", ex);
                throw;
            }
            if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                DrarivelTrace.MgsCom("CommunicationService", ("TransmitMessage called End - " + message.MessageId));
            }
        }
        
        /// <summary>
        /// Decides whether one candidate endpoint should get a transmitted message. Without a
        /// destination, the filter index answers first. Otherwise, an explicit, empty or broadcast
        /// destination accepts the candidate. As a last resort the full filter table is scanned.
        /// The cheaper tests go first; the scan walks every registered filter and runs once per
        /// candidate endpoint.
        /// </summary>
        private static bool IsMatch(VideoOS.Platform.FQID destinationEndPoint, VideoOS.Platform.Messaging.ExternalMessage message, System.Guid endPointObjectId) {
            // A null destination combined with an index hit accepts every candidate, without
            // looking at which endpoint owns the matching filter.
            if ((destinationEndPoint == null) && _filterIndex.IsMatch(message)) {
                return true;
            }

            // With a destination set, an id equal to the candidate, Guid.Empty or the broadcast
            // endpoint's object id accepts the candidate, without any filter being consulted.
            if (IsMatchByDestinationEndPoint(destinationEndPoint, endPointObjectId)) {
                return true;
            }

            // Reached when the earlier tests failed, including a null destination that the index
            // rejected.
            return IsMatchByAnyFilter(destinationEndPoint, message, endPointObjectId);
        }

        /// <summary>
        /// Accepts the candidate on the first filter whose id filter matches the message for a
        /// Client endpoint type and either there is no destination, the filter targets no endpoint,
        /// or the filter targets this candidate. With a null destination the filter's own endpoint
        /// is not compared, so one matching filter is enough for every candidate.
        /// </summary>
        private static bool IsMatchByAnyFilter(VideoOS.Platform.FQID destinationEndPoint, VideoOS.Platform.Messaging.ExternalMessage message, System.Guid endPointObjectId) {
            foreach (VideoOS.Platform.Messaging.Internal.CommunicationFilter filter in _communicationFilters.Values) {
                if (filter.CommunicationIdFilter.Match(message, destinationEndPoint, VideoOS.Platform.Messaging.EndPointType.Client)) {
                    if ((destinationEndPoint == null) 
                            || ((filter.EndPoint == null) || (filter.EndPoint.ObjectId == endPointObjectId))) {
                        // Only the first matching filter per candidate is counted. The DumpRequest
                        // report sums these counters per requester.
                        filter.NumberOfFilterHits++;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True only for a non-null destination whose object id is the candidate itself, Guid.Empty
        /// or the broadcast endpoint, so an empty or broadcast destination selects every candidate.
        /// </summary>
        private static bool IsMatchByDestinationEndPoint(VideoOS.Platform.FQID destinationEndPoint, System.Guid endPointObjectId) {
            return ((destinationEndPoint != null)
                && ((destinationEndPoint.ObjectId == endPointObjectId)
                    || (destinationEndPoint.ObjectId == System.Guid.Empty)
                    || (destinationEndPoint.ObjectId == VideoOS.Platform.Messaging.MessageCommunication.BroadcastEndPointFQID.ObjectId)));
        }
        
        /// <summary>
        /// Long-poll for one endpoint. It returns as soon as anything is pending, otherwise once
        /// the timeout passes. The result mixes three kinds of element that the caller tells apart
        /// by type: ExternalMessage for queued messages, CommunicationFilter for filters to start
        /// honouring, and Guid for filter ids that were removed.
        /// </summary>
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.MessageFilterNotRegisteredDRARIVELException))]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.NotAuthorizedDRARIVELException))]
        System.Collections.ObjectModel.Collection<object> ICommunicationService.Receive(string token, VideoOS.Platform.FQID endPoint, int timeoutMilliSeconds) {
            if ((endPoint == null)) {
                throw new System.ArgumentNullException("endPoint");
            }
            if ((_tokenValidation.Validate(token) == null)) {
                throw new VideoOS.Platform.NotAuthorizedDRARIVELException("Invalid token");
            }
            try {
                if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                    System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.ExternalMessage> messageQueue = null;
                    if (_messageQueueToClients.TryGetValue(endPoint.ObjectId, out messageQueue)) {
                        DrarivelTrace.MgsCom("Web . Receive", (("EndPoint=" 
                                        + (endPoint.ObjectId + "  Queue:")) 
                                        + messageQueue.Count.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                    }
                    else {
                        DrarivelTrace.MgsCom("Web . Receive", ("EndPoint=" + (endPoint.ObjectId + "  Unknown")));
                    }
                }
                // Polling itself counts as activity and creates the endpoint's queue, so an
                // endpoint becomes known and stays unflushed just by calling Receive at least once
                // per CheckpointLifetime.
                ActiveEndPointActivity(endPoint);
                System.Collections.ObjectModel.Collection<object> result = new System.Collections.ObjectModel.Collection<object>();
                // Uses local time for both ends of the wait. A timeout of zero or less sets the
                // deadline at or before the first check, so the loop body never runs and an empty
                // collection comes back at once.
                System.DateTime dateEnd = (System.DateTime.Now + System.TimeSpan.FromMilliseconds(timeoutMilliSeconds));
                while ((dateEnd > System.DateTime.Now)) {
                    // Each pass takes the lock only briefly and releases it before the 10 ms
                    // sleep, so transmitters and the bus handler can fill the queue while this
                    // call waits.
                    lock (_communicationFilters) {
                        // collect from result queue
                        System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.ExternalMessage> messageQueue = null;
                        if ((_messageQueueToClients.TryGetValue(endPoint.ObjectId, out messageQueue) 
                                    && messageQueue.Any())) {
                            foreach (VideoOS.Platform.Messaging.ExternalMessage m in messageQueue) {
                                result.Add(m);
                                LogMessage("Web . Receive", m);
                            }
                            // Copying and clearing happen under the same lock, so a message added
                            // by another thread lands either in this result or in the next poll,
                            // never lost and never returned twice.
                            messageQueue.Clear();
                        }
                        // check for registering filters
                        System.Collections.Generic.Dictionary<System.Guid, VideoOS.Platform.Messaging.Internal.CommunicationFilter> filters = null;
                        // Creates the endpoint's registered table on first poll even when nothing
                        // is pending, so the later deletion step can find it. A pending filter
                        // already handed out is skipped but still cleared from the pending table.
                        if (_clientRegistreredFiltersToAdd.TryGetValue(endPoint.ObjectId, out filters)) {
                            if ((_clientRegistreredFilters.ContainsKey(endPoint.ObjectId) == false)) {
                                _clientRegistreredFilters.Add(endPoint.ObjectId, new System.Collections.Generic.Dictionary<System.Guid, VideoOS.Platform.Messaging.Internal.CommunicationFilter>());
                            }
                            if (filters.Any()) {
                                foreach (System.Guid filterId in filters.Keys) {
                                    VideoOS.Platform.Messaging.Internal.CommunicationFilter communicationFilter = filters[filterId];
                                    if ((_clientRegistreredFilters[endPoint.ObjectId].ContainsKey(communicationFilter.Id) == false)) {
                                        result.Add(communicationFilter);
                                        _clientRegistreredFilters[endPoint.ObjectId].Add(communicationFilter.Id, communicationFilter);
                                    }
                                }
                                filters.Clear();
                            }
                        }
                        // check for unregister filters
                        System.Collections.ObjectModel.Collection<System.Guid> filtersToList = null;
                        // Each pending id is reported and also dropped from the registered table,
                        // so a filter with the same Id queued again later will be handed out once
                        // more. Ids never handed to this endpoint are still reported.
                        if ((_clientRegistreredFiltersToDelete.TryGetValue(endPoint.ObjectId, out filtersToList) 
                                    && (0 < filtersToList.Count))) {
                            System.Collections.Generic.Dictionary<System.Guid, VideoOS.Platform.Messaging.Internal.CommunicationFilter> registeredFilters = null;
                            _clientRegistreredFilters.TryGetValue(endPoint.ObjectId, out registeredFilters);
                            foreach (System.Guid filterId in filtersToList) {
                                result.Add(filterId);
                                if ((registeredFilters != null)) {
                                    registeredFilters.Remove(filterId);
                                }
                            }
                            filtersToList.Clear();
                        }
                        // Any one of the three kinds ends the wait. For example, a poll with an
                        // empty queue but one new Any filter pending returns a one-element
                        // collection holding that filter.
                        if ((0 < result.Count)) {
                            if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                                DrarivelTrace.MgsCom("Web . Receive", (("EndPoint=" 
                                                + (endPoint.ObjectId + "  Result:")) 
                                                + result.Count.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                            }
                            return result;
                        }
                    }
                    System.Threading.Thread.Sleep(10);
                }
                // Reached only after the deadline with nothing collected, so this collection is
                // empty.
                return result;
            }
            catch (System.Exception ex) {
                VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler("CommunicationService.RegisterCommunicationFilter", ex);
                throw;
            }
        }
        
        /// <summary>
        /// Seeds or overwrites the cached state of one item. The key is the item's object id, or
        /// its server id when the object id is Guid.Empty. An existing entry keeps the FQID it was
        /// first stored with and only its State changes.
        /// </summary>
        public static void InitializeCachedStatus(VideoOS.Platform.Item item, string newState) {
            if ((item == null)) {
                throw new System.ArgumentNullException("item");
            }
            VideoOS.Platform.FQID fqid = item.FQID;
            System.Guid objectId = fqid.ObjectId;
            if ((objectId == System.Guid.Empty)) {
                objectId = fqid.ServerId.Id;
            }
            lock (_itemStateCache) {
                if (_itemStateCache.ContainsKey(objectId)) {
                    _itemStateCache[objectId].State = newState;
                }
                else {
                    _itemStateCache[objectId] = new VideoOS.Platform.Messaging.ItemState {
                            FQID = fqid, 
                            State = newState};
                }
            }
        }
        
        /// <summary>
        /// Empties the state cache under its own lock. ProvideCurrentStateRequest then returns an
        /// empty list until new states are seeded or cached from events.
        /// </summary>
        public static void ClearAllCachedStatus() {
            lock (_itemStateCache) {
                _itemStateCache.Clear();
            }
        }
        
        /// <summary>
        /// Removes every endpoint idle longer than CheckpointLifetime, along with its queue, the
        /// filters it requested and its pending and registered tables. Removing from
        /// _activeEndPoints while enumerating it would invalidate the enumerator, so each pass
        /// removes at most one endpoint, breaks and starts over. Three stale endpoints therefore
        /// take four passes, the last finding nothing.
        /// </summary>
        internal static void FlushInactiveEndPoints() {
            bool again = true;
            bool endPointsChanged = false;
            while (again) {
                again = false;
                if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                    DrarivelTrace.MgsCom("CommunicationService", ("FlushInactiveEndPoints - Loop Start, Count=" 
                                    + _activeEndPoints.Count.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                }
                lock (_communicationFilters) {
                    // The staleness test compares LastDate plus 60 seconds with UtcNow. An
                    // endpoint last seen 61 seconds ago is flushed; one seen 59 seconds ago
                    // survives this pass.
                    foreach (System.Guid endPoint in _activeEndPoints.Keys) {
                        if (((_activeEndPoints[endPoint].LastDate + CheckpointLifetime) 
                                    < System.DateTime.UtcNow)) {
                            if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                                DrarivelTrace.MgsCom("CommunicationService", ("FlushInactiveEndPoints - One is inactive" + endPoint));
                            }
                            // Only filters whose requester is this endpoint are removed here. The
                            // filter table and the index are cleaned together through
                            // CleanEndPointMessageFilters.
                            CleanEndPointMessageFilters(_communicationFilters, endPoint);
                            _messageQueueToClients.Remove(endPoint);
                            _activeEndPoints.Remove(endPoint);
                            _clientRegistreredFilters.Remove(endPoint);
                            _clientRegistreredFiltersToAdd.Remove(endPoint);
                            _clientRegistreredFiltersToDelete.Remove(endPoint);
                            if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                                DrarivelTrace.MgsCom("CommunicationService", "FlushInactiveEndPoints - ");
                            }
                            endPointsChanged = true;
                            again = true;
                            break;
                        }
                    }
                }
                // The change indication is posted after the lock is released, so bus handlers
                // reacting to it do not run while the filter table is locked.
                if (endPointsChanged) {
                    EndPointTableChanged();
                }
            }
        }
        
        /// <summary>
        /// Looks for an existing filter from the same requester, matched by EqualGuids or both
        /// requesters being null, whose id filter also accepts the new filter's message id. On a
        /// hit, info holds that message id plus the requester's identity name if the requester is
        /// active; the result only feeds a log line.
        /// </summary>
        private static bool IsMessageIdRegisteredFromEndPoint(VideoOS.Platform.Messaging.Internal.CommunicationFilter newFilter, out string info) {
            foreach (VideoOS.Platform.Messaging.Internal.CommunicationFilter filter in _communicationFilters.Values) {
                if (((filter.RequesterEndPoint != null) 
                            && filter.RequesterEndPoint.EqualGuids(newFilter.RequesterEndPoint)) 
                            || ((filter.RequesterEndPoint == null) 
                                && (newFilter.RequesterEndPoint == null))) {
                    if (filter.CommunicationIdFilter.MatchId(newFilter.CommunicationIdFilter.MessageId)) {
                        ActiveEndPointData endPoint1 = null;
                        string endPointInfo = string.Empty;
                        if (((filter.RequesterEndPoint != null) 
                                    && _activeEndPoints.TryGetValue(filter.RequesterEndPoint.ObjectId, out endPoint1))) {
                            endPointInfo = endPoint1.IdentityData.IdentityName;
                        }
                        info = (newFilter.CommunicationIdFilter.MessageId + ("  " + endPointInfo));
                        return true;
                    }
                }
            }
            info = string.Empty;
            return false;
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="Legacy code")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="TODO - fix")]
        private static object MessageHandler(VideoOS.Platform.Messaging.Message message, VideoOS.Platform.FQID dest, VideoOS.Platform.FQID source) {
            if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                DrarivelTrace.MgsCom("CommunicationService", ("MessageHandler begin - " + message.MessageId));
            }
            // A single event indication is cached and forwarded, unless bulk indications have been
            // seen; then it is dropped entirely and the bulk message is relied on instead.
            if (string.Equals(message.MessageId, "Server.NewEventIndication", System.StringComparison.Ordinal)) {
                if (_usingNewEventsIndication) {
                    // already handling the bulk events indications, so skip this
                    return null;
                }
                // Store event in internal cache
                StoreItemStatus(message);
            }
            // The flag is set before caching, so any single indication handled after this point is
            // dropped.
            if (string.Equals(message.MessageId, "Server.NewEventsIndication", System.StringComparison.Ordinal)) {
                _usingNewEventsIndication = true;
                StoreItemStatusList(message);
            }
            if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                DrarivelTrace.MgsCom("CommunicationService", ("MessageHandler before lock - " + message.MessageId));
            }
            // The prohibited check comes after state caching, so a prohibited payload may still
            // update the cache but is never queued for a remote endpoint.
            if (IsMessageProhibited(message)) {
                if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                    DrarivelTrace.MgsCom("CommunicationService", ("MessageHandler xxx exit - " + message.MessageId));
                }
                return null;
            }
            // One envelope object shared by every endpoint on the normal delivery path, so all of
            // them receive the same instance. Its Data is copied in only when the first delivery
            // happens.
            VideoOS.Platform.Messaging.ExternalMessage msgDest = new VideoOS.Platform.Messaging.ExternalMessage(message.MessageId) {
                    SourceEndPointType = VideoOS.Platform.Messaging.EndPointType.Server, 
                    SourceEndPoint = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                    Source = source, 
                    Destination = dest, 
                    Reason = message.Reason, 
                    RelatedFQID = message.RelatedFQID};
            bool dataFilled = false;
            // Only one client shall see this event, so . use the prefound delivery list instead of the normal
            if (string.Equals(message.MessageId, "Server.NewEventsIndication", System.StringComparison.Ordinal)) {
                msgDest.Data = message.Data;
                dataFilled = true;
            }
            else {
                dataFilled = false;
            }
            // Holds the requesters already served for this one message, across all of their
            // filters. When an endpoint has several matching filters, only the first one found in
            // the filter table delivers, and the others add nothing.
            System.Collections.Generic.HashSet<System.Guid> _messageDeliveredCheck = new System.Collections.Generic.HashSet<System.Guid>();
            lock (_communicationFilters) {
                foreach (VideoOS.Platform.Messaging.Internal.CommunicationFilter filter in _communicationFilters.Values) {
                    // Deliveries are keyed by the requester of the filter, not by the filter's
                    // target endpoint.
                    System.Guid objectId = filter.RequesterEndPoint.ObjectId;
                    if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                        DrarivelTrace.MgsCom("CommunicationService", ("MessageHandler foreach : " 
                                        + filter.CommunicationIdFilter.MessageId));
                    }
                    try {
                        // A filter interested in single event indications gets the bulk list split
                        // up. A list of three events produces three separate
                        // Server.NewEventIndication messages in that endpoint's queue and adds
                        // three to the filter's hit count.
                        if ((filter.CommunicationIdFilter.MatchId("Server.NewEventIndication") && string.Equals(message.MessageId, "Server.NewEventsIndication", System.StringComparison.Ordinal))) {
                            System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.ExternalMessage> delivery = null;
                            if (_messageQueueToClients.TryGetValue(filter.RequesterEndPoint.ObjectId, out delivery)) {
                                // The endpoint is marked as served before the payload is
                                // inspected, so a bulk message whose Data is not a list of
                                // BaseEvent leaves it served with nothing queued.
                                if ((_messageDeliveredCheck.Contains(objectId) == false)) {
                                    _messageDeliveredCheck.Add(objectId);
                                    // send individual message to Client, instead of set
                                    System.Collections.Generic.IEnumerable<VideoOS.Platform.Data.BaseEvent> eventList = message.Data as System.Collections.Generic.IEnumerable<VideoOS.Platform.Data.BaseEvent>;
                                    if (eventList != null) {
                                        foreach (VideoOS.Platform.Data.BaseEvent baseEvent in eventList) {
                                            VideoOS.Platform.Messaging.ExternalMessage msg = new VideoOS.Platform.Messaging.ExternalMessage("Server.NewEventIndication") {
                                                    SourceEndPointType = VideoOS.Platform.Messaging.EndPointType.Server, 
                                                    SourceEndPoint = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                                                    Source = source, 
                                                    Destination = dest, 
                                                    Reason = message.Reason, 
                                                    RelatedFQID = message.RelatedFQID, 
                                                    Data = baseEvent};
                                            delivery.Add(msg);
                                            filter.NumberOfFilterHits++;
                                            LogMessage("MessageHandler.Add To Queue", msg);
                                        }
                                    }
                                }
                            }
                            else {
                                if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                                    DrarivelTrace.MgsCom("CommunicationService", ("MessageHandler foreach no queue created ??? " 
                                                    + filter.CommunicationIdFilter.MessageId));
                                }
                            }
                        }
                            // Use the normal delivery - but just check that the client has not been served already
                        else {
                            // Normal path: the filter must accept the envelope as seen from this
                            // server's endpoint with Server endpoint type. The queue must not
                            // already hold this very envelope, and the requester must not have
                            // been served in this call.
                            if (filter.CommunicationIdFilter.Match(msgDest, VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, VideoOS.Platform.Messaging.EndPointType.Server)) {
                                System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.ExternalMessage> delivery = null;
                                if ((_messageQueueToClients.TryGetValue(filter.RequesterEndPoint.ObjectId, out delivery) 
                                                && ((delivery.Contains(msgDest) == false) 
                                                        && (_messageDeliveredCheck.Contains(objectId) == false)))) {
                                    _messageDeliveredCheck.Add(objectId);
                                    if ((dataFilled == false)) {
                                        msgDest.Data = message.Data;
                                        dataFilled = true;
                                    }
                                    delivery.Add(msgDest);
                                    filter.NumberOfFilterHits++;
                                    LogMessage("MessageHandler.Add To Queue", msgDest);
                                }
                            }
                        }
                    }
                    catch (System.Exception ex) {
                        // Caught per filter, so a failure on one filter is reported and the loop
                        // continues with the next, and other endpoints still receive the message.
                        VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler("CommunicationService.MessageHandler", ex);
                    }
                }
            }
            if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                DrarivelTrace.MgsCom("CommunicationService", ("MessageHandler after lock and end - " + message.MessageId));
            }
            return null;
        }
        
        /// <summary>
        /// Null Data is never prohibited; otherwise the exact runtime type must be in
        /// ProhibitedClasses.
        /// </summary>
        private static bool IsMessageProhibited(VideoOS.Platform.Messaging.Message message) {
            return ((message.Data != null) 
                        && ProhibitedClasses.Contains(message.Data.GetType()));
        }
        
        /// <summary>
        /// Caches the state carried by a single event indication; Data that is not a BaseEvent is
        /// ignored.
        /// </summary>
        private static void StoreItemStatus(VideoOS.Platform.Messaging.Message message) {
            VideoOS.Platform.Data.BaseEvent baseEvent = (message.Data as VideoOS.Platform.Data.BaseEvent);
            if ((baseEvent != null)) {
                StoreStateForBaseEvent(baseEvent);
            }
        }
        
        /// <summary>
        /// Caches each event of a bulk indication in list order, so when one item appears twice the
        /// later event's state wins.
        /// </summary>
        private static void StoreItemStatusList(VideoOS.Platform.Messaging.Message message) {
            System.Collections.Generic.IEnumerable<VideoOS.Platform.Data.BaseEvent> eventList = (message.Data as System.Collections.Generic.IEnumerable<VideoOS.Platform.Data.BaseEvent>);
            if ((eventList == null)) {
                return;
            }
            foreach (VideoOS.Platform.Data.BaseEvent baseEvent in eventList) {
                StoreStateForBaseEvent(baseEvent);
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="Existing code")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="TODO - no real reason, needs to be refactored")]
        private static void StoreStateForBaseEvent(VideoOS.Platform.Data.BaseEvent baseEvent) {
            if ((((baseEvent == null) 
                        || (baseEvent.EventHeader == null)) 
                        || ((baseEvent.EventHeader.Source == null) 
                            || (baseEvent.EventHeader.Source.FQID == null)))) {
                return;
            }
            try {
                bool save = false;
                // Default text for the switch below. It is never written, because every path that
                // sets save to true also overwrites state.
                string state = "Unknown";
                switch (baseEvent.EventHeader.Message) {
                    case "Responding":
                    case "Not Responding":
                    case "Enabled":
                    case "Disabled":
                    case "Server Responding":
                    case "Server Not Responding":
                    case "NoLicense":
                    case "Communication Stopped":
                    {
                        state = baseEvent.EventHeader.Message;
                        save = true;
                        break;
                    }
                    default:
                    {
                        if (((baseEvent.EventHeader.Message.StartsWith("Input", System.StringComparison.Ordinal) 
                                    && ((VideoOS.Platform.EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPE") 
                                        || (baseEvent.EventHeader.Message != "Input Changed"))) 
                                    || (baseEvent.EventHeader.Message.StartsWith("Output", System.StringComparison.Ordinal) 
                                        && ((VideoOS.Platform.EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPE") 
                                            || (baseEvent.EventHeader.Message != "Output Changed"))))) {
                            state = baseEvent.EventHeader.Message;
                            save = true;
                        }
                        break;
                    }
                }
                if (save) {
                    VideoOS.Platform.FQID fqid = baseEvent.EventHeader.Source.FQID;
                    // Same keying as InitializeCachedStatus, so seeding and event updates land on
                    // the same entry. An empty object id falls back to the server id, which lets
                    // server-level events such as "Server Not Responding" have their own entry.
                    System.Guid objectId = fqid.ObjectId;
                    if ((objectId == System.Guid.Empty)) {
                        objectId = fqid.ServerId.Id;
                    }
                    lock (_itemStateCache) {
                        if (_itemStateCache.ContainsKey(objectId)) {
                            _itemStateCache[objectId].State = state;
                        }
                        else {
                            _itemStateCache[objectId] = new VideoOS.Platform.Messaging.ItemState {
                                    FQID = fqid, 
                                    State = state};
                        }
                    }
                }
            }
            catch (System.Exception ex) {
                VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler("StoreStateForBaseEvent", ex);
            }
        }
        
        /// <summary>
        /// Called on every register, transmit and receive. A null endpoint is ignored. A new
        /// endpoint is recorded with an empty identity name, and a known one only gets its date
        /// refreshed.
        /// </summary>
        private static void ActiveEndPointActivity(VideoOS.Platform.FQID endPoint) {
            if ((endPoint == null)) {
                return;
            }
            // Runs under the shared lock; callers that already hold it, such as
            // RegisterCommunicationFilter, re-enter without blocking because C# lock is
            // re-entrant.
            lock (_communicationFilters) {
                ActiveEndPointData endPointInfo = null;
                if ((_activeEndPoints.TryGetValue(endPoint.ObjectId, out endPointInfo) == false)) {
                    _activeEndPoints[endPoint.ObjectId] = new ActiveEndPointData(string.Empty, endPoint);
                }
                else {
                    endPointInfo.UpdateLastDate();
                }
                // Check for clients that have no queue present
                if ((_messageQueueToClients.ContainsKey(endPoint.ObjectId) == false)) {
                    // A new queue means a new delivery target, so every Any filter is spread
                    // again. TryAddAnyCommunicationFilter reaches all queued endpoints, not just
                    // this one; the pending table ignores repeats by Id and Receive skips filters
                    // an endpoint already holds, so existing endpoints see no duplicates.
                    _messageQueueToClients[endPoint.ObjectId] = new System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.ExternalMessage>();
                    // And check if any wild cart filters has not been registered
                    foreach (VideoOS.Platform.Messaging.Internal.CommunicationFilter filter in _communicationFilters.Values) {
                        TryAddAnyCommunicationFilter(filter);
                    }
                }
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="Existing code")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="TODO - needs to be refactored")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification="TODO - needs to be refactored")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification="TODO - needs to be refactored")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="TODO - needs to be refactored")]
        private static void HandleWithinService(VideoOS.Platform.Messaging.ExternalMessage message) {
            if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                DrarivelTrace.MgsCom("CommunicationService", ("HandleWithinService - " + message.MessageId));
            }
            switch (message.MessageId) {
                case "MessageCommunication.WhoAreOnlineRequest":
                {
                    lock (_communicationFilters) {
                        System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.EndPointIdentityData> endPoints = new System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.EndPointIdentityData>();
                        // Lists every active endpoint, the requester included, with whatever
                        // identity it last announced.
                        foreach (ActiveEndPointData endPoint in _activeEndPoints.Values) {
                            endPoints.Add(endPoint.IdentityData);
                        }
                        VideoOS.Platform.Messaging.ExternalMessage msgResponse = new VideoOS.Platform.Messaging.ExternalMessage("MessageCommunication.WhoAreOnlineResponse") {
                                SourceEndPointType = VideoOS.Platform.Messaging.EndPointType.Server, 
                                SourceEndPoint = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                                Source = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                                Destination = message.SourceEndPoint, 
                                Reason = message.Reason, 
                                Data = endPoints};
                        _messageQueueToClients[message.SourceEndPoint.ObjectId].Add(msgResponse);
                    }
                    break;
                }
                case "MessageCommunication.NewEndPointIndication":
                {
                    // Only an announcement with identity data and a sender is processed; anything
                    // else is dropped silently.
                    if (((message.Data is VideoOS.Platform.Messaging.EndPointIdentityData) 
                                && (message.SourceEndPoint != null))) {
                        lock (_communicationFilters) {
                            VideoOS.Platform.Messaging.EndPointIdentityData endPointIdentityData = (message.Data as VideoOS.Platform.Messaging.EndPointIdentityData);
                            if ((endPointIdentityData != null)) {
                                // The identity name gets the caller's remote address appended in
                                // parentheses, so a name "X" becomes "X  (address)". The
                                // endpoint's record is then replaced with one built from this
                                // identity.
                                endPointIdentityData.IdentityName = (endPointIdentityData.IdentityName + ("  (" 
                                                + (FindAddress() + ")")));
                                _activeEndPoints[message.SourceEndPoint.ObjectId] = new ActiveEndPointData(endPointIdentityData);
                            }
                            // The announcement is forwarded to every queue, the announcer's own
                            // included.
                            foreach (System.Collections.Generic.KeyValuePair<System.Guid, System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.ExternalMessage>> delivery in _messageQueueToClients) {
                                delivery.Value.Add(message);
                            }
                        }
                        EndPointTableChanged();
                    }
                    break;
                }
                case "MessageCommunication.EndPointCloseIndication":
                {
                    // A close is processed only with identity data and a sender. Teardown happens
                    // only if the endpoint is still active, but the table change indication is
                    // posted either way.
                    if (((message.Data is VideoOS.Platform.Messaging.EndPointIdentityData) 
                                && (message.SourceEndPoint != null))) {
                        lock (_communicationFilters) {
                            try {
                                System.Guid souceEndPoint = message.SourceEndPoint.ObjectId;
                                if (_activeEndPoints.ContainsKey(souceEndPoint)) {
                                    _activeEndPoints.Remove(souceEndPoint);
                                    _messageQueueToClients.Remove(souceEndPoint);
                                    // Removes everything the closing endpoint owns before
                                    // forwarding the close notice, so its own queue is already
                                    // gone and only the remaining endpoints receive it.
                                    CleanEndPointMessageFilters(_communicationFilters, souceEndPoint);
                                    _clientRegistreredFilters.Remove(souceEndPoint);
                                    _clientRegistreredFiltersToAdd.Remove(souceEndPoint);
                                    _clientRegistreredFiltersToDelete.Remove(souceEndPoint);
                                    foreach (System.Collections.Generic.KeyValuePair<System.Guid, System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.ExternalMessage>> delivery in _messageQueueToClients) {
                                        delivery.Value.Add(message);
                                    }
                                    // Besides the filters it requested, filters that target the
                                    // closing endpoint are removed too, from both the table and
                                    // the index. The delete list is built first because removing
                                    // while enumerating the dictionary would fail.
                                    System.Collections.Generic.List<System.Guid> deleteList = new System.Collections.Generic.List<System.Guid>();
                                    foreach (VideoOS.Platform.Messaging.Internal.CommunicationFilter filter in _communicationFilters.Values) {
                                        if ((filter.EndPoint != null)) {
                                            if ((filter.EndPoint.ObjectId == souceEndPoint)) {
                                                deleteList.Add(filter.Id);
                                            }
                                        }
                                    }
                                    foreach (System.Guid id in deleteList) {
                                        _communicationFilters.Remove(id);
                                        _filterIndex.TryRemoveFilter(id);
                                    }
                                }
                            }
                            catch (System.Exception ex) {
                                // Failures during teardown are only logged with their stack trace;
                                // the caller gets no fault.
                                VideoOS.Platform.EnvironmentManager.Instance.Log(true, "CommService", (ex.Message + ex.StackTrace));
                            }
                        }
                        EndPointTableChanged();
                    }
                    break;
                }
                case "MessageCommunication.ProvideCurrentStateRequest":
                {
                    lock (_communicationFilters) {
                        System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.ItemState> cacheState = new System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.ItemState>();
                        // Optional filter: Data must be a string array of object ids. Comparison
                        // uses default string equality against Guid.ToString(), which is lowercase
                        // with hyphens, so an uppercase id matches nothing. Null or non-array Data
                        // returns every cached state.
                        System.Collections.Generic.IEnumerable<string> list = (message.Data as string[]);
                        // Taken inside the shared lock. The cache lock is elsewhere only ever
                        // taken alone, so this order cannot deadlock; keep shared lock first,
                        // cache lock second.
                        lock (_itemStateCache) {
                            foreach (VideoOS.Platform.Messaging.ItemState itemState in _itemStateCache.Values) {
                                if ((list != null)) {
                                    if ((list.Contains(itemState.FQID.ObjectId.ToString()) == false)) {
                                        continue;
                                    }
                                }
                                cacheState.Add(itemState);
                            }
                        }
                        VideoOS.Platform.Messaging.ExternalMessage msgResponse = new VideoOS.Platform.Messaging.ExternalMessage("MessageCommunication.ProvideCurrentStateResponse") {
                                SourceEndPointType = VideoOS.Platform.Messaging.EndPointType.Server, 
                                SourceEndPoint = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                                Source = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                                Destination = message.SourceEndPoint, 
                                Reason = message.Reason, 
                                Data = cacheState};
                        _messageQueueToClients[message.SourceEndPoint.ObjectId].Add(msgResponse);
                    }
                    break;
                }
                case "MessageCommunication.DumpRequest":
                {
                    lock (_communicationFilters) {
                        System.Text.StringBuilder sb = new System.Text.StringBuilder();
                        sb.AppendLine(("Dump request from EndPoint.Id=" 
                                        + message.SourceEndPoint.ObjectId));
                        // Only the per-filter counter lines from WriteInfoToLog also go to the
                        // log. The endpoint and pending-table lines after this point appear only
                        // in the reply text.
                        WriteInfoToLog(sb);
                        sb.AppendLine(string.Empty);
                        sb.AppendLine("Active EndPoints:");
                        System.Collections.Generic.List<System.Guid> keys = new System.Collections.Generic.List<System.Guid>(_activeEndPoints.Keys);
                        foreach (System.Guid guid in keys) {
                            sb.AppendLine(("EndPoint.ObjectId=" + guid));
                        }
                        sb.AppendLine();
                        sb.AppendLine("Waiting to add:");
                        System.Collections.Generic.List<System.Guid> waitingAddList = new System.Collections.Generic.List<System.Guid>(_clientRegistreredFiltersToAdd.Keys);
                        foreach (System.Guid guid in waitingAddList) {
                            System.Collections.Generic.Dictionary<System.Guid, VideoOS.Platform.Messaging.Internal.CommunicationFilter> list = _clientRegistreredFiltersToAdd[guid];
                            sb.AppendLine(("For Endpoint: " 
                                            + (guid + (", Count=" 
                                            + list.Count.ToString(System.Globalization.CultureInfo.InvariantCulture)))));
                        }
                        sb.AppendLine();
                        sb.AppendLine("Waiting to delete:");
                        System.Collections.Generic.List<System.Guid> waitingDelList = new System.Collections.Generic.List<System.Guid>(_clientRegistreredFiltersToDelete.Keys);
                        foreach (System.Guid guid in waitingDelList) {
                            System.Collections.ObjectModel.Collection<System.Guid> list = _clientRegistreredFiltersToDelete[guid];
                            sb.AppendLine(("For Endpoint: " 
                                            + (guid + (", Count=" 
                                            + list.Count.ToString(System.Globalization.CultureInfo.InvariantCulture)))));
                        }
                        VideoOS.Platform.Messaging.ExternalMessage msgResponse = new VideoOS.Platform.Messaging.ExternalMessage("MessageCommunication.DumpResult") {
                                SourceEndPointType = VideoOS.Platform.Messaging.EndPointType.Server, 
                                SourceEndPoint = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                                Source = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                                Destination = message.SourceEndPoint, 
                                Reason = message.Reason, 
                                Data = sb.ToString()};
                        _messageQueueToClients[message.SourceEndPoint.ObjectId].Add(msgResponse);
                    }
                    break;
                }
                case "Server.GetIPAddresRequest":
                {
                    // The reply Data is the first response as a string. A non-string first
                    // response gives null, and no responses give an empty string.
                    System.Collections.ObjectModel.Collection<object> responseList = VideoOS.Platform.EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(message.MessageId, message.RelatedFQID));
                    string addr = "";
                    if (((responseList != null) 
                                && (0 < responseList.Count))) {
                        addr = (responseList[0] as string);
                    }
                    VideoOS.Platform.Messaging.ExternalMessage msgResponse = new VideoOS.Platform.Messaging.ExternalMessage("Server.GetIPAddresResponse") {
                            SourceEndPointType = VideoOS.Platform.Messaging.EndPointType.Server, 
                            SourceEndPoint = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                            Source = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                            Destination = message.SourceEndPoint, 
                            Reason = message.Reason, 
                            Data = addr, 
                            RelatedFQID = message.RelatedFQID};
                    lock (_communicationFilters) {
                        _messageQueueToClients[message.SourceEndPoint.ObjectId].Add(msgResponse);
                    }
                    break;
                }
                case "Server.GetMapRequest":
                {
                    System.Collections.ObjectModel.Collection<object> responseList = VideoOS.Platform.EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(message.MessageId, message.Data));
                    // Exactly one response is required; otherwise the failure is logged and the
                    // requester gets no reply at all. A single response of the wrong type also
                    // ends without a reply and without a log line.
                    if (((responseList == null) 
                                || (responseList.Count != 1))) {
                        VideoOS.Platform.EnvironmentManager.Instance.Log(true, "CommunicationService", "GetMapRequest not handled correct by EventServer core code");
                        return;
                    }
                    VideoOS.Platform.Messaging.MapResponseData r1 = (responseList[0] as VideoOS.Platform.Messaging.MapResponseData);
                    if ((r1 == null)) {
                        return;
                    }
                    VideoOS.Platform.Messaging.ExternalMessage msgResponse = new VideoOS.Platform.Messaging.ExternalMessage("Server.GetMapResponse") {
                            SourceEndPointType = VideoOS.Platform.Messaging.EndPointType.Server, 
                            SourceEndPoint = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                            Source = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                            Destination = message.SourceEndPoint, 
                            Reason = message.Reason, 
                            Data = r1, 
                            RelatedFQID = message.RelatedFQID};
                    lock (_communicationFilters) {
                        _messageQueueToClients[message.SourceEndPoint.ObjectId].Add(msgResponse);
                    }
                    break;
                }
                case "Analytics.GetAnalyticsMessagesRequest":
                {
                    System.Collections.ObjectModel.Collection<object> responseList = VideoOS.Platform.EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(message.MessageId, message.RelatedFQID));
                    System.Collections.Generic.List<VideoOS.Platform.Messaging.AnalyticsMessageData> analyticsMessages = new System.Collections.Generic.List<VideoOS.Platform.Messaging.AnalyticsMessageData>();
                    if (((responseList != null) 
                                && (0 < responseList.Count))) {
                        // The first response is used if it is a list of analytics messages; any
                        // other type turns Data into null, while no response leaves the empty
                        // list.
                        analyticsMessages = (responseList[0] as System.Collections.Generic.List<VideoOS.Platform.Messaging.AnalyticsMessageData>);
                    }
                    VideoOS.Platform.Messaging.ExternalMessage msgResponse = new VideoOS.Platform.Messaging.ExternalMessage("Analytics.GetAnalyticsMessagesResponse") {
                            SourceEndPointType = VideoOS.Platform.Messaging.EndPointType.Server, 
                            SourceEndPoint = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                            Source = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                            Destination = message.SourceEndPoint, 
                            Reason = message.Reason, 
                            Data = analyticsMessages, 
                            RelatedFQID = message.RelatedFQID};
                    lock (_communicationFilters) {
                        _messageQueueToClients[message.SourceEndPoint.ObjectId].Add(msgResponse);
                    }
                    break;
                }
                case "MessageCommunication.PingRequest":
                {
                    // Answers at once with the server's local time, letting a client measure round
                    // trip and check its queue path.
                    VideoOS.Platform.Messaging.ExternalMessage msgResponse = new VideoOS.Platform.Messaging.ExternalMessage("MessageCommunication.PingResult") {
                            SourceEndPointType = VideoOS.Platform.Messaging.EndPointType.Server, 
                            SourceEndPoint = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                            Source = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                            Destination = message.SourceEndPoint, 
                            Reason = message.Reason, 
                            Data = System.DateTime.Now, 
                            RelatedFQID = message.RelatedFQID};
                    lock (_communicationFilters) {
                        _messageQueueToClients[message.SourceEndPoint.ObjectId].Add(msgResponse);
                    }
                    break;
                }
                case "MessageCommunication.DumpElapseTimersRequest":
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    // Every tracker appends its own text to one builder, and the combined text is
                    // the reply Data.
                    foreach (VideoOS.Platform.Util.Performance.ElapseTimeTracker tracker in VideoOS.Platform.Util.Performance.PerformanceInformation.ElapseTimeTrackers) {
                        tracker.ToStringBuilder(sb);
                    }
                    VideoOS.Platform.Messaging.ExternalMessage msgResponse = new VideoOS.Platform.Messaging.ExternalMessage("MessageCommunication.DumpElapseTimersResult") {
                            SourceEndPointType = VideoOS.Platform.Messaging.EndPointType.Server, 
                            SourceEndPoint = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                            Source = VideoOS.Platform.Messaging.MessageCommunicationManager.EndPointFQID, 
                            Destination = message.SourceEndPoint, 
                            Reason = message.Reason, 
                            Data = sb.ToString(), 
                            RelatedFQID = message.RelatedFQID};
                    lock (_communicationFilters) {
                        _messageQueueToClients[message.SourceEndPoint.ObjectId].Add(msgResponse);
                    }
                    break;
                }
                case "MESSAGECOMTRACE":
                {
                    // Only the exact string "YES" turns tracing on. Any other value, including
                    // null or "yes", turns it off.
                    VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication = "YES".Equals(message.Data);
                    break;
                }
                case "TRACESENDDETAILS":
                {
                    VideoOS.Platform.EnvironmentManager.Instance.TraceSendDetails = "YES".Equals(message.Data);
                    break;
                }
                case "TRACEFUNCTIONCALLS":
                {
                    VideoOS.Platform.EnvironmentManager.Instance.TraceFunctionCalls = "YES".Equals(message.Data);
                    break;
                }
            }
        }
        
        /// <summary>
        /// Totals per id filter text for one requesting endpoint, used only while building the
        /// dump.
        /// </summary>
        internal class Counters {
            
            internal int MessageIdDuplicates;
            
            internal long NumberOfFilterHits;
        }
        
        private static void CleanEndPointMessageFilters(System.Collections.Generic.Dictionary<System.Guid, VideoOS.Platform.Messaging.Internal.CommunicationFilter> filterList, System.Guid endPointId) {
            // Filters are picked by requester and their ids copied into an array first, because
            // removing from the dictionary while the query enumerates it would fail. Each id is
            // removed from the index as well.
            System.Guid[] filters = filterList.Values.Where(f => f.RequesterEndPoint.ObjectId == endPointId).Select(f => f.Id).ToArray();
            foreach (System.Guid id in filters) {
                filterList.Remove(id);
                _filterIndex.TryRemoveFilter(id);
            }
        }
        
        /// <summary>
        /// Tracing only: prints the message id with its Data, or with DataClassContent when Data is
        /// null.
        /// </summary>
        private static void LogMessage(string where, VideoOS.Platform.Messaging.ExternalMessage message) {
            if (VideoOS.Platform.EnvironmentManager.Instance.TraceMessageCommunication) {
                object data = message.Data;
                if ((data == null)) {
                    data = message.DataClassContent;
                }
                DrarivelTrace.MgsCom(where, ((message.MessageId + " - ") 
                                + data));
            }
        }
        
        private static void EndPointTableChanged() {
            // Announces on the local bus that the endpoint table changed.
            VideoOS.Platform.EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message("MessageCommunication.EndPointTableChangedIndication"));
        }
        
        /// <summary>
        /// Reads the caller's remote address from the current operation context. It only works
        /// while a service call is in progress, which is why it is reached only from
        /// NewEndPointIndication handling inside TransmitMessage.
        /// </summary>
        private static string FindAddress() {
            System.ServiceModel.OperationContext context = System.ServiceModel.OperationContext.Current;
            System.ServiceModel.Channels.MessageProperties prop = context.IncomingMessageProperties;
            System.ServiceModel.Channels.RemoteEndpointMessageProperty endpoint = ((System.ServiceModel.Channels.RemoteEndpointMessageProperty)(prop[System.ServiceModel.Channels.RemoteEndpointMessageProperty.Name]));
            return endpoint.Address;
        }
        
        /// <summary>
        /// Builds the per-endpoint filter report. Filters are grouped by requester, then by the
        /// text of their id filter; the duplicate count and summed hit count are kept for each
        /// group. Each line goes both to the builder and to the log.
        /// </summary>
        private static void WriteInfoToLog(System.Text.StringBuilder sb) {
            System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.Dictionary<string, Counters>> endPointCounters = new System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.Dictionary<string, Counters>>();
            foreach (VideoOS.Platform.Messaging.Internal.CommunicationFilter filter in _communicationFilters.Values) {
                System.Guid objectId = filter.RequesterEndPoint.ObjectId;
                // A fresh table is made on every pass but kept only for the first filter of an
                // endpoint; later filters reuse the stored one.
                System.Collections.Generic.Dictionary<string, Counters> counters = new System.Collections.Generic.Dictionary<string, Counters>();
                if ((endPointCounters.ContainsKey(objectId) == false)) {
                    endPointCounters.Add(objectId, counters);
                }
                else {
                    counters = endPointCounters[objectId];
                }
                // Grouping uses the id filter's ToString text, so two filters count as duplicates
                // only when that text is identical.
                string id = ((object)(filter.CommunicationIdFilter)).ToString();
                if ((counters.ContainsKey(id) == false)) {
                    counters[id] = new Counters {
                            MessageIdDuplicates = 1};
                }
                else {
                    counters[id].MessageIdDuplicates++;
                }
                // Hits come from NumberOfFilterHits, which TransmitMessage and MessageHandler
                // increment on each delivery.
                counters[id].NumberOfFilterHits = (counters[id].NumberOfFilterHits + filter.NumberOfFilterHits);
            }
            foreach (System.Guid endPointId in endPointCounters.Keys) {
                ActiveEndPointData endPointInfo = null;
                string endPointInfoName = string.Empty;
                if (_activeEndPoints.TryGetValue(endPointId, out endPointInfo)) {
                    endPointInfoName = endPointInfo.IdentityData.IdentityName;
                }
                // The name stays empty when the requester is no longer in the active table, while
                // its filters are still listed.
                Write(sb, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Dump: Message Registration Filters from: {0}, id:{1}", endPointInfoName, endPointId));
                foreach (string id in endPointCounters[endPointId].Keys) {
                    Counters counter = endPointCounters[endPointId][id];
                    // Hits are printed zero-padded to six digits, so 42 shows as 000042.
                    Write(sb, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Dump:     Duplicates={0} - Hits:{1:d6}  - Id:{2}", counter.MessageIdDuplicates, counter.NumberOfFilterHits, id));
                    // Six or more identical filters from one endpoint produce the error line, two
                    // to five produce the warning, and one produces neither.
                    if ((5 < counter.MessageIdDuplicates)) {
                        Write(sb, "------- ERROR: Should never have 5 receivers of same message from same application");
                    }
                    else {
                        if ((1 < counter.MessageIdDuplicates)) {
                            Write(sb, "------- WARNING: It is suspect to have more than 1 receiver of same message from same application");
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Logged as a non-error entry as well as appended, so the dump also leaves a copy in the
        /// log.
        /// </summary>
        private static void Write(System.Text.StringBuilder sb, string tx) {
            sb.AppendLine(tx);
            VideoOS.Platform.EnvironmentManager.Instance.Log(false, "CommunicationService", tx);
        }
    }
}
