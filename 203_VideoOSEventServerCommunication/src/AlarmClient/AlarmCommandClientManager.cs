/*
 * Keeps one alarm client per server id, building it from the first URI registered for that
 * server's event server service and rebuilding it when its channel is closed, closing or faulted.
 * Every client's completion events are relayed through this manager's own events, so subscribers
 * attach once here and keep receiving results after a client is replaced. GetAlarmCommandClient is
 * the entry point: it creates, replaces and opens clients under a single lock, and the only calls
 * that populate the URI map happen inside it. Close shuts down all cached clients, and
 * GetServiceURIInfo reports the URI info recorded the last time a client was built for a server.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.Communication.AlarmClient
{
    // This class can search for and initialize the AlarmClient as a singleton
    // The AlarmClient should only be initialized once since multiple initializations causes duplicate callbacks
    // Therefore the AlarmClient is initialized here because this class takes note of which ServiceURI the AlarmClient was initialized with
    // so as to only initialize it once

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class AlarmCommandClientManager
    {
        /// <summary>
        /// Cache of live clients keyed by server id; holds at most one client per server, and an
        /// entry is swapped only by GetAlarmCommandClient when its channel state is Closed, Closing
        /// or Faulted.
        /// </summary>
        private Dictionary<ServerId, AlarmClient> _clients = new Dictionary<ServerId, AlarmClient>();
        /// <summary>
        /// Service URI info used to build each server's most recent client; Close does not clear
        /// it, so entries survive after the clients are closed.
        /// </summary>
        private Dictionary<ServerId, VideoOS.Platform.Configuration.ServiceURIInfo> _serviceUris = new Dictionary<ServerId, VideoOS.Platform.Configuration.ServiceURIInfo>();
        /// <summary>
        /// Guards both dictionaries; every public method that reads or writes them takes this lock
        /// for its whole body.
        /// </summary>
        private object _lockObject = new object();
        /// <summary>
        /// Builds the concrete client for a server, endpoint URI and event server version; one
        /// factory instance serves all servers.
        /// </summary>
        private AlarmClientFactory _clientFactory = new AlarmClientFactory();

        #region Callbacks
        /// <summary>
        /// The relayed results carry only a request id and a payload, never a ServerId, so a
        /// subscriber must match request ids to know which call or server a result belongs to.
        /// </summary>
        public delegate void FaultExceptionHandler(Exception error, int requestId);
        public event FaultExceptionHandler FaultExceptionEvent;
        /// <summary>
        /// Subscribed to the fault event of every client created here; if nobody has subscribed to
        /// this manager, the fault is discarded without being raised.
        /// </summary>
        private void FireFaultException(Exception error, int requestId)
        {
            if (FaultExceptionEvent != null)
                FaultExceptionEvent(error, requestId);
        }

        public delegate void GetAlarmHandler(int requestId, Alarm alarm);
        public event GetAlarmHandler GetAlarmEvent;
        /// <summary>
        /// Each Fire method follows the same pattern: check for subscribers, then invoke
        /// synchronously on the thread that raised the client's event, passing the arguments
        /// through unchanged.
        /// </summary>
        private void FireGetAlarm(int requestId, Alarm alarm)
        {
            if (GetAlarmEvent != null)
                GetAlarmEvent(requestId, alarm);
        }

        public delegate void GetEventHandler(int requestId, BaseEvent baseEvent);
        public event GetEventHandler GetEventEvent;
        private void FireGetEvent(int requestId, BaseEvent baseEvent)
        {
            if (GetEventEvent != null)
                GetEventEvent(requestId, baseEvent);
        }

        public delegate void UpdateAlarmValuesHandler(int requestId);
        public event UpdateAlarmValuesHandler UpdateAlarmValuesEvent;
        private void FireUpdateAlarmValues(int requestId)
        {
            if (UpdateAlarmValuesEvent != null)
                UpdateAlarmValuesEvent(requestId);
        }

        public delegate void UpdateAlarmHandler(int requestId);
        public event UpdateAlarmHandler UpdateAlarmEvent;
        private void FireUpdateAlarm(int requestId)
        {
            if (UpdateAlarmEvent != null)
                UpdateAlarmEvent(requestId);
        }

        public delegate void UpdateMultipleAlarmsHandler(int requestId);
        public event UpdateMultipleAlarmsHandler UpdateMultipleAlarmsEvent;
        private void FireUpdateMultipleAlarms(int requestId)
        {
            if (UpdateMultipleAlarmsEvent != null)
                UpdateMultipleAlarmsEvent(requestId);
        }

        public delegate void AcknowledgeHandler(int requestId);
        public event AcknowledgeHandler AcknowledgeEvent;
        private void FireAcknowledge(int requestId)
        {
            if (AcknowledgeEvent != null)
                AcknowledgeEvent(requestId);
        }

        public delegate void AcknowledgeMultipleAlarmsHandler(int requestId);
        public event AcknowledgeMultipleAlarmsHandler AcknowledgeMultipleAlarmsEvent;
        private void FireAcknowledgeMultipleAlarms(int requestId)
        {
            if (AcknowledgeMultipleAlarmsEvent != null)
                AcknowledgeMultipleAlarmsEvent(requestId);
        }

        /// <summary>
        /// The session id is passed straight from the client, so a later stop or get-lines request
        /// has to reuse the Guid delivered here.
        /// </summary>
        public delegate void StartAlarmLineSessionHandler(int requestId, Guid sessionId);
        public event StartAlarmLineSessionHandler StartAlarmLineSessionEvent;
        private void FireStartAlarmLineSession(int requestId, Guid sessionId)
        {
            if (StartAlarmLineSessionEvent != null)
                StartAlarmLineSessionEvent(requestId, sessionId);
        }

        public delegate void StopAlarmLineSessionHandler(int requestId);
        public event StopAlarmLineSessionHandler StopAlarmLineSessionEvent;
        private void FireStopAlarmLineSession(int requestId)
        {
            if (StopAlarmLineSessionEvent != null)
                StopAlarmLineSessionEvent(requestId);
        }

        public delegate void GetSessionAlarmLinesHandler(int requestId, AlarmUpdateData alarmUpdateData);
        public event GetSessionAlarmLinesHandler GetSessionAlarmLinesEvent;
        private void FireGetSessionAlarmLines(int requestId, AlarmUpdateData alarmUpdateData)
        {
            if (GetSessionAlarmLinesEvent != null)
                GetSessionAlarmLinesEvent(requestId, alarmUpdateData);
        }

        public delegate void GetAlarmLinesHandler(int requestId, AlarmLine[] alarmLines);
        public event GetAlarmLinesHandler GetAlarmLinesEvent;
        private void FireGetAlarmLines(int requestId, AlarmLine[] alarmLines)
        {
            if (GetAlarmLinesEvent != null)
                GetAlarmLinesEvent(requestId, alarmLines);
        }

        /// <summary>
        /// Event line sessions mirror the alarm line sessions above, with their own start, stop and
        /// line-retrieval events.
        /// </summary>
        public delegate void StartEventLineSessionHandler(int requestId, Guid sessionId);
        public event StartEventLineSessionHandler StartEventLineSessionEvent;
        private void FireStartEventLineSession(int requestId, Guid sessionId)
        {
            if (StartEventLineSessionEvent != null)
                StartEventLineSessionEvent(requestId, sessionId);
        }

        public delegate void StopEventLineSessionHandler(int requestId);
        public event StopEventLineSessionHandler StopEventLineSessionEvent;
        private void FireStopEventLineSession(int requestId)
        {
            if (StopEventLineSessionEvent != null)
                StopEventLineSessionEvent(requestId);
        }

        public delegate void GetSessionEventLinesHandler(int requestId, EventUpdateData eventUpdateData);
        public event GetSessionEventLinesHandler GetSessionEventLinesEvent;
        private void FireGetSessionEventLines(int requestId, EventUpdateData eventUpdateData)
        {
            if (GetSessionEventLinesEvent != null)
                GetSessionEventLinesEvent(requestId, eventUpdateData);
        }

        public delegate void GetEventLinesHandler(int requestId, EventLine[] eventLines);
        public event GetEventLinesHandler GetEventLinesEvent;
        private void FireGetEventLines(int requestId, EventLine[] eventLines)
        {
            if (GetEventLinesEvent != null)
                GetEventLinesEvent(requestId, eventLines);
        }

        /// <summary>
        /// Statistics, history and message results are relayed the same way as the others; the
        /// arrays are handed to subscribers as received, without copying.
        /// </summary>
        public delegate void GetStatisticsHandler(int requestId, Statistic[] statistics);
        public event GetStatisticsHandler GetStatisticsEvent;
        private void FireGetStatistics(int requestId, Statistic[] statistics)
        {
            if (GetStatisticsEvent != null)
                GetStatisticsEvent(requestId, statistics);
        }

        public delegate void GetAlarmHistoryHandler(int requestId, AlarmHistory[] alarmHistory);
        public event GetAlarmHistoryHandler GetAlarmHistoryEvent;
        private void FireGetAlarmHistory(int requestId, AlarmHistory[] alarmHistory)
        {
            if (GetAlarmHistoryEvent != null)
                GetAlarmHistoryEvent(requestId, alarmHistory);
        }

        public delegate void GetAlarmUpdateHistoryHandler(int requestId, AlarmUpdate[] alarmUpdate);
        public event GetAlarmUpdateHistoryHandler GetAlarmUpdateHistoryEvent;
        private void FireGetAlarmUpdateHistory(int requestId, AlarmUpdate[] alarmUpdate)
        {
            if (GetAlarmUpdateHistoryEvent != null)
            {
                GetAlarmUpdateHistoryEvent(requestId, alarmUpdate);
            }
        }

        public delegate void GetAlarmMessagesHandler(int requestId, string[] messages);
        public event GetAlarmMessagesHandler GetAlarmMessagesEvent;
        private void FireGetAlarmMessages(int requestId, string[] messages)
        {
            if (GetAlarmMessagesEvent != null)
            {
                GetAlarmMessagesEvent(requestId, messages);
            }
        }
        #endregion

        #region Control
        /// <summary>
        /// Returns a usable client for the server in three cases: no entry yet, so create and
        /// cache; an entry whose channel is dead, so detach, close and replace it; or a healthy
        /// entry, so reuse it. For example, the first call for server A creates and opens a client,
        /// and a call after that client faults builds a new one and opens it, while subscribers
        /// here keep their single subscription.
        /// </summary>
        public AlarmClient GetAlarmCommandClient(ServerId serverId)
        {
            lock (_lockObject)
            {
                if (!_clients.ContainsKey(serverId))
                {
                    AlarmClient newClient = CreateAlarmCommandClient(serverId);
                    // A null result comes from the thread-abort path in CreateAlarmCommandClient;
                    // it is reported as ServiceNotRegisteredException so the caller never gets a
                    // null client.
                    if (newClient == null)
                        throw new ServiceNotRegisteredException();

                    _clients.Add(serverId, newClient);
                }
                else
                {
                    AlarmClient existingClient = _clients[serverId];
                    if (existingClient.State == CommunicationState.Closed ||
                        existingClient.State == CommunicationState.Closing ||
                        existingClient.State == CommunicationState.Faulted)
                    {
                        // Handlers are detached before the entry is removed, so late callbacks
                        // from the dead channel no longer reach this manager's subscribers
                        // alongside those from the replacement.
                        DestroyAlarmCommandClient(existingClient);
                        _clients.Remove(serverId);
                        AlarmClient newClient = CreateAlarmCommandClient(serverId);
                        if (newClient == null)
                            throw new ServiceNotRegisteredException();
                        // If creation throws here, the old entry has already been removed, so the
                        // next call for this server takes the no-entry path and tries again.
                        _clients.Add(serverId, newClient);
                    }
                }

                AlarmClient alarmClient = _clients[serverId];
                // Only a freshly created client is opened; a client that is already opening or
                // opened is returned as it is.
                if(alarmClient.State == CommunicationState.Created)
                    alarmClient.Open();

                return alarmClient;
            }
        }

        /// <summary>
        /// Closes every cached client, then empties the cache so the next GetAlarmCommandClient
        /// call for any server builds a new client.
        /// </summary>
        public void Close()
        {
            lock (_lockObject)
            {
                // close all alarm clients
                foreach (AlarmClient alarmClient in _clients.Values)
                {
                    // Unlike DestroyAlarmCommandClient, the relay handlers are not detached here;
                    // the clients are simply closed and dropped from the cache.
                    alarmClient.Close();
                }
                _clients.Clear();
            }
        }

        /// <summary>
        /// Looks up the registered event server service for the server, takes the first URI info
        /// and its first URI, asks the event server for its version, builds the client through the
        /// factory and wires every client event to the matching Fire method. Called only from
        /// GetAlarmCommandClient, so it runs under the lock.
        /// </summary>
        private AlarmClient CreateAlarmCommandClient(ServerId serverId)
        {
            try
            {
                VideoOS.Platform.Configuration config = VideoOS.Platform.Configuration.Instance;
                try
                {
                    System.Collections.Generic.List<VideoOS.Platform.Configuration.ServiceURIInfo> uriInfos = config.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, serverId);
                    // Guards the [0] indexing below: an empty registration list or a first entry
                    // without URIs means there is nothing to connect to.
                    if (uriInfos.Count == 0 || uriInfos[0].UriArray.Count == 0)
                        throw new ServiceNotRegisteredException();

                    // Recorded before the version query and factory call, so the info is kept even
                    // if building the client then fails.
                    _serviceUris[serverId] = uriInfos[0];

                    int? eventServerVersion = ServerReceiver.GetEventServerVersion(uriInfos[0]);

                    // A missing version falls back to 1: a null result gives 1, and a returned 3
                    // gives 3.
                    AlarmClient alarmClient = _clientFactory.Create(serverId, uriInfos[0].UriArray[0], eventServerVersion != null ? eventServerVersion.GetValueOrDefault() : 1);

                    // Register callbacks
                    alarmClient.FaultExceptionEvent += new AlarmClient.FaultExceptionHandler(FireFaultException);

                    // Every handler is one of this manager's Fire methods, so results from clients
                    // of all servers come out on the same manager events.
                    alarmClient.GetAlarmEvent += new AlarmClient.GetAlarmHandler(FireGetAlarm);
                    alarmClient.GetEventEvent += new AlarmClient.GetEventHandler(FireGetEvent);

                    alarmClient.UpdateAlarmValuesEvent += new AlarmClient.UpdateAlarmValuesHandler(FireUpdateAlarmValues);
                    alarmClient.UpdateAlarmEvent += new AlarmClient.UpdateAlarmHandler(FireUpdateAlarm);
                    alarmClient.UpdateMultipleAlarmsEvent +=new AlarmClient.UpdateMultipleAlarmsHandler(FireUpdateMultipleAlarms);
                    alarmClient.AcknowledgeEvent += new AlarmClient.AcknowledgeHandler(FireAcknowledge);

                    alarmClient.AcknowledgeMultipleAlarmsEvent += new AlarmClient.AcknowledgeMultipleAlarmsHandler(FireAcknowledgeMultipleAlarms);

                    alarmClient.StartAlarmLineSessionEvent += new AlarmClient.StartAlarmLineSessionHandler(FireStartAlarmLineSession);
                    alarmClient.StopAlarmLineSessionEvent += new AlarmClient.StopAlarmLineSessionHandler(FireStopAlarmLineSession);
                    alarmClient.GetSessionAlarmLinesEvent += new AlarmClient.GetSessionAlarmLinesHandler(FireGetSessionAlarmLines);
                    alarmClient.GetAlarmLinesEvent += new AlarmClient.GetAlarmLinesHandler(FireGetAlarmLines);

                    alarmClient.StartEventLineSessionEvent += new AlarmClient.StartEventLineSessionHandler(FireStartEventLineSession);
                    alarmClient.StopEventLineSessionEvent += new AlarmClient.StopEventLineSessionHandler(FireStopEventLineSession);
                    alarmClient.GetSessionEventLinesEvent += new AlarmClient.GetSessionEventLinesHandler(FireGetSessionEventLines);
                    alarmClient.GetEventLinesEvent += new AlarmClient.GetEventLinesHandler(FireGetEventLines);

                    alarmClient.GetStatisticsEvent += new AlarmClient.GetStatisticsHandler(FireGetStatistics);
                    alarmClient.GetAlarmHistoryEvent += new AlarmClient.GetAlarmHistoryHandler(FireGetAlarmHistory);
                    alarmClient.GetAlarmUpdateHistoryEvent += new AlarmClient.GetAlarmUpdateHistoryHandler(FireGetAlarmUpdateHistory);

                    alarmClient.GetAlarmMessagesEvent += new AlarmClient.GetAlarmMessagesHandler(FireGetAlarmMessages);

                    // Returned unopened; GetAlarmCommandClient opens it because its state is
                    // Created.
                    return alarmClient;
                }
                catch (CommunicationDRARIVELException ex)
                {
                    // The configuration lookup's communication error is rethrown as
                    // ServiceNotRegisteredException, with the original kept as the inner
                    // exception.
                    throw new ServiceNotRegisteredException("Error retrieving registered services", ex);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // On thread abort the method yields null, which GetAlarmCommandClient converts
                // into ServiceNotRegisteredException.
                return null;
            }
            catch
            {
                // Any other exception, including ServiceNotRegisteredException from above,
                // propagates with its stack intact.
                throw;
            }
        }

        /// <summary>
        /// Undoes the event wiring from CreateAlarmCommandClient, then closes the client; a null
        /// client is ignored. Removing with new delegate instances works because delegates compare
        /// equal when target and method match, so each removal finds the handler added at creation.
        /// </summary>
        private void DestroyAlarmCommandClient(AlarmClient alarmClient)
        {
            if (alarmClient != null)
            {
                // Unregister callbacks
                alarmClient.FaultExceptionEvent -= new AlarmClient.FaultExceptionHandler(FireFaultException);

                alarmClient.GetAlarmEvent -= new AlarmClient.GetAlarmHandler(FireGetAlarm);
                alarmClient.GetEventEvent -= new AlarmClient.GetEventHandler(FireGetEvent);

                alarmClient.UpdateAlarmValuesEvent -= new AlarmClient.UpdateAlarmValuesHandler(FireUpdateAlarmValues);
                alarmClient.UpdateAlarmEvent -= new AlarmClient.UpdateAlarmHandler(FireUpdateAlarm);
                alarmClient.UpdateMultipleAlarmsEvent -= new AlarmClient.UpdateMultipleAlarmsHandler(FireUpdateMultipleAlarms);
                alarmClient.AcknowledgeEvent -= new AlarmClient.AcknowledgeHandler(FireAcknowledge);

                alarmClient.AcknowledgeMultipleAlarmsEvent -= new AlarmClient.AcknowledgeMultipleAlarmsHandler(FireAcknowledgeMultipleAlarms);

                alarmClient.StartAlarmLineSessionEvent -= new AlarmClient.StartAlarmLineSessionHandler(FireStartAlarmLineSession);
                alarmClient.StopAlarmLineSessionEvent -= new AlarmClient.StopAlarmLineSessionHandler(FireStopAlarmLineSession);
                alarmClient.GetSessionAlarmLinesEvent -= new AlarmClient.GetSessionAlarmLinesHandler(FireGetSessionAlarmLines);
                alarmClient.GetAlarmLinesEvent -= new AlarmClient.GetAlarmLinesHandler(FireGetAlarmLines);

                alarmClient.StartEventLineSessionEvent -= new AlarmClient.StartEventLineSessionHandler(FireStartEventLineSession);
                alarmClient.StopEventLineSessionEvent -= new AlarmClient.StopEventLineSessionHandler(FireStopEventLineSession);
                alarmClient.GetSessionEventLinesEvent -= new AlarmClient.GetSessionEventLinesHandler(FireGetSessionEventLines);
                alarmClient.GetEventLinesEvent -= new AlarmClient.GetEventLinesHandler(FireGetEventLines);

                alarmClient.GetStatisticsEvent -= new AlarmClient.GetStatisticsHandler(FireGetStatistics);
                alarmClient.GetAlarmHistoryEvent -= new AlarmClient.GetAlarmHistoryHandler(FireGetAlarmHistory);
                alarmClient.GetAlarmUpdateHistoryEvent -= new AlarmClient.GetAlarmUpdateHistoryHandler(FireGetAlarmUpdateHistory);

                alarmClient.GetAlarmMessagesEvent -= new AlarmClient.GetAlarmMessagesHandler(FireGetAlarmMessages);

                // Closed only after all handlers are removed, so nothing the client raises while
                // closing is relayed to subscribers.
                alarmClient.Close();
            }
        }

        /// <summary>
        /// Returns the URI info used for the server's last built client, or null if no client has
        /// ever been created for it; the value is still returned after Close.
        /// </summary>
        public VideoOS.Platform.Configuration.ServiceURIInfo GetServiceURIInfo(ServerId serverId)
        {
            lock (_lockObject)
            {
                VideoOS.Platform.Configuration.ServiceURIInfo serviceUriInfo;
                _serviceUris.TryGetValue(serverId, out serviceUriInfo);
                return serviceUriInfo;
            }
        }

        #endregion
    }
}
