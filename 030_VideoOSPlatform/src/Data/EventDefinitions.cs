using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Data
{
    #region Event Definitions

    /// <summary>
    /// A data contract class that extends all event classes that should be sent to the event sources.
    /// </summary>
    [DataContract(Name = "BaseEvent", Namespace = "urn:calbevia-systems")]
    [KnownType(typeof(AnalyticsEvent))]
    [KnownType(typeof(EventData))]
    [KnownType(typeof(AccessControlEvent))]
    [KnownType(typeof(FreeFormBaseEvent))]
    public class BaseEvent : IExtensibleDataObject
    {
        /// <summary>
        /// Required: Specify the event header to use when sending the event data to event source.
        /// </summary>
        [DataMember(IsRequired = true, Order = 0)]
        public EventHeader EventHeader { get; set; }

        /// <summary>A single instance of this class contains all the data that was not deserialized.</summary>
        /// <returns>Extension data that was not serialized</returns>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>Default constructor</summary>
        public BaseEvent()
        {
            // Runs whenever an event or one of its subclasses is created, including during
            // deserialization through its data contract, which does not call constructors.
            Migration.Initialize();
        }
    }

    /// <summary>
    /// A data contract class that extends BaseEvent and adds a free form string field (E.g. for sending XML as string).
    /// </summary>
    [DataContract(Name = "FreeFormBaseEvent", Namespace = "urn:sample-vendor")]
    public sealed class FreeFormBaseEvent : BaseEvent
    {
        /// <summary>
        /// The blob to send to the event source.
        /// </summary>
        [DataMember(Order = 1)]
        public String DataBlob { get; set; }

        /// <summary>
        /// Optional: references of the event, such as the devices a user-defined event relates to.
        /// </summary>
        [DataMember(Order = 2)]
        public ReferenceList ReferenceList { get; set; }
    }

    /// <summary>
    /// A data contract class that extends BaseEvent and adds an event sequence.
    /// </summary>
    [DataContract(Name = "EventData", Namespace = "urn:sample-vendor")]
    public class EventData : BaseEvent
    {
        /// <summary>
        /// Optional: An event sequence with images. If snapshot images are sent then this array must contain at least one image.
        /// </summary>
        [DataMember]
        public EventSequence EventSequence { get; set; }
    }

    /// <summary>
    /// A data contract class that extracts the sequence information from EventData.
    /// </summary>
    [DataContract(Name = "EventSequence", Namespace = "urn:sample-vendor")]
    public class EventSequence : IExtensibleDataObject
    {
        /// <summary>Required: The start time for the event sequence.</summary>
        [DataMember]
        public DateTime StartDateTime { get; set; }

        /// <summary>Optional: The end time for the event sequence.</summary>
        [DataMember]
        public DateTime EndDateTime { get; set; }

        /// <summary>
        /// Optional: Image data representing snapshots of the event.
        /// </summary>
        public Image[] SnapshotImages { get; set; }

        /// <summary>Optional: JPEG image data representing snapshots of the event.</summary>
        [DataMember]
        public Byte[][] SnapshotJPEGs { get; set; }

        /// <summary>A single instance of this class contains all the data that was not deserialized.</summary>
        /// <returns>Extension data that was not serialized</returns>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// A class that describes available event groups
    /// </summary>
    public class EventGroup
    {
        /// <summary>
        /// Get the name of the group as it will be presented to the user
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Get the unique ID
        /// </summary>
        public Guid ID { get; set; }
    }

    /// <summary>
    /// A class that describes event source event type
    /// </summary>
    public class EventType
    {
        /// <summary>
        /// The event name presented to the user.
        /// </summary>
        public String Message { get; set; }

        /// <summary>
        /// The unique event Id 
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The ID of the group that the event belongs to.
        /// </summary>
        public Guid GroupID { get; set; }

        /// <summary>
        /// Optional:The ID of the group that the state belongs to.
        /// </summary>
        public Guid? StateGroupID { get; set; }

        /// <summary>
        /// Optional:The state of the event if groups are used.
        /// </summary>
        public String State { get; set; }

        /// <summary>
        /// The kinds of sources that are supported. Null=all
        /// </summary>
        public List<Guid> SourceKinds { get; set; }

        /// <summary>
        /// The kinds of sources that will be used as default. Empty is recording server.
        /// </summary>
        public Guid DefaultSourceKind { get; set; }
    }

    #endregion
}
