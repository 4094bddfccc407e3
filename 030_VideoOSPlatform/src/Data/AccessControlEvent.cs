using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{

    /// <summary>
    /// Class for sending a <c>AccessControl</c> event from an Access Control System to the VMS. Persists in the VMS database.
    /// </summary>
    [DataContract(Name = "AccessControlEvent", Namespace = "urn:calbevia-systems")]
    public class AccessControlEvent : BaseEvent
    {
        /// <summary>
        /// Unique identifier of this event in the Access Control System (for being able to update status)
        /// </summary>
        [DataMember(Order = 1)]
        public string AccessControlSystemEventId { get; set; }
        /// <summary>
        /// GUID identifying the Access Control System (Driver Plugin GUID).
        /// </summary>
        [DataMember(Order = 2)]
        public Guid AccessControlSystemId { get; set; }
        /// <summary>
        /// GUID identifying the type of this event
        /// </summary>
        [DataMember(Order = 3)]
        public Guid AccessControlEventTypeId { get; set; }
        /// <summary>
        /// GUID identifying the type of source (input source, door etc.)
        /// </summary>
        [DataMember(Order = 4)]
        public Guid AccessControlEventSourceTypeId { get; set; }
        /// <summary>
        /// GUID for the specific source that generated the event.
        /// </summary>
        [DataMember(Order = 5)]
        public Guid AccessControlEventSourceId { get; set; }

        /// <summary>
        /// Related credential holders. Array with identification strings.
        /// </summary>
        [DataMember(Order = 6)]
        public string[] RelatedAccessControlCredentialHolderIds { get; set; }

        /// <summary>
        /// Related Access Control Items (configured elswhere in the Access Control Subsystem).
        /// These overlaps with the RelatedItems below, but can also be written alone)
        /// </summary>
        [DataMember(Order = 7)]
        public Guid[] RelatedAccessControlElementIds { get; set; }

        /// <summary>
        /// Event categories (helps grouping/searching potential other events with same categories).
        /// E.g. grouping accesses together.
        /// Would normally be different than the Access Control Event Type ID.
        /// </summary>
        [DataMember(Order = 8)]
        public Guid[] EventCategories { get; set; }

        /// <summary>
        /// Related surveillance/video related items (typically mapped earlier during the driver plugin configuration)
        /// Used for action (camera, events), used for alarms etc.
        /// </summary>
        [DataMember(Order = 9)]
        public FQID[] RelatedSurveillanceItems { get; set; }

        /// <summary>
        /// Contains additional/similar relevant data to the event and to enable the "between" filter functionality.
        /// E.g. first and last name, bag-id, etc. etc. Searchable property and can be used by property filters
        /// </summary>
        [DataMember(Order = 10)]
        public Property[] Properties { get; set; }

        /// <summary>
        /// Reason for unsuccessful event. E.g. Credential Lost etc.
        /// </summary>
        [DataMember(Order = 11)]
        public String Reason { get; set; }
    }
}
