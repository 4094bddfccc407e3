using System;
using System.Collections.Generic;

using VideoOS.Platform;
using VideoOS.EventServer.Communication.Status.Client;
using System.ServiceModel;
using VideoOS.Platform.Login;

namespace VideoOS.EventServer.Communication.Status
{
    /// <summary>
    /// Keeps at most one StatusClient per ServerId and forwards every client's response and fault
    /// events through its own events, so subscribers attach once here instead of to each client. A
    /// client that is replaced is unhooked first, so its late callbacks no longer reach these
    /// events.
    /// </summary>
    public class StatusClientManager
    {
        /// <summary>
        ///  _clients stores one client for each corporate server.
        ///  the index is the server id for the corporate server.
        /// </summary>
        private Dictionary<ServerId, StatusClient> _clients = new Dictionary<ServerId, StatusClient>();

        /// <summary>
        /// Guards _clients; every read or change of the dictionary happens under this lock, so two
        /// callers asking for the same server never both create a client.
        /// </summary>
        private object _lockObject = new object();
        private StatusClientFactory _clientFactory = new StatusClientFactory();

        /// <summary>
        /// Returns an open client for the server, creating it on first use or replacing it when the
        /// previous one is Closing, Closed or Faulted. Throws ServiceNotRegisteredException when no
        /// client can be built. The Open call runs inside the lock, so callers for other servers
        /// wait while one client opens.
        /// </summary>
        public StatusClient GetStatusClient(ServerId serverId)
        {
            lock(_lockObject)
            {
                StatusClient statusclient;

                //the _clients dictionary doesn't have the server id yet, so create the client for the server.
                if (!_clients.ContainsKey(serverId))
                {
                    // CreateStatusClient throws rather than returning null on a missing
                    // registration; the null check only covers a factory that yields nothing.
                    statusclient = CreateStatusClient(serverId);
                    if (statusclient == null)
                    {
                        throw new ServiceNotRegisteredException();
                    }
                    _clients.Add(serverId, statusclient);
                }
                else
                {
                    //the dictionary has the server id as an index, now check the corresponding client.
                    statusclient = _clients[serverId];
                    // A WCF channel in these states cannot be reused, so it is replaced rather
                    // than reopened. Opening and Opened clients are returned as they are.
                    if (statusclient.State == CommunicationState.Closed || statusclient.State == CommunicationState.Closing ||
                       statusclient.State == CommunicationState.Faulted)
                    {
                        //The client is in the state closed, destroy that client and create a new one.
                        DestroyStatusClient(statusclient);
                        // The old entry is removed before the new one is added, since
                        // Dictionary.Add throws on a duplicate key.
                        _clients.Remove(serverId);
                        statusclient = CreateStatusClient(serverId);
                        if (statusclient == null)
                        {
                            throw new ServiceNotRegisteredException();
                        }
                        _clients.Add(serverId, statusclient);
                    }
                }
                //get the client for the server id from the dictionary.
                statusclient = _clients[serverId];
                // Only a freshly created client is opened here; Open on a client already in
                // Opening or Opened would throw.
                if (statusclient.State == CommunicationState.Created)
                {
                    //if the client just created, open on the wcf client.
                    statusclient.Open(); 
                }
                return statusclient;
            }
        }

        /// <summary>
        /// Closes every client and empties the map. Handlers stay attached to the closed clients,
        /// but they are no longer reachable through this manager; a later GetStatusClient builds
        /// fresh ones.
        /// </summary>
        public void Close()
        {
            lock(_lockObject)
            {
                foreach(StatusClient statusclient in _clients.Values)
                {
                    statusclient.Close();
                }
                _clients.Clear();
            }
        }

