using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.WebService.AccessControl
{
    /// <summary>
    /// Data contract of an access control event line
    /// </summary>
    [DataContract(Name = "AccessControlEventLine", Namespace = "http://vms.example/2/EventServerAccessControlCommand")]
    public class AccessControlEventLine : IExtensibleDataObject
    {
        /// <summary>
        /// The fields are exposed through DataMember properties, so renaming a property changes the
        /// wire contract while renaming a field does not.
        /// </summary>
        private int _localId;
        private string _systemName;
        private DateTime _time;
        private string _sourceName;
        private string _eventTypeName;
        private string _cardholderName;
        private AccessControlEvent _event;

        /// <summary>
        /// Holds members sent by a newer contract version that this class does not declare, so they
        /// survive a round trip through this type.
        /// </summary>
        private ExtensionDataObject _extensionData;
        
        /// <summary>
        /// public construction for AccessControlEventLine
        /// </summary>
        /// <param name="accessControlEvent">All the properties for the event</param>
        /// <param name="accessControlSystemName">Access Control System</param>
        /// <param name="credentialHolderName">Credential holder name</param>
        public AccessControlEventLine(AccessControlEvent accessControlEvent, string accessControlSystemName, string credentialHolderName)
        {
            // The event is kept whole and also flattened into the name and time fields below, so
            // callers can read either form without walking the header.
            _event = accessControlEvent;
            _systemName = accessControlSystemName;
            _cardholderName = credentialHolderName;
            // The constructor reads EventHeader and its Source directly, so an event without a
            // header or without a source throws a NullReferenceException here.
            _eventTypeName = _event.EventHeader.Message;
            _sourceName = _event.EventHeader.Source.Name;
            // Time is copied once at construction; later changes to FullEvent are not reflected in
            // Time, SourceName or EventTypeName.
            _time = _event.EventHeader.Timestamp;
        }

        /// <summary>
        /// Local Id
        /// </summary>
        [DataMember]
        public int LocalId
        {
            // LocalId is never set by the constructor and stays 0 until a caller assigns it.
            get { return _localId; }
            set { _localId = value; }
        }

        /// <summary>
        /// Name of the system generating event
        /// </summary>
        [DataMember]
        public string SystemName
        {
            get { return _systemName; }
            set { _systemName = value; }
        }

        /// <summary>
        /// Time of event
        /// </summary>
        [DataMember]
        public DateTime Time
        {
            get { return _time; }
            set { _time = value; }
        }

        /// <summary>
        /// Name of the source
        /// </summary>
        [DataMember]
        public string SourceName
        {
            get { return _sourceName; }
            set { _sourceName = value; }
        }

        /// <summary>
        /// Name of the event type
        /// </summary>
        [DataMember]
        public string EventTypeName
        {
            get { return _eventTypeName; }
            set { _eventTypeName = value; }
        }

        /// <summary>
        /// Name of the cardholder
        /// </summary>
        [DataMember]
        public string CardholderName
        {
            get { return _cardholderName; }
            set { _cardholderName = value; }
        }

        /// <summary>
        /// Full event item
        /// </summary>
        [DataMember]
        public AccessControlEvent FullEvent
        {
            // FullEvent and the flattened fields are serialized side by side, so each line carries
            // the header data twice on the wire.
            get { return _event; }
            set { _event = value; }
        }

        /// <summary>
        /// AccessControlEventLine
        /// </summary>
        public virtual ExtensionDataObject ExtensionData
        {
            // Not marked DataMember; the serializer fills this through IExtensibleDataObject
            // instead of as a named member.
            get { return _extensionData; }
            set { _extensionData = value; }
        }
    }


    /// <summary>
    /// Fault data returned in case of any exceptions
    /// </summary>
    [DataContract(Name = "AccessControlServiceFault", Namespace = "http://vms.example/2/EventServerAccessControlCommand")]
    public class AccessControlServiceFault : IExtensibleDataObject
    {
        /// <summary>
        /// Both strings are serialized as given; null is allowed and goes over the wire as null.
        /// </summary>
        private string _errorDescription;
        private string _errorReason;

        /// <summary>
        /// Keeps unknown members from newer clients so the fault can be passed on without losing
        /// them.
        /// </summary>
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
        /// Error reason
        /// </summary>
        [DataMember]
        public string ErrorReason
        {
            get { return _errorReason; }
            set { _errorReason = value; }
        }
        
        /// <summary>
        /// AccessControlServiceFault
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
        /// <param name="errorReason"></param>
        public AccessControlServiceFault(string errorDescription, string errorReason)
        {
            // No default constructor exists; DataContractSerializer does not need one, as it
            // creates the object without running a constructor.
            _errorDescription = errorDescription;
            // The values are stored unchanged, with no trimming or null replacement.
            _errorReason = errorReason;
        }

    }

    /// <summary>
    /// Data contract for parameters to GetAccessControlEventsWithDowntimesParams
    /// </summary>
    [DataContract(Name = "GetAccessControlEventsWithDowntimesParams", Namespace = "http://vms.example/2/EventServerAccessControlCommand")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetAccessControlEventsWithDowntimesParams : IExtensibleDataObject
    {
        /// <summary>
        /// Unique ID for search
        /// </summary>
        [DataMember]
        public Guid SearchId { get; set; }

        /// <summary>
        /// Search groups
        /// </summary>
        [DataMember]
        public SearchGroup SearchGroup { get; set; }

        /// <summary>
        /// Search orders
        /// </summary>
        [DataMember]
        public SearchOrders SearchOrders { get; set; }

        /// <summary>
        /// Page count
        /// </summary>
        [DataMember]
        public int Page { get; set; }
        
        /// <summary>
        /// Paging size
        /// </summary>
        [DataMember]
        public int PageSize { get; set; }

        /// <summary>
        /// Unique passed ids for the search
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification="For web services if seems relevant to return as simple types as possible.")]
        public Guid[] Ids { get; set; }

        /// <summary>
        /// Start time
        /// </summary>
        [DataMember]
        public DateTime Start { get; set; }

        /// <summary>
        /// End time
        /// </summary>
        [DataMember]
        public DateTime End { get; set; }
        
        /// <summary>
        /// Extension Data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

    }
    
    /// <summary>
    /// Data contract for response to GetAccessControlEventsWithDowntimesResp
    /// </summary>
    [DataContract(Name = "GetAccessControlEventsWithDowntimesResp", Namespace = "http://vms.example/2/EventServerAccessControlCommand")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetAccessControlEventsWithDowntimesResp : IExtensibleDataObject
    {
        /// <summary>
        /// Unique ID for search
        /// </summary>
        [DataMember]
        public Guid SearchId { get; set; }

        /// <summary>
        /// Result array for access control events
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "For web services if seems relevant to return as simple types as possible.")]
        public AccessControlEventLine[] Result { get; set; }

        /// <summary>
        /// If there are downtimes in the time interval of the result, this array contains downtime data
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "For web services if seems relevant to return as simple types as possible.")]
        public AccessControlDowntimeData[] DowntimeData { get; set; }
        
        /// <summary>
        /// Extension Data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Data contract for response to GetAccessControlEventPageWithDowntimesRequest
    /// </summary>
    [DataContract(Name = "GetAccessControlEventPageWithDowntimesResp", Namespace = "http://vms.example/2/EventServerAccessControlCommand")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetAccessControlEventPageWithDowntimesResp : IExtensibleDataObject
    {

        /// <summary>
        /// Unique ID for search
        /// </summary>
        [DataMember]
        public Guid SearchId { get; set; }

        /// <summary>
        /// Result array
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "For web services if seems relevant to return as simple types as possible.")]
        public AccessControlEventLine[] Result { get; set; }

        /// <summary>
        /// If there are downtimes in the time interval of the result, this array contains downtime data
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "For web services if seems relevant to return as simple types as possible.")]
        public AccessControlDowntimeData[] DowntimeData { get; set; }
        
        /// <summary>
        /// Extension Data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
    
    /// <summary>
    /// Data contract for parameters to GetAccessControlEventPageWithDowntimes
    /// </summary>
    [DataContract(Name = "GetAccessControlEventPageWithDowntimesParams", Namespace = "http://vms.example/2/EventServerAccessControlCommand")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetAccessControlEventPageWithDowntimesParams : IExtensibleDataObject
    {
        /// <summary>
        /// Unique ID for search
        /// </summary>
        [DataMember]
        public Guid SearchId { get; set; }

        /// <summary>
        /// Search Groups for the search
        /// </summary>
        [DataMember]
        public SearchGroup SearchGroup { get; set; }

        /// <summary>
        /// Search orders for the search
        /// </summary>
        [DataMember]
        public SearchOrders SearchOrders { get; set; }

        /// <summary>
        /// Page number
        /// </summary>
        [DataMember]
        public int Page { get; set; }

        /// <summary>
        /// Page size
        /// </summary>
        [DataMember]
        public int PageSize { get; set; }

        /// <summary>
        /// Unique list for the search
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "For web services if seems relevant to return as simple types as possible.")]
        public Guid[] Ids { get; set; }

        /// <summary>
        /// Start time
        /// </summary>
        [DataMember]
        public DateTime Start { get; set; }

        /// <summary>
        /// End time
        /// </summary>
        [DataMember]
        public DateTime End { get; set; }

        /// <summary>
        /// Extension Data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Data contract getting the events
    /// </summary>
    [DataContract(Name = "GetAccessControlEventCountParams", Namespace = "http://vms.example/2/EventServerAccessControlCommand")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetAccessControlEventCountParams : IExtensibleDataObject
    {
        /// <summary>
        /// Unique ID for search
        /// </summary>
        [DataMember]
        public Guid SearchId { get; set; }

        /// <summary>
        /// Search group for the search
        /// </summary>
        [DataMember]
        public SearchGroup SearchGroup { get; set; }

        /// <summary>
        /// Search orders for the search
        /// </summary>
        [DataMember]
        public SearchOrders SearchOrders { get; set; }

        /// <summary>
        /// Page number
        /// </summary>
        [DataMember]
        public int Page { get; set; }

        /// <summary>
        /// Page size for the count
        /// </summary>
        [DataMember]
        public int PageSize { get; set; }
        
        /// <summary>
        /// Extension Data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Data contract for response of the getting the events count
    /// </summary>
    [DataContract(Name = "GetAccessControlEventCountResp", Namespace = "http://vms.example/2/EventServerAccessControlCommand")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetAccessControlEventCountResp : IExtensibleDataObject
    {
        /// <summary>
        /// Unique ID for search
        /// </summary>
        [DataMember]
        public Guid SearchId { get; set; }

        /// <summary>
        /// Result count
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "For web services if seems relevant to return as simple types as possible.")]
        public int Result { get; set; }

        /// <summary>
        /// Extension Data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Data contract for getting events per page
    /// </summary>
    [DataContract(Name = "GetAccessControlEventPageParams", Namespace = "http://vms.example/2/EventServerAccessControlCommand")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetAccessControlEventPageParams : IExtensibleDataObject
    {
        /// <summary>
        /// Unique ID for search
        /// </summary>
        [DataMember]
        public Guid SearchId { get; set; }

        /// <summary>
        /// Search group
        /// </summary>
        [DataMember]
        public SearchGroup SearchGroup { get; set; }

        /// <summary>
        /// Search Order
        /// </summary>
        [DataMember]
        public SearchOrders SearchOrders { get; set; }

        /// <summary>
        /// Page number
        /// </summary>
        [DataMember]
        public int Page { get; set; }

        /// <summary>
        /// Page size
        /// </summary>
        [DataMember]
        public int PageSize { get; set; }
        
        /// <summary>
        /// Extension Data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Data contract for response to GetAccessControlEventPage
    /// </summary>
    [DataContract(Name = "GetAccessControlEventPageResp", Namespace = "http://vms.example/2/EventServerAccessControlCommand")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetAccessControlEventPageResp : IExtensibleDataObject
    {
        /// <summary>
        /// Unique ID for search
        /// </summary>
        [DataMember]
        public Guid SearchId { get; set; }

        /// <summary>
        /// Result array
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification="For web services if seems relevant to return as simple types as possible.")]
        public AccessControlEventLine[] Result { get; set; }

        /// <summary>
        /// Extension Data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
    
    /// <summary>
    /// Data contract for retrieving a list of events
    /// </summary>
    [DataContract(Name = "GetAccessControlEventsParams", Namespace = "http://vms.example/2/EventServerAccessControlCommand")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetAccessControlEventsParams : IExtensibleDataObject
    {
        /// <summary>
        /// Unique ID for search
        /// </summary>
        [DataMember]
        public Guid SearchId { get; set; }

        /// <summary>
        /// Search groups
        /// </summary>
        [DataMember]
        public SearchGroup SearchGroup { get; set; }

        /// <summary>
        /// Search orders
        /// </summary>
        [DataMember]
        public SearchOrders SearchOrders { get; set; }

        /// <summary>
        /// Page count
        /// </summary>
        [DataMember]
        public int Page { get; set; }
        
        /// <summary>
        /// Paging size
        /// </summary>
        [DataMember]
        public int PageSize { get; set; }
        
        /// <summary>
        /// Extension Data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
    
    /// <summary>
    /// Data contract of response
    /// </summary>
    [DataContract(Name = "GetAccessControlEventsResp", Namespace = "http://vms.example/2/EventServerAccessControlCommand")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetAccessControlEventsResp : IExtensibleDataObject
    {
        /// <summary>
        /// Unique ID for search
        /// </summary>
        [DataMember]
        public Guid SearchId { get; set; }

        /// <summary>
        /// Result array
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "For web services if seems relevant to return as simple types as possible.")]
        public AccessControlEventLine[] Result { get; set; }

        /// <summary>
        /// Extension Data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
