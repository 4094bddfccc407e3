using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Net.Security;
using System.Xml.Serialization;
using VideoOS.EventServer.Shared;
using VideoOS.Platform;
using VideoOS.Management.Common;

namespace VideoOS.EventServer.Communication.AlarmSecurity
{
    /// <summary>
    /// Handles alarm security client communication with eventserver
    /// </summary>
    public abstract class AlarmSecurityClient : AbstractClient
    {
        /// <summary>
        /// Raised through FireFaultException with the same request id the caller passed in, so a
        /// failure can be tied to its request.
        /// </summary>
        public delegate void FaultExceptionHandler(System.Exception exception, int requestId);

        /// <summary>
        /// Gets the server id of the server to connect to
        /// </summary>
        protected ServerId ServerId { get; private set; }

        /// <summary>
        /// Creates a new instance of a AlarmSecurityClient.
        /// </summary>
        /// <param name="serverId">The server id of the server to talk with</param>
        /// <param name="eventServerAddress">The address of the eventserver to talk with</param>
        /// <param name="eventServerVersion">The version of the eventserver to talk with</param>
        /// <param name="uri">The uri - suffix for where the configuration is placed</param>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "3#")]
        protected AlarmSecurityClient(ServerId serverId, string eventServerAddress, int eventServerVersion,
                            string uri) : base(eventServerAddress, eventServerVersion, uri)
        {
            // ServerId is set once here and is read-only to callers; derived classes can read it
            // but not replace it.
            ServerId = serverId;
        }

        /// <summary>
        /// handles old request objects, that have not been implemented as a regular event
        /// </summary>
        /// <param name="requestObject">The request object to handle</param>
        protected override void HandleRequestObject(RequestObject requestObject)
        {
            // The queued request is routed by its runtime type. Each branch runs the abstract
            // lookup synchronously and then raises the matching event. A request type without a
            // branch here reaches the ArgumentException at the end.
            if (requestObject is GetUsersPermittedByObjectRequestObject)
            {
                var requestObj = requestObject as GetUsersPermittedByObjectRequestObject;
                // This call is not wrapped, so an exception from the derived lookup leaves this
                // method before the event is raised.
                var returnValue = GetUsersPermittedByObject(requestObj.ObjectId);

                // The request id comes from the request record unchanged, so subscribers can pair
                // this result with their Begin call.
                FireGetUsersPermittedByObject(requestObj.RequestId, returnValue);
            }
            else if (requestObject is GetUsersPermittedByObjectListRequestObject)
            {
                var requestObj = requestObject as GetUsersPermittedByObjectListRequestObject;
                // The list is passed as it is; this method does not check it for null or for an
                // empty list.
                var returnValue = GetUsersPermittedByObjectList(requestObj.ObjectIdList);

                FireGetUsersPermittedByObjectList(requestObj.RequestId, returnValue);
            }
            else if (requestObject is GetUsersPermittedByKindRequestObject)
            {
                var requestObj = requestObject as GetUsersPermittedByKindRequestObject;
                // When no handler is subscribed, the result of this lookup is computed and then
                // discarded.
                var returnValue = GetUsersPermittedByKind(requestObj.Type);

                FireGetUsersPermittedByKind(requestObj.RequestId, returnValue);
            }
            else if (requestObject is GetUsersPermittedByKindOnServerRequestObject)
            {
                var requestObj = requestObject as GetUsersPermittedByKindOnServerRequestObject;
                // Type and ServerIds are passed together from the same record, so the server list
                // always belongs to the request it was queued with.
                var returnValue = GetUsersPermittedByKindOnServer(requestObj.Type, requestObj.ServerIds);

                FireGetUsersPermittedByKindOnServer(requestObj.RequestId, returnValue);
            }
            else if (requestObject is GetAllUsersRequestObject)
            {
                var requestObj = requestObject as GetAllUsersRequestObject;
                // GetAllUsers takes no arguments, so this record supplies only its request id.
                var returnValue = GetAllUsers();

                FireGetAllUsers(requestObj.RequestId, returnValue);
            }
            else //if object request was not handled above
                throw new ArgumentException("Unknown request object");
        }

        #region FaultExceptionEvent

        /// <summary>
        /// Subscribe to the event to get all Fault Exceptions.
        /// </summary>
        public event FaultExceptionHandler FaultExceptionEvent;

