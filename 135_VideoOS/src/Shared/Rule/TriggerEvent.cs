using System;
using System.Collections;
using VideoOS.Shared.Configuration;



namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// A specific event coupled to a time
    /// </summary>
    [Serializable]
    public sealed class TriggerEvent: TriggerEventBase
    {

        /// <summary>
        /// The definition is not serialized and is null after deserialization until it is set
        /// again.
        /// </summary>
        [NonSerialized]
        private EventDefinition _definition;

        /// <summary>
        /// Metadata is serialized with the event, so its values must be serializable.
        /// </summary>
        private Hashtable _metadata = new Hashtable();
        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerEvent"/> class.
        /// </summary>
        public TriggerEvent(Guid sourceId, Guid eventTypeId, DateTime eventTimeUtc)
            : base(sourceId, eventTypeId, eventTimeUtc)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerEvent"/> class - timestamped with current UTC time
        /// </summary>
        /// <param name="sourceId">event source id</param>
        /// <param name="eventTypeId">event type id</param>
        public TriggerEvent(Guid sourceId, Guid eventTypeId)
            : base(sourceId, eventTypeId)
        {
        }

        /// <summary>
        /// Create a clone of this event.
        /// </summary>
        /// <returns></returns>
        public TriggerEvent Clone()
        {
            TriggerEvent newEvent = new TriggerEvent(SourceId, EventTypeId, Time);
            newEvent.IsRemoteEvent = IsRemoteEvent;
            // Hashtable.Clone is shallow: the clone gets its own table but shares the value
            // objects.
            newEvent._metadata = (Hashtable) _metadata.Clone();
            // The definition reference is shared with the clone, not copied.
            newEvent._definition = _definition;
            return newEvent;
        }

        /// <summary>
        /// Gets and sets the event definition.
        /// </summary>
        public EventDefinition Definition
        {
            get { return _definition; }
            set { _definition = value; }
        }

        /// <summary>
        /// Metadata values attached to the event.
        /// </summary>
        public Hashtable MetaData
        {
            get { return _metadata; }
        }
    }
}
