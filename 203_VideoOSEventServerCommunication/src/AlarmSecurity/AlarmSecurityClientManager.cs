/*
 * Keeps one live alarm security client per server and hands it out on demand.
 * GetAlarmSecurityClient looks up the cache under a lock. It builds a client through
 * CreateAlarmSecurityClient when none exists or the cached one is closed, closing or faulted, and
 * opens it if it is newly created. Each client it builds has its result and fault events wired to
 * this manager's Fire methods, which re-raise them on the manager's own events, so subscribers
 * need only this one object. DestroyAlarmSecurityClient unwires and closes a replaced client, and
 * Close empties the whole cache.
 */
using VideoOS.EventServer.Communication.AlarmSecurity.Client;
using VideoOS.Management.Common;
using VideoOS.Platform;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Security.Authentication;
using System.ServiceModel.Channels;

namespace VideoOS.EventServer.Communication.AlarmSecurity
{
    public class AlarmSecurityClientManager
    {
        /// <summary>
        /// Cache of clients keyed by server; it is read and changed only inside a lock on
        /// _lockObject.
        /// </summary>
        private Dictionary<ServerId, AlarmSecurityClient> _clients = new Dictionary<ServerId, AlarmSecurityClient>();
        private object _lockObject = new Object();
        private AlarmSecurityClientFactory _clientFactory = new AlarmSecurityClientFactory();

        /// <summary>
        /// The lock covers lookup, replacement and Open, so two threads asking for the same server
        /// share one client; the returned client is then used outside the lock.
        /// </summary>
        public AlarmSecurityClient GetAlarmSecurityClient(ServerId serverId)
        {
            lock (_lockObject)
            {
                AlarmSecurityClient alarmSecurityClient = null;
                if(!_clients.TryGetValue(serverId, out alarmSecurityClient))
                {
                    alarmSecurityClient = CreateAlarmSecurityClient(serverId);
                    if (alarmSecurityClient == null)
                    {
                        throw new ServiceNotRegisteredException();
                    }
                    _clients.Add(serverId, alarmSecurityClient);
                }

                // A WCF client in the Closed, Closing or Faulted state cannot carry calls again,
                // so it is swapped for a fresh one; the new client reports Created and is opened
                // below.
                if(alarmSecurityClient.State == CommunicationState.Closed ||
                    alarmSecurityClient.State == CommunicationState.Closing ||
                    alarmSecurityClient.State == CommunicationState.Faulted)
                {
                    // Unwiring first keeps the stale client from raising events into this manager.
                    DestroyAlarmSecurityClient(alarmSecurityClient);
                    // Removing the key first matters because Dictionary.Add throws on a key that
                    // is already present.
                    _clients.Remove(serverId);

                    alarmSecurityClient = CreateAlarmSecurityClient(serverId);
                    if (alarmSecurityClient == null)
                    {
                        throw new ServiceNotRegisteredException();
                    }
                    _clients.Add(serverId, alarmSecurityClient);
                }

                // Clients that are already Opening or Opened are returned as they are.
                if (alarmSecurityClient.State == CommunicationState.Created)
                {
                    alarmSecurityClient.Open();
                }

                return alarmSecurityClient;
            }
        }

        /// <summary>
        /// Only Opened clients are closed; clients in any other state are simply dropped, and the
        /// next GetAlarmSecurityClient call builds new ones.
        /// </summary>
        public void Close()
        {
            lock (_lockObject)
            {
                foreach(AlarmSecurityClient tx in _clients.Values)
                {
                    if (tx.State == CommunicationState.Opened)
                    {
                        tx.Close();
                    }
                }
                _clients.Clear();
            }
        }

        /// <summary>
        /// Finds the Event Server registered for this server and takes the first URI of its first
        /// entry. It then asks the factory for a matching client and subscribes the manager's
        /// handlers to the client's six events.
        /// </summary>
        private AlarmSecurityClient CreateAlarmSecurityClient(ServerId serverId)
        {
            VideoOS.Platform.Configuration config = VideoOS.Platform.Configuration.Instance;
            List<VideoOS.Platform.Configuration.ServiceURIInfo> infoList;
            try
            {
                infoList = config.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, serverId);
                // The count check on the list comes first, so an empty list never reaches
                // infoList[0]; a first entry with no URIs also counts as not registered.
                if (infoList.Count == 0 || infoList[0].UriArray.Count == 0)
                {
                    throw new ServiceNotRegisteredException();
                }

                // The version is read from the same first entry whose URI is used.
                int eventServerVersion = ServerReceiver.GetEventServerVersion(infoList[0]);

                AlarmSecurityClient alarmSecurityClient = _clientFactory.Create(serverId, infoList[0].UriArray[0], eventServerVersion);
                alarmSecurityClient.FaultExceptionEvent += new AlarmSecurityClient.FaultExceptionHandler(FireFaultException);
                alarmSecurityClient.GetUsersPermittedByObjectEvent += new AlarmSecurityClient.GetUsersPermittedByObjectHandler(FireGetUsersPermittedByObject);
                alarmSecurityClient.GetUsersPermittedByObjectListEvent += new AlarmSecurityClient.GetUsersPermittedByObjectListHandler(FireGetUsersPermittedByObjectList);
                alarmSecurityClient.GetUsersPermittedByKindEvent += new AlarmSecurityClient.GetUsersPermittedByKindHandler(FireGetUsersPermittedByKind);
                alarmSecurityClient.GetUsersPermittedByKindOnServerEvent += new AlarmSecurityClient.GetUsersPermittedByKindOnServerHandler(FireGetUsersPermittedByKindOnServer);
                alarmSecurityClient.GetAllUsersEvent += new AlarmSecurityClient.GetAllUsersHandler(FireGetAllUsers);

                return alarmSecurityClient;
            }
            catch(CommunicationDRARIVELException e)
            {
                // Registry lookup failures of this type are rethrown as
                // ServiceNotRegisteredException, with the original as the inner exception.
                throw new ServiceNotRegisteredException("Error retrieving registered services", e);
            }
        }