        /// <summary>
        /// Sends out a new event to all subscribers to FaultExceptionEvent
        /// </summary>
        /// <param name="exception">The exception that occurred</param>
        /// <param name="requestId">Id of the request.</param>
        protected override void FireFaultException(Exception exception, int requestId)
        {
            // With no subscriber the fault is dropped without any notice.
            if (FaultExceptionEvent != null)
                FaultExceptionEvent(exception, requestId);
        }

        #endregion FaultExceptionEvent

        #region GetUsersPermittedByObject

        /// <summary>
        /// Each result event uses its own delegate type even though the signatures are identical,
        /// so handlers for one command cannot be attached to another by mistake.
        /// </summary>
        public delegate void GetUsersPermittedByObjectHandler(int requestId, Identity[] users);

        /// <summary>
        /// Subscribe to this event to get the results of the command GetUsersPermittedByObject
        /// </summary>
        public event GetUsersPermittedByObjectHandler GetUsersPermittedByObjectEvent;

        /// <summary>
        /// Returns users that have permission to see a specific object.
        /// </summary>
        /// <param name="objectId">The id of the object to check.</param>
        /// <returns>A list of users that have permission to see the object.</returns>
        public abstract Identity[] GetUsersPermittedByObject(String objectId);
        
        /// <summary>
        /// Sends out a new event to all subscribers to GetUsersPermittedByObjectEvent
        /// </summary>
        /// <param name="requestId">Id of the request.</param>
        /// <param name="users">The users that have permission to see the object, that was sent with the request.</param>
        private void FireGetUsersPermittedByObject(int requestId, Identity[] users)
        {
            // When nobody subscribes, the users array is discarded and the caller receives no
            // reply.
            if (GetUsersPermittedByObjectEvent != null)
                GetUsersPermittedByObjectEvent(requestId, users);
        }

        /// <summary>
        /// Returns users that have permission to see the object given.
        /// </summary>
        /// <param name="requestId"> request id, is returned when response is given. </param>
        /// <param name="objectId">The id of the object to check.</param>        
        public void BeginGetUsersPermittedByObject(int requestId, String objectId)
        {
            // Returns as soon as the request is queued. The result arrives later only through
            // GetUsersPermittedByObjectEvent, carrying this requestId.
            Enqueue(new GetUsersPermittedByObjectRequestObject(requestId, objectId));
        }

        #endregion GetUsersPermittedByObject

        #region GetUsersPermittedByObjectList

        public delegate void GetUsersPermittedByObjectListHandler(int requestId, Identity[] users);

        /// <summary>
        /// Subscribe to this event to get the results of the command GetUsersPermittedByObjectList
        /// </summary>
        public event GetUsersPermittedByObjectListHandler GetUsersPermittedByObjectListEvent;

        /// <summary>
        /// Returns users that have access to all objects in the given list.
        /// </summary>
        /// <param name="objectIdList">The ids of the objects to check.</param>
        /// <returns>Users that have access to all the objects.</returns>
        public abstract Identity[] GetUsersPermittedByObjectList(String[] objectIdList);

        /// <summary>
        /// Sends out a new event to all subscribers to GetUsersPermittedByObjectListEvent
        /// </summary>
        /// <param name="requestId">Id of the request.</param>
        /// <param name="users">The users that have permission to see the objects, that were sent with the request.</param>
        private void FireGetUsersPermittedByObjectList(int requestId, Identity[] users)
        {
            // When nobody subscribes, the result is dropped.
            if (GetUsersPermittedByObjectListEvent != null)
                GetUsersPermittedByObjectListEvent(requestId, users);
        }

        /// <summary>
        /// Returns users that have permission to see the objects given.
        /// </summary>
        /// <param name="requestId"> request id, is returned when response is given. </param>
        /// <param name="objectIdList">The ids of the objects to check.</param>        
        public void BeginGetUsersPermittedByObjectList(int requestId, String[] objectIdList)
        {
            // The array reference is stored in the queued record without copying, so if the caller
            // changes it before the request is handled, the changed values are used.
            Enqueue(new GetUsersPermittedByObjectListRequestObject(requestId, objectIdList));
        }
        #endregion GetUsersPermittedByObjectList

        #region GetUsersPermittedByKind

        public delegate void GetUsersPermittedByKindHandler(int requestId, Identity[] users);

        /// <summary>
        /// Subscribe to this event to get the results of the command GetUsersPermittedByKind
        /// </summary>
        public event GetUsersPermittedByKindHandler GetUsersPermittedByKindEvent;