        /// <summary>
        /// Looks up the event server address for the server, builds a client for the version that
        /// server reports and wires its events to this manager. Only the first registered service
        /// and its first URI are used.
        /// </summary>
        private StatusClient CreateStatusClient(ServerId serverId)
        {
            //Get the registered service from the system configuration.
            VideoOS.Platform.Configuration config = VideoOS.Platform.Configuration.Instance;
            List<VideoOS.Platform.Configuration.ServiceURIInfo> addresses;

            try
            {
                //retrieve the registered event server services for the server.
                addresses = config.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, serverId);

                // An empty list or a service without URIs means nothing usable is registered; both
                // end as ServiceNotRegisteredException.
                if (addresses.Count == 0 || addresses[0].UriArray.Count == 0)
                {
                    throw new ServiceNotRegisteredException();
                }

                //get the version of the event server.
                int? eventServerVersion = ServerReceiver.GetEventServerVersion(addresses[0]);

                // When the server version cannot be read, version 1 is assumed.
                StatusClient statusClient = _clientFactory.Create(serverId, addresses[0].UriArray[0], eventServerVersion ?? 1);

                //listen to the events from the wcf client.
                statusClient.FaultExceptionEvent += new StatusClient.FaultExceptionHandler(FireFaultException);
                statusClient.GetStatusEvent += new StatusClient.GetStatusHandler(FireGetStatus);
                statusClient.GetStatusTranslatedEvent += new StatusClient.GetStatusTranslatedHandler(FireGetStatusTranslated);
                statusClient.GetStatusForAllObjectsOfTypeEvent += new StatusClient.GetStatusForAllObjectsOfTypeHandler(FireGetStatusForAllObjectsOfType);
                statusClient.GetStatusDetailsEvent += new StatusClient.GetStatusDetailsHandler(FireGetStatusDetails);
                statusClient.SetVisualizationEvent += new StatusClient.SetVisualizationHandler(FireSetVisualization);
                statusClient.GetVisualizationEvent += new StatusClient.GetVisualizationHandler(FireGetVisualization);
                statusClient.GetVisualizationChangesEvent += new StatusClient.GetVisualizationChangesHandler(FireGetVisualizationChanges);

                return statusClient;
            }
            catch (CommunicationDRARIVELException e)
            {
                // Configuration lookup failures are turned into the same exception as a missing
                // registration, so callers handle a single exception type.
                throw new ServiceNotRegisteredException("Error retrieving registered services", e);
            }
        }

        /// <summary>
        /// Unhooks this manager from the client before closing it. Removing works with new delegate
        /// instances because delegates compare equal by target and method.
        /// </summary>
        private void DestroyStatusClient(StatusClient statusclient)
        {
            if (statusclient != null)
            {
                //closing the client and remove all the events.
                statusclient.FaultExceptionEvent -= new StatusClient.FaultExceptionHandler(FireFaultException);
                statusclient.GetStatusEvent -= new StatusClient.GetStatusHandler(FireGetStatus);
                statusclient.GetStatusTranslatedEvent -= new StatusClient.GetStatusTranslatedHandler(FireGetStatusTranslated);
                statusclient.GetStatusForAllObjectsOfTypeEvent -= new StatusClient.GetStatusForAllObjectsOfTypeHandler(FireGetStatusForAllObjectsOfType);
                statusclient.GetStatusDetailsEvent -= new StatusClient.GetStatusDetailsHandler(FireGetStatusDetails);
                statusclient.SetVisualizationEvent -= new StatusClient.SetVisualizationHandler(FireSetVisualization);
                statusclient.GetVisualizationEvent -= new StatusClient.GetVisualizationHandler(FireGetVisualization);
                statusclient.GetVisualizationChangesEvent -= new StatusClient.GetVisualizationChangesHandler(FireGetVisualizationChanges);
                statusclient.Close();
            }
        }

        #region Event handling stuff