        private void DestroyAlarmSecurityClient(AlarmSecurityClient alarmSecurityClient)
        {
            if (alarmSecurityClient != null)
            {
                // Removing with a new delegate instance works because delegate equality compares
                // target and method, so this detaches the handlers added in
                // CreateAlarmSecurityClient.
                alarmSecurityClient.FaultExceptionEvent -= new AlarmSecurityClient.FaultExceptionHandler(FireFaultException);
                alarmSecurityClient.GetUsersPermittedByObjectEvent -= new AlarmSecurityClient.GetUsersPermittedByObjectHandler(FireGetUsersPermittedByObject);
                alarmSecurityClient.GetUsersPermittedByObjectListEvent -= new AlarmSecurityClient.GetUsersPermittedByObjectListHandler(FireGetUsersPermittedByObjectList);
                alarmSecurityClient.GetUsersPermittedByKindEvent -= new AlarmSecurityClient.GetUsersPermittedByKindHandler(FireGetUsersPermittedByKind);
                alarmSecurityClient.GetUsersPermittedByKindOnServerEvent -= new AlarmSecurityClient.GetUsersPermittedByKindOnServerHandler(FireGetUsersPermittedByKindOnServer);
                alarmSecurityClient.GetAllUsersEvent -= new AlarmSecurityClient.GetAllUsersHandler(FireGetAllUsers);

                alarmSecurityClient.Close();
            }
        }

        #region Event FaultException

        /// <summary>
        /// Signature shared by fault notifications from every cached client, carrying the error and
        /// a request id.
        /// </summary>
        public delegate void FaultExceptionHandler(Exception error, int requestId);

        public event FaultExceptionHandler FaultExceptionEvent;

        private void FireFaultException(Exception error, int requestId)
        {
            // Raising an event with no subscribers would throw NullReferenceException, so
            // notifications with no listener are dropped.
            if (FaultExceptionEvent != null)
            {
                FaultExceptionEvent(error, requestId);
            }
        }
        #endregion

        #region Event GetUsersPermittedByObject

        public delegate void GetUsersPermittedByObjectHandler(int requestId, Identity[] users);

        public event GetUsersPermittedByObjectHandler GetUsersPermittedByObjectEvent;

        /// <summary>
        /// Passes the request id and users from a client's event to this manager's subscribers
        /// unchanged; the other Fire methods below work the same way for their own events.
        /// </summary>
        private void FireGetUsersPermittedByObject(int requestId, Identity[] users)
        {
            if (GetUsersPermittedByObjectEvent != null)
            {
                GetUsersPermittedByObjectEvent(requestId, users);
            }
        }
        #endregion

        #region Event GetUsersPermittedByObjectList

        public delegate void GetUsersPermittedByObjectListHandler(int requestId, Identity[] users);

        public event GetUsersPermittedByObjectListHandler GetUsersPermittedByObjectListEvent;

        private void FireGetUsersPermittedByObjectList(int requestId, Identity[] users)
        {
            if (GetUsersPermittedByObjectListEvent != null)
            {
                GetUsersPermittedByObjectListEvent(requestId, users);
            }
        }
        #endregion

        #region Event GetUsersPermittedByKind

        public delegate void GetUsersPermittedByKindHandler(int requestId, Identity[] users);

        public event GetUsersPermittedByKindHandler GetUsersPermittedByKindEvent;

        private void FireGetUsersPermittedByKind(int requestId, Identity[] users)
        {
            if (GetUsersPermittedByKindEvent != null)
            {
                GetUsersPermittedByKindEvent(requestId, users);
            }
        }
        #endregion

        #region Event GetUsersPermittedByKindOnServer

        public delegate void GetUsersPermittedByKindOnServerHandler(int requestId, Identity[] users);

        public event GetUsersPermittedByKindOnServerHandler GetUsersPermittedByKindOnServerEvent;

        private void FireGetUsersPermittedByKindOnServer(int requestId, Identity[] users)
        {
            if (GetUsersPermittedByKindOnServerEvent != null)
            {
                GetUsersPermittedByKindOnServerEvent(requestId, users);
            }
        }
        #endregion

        #region Event GetAllUsers

        public delegate void GetAllUsersHandler(int requestId, Identity[] users);

        public event GetAllUsersHandler GetAllUsersEvent;

        private void FireGetAllUsers(int requestId, Identity[] users)
        {
            if (GetAllUsersEvent != null)
            {
                GetAllUsersEvent(requestId, users);
            }
        }
        #endregion
    }
}