        /// <summary>
        /// Returns users that have permission to see objects of that type.
        /// </summary>
        /// <param name="type">Kind of object to check permissions on.</param>
        /// <returns>Users that have permission to see objects of that type.</returns>
        public abstract Identity[] GetUsersPermittedByKind(Guid type);

        /// <summary>
        /// Sends out a new event to all subscribers to GetUsersPermittedByKindEvent
        /// </summary>
        /// <param name="requestId">Id of the request.</param>
        /// <param name="users">The users that have permission to see objects of the kind that was sent with the request.</param>
        private void FireGetUsersPermittedByKind(int requestId, Identity[] users)
        {
            // When nobody subscribes, the result is dropped.
            if (GetUsersPermittedByKindEvent != null)
                GetUsersPermittedByKindEvent(requestId, users);
        }

        /// <summary>
        /// Returns users that have permission to see objects of that type.
        /// </summary>
        /// <param name="requestId"> request id, is returned when response is given. </param>
        /// <param name="type">Kind of object to check permissions on.</param>
        public void BeginGetUsersPermittedByKind(int requestId, Guid type)
        {
            // Queued only. The answer comes back through GetUsersPermittedByKindEvent with this
            // requestId.
            Enqueue(new GetUsersPermittedByKindRequestObject(requestId, type));
        }

        #endregion GetUsersPermittedByKind

        #region GetUsersPermittedByKindOnServer

        public delegate void GetUsersPermittedByKindOnServerHandler(int requestId, Identity[] users);

        /// <summary>
        /// Subscribe to this event to get the results of the command GetUsersPermittedByKindOnServer
        /// </summary>
        public event GetUsersPermittedByKindOnServerHandler GetUsersPermittedByKindOnServerEvent;

        /// <summary>
        /// Returns users that have permission to see objects of that type on the given servers.
        /// </summary>
        /// <param name="type">Kind of object to check permissions on.</param>
        /// <param name="serverIds">Ids of the servers associated with the request.</param>
        /// <returns>Users that have permission to see objects of that type.</returns>
        public abstract Identity[] GetUsersPermittedByKindOnServer(Guid type, String[] serverIds);

        /// <summary>
        /// Sends out a new event to all subscribers to GetUsersPermittedByKindOnServerEvent
        /// </summary>
        /// <param name="requestId">Id of the request.</param>
        /// <param name="users">The users that have permission to see objects of the kind that was sent with the request.</param>
        private void FireGetUsersPermittedByKindOnServer(int requestId, Identity[] users)
        {
            // When nobody subscribes, the result is dropped.
            if (GetUsersPermittedByKindOnServerEvent != null)
                GetUsersPermittedByKindOnServerEvent(requestId, users);
        }

        /// <summary>
        /// Returns users that have permission to see objects of that type on given servers.
        /// </summary>
        /// <param name="requestId"> request id, is returned when response is given. </param>
        /// <param name="type">Kind of object to check permissions on.</param>
        /// <param name="serverIds">Ids of the servers associated with the request.</param>
        public void BeginGetUsersPermittedByKindOnServer(int requestId, Guid type, String[] serverIds)
        {
            // The serverIds reference is queued as given and read only when the request is
            // handled.
            Enqueue(new GetUsersPermittedByKindOnServerRequestObject(requestId, type, serverIds));
        }

        #endregion GetUsersPermittedByKindOnServer

        #region GetAllUsers

        public delegate void GetAllUsersHandler(int requestId, Identity[] users);

        /// <summary>
        /// Subscribe to this event to get the results of the command GetAllUsers
        /// </summary>
        public event GetAllUsersHandler GetAllUsersEvent;

        /// <summary>
        /// Returns all users in the system.
        /// </summary>
        /// <returns>All users in the system.</returns>
        public abstract Identity[] GetAllUsers();

        /// <summary>
        /// Sends out a new event to all subscribers to GetAllUsersEvent
        /// </summary>
        /// <param name="requestId">Id of the request.</param>
        /// <param name="users">All users in the system.</param>
        private void FireGetAllUsers(int requestId, Identity[] users)
        {
            // When nobody subscribes, the result is dropped.
            if (GetAllUsersEvent != null)
                GetAllUsersEvent(requestId, users);
        }

        /// <summary>
        /// Returns all users in the system.
        /// </summary>
        /// <param name="requestId"> request id, is returned when response is given. </param>
        public void BeginGetAllUsers(int requestId)
        {
            // Queued only. The answer comes back through GetAllUsersEvent with this requestId.
            Enqueue(new GetAllUsersRequestObject(requestId));
        }

        #endregion GetAllUsers
    }
}
