/*
 * Manages plugin events for the management server. Each static method on PluginEvent runs its
 * permission or input checks, opens an IPluginEventComponent from the request context for the data
 * work, and disposes it before returning. Create and update first run ValidateEventDefinition,
 * which rewrites the XML Definition so it carries the event's id, name and generator id. They then
 * read the event back and call Integration.TryNotifyServerAsync. Triggering goes through a
 * ServerWebServiceManager taken from ServerClientService and released back to it, and WCF failures
 * are mapped to this subsystem's exceptions. PluginEventGeneric adapts these methods to the
 * generic object interface by converting between PluginEvent and GenericObject2 property lists,
 * and the exception classes carry error codes 60480 to 60484.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using VideoOS.Management.Common;
using VideoOS.Server.Webservice.Shared;
using VideoOS.Utilities.Database;
using VideoOS.Management.Server.Properties;
using VideoOS.Common.Integration;
using System.ServiceModel;
using VideoOS.Management.Server.Tracing;
using System.Globalization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A plugin event for automation.
    /// </summary>
    public sealed class PluginEvent
    {
        /// <summary>
        /// Area and layer names passed to each RequestTracer call in the trigger methods, so their
        /// trace entries are grouped under ManagementServer and PluginEvent.
        /// </summary>
        const string _area = "ManagementServer";
        const string _layer = "PluginEvent";

        /// <summary>
        /// Id of the plugin event.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The name of the plugin event.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The date and time this event was created.
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// The last time this event was modified.
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// The XML definition itself.
        /// </summary>
        public string Definition { get; set; }

        /// <summary>
        /// The type of event.
        /// </summary>
        public PluginEventType GeneratorType { get; set; }

        /// <summary>
        /// The Id of the generator.
        /// </summary>
        public string GeneratorId { get; set; }

        /// <summary>
        /// Custom properties defined in configuration or rules. Names of custom field should equal custom property name.
        /// </summary>
        public CustomProperty[] CustomProperties { get; set; }

        #region Static methods

        /// <summary>
        /// Returns the plugin event ids the component reports, passed through
        /// FilterPluginEventsBasedOnPermissions; the using block disposes the component once the
        /// array has been built.
        /// </summary>
        internal static string[] QueryPluginEventIds(IGeminiRequestContext requestContext)
        {
            using (IPluginEventComponent component = requestContext.CreatePluginEventComponent())
            {
                return FilterPluginEventsBasedOnPermissions(component.QueryPluginEventIds());
            }
        }

        internal static PluginEvent QueryPluginEvent(IGeminiRequestContext requestContext, string pluginEventId)
        {
            // The id is checked before any component is opened, and because it is passed by ref,
            // the component is queried with whatever value CheckObjectId leaves in it.
            Validation.CheckObjectId(ref pluginEventId, "id", false);

            PluginEvent pluginEvent = null;
            using (IPluginEventComponent component = requestContext.CreatePluginEventComponent())
            {
                // Any null from the component goes straight to the caller;
                // ConvertToUserGenericObject2 turns such a null into a null generic object.
                pluginEvent = component.QueryPluginEvent(pluginEventId);
            }

            return pluginEvent;
        }

        internal static PluginEvent[] QueryPluginEvents(IGeminiRequestContext requestContext, string[] pluginEventIds)
        {
            // The whole id array is checked before the component is opened, so the database is not
            // touched for a request that fails the check.
            Validation.CheckObjectIdArray(pluginEventIds, "ids", false, false);

            PluginEvent[] pluginEvents = null;
            using (IPluginEventComponent component = requestContext.CreatePluginEventComponent())
            {
                pluginEvents = FilterPluginEventsBasedOnPermissions(component.QueryPluginEvents(pluginEventIds));
            }

            return pluginEvents;
        }

        internal static PluginEvent CreatePluginEvent(IGeminiRequestContext requestContext, PluginEvent pluginEvent)
        {
            // The permission check runs before the id, name or definition are looked at, so a
            // caller without GENERIC_WRITE is stopped before any validation work.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
            // Id has to be set before ValidateEventDefinition, which parses it with new Guid and
            // writes it into the definition XML; the value GetGuid returns for the supplied Id
            // becomes the id that is stored.
            pluginEvent.Id = GeminiResourceComponent.GetGuid(pluginEvent.Id);
            Validation.CheckName(pluginEvent.Name, "name");
            // Rewrites pluginEvent.Definition and sets GeneratorId, so the object handed to the
            // component below already holds the regenerated XML.
            ValidateEventDefinition(pluginEvent);

            using (IPluginEventComponent component = requestContext.CreatePluginEventComponent())
            {
                // The authenticated user's SID is handed to the component along with the new
                // event.
                component.CreatePluginEvent(pluginEvent, requestContext.AuthenticatedUserSid);
                // Reads the event back through the same open component, so the caller gets the
                // values the component returns rather than its own input object; passing the
                // component stops FindPluginEvent from opening and disposing a second one.
                pluginEvent = FindPluginEvent(requestContext, component, pluginEvent.Id);
                // The server is only notified after the write and the re-read both return; an
                // exception in either one skips the notification.
                Integration.TryNotifyServerAsync();
            }

            return pluginEvent;
        }

        internal static PluginEvent UpdatePluginEvent(IGeminiRequestContext requestContext, PluginEvent pluginEvent)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
            // Id is copied into a local because CheckObjectId takes it by ref; the value it leaves
            // is written back before ValidateEventDefinition turns it into a Guid.
            string pluginId = pluginEvent.Id;
            Validation.CheckObjectId(ref pluginId, "pluginEventId", false);
            Validation.CheckName(pluginEvent.Name, "name");
            pluginEvent.Id = pluginId;
            ValidateEventDefinition(pluginEvent);

            using (IPluginEventComponent component = requestContext.CreatePluginEventComponent())
            {
                component.UpdatePluginEvent(pluginEvent);
                // Same re-read as in create, so the caller receives the stored state of the
                // updated event and not the object it passed in.
                pluginEvent = FindPluginEvent(requestContext, component, pluginEvent.Id);
                Integration.TryNotifyServerAsync();
            }

            return pluginEvent;
        }

        internal static void DeletePluginEvent(IGeminiRequestContext requestContext, string pluginEvent)
        {
            // The permission check comes before id validation, as in create and update; the id
            // value that CheckObjectId leaves in the ref argument is the one deleted.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
            Validation.CheckObjectId(ref pluginEvent, "id", false);

            using (IPluginEventComponent component = requestContext.CreatePluginEventComponent())
            {
                component.DeletePluginEvent(pluginEvent);
                // The notification is reached only if DeletePluginEvent returns without throwing.
                Integration.TryNotifyServerAsync();
            }
        }

        /// <summary>
        /// Triggers a stored plugin event through the server service. After the permission check it
        /// confirms the event exists and derives from its generator type whether it is a device
        /// event. It then forwards the call with the caller's SID, account name and remote IP
        /// packed into a BasicCallContextInfo.
        /// </summary>
        internal static void TriggerPluginEvent(IGeminiRequestContext requestContext, Guid pluginEventId, Guid sourceId,
            Guid[] metadataDeviceIds, Guid[] metadataDeviceGroupIds, string customData)
        {
            requestContext.RequestTracer.TraceEnter(0, _area, _layer, "TriggerPluginEvent");

            requestContext.RequestTracer.Trace(0, TraceLevel.Verbose, _area, _layer, "{0}", "Security check");
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            requestContext.RequestTracer.Trace(0, TraceLevel.Verbose, _area, _layer, "{0}", "Find PluginEvent");
            // Passing null makes FindPluginEvent open and dispose its own component, since none is
            // open here; the Guid is looked up in its string form.
            PluginEvent pluginEvent = FindPluginEvent(requestContext, null, pluginEventId.ToString());
            if (pluginEvent == null)
                throw new PluginEventNotFoundException();

            // Only DRARIVELDevice counts as a device event; DRARIVEL and every other generator
            // type send false.
            bool isDeviceEvent = pluginEvent.GeneratorType == PluginEventType.DRARIVELDevice;

            requestContext.RequestTracer.Trace(0, TraceLevel.Verbose, _area, _layer, "{0}", "Call ServerService");
            ServerWebServiceManager manager = null;
            try
            {
                // GetClient is inside the try, so the finally releases the client; if GetClient
                // itself throws, ReleaseClient is called with manager still null.
                manager = requestContext.GetService<ServerClientService>().GetClient();
                // CallWithRetry receives the call to make, null as its second argument, and a
                // handler that gets the exception and the second value; every branch of the
                // handler ends in a throw.
                manager.CallWithRetry(
                    client =>
                    client.TriggerPluginEvent(pluginEventId, isDeviceEvent, sourceId, metadataDeviceIds, metadataDeviceGroupIds, customData, new BasicCallContextInfo(requestContext.AuthenticatedUserSid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress)),
                    null,
                    (ex,ac) =>
                    {
                        GeminiTrace.Error(TraceType.Configuration, "Triggering event via server service failed: TriggerUserDefinedEvent('{0}')", pluginEventId);
                        // Types are compared exactly with GetType rather than with is. A subclass
                        // such as FaultException<T> therefore skips this branch and reaches the
                        // final one, which throws the same RecordingServerCommunicationException.
                        if (ex.GetType() == typeof(FaultException))
                        {
                            GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed");
                            GeminiTrace.TraceException(ex);
                            throw new RecordingServerCommunicationException();
                        }
                        // EndpointNotFoundException derives from CommunicationException but must
                        // be listed on its own because of the exact type comparison; both become
                        // ManagementServerServiceUnavailableException with the original exception
                        // kept as inner exception.
                        if (ex.GetType() == typeof(CommunicationException) || ex.GetType() == typeof(EndpointNotFoundException))
                        {
                            GeminiTrace.Error(TraceType.Configuration, "Unable to connect to the Management Server service.");
                            GeminiTrace.TraceException(ex);
                            throw new ManagementServerServiceUnavailableException(ex.Message, ex);
                        }
                        // Any other exception type ends up here and, like a FaultException, is
                        // reported as RecordingServerCommunicationException without the original
                        // attached.
                        GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed");
                        GeminiTrace.TraceException(ex);
                        throw new RecordingServerCommunicationException();
                    }
                    );
            }
            finally
            {
                // Runs whether the call returned or threw, and hands the client back to
                // ServerClientService.
                requestContext.GetService<ServerClientService>().ReleaseClient(manager);
            }

            // Reached only when the call returned normally; an exception leaves the method without
            // this leave trace.
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "TriggerPluginEvent");
        }

        /// <summary>
        /// Forwards a batch of plugin events to the server service in one call, with the same
        /// client handling and exception mapping as TriggerPluginEvent. Unlike the single trigger,
        /// the events are not looked up first, so no PluginEventNotFoundException is raised here
        /// for an unknown id.
        /// </summary>
        internal static void TriggerPluginEventBulk(IGeminiRequestContext requestContext, PluginEventInfo[] pluginEvents)
        {
            requestContext.RequestTracer.TraceEnter(0, _area, _layer, "TriggerPluginEventBulk");

            // A null batch returns right after the enter trace, before the permission check and
            // without a leave trace; an empty array still goes on to the server call.
            if (pluginEvents == null)
                return;

            // Logs the batch size at verbose level; for example, three events give "Bulk size: 3".
            requestContext.RequestTracer.Trace(0, TraceLevel.Verbose, _area, _layer, "{0}: {1}", "Bulk size", pluginEvents.Length);

            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            ServerWebServiceManager manager = null;
            try
            {
                manager = requestContext.GetService<ServerClientService>().GetClient();
                // The whole array and one call context are sent in a single server call, so the
                // events share the caller's SID, account name and IP.
                manager.CallWithRetry(
                    client =>
                    client.TriggerPluginEventBulk(pluginEvents, new BasicCallContextInfo(requestContext.AuthenticatedUserSid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress)),
                    null,
                    (ex, ac) =>
                    {
                        GeminiTrace.Error(TraceType.Configuration, "Triggering event via server service failed: TriggerUserDefinedEventBulk()");
                        // Same exact-type mapping as in TriggerPluginEvent: FaultException and
                        // unlisted types become RecordingServerCommunicationException, while
                        // CommunicationException and EndpointNotFoundException become
                        // ManagementServerServiceUnavailableException.
                        if (ex.GetType() == typeof(FaultException))
                        {
                            GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed");
                            GeminiTrace.TraceException(ex);
                            throw new RecordingServerCommunicationException();
                        }
                        if (ex.GetType() == typeof(CommunicationException) || ex.GetType() == typeof(EndpointNotFoundException))
                        {
                            GeminiTrace.Error(TraceType.Configuration, "Unable to connect to the Management Server service.");
                            GeminiTrace.TraceException(ex);
                            throw new ManagementServerServiceUnavailableException(ex.Message, ex);
                        }
                        GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed");
                        GeminiTrace.TraceException(ex);
                        throw new RecordingServerCommunicationException();
                    }
                    );
            }
            finally
            {
                // Returns the client to ServerClientService on both success and failure.
                requestContext.GetService<ServerClientService>().ReleaseClient(manager);
            }

            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "TriggerPluginEventBulk");
        }

        // this function modifies the definition field of the pluginEvent param
        private static void ValidateEventDefinition(PluginEvent pluginEvent)
        {
            // The definition text must be present before it is parsed.
            Validation.CheckObjectReference(pluginEvent.Definition, "definition");


            EventDefinition eventDefinition;
            // Only XmlException and XPathException are wrapped, each as ArgumentException with the
            // original as inner exception; any other exception from EventDefinition passes through
            // unchanged.
            try
            {
                eventDefinition = new EventDefinition(pluginEvent.Definition);
            }
            catch (System.Xml.XmlException e)
            {
                throw new ArgumentException("Invalid event definition", e);
            }
            catch (System.Xml.XPath.XPathException e)
            {
                throw new ArgumentException("Invalid event definition", e);
            }
            // The typed definition for DRARIVEL or DRARIVELDevice is built and then dropped, so
            // only an exception from its constructor affects the outcome; other generator types
            // skip this step.
            switch (pluginEvent.GeneratorType)
            {
                case PluginEventType.DRARIVEL:
                    DRARIVELEventDefinition drarivelEventDefinition = new DRARIVELEventDefinition(eventDefinition);
                    break;
                case PluginEventType.DRARIVELDevice:
                    DRARIVELDeviceEventDefinition drarivelDeviceEventDefinition = new DRARIVELDeviceEventDefinition(eventDefinition);
                    break;
            }

            // The generator id is taken from the XML, not from the GeneratorId property; after the
            // check the same value goes into both the definition and pluginEvent.GeneratorId, so
            // the two cannot differ.
            string generatordId = eventDefinition.GeneratorID;
            Validation.CheckObjectId(ref generatordId, "GeneratorID", false);
            eventDefinition.GeneratorID = generatordId;
            pluginEvent.GeneratorId = generatordId;

            // Throws if Id is not in Guid format; a null Id gives ArgumentNullException. Create
            // and update both set Id before calling this method.
            Guid eventid = new Guid(pluginEvent.Id);
            // ID and Name from the PluginEvent overwrite whatever the submitted XML held for them.
            eventDefinition.ID = eventid;
            eventDefinition.Name = pluginEvent.Name;
            eventDefinition.GeneratorID = generatordId;
            // Blank optional fields get defaults and non-empty ones are kept. An event named Door
            // open with no DisplayName gets DisplayName Door open, an empty DisplayNameReferenceId
            // becomes the event Guid as a string, and an empty CounterEventID points back to the
            // event itself.
            if (string.IsNullOrEmpty(eventDefinition.DisplayName))
                eventDefinition.DisplayName = pluginEvent.Name;
            if (string.IsNullOrEmpty(eventDefinition.DisplayNameReferenceId))
                eventDefinition.DisplayNameReferenceId = eventid.ToString();
            if (eventDefinition.CounterEventID == Guid.Empty)
                eventDefinition.CounterEventID = eventid;

            // The regenerated XML, not the submitted text, is what create and update then hand to
            // the component.
            pluginEvent.Definition = eventDefinition.SaveAsXml();
        }

        /// <summary>
        /// Looks up one event. It uses the caller's component when one is given and otherwise opens
        /// its own; only a component opened here is disposed, so a caller's open component stays
        /// usable afterwards.
        /// </summary>
        private static PluginEvent FindPluginEvent(IGeminiRequestContext requestContext, IPluginEventComponent pluginEventComponent, string pluginEventId)
        {
            bool disposeComponent = false;
            try
            {
                if (pluginEventComponent == null)
                {
                    pluginEventComponent = requestContext.CreatePluginEventComponent();
                    // The flag is set only after creation succeeds, so if
                    // CreatePluginEventComponent throws, the finally does not call Dispose on
                    // null.
                    disposeComponent = true;
                }
                PluginEvent pluginEvent = pluginEventComponent.QueryPluginEvent(pluginEventId);
                return pluginEvent;
            }
            finally
            {
                if (disposeComponent)
                    pluginEventComponent.Dispose();
            }
        }

        /// <summary>
        /// Builds a new array holding each event of the input in the same order; a null input makes
        /// the foreach throw NullReferenceException.
        /// </summary>
        private static PluginEvent[] FilterPluginEventsBasedOnPermissions(PluginEvent[] pluginEvents)
        {
            List<PluginEvent> validPluginEvents = new List<PluginEvent>();
            foreach (PluginEvent pluginEvent in pluginEvents)
                validPluginEvents.Add(pluginEvent);

            return validPluginEvents.ToArray();
        }

        /// <summary>
        /// String overload with the same behaviour, used for the id list from QueryPluginEventIds.
        /// </summary>
        private static string[] FilterPluginEventsBasedOnPermissions(string[] pluginEventIds)
        {
            List<string> validPluginEventIds = new List<string>();
            foreach (string pluginEventId in pluginEventIds)
                validPluginEventIds.Add(pluginEventId);

            return validPluginEventIds.ToArray();
        }

        #endregion
    }

    /// <summary>
    /// Represents the errorstate 60480 (the plugin event was not found in the database)
    /// </summary>
    [Serializable]
    public class PluginEventNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// The default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Returned as a literal, since this class has no SqlErrorCode constant and no
            // database-error constructor; TriggerPluginEvent throws it when the lookup returns
            // null.
            get { return 60480; }
        }
        /// <summary>
        /// Construct a PluginEventNotFoundException.
        /// </summary>
        public PluginEventNotFoundException()
            :base(VmoResources.VMO60480)
        {}

        /// <summary>
        /// Construct a PluginEventNotFoundException.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Inner exception.</param>
        [ExcludeFromCodeCoverage]
        public PluginEventNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor for the [Serializable] exception, used when an instance is
        /// rebuilt during deserialization.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected PluginEventNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Represents the errorstate 60481 - the plugin event could not be saved into the database.
    /// </summary>
    [Serializable]
    public class PluginEventCreationException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code.
        /// </summary>
        public const int SqlErrorCode = 60481;

        /// <summary>
        /// The default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // ErrorCodeDefault and the database constructor's tag share SqlErrorCode, so the
            // reported code equals the database error the exception stands for.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Construct a PluginEventCreationException.
        /// </summary>
        /// <param name="id">Plugin event identity.</param>
        /// <param name="name">Name of the plugin event.</param>
        public PluginEventCreationException(string id, string name)
            : base(FormatMessage(id, name))
        {
            // Parameters are keyed 0 and 1 in the order id, name, the same order in which
            // FormatMessage passes them to the resource string.
            MessageParameters.Add(0, new MessageParameter(0, "Id", id));
            MessageParameters.Add(1, new MessageParameter(1, "Name", name));
        }

        /// <summary>
        /// Construct a PluginEventCreationException.
        /// </summary>
        /// <param name="message">Exception message.</param>
        [ExcludeFromCodeCoverage]
        public PluginEventCreationException(string message) : base(message) { }

        /// <summary>
        /// Construct a PluginEventCreationException.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public PluginEventCreationException()
        {
        }

        /// <summary>
        /// Construct a PluginEventCreationException.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Inner exception.</param>
        [ExcludeFromCodeCoverage]
        public PluginEventCreationException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Construct a PluginEventCreationException.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected PluginEventCreationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Constructor tagged with SqlErrorCode that builds the exception from the id and name
        /// values extracted from the database error.
        /// </summary>
        [SqlError(SqlErrorCode)]
        public PluginEventCreationException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("id"), databaseError.ExtractString("name"))
        {
        }

        /// <summary>
        /// Formats with InvariantCulture so the message does not depend on the server's culture
        /// settings.
        /// </summary>
        private static string FormatMessage(string id, string name)
        {
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60481, id, name);
        }
    }

    /// <summary>
    /// The exception that is thrown when the plugin event's name cannot be changed
    /// </summary>
    [Serializable]
    public class PluginEventRenameException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code.
        /// </summary>
        public const int SqlErrorCode = 60482;

        /// <summary>
        /// The default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Reports 60482, the same code the database constructor is tagged with.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Construct a PluginEventRenameException.
        /// </summary>
        /// <param name="name">Name of the plugin event.</param>
        public PluginEventRenameException(string name)
            : base(FormatMessage(name))
        {
            // Only the name is recorded, at parameter index 0, matching the single argument
            // FormatMessage inserts.
            MessageParameters.Add(0, new MessageParameter(0, "Name", name));
        }

        /// <summary>
        /// Construct a PluginEventRenameException.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public PluginEventRenameException()
        {
        }
        /// <summary>
        /// Construct a PluginEventRenameException.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Inner exception.</param>
        [ExcludeFromCodeCoverage]
        public PluginEventRenameException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Construct a PluginEventRenameException.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected PluginEventRenameException(SerializationInfo info, StreamingContext context) : base(info, context) {}

        /// <summary>
        /// Builds the exception from the name value extracted from the database error.
        /// </summary>
        [SqlError(SqlErrorCode)]
        public PluginEventRenameException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("name"))
        {
        }

        /// <summary>
        /// InvariantCulture formatting, as in PluginEventCreationException.
        /// </summary>
        private static string FormatMessage(string name)
        {
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60482, name);
        }
    }

    /// <summary>
    /// Represents the errorstate 60483 - the plugin event cannot be updated in the database.
    /// </summary>
    [Serializable]
    public class PluginEventUpdateException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code.
        /// </summary>
        public const int SqlErrorCode = 60483;

        /// <summary>
        /// The default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Construct a PluginEventUpdateException.
        /// </summary>
        public PluginEventUpdateException()
            : base(VmoResources.VMO60483)
        {
        }

        /// <summary>
        /// Construct a PluginEventUpdateException.
        /// </summary>
        /// <param name="message">Exception message.</param>
        [ExcludeFromCodeCoverage]
        public PluginEventUpdateException(string message) : base(message) { }
        /// <summary>
        /// Construct a PluginEventUpdateException.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Inner exception.</param>
        [ExcludeFromCodeCoverage]
        public PluginEventUpdateException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Construct a PluginEventUpdateException.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected PluginEventUpdateException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}


        /// <summary>
        /// Maps database error 60483 to the default resource message; nothing is extracted from the
        /// database error, so this exception carries no message parameters.
        /// </summary>
        [SqlError(SqlErrorCode)]
        public PluginEventUpdateException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
            
        }
    }

    /// <summary>
    /// Represents the errorstate 60484 - when asked to remove a non-existing event type from the server.
    /// </summary>
    [Serializable]
    public class RemoveNonExistingPluginEventException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code.
        /// </summary>
        public const int SqlErrorCode = 60484;

        /// <summary>
        /// The default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Reports 60484, the code shared with the database constructor.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Construct a RemoveNonExistingPluginEventException.
        /// </summary>
        /// <param name="name">The event type name.</param>
        public RemoveNonExistingPluginEventException(string name)
            : base(FormatMessage(name))
        {
            // The parameter name IDEventType matches the key extracted from the database error,
            // and the value is stored at index 0.
            MessageParameters.Add(0, new MessageParameter(0, "IDEventType", name));
        }

        /// <summary>
        /// Construct a RemoveNonExistingPluginEventException.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public RemoveNonExistingPluginEventException()
        {
        }
        /// <summary>
        /// Construct a RemoveNonExistingPluginEventException.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Inner exception.</param>
        [ExcludeFromCodeCoverage]
        public RemoveNonExistingPluginEventException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Construct a RemoveNonExistingPluginEventException.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected RemoveNonExistingPluginEventException(SerializationInfo info, StreamingContext context) : base(info, context) {}

        /// <summary>
        /// Builds the exception from the IDEventType value in the database error, which goes into
        /// both the message and the parameter.
        /// </summary>
        [SqlError(SqlErrorCode)]
        public RemoveNonExistingPluginEventException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("IDEventType"))
        {
        }

        private static string FormatMessage(string name)
        {
            // Formats with InvariantCulture, inserting the event type value as the only argument.
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60484, name);
        }
    }

    /// <summary>
    /// Plugin event generic object (called by Admin API service not wcf service - has no attributes)
    /// </summary>
    [EntityName("PluginEvent")]
    [EntityName("DRARIVELEvent")]
    [EntityName("DRARIVELDeviceEvent")]
    class PluginEventGeneric : IGenericObjectSupport2
    {
        #region Implementation of IGenericObjectSupport2

        /// <summary>
        /// Returns null when the event is missing or has a generator type other than DRARIVEL or
        /// DRARIVELDevice.
        /// </summary>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // The result's entity name comes from the stored generator type, not from the
            // entityName argument.
            PluginEvent pluginEvent = PluginEvent.QueryPluginEvent(requestContext, id);
            return ConvertToUserGenericObject2(pluginEvent);
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Conversion keeps a null entry for each event that converts to null, so the result
            // has one element per event returned.
            PluginEvent[] pluginEvents = PluginEvent.QueryPluginEvents(requestContext, ids);
            return ConvertToUserGenericObject2s(pluginEvents);
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Only the PluginEvent collection under ManagementServer is listed; DRARIVELEvent,
            // DRARIVELDeviceEvent and any other combination return null, not an empty array.
            if (parentEntityName == "ManagementServer" &&
                entityName == "PluginEvent")
            {
                return PluginEvent.QueryPluginEventIds(requestContext);
            }

            return null;
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // entityName picks the generator type; a name other than DRARIVELEvent or
            // DRARIVELDeviceEvent throws ArgumentException before CreatePluginEvent's permission
            // check runs.
            PluginEvent pluginEvent = ConvertToPluginEvent(entityName, properties, customProperties);
            pluginEvent.CustomProperties = customProperties;

            // CreatePluginEvent reads the stored event back, so the converted result carries the
            // regenerated definition.
            return ConvertToUserGenericObject2(PluginEvent.CreatePluginEvent(requestContext, pluginEvent));
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // The object's own entity name selects the generator type, and Id is taken from its
            // property list.
            PluginEvent pluginEvent = ConvertToPluginEvent(genericObject.EntityName, genericObject.Properties, customProperties);

            return ConvertToUserGenericObject2(PluginEvent.UpdatePluginEvent(requestContext, pluginEvent));
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            // Deletion needs only the id; the entity name plays no part.
            PluginEvent.DeletePluginEvent(requestContext, id);
        }
        #endregion

        /// <summary>
        /// Only Id, Name, CreatedDate, LastModified and Definition become properties; GeneratorType
        /// is expressed through the entity name, and GeneratorId and CustomProperties are not
        /// emitted.
        /// </summary>
        private static GenericObject2 ConvertToUserGenericObject2(PluginEvent pluginEvent)
        {
            if (pluginEvent != null)
            {
                List<ObjectProperty2> properties = new List<ObjectProperty2>();
                properties.Add(new ObjectProperty2("Id", pluginEvent.Id));
                properties.Add(new ObjectProperty2("Name", pluginEvent.Name));
                properties.Add(new ObjectProperty2("CreatedDate", pluginEvent.CreatedDate));
                properties.Add(new ObjectProperty2("LastModified", pluginEvent.LastModified));
                properties.Add(new ObjectProperty2("Definition", pluginEvent.Definition));
                switch (pluginEvent.GeneratorType)
                {
                    case PluginEventType.DRARIVEL:
                        return new GenericObject2(pluginEvent.Id, "DRARIVELEvent", properties.ToArray(), null);
                    case PluginEventType.DRARIVELDevice:
                        return new GenericObject2(pluginEvent.Id, "DRARIVELDeviceEvent", properties.ToArray(), null);
                }
            }

            return null;
        }

        private static GenericObject2[] ConvertToUserGenericObject2s(PluginEvent[] pluginEvents)
        {
            // One result per input event, null results included.
            List<GenericObject2> result = new List<GenericObject2>();
            foreach (PluginEvent pluginEvent in pluginEvents)
            {
                result.Add(ConvertToUserGenericObject2(pluginEvent));
            }

            return result.ToArray();
        }

        /// <summary>
        /// Properties missing from the list keep their defaults: null for the strings and
        /// DateTime.MinValue for the dates.
        /// </summary>
        private static PluginEvent ConvertToPluginEvent(string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties)
        {
            PluginEvent pluginEvent = new PluginEvent();

            if (GenericObjectHelper2.Contains(properties, "Id"))
                pluginEvent.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            if (GenericObjectHelper2.Contains(properties, "Name"))
                pluginEvent.Name = GenericObjectHelper2.GetProperty<string>(properties, "Name");
            if (GenericObjectHelper2.Contains(properties, "CreatedDate"))
                pluginEvent.CreatedDate = GenericObjectHelper2.GetProperty<DateTime>(properties, "CreatedDate");
            if (GenericObjectHelper2.Contains(properties, "LastModified"))
                pluginEvent.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, "LastModified");
            if (GenericObjectHelper2.Contains(properties, "Definition"))
                pluginEvent.Definition = GenericObjectHelper2.GetProperty<string>(properties, "Definition");
            pluginEvent.CustomProperties = customProperties;

            // The entity name is the only source of GeneratorType; PluginEvent throws here like
            // any other name, although it appears in the class's EntityName attributes.
            switch (entityName)
            {
                case "DRARIVELEvent":
                    pluginEvent.GeneratorType = PluginEventType.DRARIVEL;
                    break;
                case "DRARIVELDeviceEvent":
                    pluginEvent.GeneratorType = PluginEventType.DRARIVELDevice;
                    break;
                default:
                    throw new ArgumentException("EntityName must be either DRARIVELEvent or DRARIVELDeviceEvent.");
            }

            return pluginEvent;
        }
    }
}