        /// <summary>
        /// Reporting exceptions.
        /// </summary>
        /// <param name="error">The error caught during the WCF call.</param>
        /// <param name="requestId">A unique id during the session.</param>
        public delegate void FaultExceptionHandler(Exception error, int requestId);
        public event FaultExceptionHandler FaultExceptionEvent;
        private void FireFaultException(Exception error, int requestId)
        {
            // Raising an event with no subscribers would throw NullReferenceException, hence the
            // null checks in each Fire method.
            if (FaultExceptionEvent != null)
                FaultExceptionEvent(error, requestId);
        }

        /// <summary>
        /// Response when asking for the state of an object (not objects of type though).
        /// </summary>
        /// <param name="requestId">A unique id during the session.</param>
        public delegate void GetStatusHandler(int requestId, MapObjectState[] states);
        public event GetStatusHandler GetStatusEvent;
        private void FireGetStatus(int requestId, MapObjectState[] states)
        {
            if (GetStatusEvent != null)
                GetStatusEvent(requestId, states);
        }

        /// <summary>
        /// Response when asking for the state of an object (not objects of type though) and translating the name.
        /// </summary>
        /// <param name="requestId">A unique id during the session.</param>
        public delegate void GetStatusTranslatedHandler(int requestId, MapObjectState[] states);
        public event GetStatusTranslatedHandler GetStatusTranslatedEvent;
        private void FireGetStatusTranslated(int requestId, MapObjectState[] states)
        {
            if (GetStatusTranslatedEvent != null)
                GetStatusTranslatedEvent(requestId, states);
        }

        /// <summary>
        /// Response when asking for the state of all objects of a specific type.
        /// </summary>
        /// <param name="requestId">A unique id during the session.</param>
        public delegate void GetStatusForAllObjectsOfTypeHandler(int requestId, MapObjectStateTreeNode[] states);
        public event GetStatusForAllObjectsOfTypeHandler GetStatusForAllObjectsOfTypeEvent;
        private void FireGetStatusForAllObjectsOfType(int requestId, MapObjectStateTreeNode[] states)
        {
            if (GetStatusForAllObjectsOfTypeEvent != null)
                GetStatusForAllObjectsOfTypeEvent(requestId, states);
        }

        /// <summary>
        /// Response when asking for the state of all details for one object.
        /// </summary>
        /// <param name="requestId">A unique id during the session.</param>
        public delegate void GetStatusDetailsHandler(int requestId, string details);
        public event GetStatusDetailsHandler GetStatusDetailsEvent;
        private void FireGetStatusDetails(int requestId, string details)
        {
            if (GetStatusDetailsEvent != null)
                GetStatusDetailsEvent(requestId, details);
        }

        /// <summary>
        /// Response when asking setting the visualization state.
        /// </summary>
        /// <param name="requestId">A unique id during the session.</param>
        public delegate void SetVisualizationHandler(int requestId, DateTime time);
        public event SetVisualizationHandler SetVisualizationEvent;
        private void FireSetVisualization(int requestId, DateTime time)
        {
            if (SetVisualizationEvent != null)
                SetVisualizationEvent(requestId, time);
        }

        /// <summary>
        /// Response when asking for the visualization state.
        /// </summary>
        /// <param name="requestId">A unique id during the session.</param>
        public delegate void GetVisualizationHandler(int requestId, VisualizationState visualizationState);
        public event GetVisualizationHandler GetVisualizationEvent;
        private void FireGetVisualization(int requestId, VisualizationState visualizationState)
        {
            if (GetVisualizationEvent != null)
                GetVisualizationEvent(requestId, visualizationState);
        }

        /// <summary>
        /// Response when asking for the visualization state changes.
        /// </summary>
        /// <param name="requestId">A unique id during the session.</param>
        public delegate void GetVisualizationChangesHandler(int requestId, VisualizationState visualizationState);
        public event GetVisualizationChangesHandler GetVisualizationChangesEvent;
        private void FireGetVisualizationChanges(int requestId, VisualizationState visualizationState)
        {
            if (GetVisualizationChangesEvent != null)
                GetVisualizationChangesEvent(requestId, visualizationState);
        }

        #endregion
    }
}
