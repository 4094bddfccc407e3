using System;
using System.Linq;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Server.Webservice.Shared;
using VideoOS.Utilities.Database;
using VideoOS;
using System.Xml.Linq;
using System.Globalization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Holds information about a user defined event
    /// </summary>
    internal sealed class UserDefinedEvent
    {
        private const string _area = "ManagementServer";
        private const string _layer = "UserDefinedEvent";

        /// <summary>
        /// Gets or sets the event id.
        /// </summary>
        /// <value>The id.</value>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the date when the event was created.
        /// </summary>
        /// <value>The created date.</value>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Gets or sets the last time the event was modified.
        /// </summary>
        /// <value>The last modified date.</value>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Gets or sets the subtype of the event (destination identifier)
        /// </summary>
        /// <value>The sub type.</value>
        public string Subtype { get; set; }

        public EventDefinition Definition { get; set; }

        /// <summary>
        /// Gets or sets the custom properties.
        /// </summary>
        /// <value>The custom properties.</value>
        public CustomProperty[] CustomProperties { get; set; }

        /// <summary>
        /// Finds all user defined events the current user is authorized to query
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <returns>The list of user defined events found</returns>
        public static string[] QueryUserDefinedEventIds(IGeminiRequestContext requestContext)
        {
            // The ids from the component are passed through the GENERIC_READ filter, so callers
            // only ever see events they may read; an empty list yields an empty array.
            using (IUserDefinedEventComponent userDefinedEventComponent = requestContext.CreateUserDefinedEventComponent())
            {
                return FilterUserDefinedEventsBasedOnPermissions(
                    requestContext,
                    userDefinedEventComponent.QueryUserDefinedEventIds());
            }
        }

        /// <summary>
        /// Find the user defined event with the specified id
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="userDefinedEventId">The user defined event id to find</param>
        /// <returns>The user defined event found or <c>null</c> if none was found</returns>
        public static UserDefinedEvent QueryUserDefinedEvent(IGeminiRequestContext requestContext, string userDefinedEventId)
        {
            // The id is normalized in place before use, so the permission check and the lookup
            // both see the same form.
            Validation.CheckObjectId(ref userDefinedEventId, "id", false);
            try
            {
                // A missing event is reported by the security check itself, which is why the catch
                // below turns that case into a null result instead of an error.
                requestContext.GetSecurityManagerService().CheckObjectPermission(
                    requestContext, SecurityNamespaceIdentifier.UserDefinedEvent, "GENERIC_READ", userDefinedEventId);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                // Returning null here, rather than throwing, lets generic object queries treat an
                // unknown id as "not found".
                return null;
            }
            UserDefinedEvent userDefinedEvent = null;

            using (IUserDefinedEventComponent userDefinedEventComponent = requestContext.CreateUserDefinedEventComponent())
            {
                userDefinedEvent = userDefinedEventComponent.QueryUserDefinedEvent(userDefinedEventId);
            }
            return userDefinedEvent;
        }

        /// <summary>
        /// Find the user defined events with the specified ids
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="userDefinedEventIds">The user defined event ids to find</param>
        /// <returns>The user defined events found, leaving out each event id that has no matching event (returned in the same order as the ids were specified)</returns>
        public static UserDefinedEvent[] QueryUserDefinedEvents(IGeminiRequestContext requestContext, string[] userDefinedEventIds)
        {
            // Validation runs before any component is created, so a bad id array fails without
            // opening the data layer.
            Validation.CheckObjectIdArray(userDefinedEventIds, "ids", false, false);
            UserDefinedEvent[] userDefinedEvents = null;

            using (IUserDefinedEventComponent userDefinedEventComponent = requestContext.CreateUserDefinedEventComponent())
            {
                // The filtered result can be shorter than the requested ids, since events the
                // caller may not read are dropped.
                userDefinedEvents = FilterUserDefinedEventsBasedOnPermissions(
                    requestContext, userDefinedEventComponent.QueryUserDefinedEvents(userDefinedEventIds));
            }
            return userDefinedEvents;
        }

        /// <summary>
        /// Creates the user defined event
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="userDefinedEvent">The user defined event to be created</param>
        /// <returns>The newly created user defined event</returns>
        public static UserDefinedEvent CreateUserDefinedEvent(IGeminiRequestContext requestContext, UserDefinedEvent userDefinedEvent)
        {
            // Creation is checked against the root object "/" because the new event has no id of
            // its own to check yet.
            requestContext.GetSecurityManagerService().CheckObjectPermission(
                requestContext, SecurityNamespaceIdentifier.UserDefinedEvent, "CREATE_USER_DEFINED_EVENT", "/");
            Validation.CheckName(userDefinedEvent.Name, "name");
            Validation.CheckUserDefinedEvenSubtype(userDefinedEvent.Subtype, "subtype");

            // An id given by the caller is kept in the form GetGuid returns; the Guid constructors
            // below then need that value to be a valid Guid string.
            userDefinedEvent.Id = GeminiResourceComponent.GetGuid(userDefinedEvent.Id);
            // Name is passed twice and the generator type twice; the event id is reused as the
            // definition and source id, so changing it here changes all three.
            var definition = new EventDefinition(
                new Guid(userDefinedEvent.Id), 
                userDefinedEvent.Name,
                userDefinedEvent.Name,
                string.Empty, 
                string.Empty,
                string.Empty,
                VideoOS.Common.Integration.EventGeneratorType.External.ToString(), 
                userDefinedEvent.Subtype,
                string.Empty,
                string.Empty,
                VideoOS.Common.Integration.EventGeneratorType.External.ToString(), 
                EventSource.FilterTypes.None,
                true, 
                false, 
                new Guid(userDefinedEvent.Id));//Using the user defined event id as the definition/source id as well since a user defined event always has just one event type and one (virtual) event source
            // The definition must be attached before the component stores the event, since the
            // stored row is built from this object.
            userDefinedEvent.Definition = definition;

            using (IUserDefinedEventComponent userDefinedEventComponent = requestContext.CreateUserDefinedEventComponent())
            {
                // The authenticated user's SID is stored with the new event as its creator.
                userDefinedEventComponent.CreateUserDefinedEvent(userDefinedEvent, requestContext.AuthenticatedUserSid);

                // The event is read back through the same component so that the returned object
                // carries the values the store assigned, such as the dates.
                userDefinedEvent = FindUserDefinedEvent(requestContext, userDefinedEventComponent, userDefinedEvent.Id);

                // Notifications and the cache flush come only after the store succeeded; if the
                // create throws, no listener hears of the event.
                Integration.TryNotifyServerAsync();
                Integration.FireConfigurationChanged(requestContext, _layer, userDefinedEvent.Id, EventAction.Added, userDefinedEvent.Name);
                // The id cache is flushed on create and delete, because the set of known ids
                // changes then; update keeps the same id and does not flush.
                requestContext.GetService<VideoOS.Management.Server.Service.UserDefinedEventIdService>().FlushCache();
            }

            return userDefinedEvent;
        }

        /// <summary>
        /// Update the user defined event
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="userDefinedEvent">The user defined event to be updated</param>
        /// <returns>The modified user defined event</returns>
        public static UserDefinedEvent UpdateUserDefinedEvent(IGeminiRequestContext requestContext, UserDefinedEvent userDefinedEvent)
        {
            //Store User defined event id prior to overwriting, so that in the even we can not look it up afterwards, we can still continue,
            //such as during concurrent updates, where the other thread deleted the UDE.
            string userDefinedEventId = userDefinedEvent.Id; Validation.CheckObjectId(ref userDefinedEventId, "userDefinedEventId", false);
            // Subtype is not validated on update, unlike on create.
            Validation.CheckName(userDefinedEvent.Name, "name");

            //Utilize the stored user defined event id rather than trying to look it up through the Id,
            //because at this point we can no longer look it up through the Id, if the UDE was deleted concurrently, which made the below permission check result in an exception
            userDefinedEvent.Id = userDefinedEventId;

            // If the event vanished, for example by a concurrent delete, the update reports an
            // update failure rather than a not-found error.
            try
            {
                requestContext.GetSecurityManagerService().CheckObjectPermission(
                    requestContext, SecurityNamespaceIdentifier.UserDefinedEvent, "GENERIC_WRITE", userDefinedEvent.Id);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new UserDefinedEventUpdateException();
            }
            // The definition is rebuilt the same way as on create, so the definition and source id
            // stay equal to the event id.
            var definition = new EventDefinition( 
                new Guid(userDefinedEvent.Id),
                userDefinedEvent.Name, 
                userDefinedEvent.Name, 
                string.Empty, 
                string.Empty, 
                string.Empty, 
                VideoOS.Common.Integration.EventGeneratorType.External.ToString(), 
                userDefinedEvent.Subtype,
                string.Empty,
                string.Empty, 
                VideoOS.Common.Integration.EventGeneratorType.External.ToString(),
                EventSource.FilterTypes.None, 
                true,
                false, 
                new Guid(userDefinedEvent.Id)); //Using the user defined event id as the definition/source id as well since a user defined event always has just one event type and one (virtual) event source
            userDefinedEvent.Definition = definition;

            using (IUserDefinedEventComponent userDefinedEventComponent = requestContext.CreateUserDefinedEventComponent())
            {
                // The update uses the definition built above; a change to how the definition is
                // built must be made here and in create alike.
                userDefinedEventComponent.UpdateUserDefinedEvent(userDefinedEvent);

                // If the event was deleted between the update and this read, the result may be
                // null, and the notification below would then fail on it.
                userDefinedEvent = FindUserDefinedEvent(requestContext, userDefinedEventComponent, userDefinedEvent.Id);

                Integration.TryNotifyServerAsync();
                Integration.FireConfigurationChanged(requestContext, _layer, userDefinedEvent.Id, EventAction.Updated, userDefinedEvent.Name);
            }
            
            return userDefinedEvent;
        }

        /// <summary>
        /// Deletes the user defined event
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="userDefinedEventId">The user defined event id to delete</param>
        public static void DeleteUserDefinedEvent(IGeminiRequestContext requestContext, string userDefinedEventId)
        {
            // The id is normalized in place; that same value is used for the permission check, the
            // delete and the notification.
            Validation.CheckObjectId(ref userDefinedEventId, "id", false);

            try
            {
                requestContext.GetSecurityManagerService().CheckObjectPermission(
                    requestContext, SecurityNamespaceIdentifier.UserDefinedEvent, "DELETE", userDefinedEventId);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                // An unknown id on delete is an error, unlike on query, where it gives null.
                throw new UserDefinedEventNotFoundException();
            }
            
            using (IUserDefinedEventComponent userDefinedEventComponent = requestContext.CreateUserDefinedEventComponent())
            {
                userDefinedEventComponent.DeleteUserDefinedEvent(userDefinedEventId);

                Integration.TryNotifyServerAsync();
                // The name is empty here because the event is already gone and is not read before
                // deletion.
                Integration.FireConfigurationChanged(requestContext, _layer, userDefinedEventId, EventAction.Deleted, string.Empty);
                requestContext.GetService<VideoOS.Management.Server.Service.UserDefinedEventIdService>().FlushCache();
            }
        }

        /// <summary>
        /// Triggers the user defined event.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="userDefinedEventId">The user defined event id.</param>
        public static void TriggerUserDefinedEvent(IGeminiRequestContext requestContext, string userDefinedEventId)
        {
            // Each step is traced so that a failed trigger can be placed at the security check,
            // the lookup or the server call.
            requestContext.RequestTracer.TraceEnter(0, _area, _layer, nameof(TriggerUserDefinedEvent));

            Validation.CheckObjectId(ref userDefinedEventId, "userDefinedEventId", false);

            requestContext.RequestTracer.Trace(0, TraceLevel.Verbose, _area, _layer, "{0}", "Security check");
            try
            {
                // Both the object permission and the time-based permission must pass; the
                // time-based check runs only after the object check succeeds.
                requestContext.GetSecurityManagerService().CheckObjectPermission(
                    requestContext, SecurityNamespaceIdentifier.UserDefinedEvent, "TRIGGER", userDefinedEventId);
                requestContext.GetSecurityManagerService().CheckTimeBasedPermission(
                    requestContext, SecurityNamespaceIdentifier.UserDefinedEvent, "TRIGGER", userDefinedEventId);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new UserDefinedEventNotFoundException();
            }

            requestContext.RequestTracer.Trace(0, TraceLevel.Verbose, _area, _layer, "{0}", "Find UserDefinedEvent");
            // The existence check follows the security check, so a caller without rights learns
            // nothing about whether the id exists.
            if (FindUserDefinedEvent(requestContext, null, userDefinedEventId) == null)
            {
                throw new UserDefinedEventNotFoundException();
            }

            requestContext.RequestTracer.Trace(0, TraceLevel.Verbose, _area, _layer, "{0}", "Call ServerService");
            ServerWebServiceManager wsm = null;
            try
            {
                // The client is taken from the shared service and must always be handed back; the
                // finally block releases it even when the call throws.
                wsm = requestContext.GetService<ServerClientService>().GetClient();

                wsm.CallWithRetry(
                    client =>
                    {
                        // The caller's SID, account name and address go along so the server side
                        // can attribute the trigger.
                        client.TriggerUserDefinedEvent(userDefinedEventId, new BasicCallContextInfo(requestContext.AuthenticatedUserSid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress));
                    },
                    null,
                    (ex, ac) =>
                    {
                        GeminiTrace.Error(TraceType.Configuration, "Triggering event via server service failed: TriggerUserDefinedEvent('{0}')", userDefinedEventId);
                        // Types are compared exactly, so subclasses of FaultException do not match
                        // this branch; only the plain type counts as a recording server fault.
                        if (ex.GetType() == typeof(System.ServiceModel.FaultException))
                        {
                            GeminiTrace.Error(TraceType.Configuration, "{0}", "Recording Server communication failed");
                            GeminiTrace.TraceException(ex);
                            throw new RecordingServerCommunicationException();
                        }
                        else if (ex.GetType() == typeof(System.ServiceModel.CommunicationException) ||
                            ex.GetType() == typeof(System.ServiceModel.EndpointNotFoundException))
                        {
                            GeminiTrace.Error(TraceType.Configuration, "{0}", "Unable to connect to the Management Server service.");
                            GeminiTrace.TraceException(ex);
                            throw new ManagementServerServiceUnavailableException(ex.Message, ex);
                        }

                        // Any other failure is reported as a recording server communication error.
                        GeminiTrace.Error(TraceType.Configuration, "{0}", "Recording Server communication failed");
                        GeminiTrace.TraceException(ex);
                        throw new RecordingServerCommunicationException();
                    }
                    );
            }
            finally
            {
                // ReleaseClient can receive null here if GetClient itself threw.
                requestContext.GetService<ServerClientService>().ReleaseClient(wsm);
            }

            requestContext.RequestTracer.TraceLeave(0, _area, _layer, nameof(TriggerUserDefinedEvent));
        }


        /// <summary>
        /// Triggers the user defined event.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="userDefinedEventId">The user defined event id.</param>
        /// <param name="deviceIds">The devices that are target of the event.</param>
        /// <param name="deviceGroupIds">The device groups that are target of the event.</param>
        public static void TriggerUserDefinedEvent(IGeminiRequestContext requestContext, string userDefinedEventId, Guid[] deviceIds, Guid[] deviceGroupIds)
        {
            requestContext.RequestTracer.TraceEnter(0, _area, _layer, nameof(TriggerUserDefinedEvent));

            Validation.CheckObjectId(ref userDefinedEventId, "userDefinedEventId", false);

            requestContext.RequestTracer.Trace(0, TraceLevel.Verbose, _area, _layer, "{0}", "Security check");
            try
            {
                requestContext.GetSecurityManagerService().CheckObjectPermission(
                    requestContext, SecurityNamespaceIdentifier.UserDefinedEvent, "TRIGGER", userDefinedEventId);
                requestContext.GetSecurityManagerService().CheckTimeBasedPermission(
                    requestContext, SecurityNamespaceIdentifier.UserDefinedEvent, "TRIGGER", userDefinedEventId);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new UserDefinedEventNotFoundException();
            }

            requestContext.RequestTracer.Trace(0, TraceLevel.Verbose, _area, _layer, "{0}", "Find UserDefinedEvent");
            if (FindUserDefinedEvent(requestContext, null, userDefinedEventId) == null)
            {
                throw new UserDefinedEventNotFoundException();
            }

            requestContext.RequestTracer.Trace(0, TraceLevel.Verbose, _area, _layer, "{0}", "Call ServerService");
            ServerWebServiceManager wsm = null;
            try
            {
                // Null device or group lists are treated as empty, so the XML always holds both
                // containers, possibly with no children.
                deviceIds = deviceIds ?? Array.Empty<Guid>();
                deviceGroupIds = deviceGroupIds ?? Array.Empty<Guid>();
                // For one device and no groups the result is targetDevices holding deviceIds with
                // one deviceId child and an empty deviceGroupIds element.
                XElement targetDevicesNode = new XElement("targetDevices",
                    new XElement("deviceIds", deviceIds.Select(d => new XElement("deviceId", d.ToString()))),
                    new XElement("deviceGroupIds", deviceGroupIds.Select(g => new XElement("deviceGroupId", g.ToString()))));

                // The targets travel as one metadata entry whose value is the serialized XML text
                // under the key TargetDevices.
                WebService.Common.ServerCommandService.KeyValue[] metadata = { new WebService.Common.ServerCommandService.KeyValue()
                    { Key = "TargetDevices", Value = targetDevicesNode.ToString() } };
                wsm = requestContext.GetService<ServerClientService>().GetClient();

                wsm.CallWithRetry(
                    client =>
                    {
                        // The event id is parsed as a Guid here; Validation.CheckObjectId ran
                        // earlier, so the value must already be in a form this parse accepts.
                        client.EventTriggerWithMetadata("", new Guid(userDefinedEventId), metadata, new BasicCallContextInfo(requestContext.AuthenticatedUserSid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress));
                    },
                    null,
                    (ex, ac) =>
                    {
                        GeminiTrace.Error(TraceType.Configuration, "Triggering event via server service failed: TriggerUserDefinedEvent('{0}')", userDefinedEventId);
                        if (ex.GetType() == typeof(System.ServiceModel.FaultException))
                        {
                            GeminiTrace.Error(TraceType.Configuration, "{0}", "Recording Server communication failed");
                            GeminiTrace.TraceException(ex);
                            throw new RecordingServerCommunicationException();
                        }
                        else if (ex.GetType() == typeof(System.ServiceModel.CommunicationException) ||
                            ex.GetType() == typeof(System.ServiceModel.EndpointNotFoundException))
                        {
                            GeminiTrace.Error(TraceType.Configuration, "{0}", "Unable to connect to the Management Server service.");
                            GeminiTrace.TraceException(ex);
                            throw new ManagementServerServiceUnavailableException(ex.Message, ex);
                        }

                        GeminiTrace.Error(TraceType.Configuration, "{0}", "Recording Server communication failed");
                        GeminiTrace.TraceException(ex);
                        throw new RecordingServerCommunicationException();
                    }
                    );
            }
            finally
            {
                // The client is released even if building the metadata or the call failed.
                requestContext.GetService<ServerClientService>().ReleaseClient(wsm);
            }

            requestContext.RequestTracer.TraceLeave(0, _area, _layer, nameof(TriggerUserDefinedEvent));
        }

        /// <summary>
        /// Uses the given component when there is one; otherwise it creates one and disposes only
        /// that one, never the caller's.
        /// </summary>
        private static UserDefinedEvent FindUserDefinedEvent(IGeminiRequestContext requestContext, IUserDefinedEventComponent userDefinedEventComponent, string userDefinedEventId)
        {
            bool createComponent = false;

            try
            {
                if(userDefinedEventComponent == null)
                {
                    userDefinedEventComponent = requestContext.CreateUserDefinedEventComponent();
                    createComponent = true;
                }

                return userDefinedEventComponent.QueryUserDefinedEvent(userDefinedEventId);
            }
            finally
            {
                if (createComponent)
                {
                    userDefinedEventComponent.Dispose();
                }
            }
        }

        private static UserDefinedEvent[] FilterUserDefinedEventsBasedOnPermissions(IGeminiRequestContext requestContext, UserDefinedEvent[] userDefinedEvents)
        {
            // Each event is paired with its own id for the permission filter, so only readable
            // events are kept.
            var result = SecurityFilterUtilities.FilterItems(
                requestContext,
                SecurityNamespaceIdentifier.UserDefinedEvent,
                "GENERIC_READ",
                userDefinedEvents.Select(e => (item: e, id: e.Id)));

            return result.ToArray();
        }

        /// <summary>
        /// Ids are their own key here; the result keeps only ids the caller may read.
        /// </summary>
        private static string[] FilterUserDefinedEventsBasedOnPermissions(IGeminiRequestContext requestContext, string[] userDefinedEventIds)
        {
            var result = SecurityFilterUtilities.FilterItems(
                requestContext,
                SecurityNamespaceIdentifier.UserDefinedEvent,
                "GENERIC_READ",
                userDefinedEventIds.Select(id => (item: id, id: id)));

            return result.ToArray();
        }

        /// <summary>
        /// Trigger built in event for device.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="eventId">the event id.</param>
        /// <param name="deviceId">The camera id</param>
        /// <param name="time">The time</param>
        public static void TriggerBuiltInEventForDevice(
            IGeminiRequestContext requestContext,
            string eventId,
            string deviceId,
            DateTime time
            )
        {
            // The port comes from the ServerPort app setting with 8080 as default; int.Parse
            // throws if the setting is not a whole number.
            using (ServerWebServiceManager wsm = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), CultureInfo.InvariantCulture)))
            {
                // This method does no permission check of its own before calling the server.
                wsm.CallWithRetry(
                    client =>
                    {
                        client.TriggerBuiltInEventForDevice(
                            eventId,
                            deviceId,
                            time,
                            new BasicCallContextInfo(requestContext.AuthenticatedUserSid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress));
                    },
                    null,
                    (ex, ac) =>
                    {
                        // The error handler returns false for every failure.
                        return false;
                    }
                    );
            }
        }
    }

    /// <summary>
    /// Thrown when the specified user defined event was not found
    /// </summary>
    [Serializable]
    public class UserDefinedEventNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// Gets the default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This error code matches the VMO61029 message resource used below.
            get { return 61029; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventNotFoundException"/> class.
        /// </summary>
        public UserDefinedEventNotFoundException() : base(VmoResources.VMO61029) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventNotFoundException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The exception that caused this one.</param>
        [ExcludeFromCodeCoverage]
        public UserDefinedEventNotFoundException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventNotFoundException"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        [ExcludeFromCodeCoverage]
        protected UserDefinedEventNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Thrown when a user defined event cannot be created
    /// </summary>
    [Serializable]
    public class UserDefinedEventCreationException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code thrown by this exception
        /// </summary>
        public const int SqlErrorCode = 60014;

        /// <summary>
        /// Gets the default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventCreationException"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public UserDefinedEventCreationException(string name) : base(FormatMessage(name))
        {
            // The name is also kept as parameter 0 so clients can build their own message from it.
            MessageParameters.Add(0, new MessageParameter(0, "Name", name));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventCreationException"/> class.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public UserDefinedEventCreationException()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventCreationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The exception that caused this one to be thrown.</param>
        [ExcludeFromCodeCoverage]
        public UserDefinedEventCreationException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventCreationException"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        [ExcludeFromCodeCoverage]
        protected UserDefinedEventCreationException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventCreationException"/> class by
        /// examining and extracting parameters from a database error.
        /// </summary>
        /// <param name="ex">The database exception.</param>
        /// <param name="databaseError">The database error.</param>
        [SqlError(SqlErrorCode)]
        public UserDefinedEventCreationException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("name"))
        { }

        private static string FormatMessage(string name)
        {
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60014, name);
        }
    }

    /// <summary>
    /// Thrown when a user defined event cannot be renamed (update failed)
    /// </summary>
    [Serializable]
    public class UserDefinedEventRenameException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code thrown by this exception
        /// </summary>
        public const int SqlErrorCode = 60015;

        /// <summary>
        /// Gets the default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventRenameException"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public UserDefinedEventRenameException(string name) : base(FormatMessage(name))
        {
            // The name is kept as parameter 0 alongside the formatted message.
            MessageParameters.Add(0, new MessageParameter(0, "Name", name));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventRenameException"/> class.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public UserDefinedEventRenameException()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventRenameException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The exception that caused this one to be thrown.</param>
        [ExcludeFromCodeCoverage]
        public UserDefinedEventRenameException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventRenameException"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        [ExcludeFromCodeCoverage]
        protected UserDefinedEventRenameException(SerializationInfo info, StreamingContext context) : base(info, context) { }


        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventRenameException"/> class by
        /// examining and extracting parameters from a database error.
        /// </summary>
        /// <param name="ex">The database exception.</param>
        /// <param name="databaseError">The database error.</param>
        [SqlError(SqlErrorCode)]
        public UserDefinedEventRenameException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("name"))
        { }

        private static string FormatMessage(string name)
        {
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60015, name);
        }
    }

    /// <summary>
    /// Thrown when a user defined event cannot be updated
    /// </summary>
    [Serializable]
    public class UserDefinedEventUpdateException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code thrown by this exception
        /// </summary>
        public const int SqlErrorCode = 60099;

        /// <summary>
        /// Gets the default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventUpdateException"/> class.
        /// </summary>
        public UserDefinedEventUpdateException() : base(VmoResources.VMO60099) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventUpdateException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        [ExcludeFromCodeCoverage]
        public UserDefinedEventUpdateException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventUpdateException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The exception that caused this one to be thrown.</param>
        [ExcludeFromCodeCoverage]
        public UserDefinedEventUpdateException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventUpdateException"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        [ExcludeFromCodeCoverage]
        protected UserDefinedEventUpdateException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEventUpdateException"/> class by
        /// examining and extracting parameters from a database error.
        /// </summary>
        /// <param name="ex">The database exception.</param>
        /// <param name="databaseError">The database error.</param>
        [SqlError(SqlErrorCode)]
        public UserDefinedEventUpdateException(DatabaseException ex, DatabaseError databaseError) : this() { }
    }

    /// <summary>
    /// Thrown when the specific name of user defined event is not found
    /// </summary>
    [Serializable]
    public class RemoveNonExistingUserDefinedEventException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code thrown by this exception
        /// </summary>
        public const int SqlErrorCode = 60044;

        /// <summary>
        /// Gets the default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingUserDefinedEventException"/> class.
        /// </summary>
        /// <param name="name">The user defined event name.</param>
        public RemoveNonExistingUserDefinedEventException(string name) : base(FormatMessage(name))
        {
            // The parameter key is IDEventType, matching the field extracted from the database
            // error below.
            MessageParameters.Add(0, new MessageParameter(0, "IDEventType", name));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingUserDefinedEventException"/> class.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public RemoveNonExistingUserDefinedEventException()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingUserDefinedEventException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The exception that caused this one to be thrown.</param>
        [ExcludeFromCodeCoverage]
        public RemoveNonExistingUserDefinedEventException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingUserDefinedEventException"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        [ExcludeFromCodeCoverage]
        protected RemoveNonExistingUserDefinedEventException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingUserDefinedEventException"/> class by
        /// examining and extracting parameters from a database error.
        /// </summary>
        /// <param name="ex">The database exception.</param>
        /// <param name="databaseError">The database error.</param>
        [SqlError(SqlErrorCode)]
        public RemoveNonExistingUserDefinedEventException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("IDEventType"))
        { }
        
        private static string FormatMessage(string name)
        {
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60044, name);
        }
    }
}
