using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Data;
using static VideoOS.Platform.AccessControl.Message;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.AccessControl.Common
{
    /// <summary>
    /// Event data for Access Control StatesChanged event
    /// </summary>
    public class StatesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="stateChangedInfos">Information about changes in the access control system</param>
        public StatesChangedEventArgs(IEnumerable<StateChangedInfo> stateChangedInfos)
        {
            // The sequence is stored as passed, not copied. A lazy query is re-run by each
            // subscriber that enumerates it, and later changes to a backing collection show
            // through.
            StateChangedInfos = stateChangedInfos;
        }

        /// <summary>
        /// Gets the information about the changed states 
        /// </summary>
        public IEnumerable<StateChangedInfo> StateChangedInfos { get; }
    }

    /// <summary>
    /// Event data for Access Control StatesInvalidated event
    /// </summary>
    public class StatesInvalidatedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="operationableInstanceIds">Ids of the operationable instances which state is invalidated</param>
        public StatesInvalidatedEventArgs(IEnumerable<Guid> operationableInstanceIds)
        {
            // Stored as passed, so every handler enumerating it sees the same underlying source.
            // An empty sequence means no instances are invalidated.
            OperationableInstanceIds = operationableInstanceIds;
        }

        /// <summary>
        /// Gets the ids of the operationable instances which state is invalidated
        /// </summary>
        public IEnumerable<Guid> OperationableInstanceIds { get; }
    }

    /// <summary>
    /// Event data for Credential holders changed events
    /// </summary>
    public class CredentialHoldersChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="accessControlCredentialHolders">Access Control credential holders information</param>
        public CredentialHoldersChangedEventArgs(IEnumerable<AccessControlCredentialHolder> accessControlCredentialHolders)
        {
            // Only the holders are set here. PictureData stays null until a caller assigns it, so
            // handlers must allow for a missing picture list.
            AccessControlCredentialHolders = accessControlCredentialHolders;
        }

        /// <summary>
        /// Gets Access Control credential holders information
        /// </summary>
        public IEnumerable<AccessControlCredentialHolder> AccessControlCredentialHolders { get; }

        /// <summary>
        /// Gets/sets the picture data of the credential holder if it has changed and has to be updated.
        /// </summary>
        public IEnumerable<AccessControlCredentialHolderPictureData> PictureData { get; set; }
    }

    /// <summary>
    /// Contains picture data and the corresponding access control credential holder id
    /// </summary>
    public class AccessControlCredentialHolderPictureData
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="accessControlSystemId">Id of the access control system on which the credential holder resides</param>
        /// <param name="id">Credential holder id</param>
        /// <param name="pictureData">The picture data</param>
        public AccessControlCredentialHolderPictureData(Guid accessControlSystemId, string id, byte[] pictureData)
        {
            AccessControlSystemId = accessControlSystemId;
            CredentialHolderId = id;
            // The array reference is kept as given, so changes the caller makes to it after
            // construction show through this property.
            CredentialHolderPictureData = pictureData;
        }

        /// <summary>
        /// Gets the access control system id on which the credential holder resides
        /// </summary>
        public Guid AccessControlSystemId { get; private set; }

        /// <summary>
        /// Gets the credential holder id
        /// </summary>
        public string CredentialHolderId { get; private set; }

        /// <summary>
        /// Gets the credential holder picture data
        /// </summary>
        public byte[] CredentialHolderPictureData { get; private set; }
    }

    /// <summary>
    /// Event data for credential holders invalidated event
    /// </summary>
    public class CredentialHoldersInvalidatedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="accessControlCredentialHolderIds">The Access Control credential holder ids</param>
        public CredentialHoldersInvalidatedEventArgs(IEnumerable<string> accessControlCredentialHolderIds)
        {
            // These are string ids, not Guids, matching the credential holder ids used by
            // GetCredentialHolders and SetCredentialHolderImage.
            AccessControlCredentialHolderIds = accessControlCredentialHolderIds;
        }

        /// <summary>
        /// Gets Access Control credential holder ids
        /// </summary>
        public IEnumerable<string> AccessControlCredentialHolderIds { get; }
    }

    /// <summary>
    /// Event data for Access Control EventsOccurred event
    /// </summary>
    public class EventsOccurredEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventOccurredInfos">Information about changes in the access control system</param>
        public EventsOccurredEventArgs(IEnumerable<EventOccurredInfo> eventOccurredInfos)
        {
            // Stored as passed. Each EventOccurredInfo in it is later formatted by ToString, which
            // needs its type, source and categories to be non-null.
            EventOccurredInfos = eventOccurredInfos;
        }

        /// <summary>
        /// Gets the information about the occurred event 
        /// </summary>
        public IEnumerable<EventOccurredInfo> EventOccurredInfos { get; }
    }

    /// <summary>
    /// Information about the event that occurred.
    /// </summary>
    public class EventOccurredInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventId">The event id which is a unique identifier in the event server.</param>
        /// <param name="acSystemEventId">The access control system event id which is a unique identifier in the access control system.</param>
        /// <param name="accessControlEventType">Access control event type id</param>
        /// <param name="accessControlOperationableType">Access control operationable type id for the event source</param>
        /// <param name="accessControlOperationableInstance">Access control operationable instance id for the event source</param>
        /// <param name="timeStamp">Timestamp when the event occurred</param>
        /// <param name="message">Message describing the event</param>
        /// <param name="relatedAccessControlCredentialHolders">Access control credential holder ids</param>
        /// <param name="relatedAccessControlElementIds">Access control element ids</param>
        /// <param name="eventCategories">Categories this event belongs to.</param>
        /// <param name="relatedSurveillanceItems">Related surveillance items.</param>
        /// <param name="properties">Event type specific properties.</param>
        /// <param name="reason">Description of why the event occurred</param>
        public EventOccurredInfo(Guid eventId, string acSystemEventId, AccessControlEventType accessControlEventType,
            AccessControlOperationableType accessControlOperationableType, AccessControlOperationableInstance accessControlOperationableInstance,
            DateTime timeStamp, string message, IEnumerable<string> relatedAccessControlCredentialHolders, IEnumerable<Guid> relatedAccessControlElementIds,
            IEnumerable<Category> eventCategories, IEnumerable<FQID> relatedSurveillanceItems, IEnumerable<Property> properties, string reason)
        {
            // EventId is the event server's Guid, while ACSystemEventId is the access control
            // system's own string id. The two identify the same event in different systems and are
            // kept apart.
            EventId = eventId;
            ACSystemEventId = acSystemEventId;
            AccessControlEventType = accessControlEventType;
            // The parameters are renamed on assignment: the operationable type and instance become
            // the event source type and source.
            AccessControlEventSourceType = accessControlOperationableType;
            AccessControlEventSource = accessControlOperationableInstance;
            // The timestamp is stored with its DateTimeKind unchanged. No conversion to local or
            // UTC time happens here.
            TimeStamp = timeStamp;
            Message = message;
            RelatedAccessControlCredentialHolders = relatedAccessControlCredentialHolders;
            RelatedAccessControlElementIds = relatedAccessControlElementIds;
            EventCategories = eventCategories;
            RelatedSurveillanceItems = relatedSurveillanceItems;
            Properties = properties;
            Reason = reason;
        }

        /// <summary>
        /// An event of a unit inside a door, which also carries the properties of that door.
        /// </summary>
        public EventOccurredInfo(Guid eventId, string acSystemEventId, AccessControlEventType accessControlEventType,
            AccessControlOperationableType accessControlOperationableType, AccessControlOperationableInstance accessControlOperationableInstance,
            DateTime timeStamp, string message, IEnumerable<string> relatedAccessControlCredentialHolders, IEnumerable<Guid> relatedAccessControlElementIds,
            IEnumerable<Category> eventCategories, IEnumerable<FQID> relatedSurveillanceItems, IEnumerable<Property> properties, string reason,
            IEnumerable<Property> containingDoorProperties)
            : this(eventId, acSystemEventId, accessControlEventType, accessControlOperationableType, accessControlOperationableInstance,
                timeStamp, message, relatedAccessControlCredentialHolders, relatedAccessControlElementIds, eventCategories,
                relatedSurveillanceItems, properties, reason)
        {
            ACUnitProperties = containingDoorProperties;
        }

        /// <summary>
        /// The properties of the door that contains the event's source, null where the source is in no door.
        /// </summary>
        public IEnumerable<Property> ACUnitProperties { get; }

        /// <summary>
        /// Gets the event id which is a unique identifier in the event server.
        /// </summary>
        public Guid EventId { get; }

        /// <summary>
        /// Gets the id of the event in the access control system which is a unique identifier in the access control system.
        /// </summary>
        public string ACSystemEventId { get; }

        /// <summary>
        /// Gets the access control event type id for the event
        /// </summary>
        public AccessControlEventType AccessControlEventType { get; }

        /// <summary>
        /// Gets the access control operationable type id for the event source
        /// </summary>
        public AccessControlOperationableType AccessControlEventSourceType { get; }

        /// <summary>
        /// Gets the access control operationable instance id for the event source
        /// </summary>
        public AccessControlOperationableInstance AccessControlEventSource { get; }

        /// <summary>
        /// Gets the timestamp when the event occurred.
        /// </summary>
        public DateTime TimeStamp { get; }

        /// <summary>
        /// Gets the message describing the event
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Gets the access control credential holder ids
        /// </summary>
        public IEnumerable<string> RelatedAccessControlCredentialHolders { get; }

        /// <summary>
        /// Gets the access control element ids
        /// </summary>
        public IEnumerable<Guid> RelatedAccessControlElementIds { get; }

        /// <summary>
        /// Gets the categories this event belongs to.
        /// </summary>
        public IEnumerable<Category> EventCategories { get; }

        /// <summary> 
        /// Gets the related surveillance items.
        /// </summary>
        public IEnumerable<FQID> RelatedSurveillanceItems { get; }

        /// <summary>
        /// Gets the event type specific properties.
        /// </summary>
        public IEnumerable<Property> Properties { get; }

        /// <summary>
        /// Gets the description of why the event occurred
        /// </summary>
        public string Reason { get; }

        /// <summary>
        /// Gets the ToString
        /// </summary>
        /// <returns>string describing the EventOccurredInfo</returns>
        public override string ToString()
        {
            // Formatting uses the invariant culture so the text, including TimeStamp, reads the
            // same whatever the thread culture is. AccessControlEventType,
            // AccessControlEventSource and EventCategories must be non-null here, since the
            // constructor accepts nulls but this line dereferences all three. Count() enumerates
            // EventCategories, so a lazy sequence is evaluated again on every call.
            return string.Format(CultureInfo.InvariantCulture, "EventId: {0}, " +
                                 "ACSystemEventId: {1}, " +
                                 "AccessControlEventType: {2}, " +
                                 "AccessControlOperationableInstance: {3}, " +
                                 "TimeStamp: {4}, " +
                                 "Message: {5}, " +
                                 "EventCategories count: {6}",
                EventId,
                ACSystemEventId,
                AccessControlEventType.Name,
                AccessControlEventSource.Name,
                TimeStamp,
                Message,
                EventCategories.Count());
        }
    }

    /// <summary>
    /// Event data for when fetch configuration status changes
    /// </summary>
    public class FetchConfigurationStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="accessControlSystemId">AccessControl system id that changes fetch configuration status</param>
        /// <param name="progress">progress value(0.0...1.0)</param>
        /// <param name="progressMessage">The message describing the progress (may be empty)</param>
        /// <param name="serializedACConfiguration">Serialized result of the configuration, if fetch finished (reaches 1.0)</param>
        /// <param name="errorMessage">Message describing an error, if any, that occurred while fetching the configuration.</param>
        public FetchConfigurationStatusChangedEventArgs(Guid accessControlSystemId, double progress, string progressMessage, string serializedACConfiguration, string errorMessage)
        {
            AccessControlSystemId = accessControlSystemId;
            // Progress is documented as 0.0 to 1.0 but is not checked or clamped. A value outside
            // that range passes through unchanged.
            Progress = progress;
            ProgressMessage = progressMessage;
            // This property has a setter, so handlers may replace the configuration after
            // construction, while the other values stay fixed. It is documented to hold a result
            // only once progress reaches 1.0.
            SerializedACConfiguration = serializedACConfiguration;
            // ErrorMessage is independent of Progress, so a status change can carry both a
            // progress value and an error.
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Gets AccessControl system id that changes fetch configuration status
        /// </summary>
        public Guid AccessControlSystemId { get; }

        /// <summary>
        /// Gets the progress
        /// </summary>
        public double Progress { get; }

        /// <summary>
        /// Gets the progress message
        /// </summary>
        public string ProgressMessage { get; }

        /// <summary>
        /// Gets/sets the serialized access control configuration
        /// </summary>
        public string SerializedACConfiguration { get; set; }

        /// <summary>
        /// Gets the error message if something went wrong during fetching the configuration
        /// </summary>
        public string ErrorMessage { get; }
    }

    /// <summary>
    /// Event data for when fetch personalized configuration status changes
    /// </summary>
    public class FetchPersonalizedConfigurationStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FetchPersonalizedConfigurationStatusChangedEventArgs(Guid accessControlSystemId, double progress, string progressMessage, string serializedACConfiguration, string errorMessage, string userName, string configVersion)
        {
            AccessControlSystemId = accessControlSystemId;
            Progress = progress;
            ProgressMessage = progressMessage;
            // As with the non-personalized fetch, this configuration can be replaced by handlers
            // through its setter after construction.
            SerializedACConfiguration = serializedACConfiguration;
            ErrorMessage = errorMessage;
            // UserName ties this status to the userUsername given to
            // StartFetchPersonalizedConfiguration, which lets handlers match results to the
            // request that started them.
            UserName = userName;
            // ConfigVersion is passed through unchanged as an opaque string. Nothing here compares
            // or parses it.
            ConfigVersion = configVersion;
        }

        /// <summary>
        /// Gets AccessControl system id that changes fetch configuration status
        /// </summary>
        public Guid AccessControlSystemId { get; }

        /// <summary>
        /// Gets the progress
        /// </summary>
        public double Progress { get; }

        /// <summary>
        /// Gets the progress message
        /// </summary>
        public string ProgressMessage { get; }

        /// <summary>
        /// Gets/sets the serialized access control configuration
        /// </summary>
        public string SerializedACConfiguration { get; set; }

        /// <summary>
        /// Gets the error message if something went wrong during fetching the configuration
        /// </summary>
        public string ErrorMessage { get; }

        /// <summary>
        /// Gets the username of the user the personalized configuration was fetched for
        /// </summary>
        public string UserName { get; }

        /// <summary>
        /// Gets the current personalized configuration version for the user the personalized configuration was fetched for
        /// </summary>
        public string ConfigVersion { get; }
    }

    /// <summary>
    /// Event data for when connection state of a driver changes
    /// </summary>
    public class SystemConnectionStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SystemConnectionStateChangedEventArgs(bool connected)
        {
            Connected = connected;
        }

        /// <summary>
        /// Gets the value of whether the driver is connected
        /// </summary>
        public bool Connected { get; }
    }

    /// <summary>
    /// Event for when a personalized configuration has changed
    /// </summary>
    public class PersonalizedConfigurationChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PersonalizedConfigurationChangedEventArgs(string userName)
        {
            UserName = userName;
        }

        /// <summary>
        /// Gets the username of the user the personalized configuration has changed for
        /// </summary>
        public string UserName { get; }
    }
}
