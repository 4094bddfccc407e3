extern alias Integration;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.ServiceModel;
using VideoOS.Central.Util;
using VideoOS.Event.Server.Event;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Event.Server.UserValidation;
using VmoAdminUserValidation = VideoOS.EventServer.Common.Domain.UserValidation.VmoAdminUserValidation;
using VideoOS.Event.Server.Utils;
using Integration::VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.WebService;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.EventServer.Events.Domain;

namespace VideoOS.EventServer.WebService.EventNotification
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// EventNotificationCommandBase is the base class for all services within the Event Notification service
    /// This class contains data and function that all Event Notification service classes should have access to
    /// </summary>
    internal class EventNotificationCommandBase : WebServiceAdminCommandBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="vmoCredentialValidation">The credential validation implementation (as a test or normal use class).
        /// This is suppose to have a single instance per application</param>
        public EventNotificationCommandBase(VmoAdminUserValidation vmoCredentialValidation)
            : base(vmoCredentialValidation)
        {
        }

        #region HandleException for various exceptions coming from different Event Notification operations

        /// <summary>
        /// Handles/converts a local exception to WCF Web service fault exception
        /// </summary>
        /// <param name="errorMessage">Fault message</param>
        /// <returns>The converted exception of type the fault exception</returns>
        protected static FaultException<EventNotificationServiceFault> HandleEventFaultException(string errorMessage)
        {
            // The description becomes both the fault detail and the reason text, so clients that
            // read only the reason still see the message.
            EventNotificationServiceFault serviceFault = new EventNotificationServiceFault(errorMessage);
            // Invariant culture keeps the reason text the same whatever the server's locale.
            FaultReasonText text = new FaultReasonText(serviceFault.ErrorDescription, CultureInfo.InvariantCulture);
            // The "Sender" code marks the fault as caused by the caller's request rather than by
            // the server.
            return new FaultException<EventNotificationServiceFault>(serviceFault, new FaultReason(text), new FaultCode("Sender"));
        }

        /// <summary>
        /// Handles/converts a local exception to WCF Web service fault exception in base class ReceiverBase
        /// </summary>
        /// <param name="message">Exception message</param>
        protected override Exception HandleFaultException(string message)
        {
            // Routes faults raised in the base class through the same fault type this service
            // declares, so clients get one consistent fault contract.
            return HandleEventFaultException(message);
        }

        /// <summary>
        /// Handles/converts an unknown exception to WCF Web service fault exception
        /// </summary>
        /// <param name="error">Any kind of exception</param>
        /// <returns>The converted exception of type the fault exception</returns>
        protected FaultException<EventNotificationServiceFault> HandleUnknownException(Exception error)
        {
            if (error != null)
            {
                // Passing true asks for file and line information where debug symbols are
                // available.
                StackTrace trace = new StackTrace(error, true);
                // Frame 1 is used for the method name, so the check needs at least two frames; a
                // trace with one frame or none falls through to the plain message.
                if (trace.GetFrames().Length > 1)
                {
                    string inMethod = trace.GetFrame(1).GetMethod().Name;
                    Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in event notification web service [{0}] with message: {1}", inMethod, error.Message), error);
                }
                else
                {
                    Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in event notification web service with message: {0}", error.Message), error);
                }
                // The full details are only in the log; the caller gets a generic description in
                // the fault.
                EventNotificationServiceFault serviceFault = new EventNotificationServiceFault("Unhandled exception");
                FaultReasonText text = new FaultReasonText(serviceFault.ErrorDescription, CultureInfo.InvariantCulture);
                return new FaultException<EventNotificationServiceFault>(serviceFault, new FaultReason(text), new FaultCode("Sender"));
            }

            // A null error still yields a fault, so callers that throw the result never end up
            // throwing null.
            Log.Error(this, "Unhandled exception in event notification web service. No exception");
            EventNotificationServiceFault serviceFaultUnknown = new EventNotificationServiceFault("Unhandled exception");
            FaultReasonText textunknown = new FaultReasonText(serviceFaultUnknown.ErrorDescription, CultureInfo.InvariantCulture);
            return new FaultException<EventNotificationServiceFault>(serviceFaultUnknown, new FaultReason(textunknown), new FaultCode("Sender"));
        }

        /// <summary>
        /// Handles/converts an unknown exception to WCF Web service fault exception in base class ReceiverBase
        /// </summary>
        /// <param name="ex">Any kind of exception</param>
        protected override void HandleUserValidationException(Exception ex)
        {
            // A fault of the service's own type is rethrown as is, so its message is not wrapped a
            // second time as "Unhandled exception".
            if (!(ex is FaultException<EventNotificationServiceFault>))
            {
                throw HandleUnknownException(ex);
            }
            // The original exception object is rethrown, so it reaches the caller as the same
            // instance.
            throw ex;
        }

        #endregion        
    }

    /// <summary>
    /// Status information of a single event sent to the Event Server
    /// </summary>
    [DataContract]
    public class EventStatusInfo : StatusBaseInfo, IEventStatus, IEventBase
    {
        /// <summary>
        /// Event id
        /// </summary>
        [DataMember]
        public Guid EventId { get; set; }

        /// <summary>
        /// Source id
        /// </summary>
        [DataMember]
        public Guid SourceId { get; set; }

        /// <summary>
        /// Metadata sent with the event
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Do not use List on communication to avoid serialization overhead")]
        [DataMember]
        public KeyValuePair<string, string>[] Metadata { get; set; }

        /// <summary>
        /// Metadata sent with the event, never null
        /// </summary>
        public KeyValuePair<string, string>[] EventMetadata
        {
            get
            {
                // A null Metadata is replaced with an empty array, so consumers can iterate
                // without a null check.
                if (Metadata == null)
                {
                    // A new empty array is made on each read; the Metadata property itself stays
                    // null.
                    return new KeyValuePair<string, string>[0];
                }
                return Metadata;
            }
        }
    }

    /// <summary>
    /// Implementation of the Event Notification service (Service contract) with credentials.
    /// Class that defines the service methods and data types in the service for the PRIBEZO Command service.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    internal class EventNotificationCommandCredentials : EventNotificationCommandBase, IEventNotificationCommandCredentials
    {
        /// <summary>
        /// The fields are set only in the constructor; with one shared instance and concurrent
        /// calls, every call reads the same objects.
        /// </summary>
        private IEventConverter _eventConverter;
        private IEventProcessor _eventProcessor;
        private IEventIdList _eventIdList;

        /// <summary>
        /// Constructor. See callers for description of how/where it is used. Uses defaults when variables not specified.
        /// </summary>
        /// <param name="vmoCredentialValidation">The credential validation implementation (as a test or normal use class).
        /// This is suppose to have a single instance per application</param>
        /// <param name="eventIdList">Mapper between BaseItem and Kind to StatusId sent on web service</param>
        public EventNotificationCommandCredentials(VmoAdminUserValidation vmoCredentialValidation, IEventIdList eventIdList)
            : this(vmoCredentialValidation, EventConverter.Instance, VideoOS.Event.Server.Server.Instance.GetRuleEngine(), eventIdList)
        {
        }

        /// <summary>
        /// Constructor. See callers for description of how/where it is used. Option to change mock objects.
        /// </summary>
        /// <param name="vmoCredentialValidation">The credential validation implementation (as a test or normal use class).
        /// This is suppose to have a single instance per application</param>
        /// <param name="eventConverter">Converter between types of events and status ids</param>
        /// <param name="eventProcessor">Event processor that processes events</param>
        /// <param name="eventIdList">Mapper between BaseItem and Kind to StatusId sent on web service</param>
        public EventNotificationCommandCredentials(VmoAdminUserValidation vmoCredentialValidation, IEventConverter eventConverter, IEventProcessor eventProcessor, IEventIdList eventIdList)
            : base(vmoCredentialValidation)
        {
            // All three dependencies are checked before any is assigned, so a failed construction
            // never leaves a partly set up instance.
            if (eventConverter == null)
            {
                throw new ArgumentNullException("eventConverter");
            }
            if (eventProcessor == null)
            {
                throw new ArgumentNullException("eventProcessor");
            }
            if (eventIdList == null)
            {
                throw new ArgumentNullException("eventIdList");
            }

            _eventConverter = eventConverter;
            _eventProcessor = eventProcessor;
            _eventIdList = eventIdList;
        }

        /// <summary>
        /// Event callback  must have user/source credentials (Service method).
        /// This method is used for transmitting events into the Event Server.
        /// </summary>
        /// <param name="returnEventParams"></param>
        public void ReturnEvent(EventNotificationParams returnEventParams)
        {
            // Nothing happens unless the user and parameter check passes; a false result returns
            // quietly without a fault.
            if (UserAndParameterValidation(returnEventParams))
            {
                if (returnEventParams.EventStatusInfo == null)
                {
                    // A missing array is reported to the caller as a sender fault, not silently
                    // ignored.
                    throw HandleFaultException("Parameter returnEventParams.EventStatusInfo is null");
                }
                // Events are handled one at a time in array order; an exception partway through
                // leaves the earlier events already processed.
                foreach (EventStatusInfo statusInfo in returnEventParams.EventStatusInfo)
                {
                    // Null entries in the array are skipped instead of failing the whole call.
                    if (statusInfo != null)
                    {
                        // Entries that are not EventStatusInfo make this cast throw an
                        // InvalidCastException.
                        Tuple<BaseItem, string, Guid> itemAndKindAndGuid = _eventConverter.ConvertEventStatusToBaseItem(statusInfo, new ReadOnlyDictToIDictTryGetValueProxy<Guid, string>(_eventIdList.WebServiceEventIds));
                        BaseItem beIs = itemAndKindAndGuid.Item1;
                        string kind = itemAndKindAndGuid.Item2;
                        Guid itemKnowGuid = itemAndKindAndGuid.Item3;
                        // A status that does not map to an item is dropped without error, so
                        // callers get no sign that an event was ignored.
                        if (beIs != null)
                        {
                            // Metadata is split into reference ids and other pairs before the
                            // event is built; EventMetadata is never null, so this parse always
                            // gets an array.
                            ParseMetadataResult parseResult = _eventConverter.ParseMetadata(kind, statusInfo.EventMetadata);
                            BaseEvent baseEvent = _eventConverter.ConvertBaseItemToBaseEvent(beIs, kind, itemKnowGuid, statusInfo.Time, parseResult.ReferenceIds, parseResult.OtherMetadata);
                            TriggerEvent(baseEvent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new base event based on metadata injected
        /// </summary>
        /// <param name="baseEvent">base event</param>
        private void TriggerEvent(BaseEvent baseEvent)
        {
            // A null event from the converter is skipped instead of being passed on to the
            // processor.
            if (baseEvent != null)
            {
                // The two false flags are passed to the processor unchanged for every event from
                // this service.
                _eventProcessor.ProcessEvent(baseEvent, false, false);
            }
        }

        /// <summary>
        /// DRARIVEL Item position changed (Service method).
        /// This method is used for informing the Event Server that the position of an DRARIVEL Item has changed.
        /// The DRARIVEL Item may be moved to a new position in a GIS Map, where the map type determine the format of the position field.
        /// </summary>
        /// <param name="drarivelItemPositionChangedParams"></param>
        public void DrarivelItemPositionChanged(DrarivelItemPositionChangedParams drarivelItemPositionChangedParams)
        {
            if (UserAndParameterValidation(drarivelItemPositionChangedParams))
            {
                // The FQID is rebuilt from the string sent by the caller; a string the FQID
                // constructor cannot read fails here.
                FQID fqid = new FQID(drarivelItemPositionChangedParams.Fqid);
                // Only the position string is passed on; the three numeric positioning values are
                // always 0.0.
                PositioningInformation positioningInformation = new PositioningInformation(drarivelItemPositionChangedParams.NewPosition, 0.0, 0.0, 0.0);
                _eventProcessor.DrarivelItemPositionChanged(fqid, positioningInformation);
            }
        }


        /// <summary>
        /// DRARIVEL Item changed (Service method).
        /// This method is used for informing the Event Server that an DRARIVEL Item has been changed.
        /// The DRARIVEL Item may be added, updated or removed, determined by the change type.
        /// </summary>
        /// <param name="drarivelItemChangedParams"></param>
        public void DrarivelItemChanged(DrarivelItemChangedParams drarivelItemChangedParams)
        {
            if (UserAndParameterValidation(drarivelItemChangedParams))
            {
                FQID fqid = new FQID(drarivelItemChangedParams.Fqid);
                // ChangeType is passed on unchecked, so values outside 0 to 2 reach the processor
                // as they are.
                _eventProcessor.DrarivelItemChanged(fqid, drarivelItemChangedParams.ChangeType);
            }
        }
    }

    /// <summary>
    /// Fault data returned by the Event Notification service
    /// </summary>
    [DataContract(Name = "EventServiceFault", Namespace = "http://vms.example/2/CentralServerEventNotificationCommand")]
    public class EventNotificationServiceFault : IExtensibleDataObject
    {
        private string _errorDescription;
        private ExtensionDataObject _extensionData;

        /// <summary>
        /// Error description
        /// </summary>
        [DataMember]
        public string ErrorDescription
        {
            get { return _errorDescription; }
            set { _errorDescription = value; }
        }

        /// <summary>
        /// Extension Data
        /// </summary>
        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="errorDescription"></param>
        public EventNotificationServiceFault(string errorDescription)
        {
            _errorDescription = errorDescription;
        }
    }

    /// <summary>
    /// Data contract for parameters to ReturnEvent
    /// </summary>
    [DataContract]
    public class EventNotificationParams
    {
        /// <summary>
        /// Declared as the abstract base type; KnownType on StatusBaseInfo lets the serializer
        /// accept EventStatusInfo entries here.
        /// </summary>
        private StatusBaseInfo[] _eventStatusInfo;

        /// <summary>
        /// Status information of the events
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Do not use List on communication to avoid serialization overhead")]
        [DataMember]
        public StatusBaseInfo[] EventStatusInfo
        {
            get { return _eventStatusInfo; }
            set { _eventStatusInfo = value; }
        }
    }

    /// <summary>
    /// Data contract for parameters to DrarivelItemChanged
    /// </summary>
    [DataContract]
    public class DrarivelItemChangedParams
    {
        private string _fqid;
        /// <summary>
        /// Holds one of the ChangeType constants below, but any int is accepted.
        /// </summary>
        private int _changeType;

        /// <summary>
        /// Change type for an added item
        /// </summary>
        public const int ChangeTypeAdd = 0;

        /// <summary>
        /// Change type for an updated item
        /// </summary>
        public const int ChangeTypeUpdate = 1;

        /// <summary>
        /// Change type for a deleted item
        /// </summary>
        public const int ChangeTypeDelete = 2;

        /// <summary>
        /// FQID of the item
        /// </summary>
        [DataMember]
        public string Fqid
        {
            get { return _fqid; }
            set { _fqid = value; }
        }

        /// <summary>
        /// Type of change
        /// </summary>
        [DataMember]
        public int ChangeType
        {
            get { return _changeType; }
            set { _changeType = value; }
        }
    }

    /// <summary>
    /// Data contract for parameters to DrarivelItemPositionChanged
    /// </summary>
    [DataContract]
    public class DrarivelItemPositionChangedParams
    {
        private string _fqid;
        private string _newPosition;

        /// <summary>
        /// FQID of the item
        /// </summary>
        [DataMember]
        public string Fqid
        {
            get { return _fqid; }
            set { _fqid = value; }
        }

        /// <summary>
        /// New position of the item
        /// </summary>
        [DataMember]
        public string NewPosition
        {
            get { return _newPosition; }
            set { _newPosition = value; }
        }
    }

    /// <summary>
    /// Base class of status information
    /// </summary>
    [DataContract]
    [KnownType(typeof(EventStatusInfo))]
    public abstract class StatusBaseInfo
    {
        /// <summary>
        /// Time of the status
        /// </summary>
        [DataMember]
        public DateTime Time { get; set; }
    }
}
