using System;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Base class for trigger events
    /// </summary>
    /// <see cref="TriggerEvent"/>
    /// <see cref="UnregisterTriggerEvent"/>
    public abstract class TriggerEventBase
    {
        /// <summary>
        /// Shared fields of trigger events. Time is normalised to UTC in the constructors but the
        /// setter stores whatever it is given.
        /// </summary>
        private DateTime timeUtc;
        private Guid eventTypeId;
        private Guid sourceId;
        private bool isRemoteEvent;

        /// <summary>
        /// Creates a new TriggerEventBase
        /// </summary>
        /// <param name="sourceId">
        /// The id of the event source
        /// </param>
        /// <param name="eventTypeId">
        /// The event source related event type id
        /// </param> 
        /// <param name="eventTimeUtc">
        /// The UTC timestamp to set for this event
        /// </param>
        protected TriggerEventBase(Guid sourceId, Guid eventTypeId, DateTime eventTimeUtc)
        {
            // ToUniversalTime treats an Unspecified kind as local time, so an Unspecified value
            // is taken as UTC as documented and only its kind is set.
            timeUtc = eventTimeUtc.Kind == DateTimeKind.Unspecified
                ? DateTime.SpecifyKind(eventTimeUtc, DateTimeKind.Utc)
                : eventTimeUtc.ToUniversalTime();
            this.eventTypeId = eventTypeId;
            this.sourceId = sourceId;
            // Both constructors mark events as local; receivers of remote events must set
            // IsRemoteEvent themselves.
            this.isRemoteEvent = false;
        }

        /// <summary>
        /// Creates a new TriggerEventBase
        /// </summary>
        /// <param name="sourceId">
        /// The id of the event source
        /// </param>
        /// <param name="eventTypeId">
        /// The event source related event type id
        /// </param> 
        protected TriggerEventBase(Guid sourceId, Guid eventTypeId)
        {
            timeUtc = DateTime.UtcNow;
            this.eventTypeId = eventTypeId;
            this.sourceId = sourceId;
            this.isRemoteEvent = false;
        }

        /// <summary>
        /// Gets/sets the timestamp attribute
        /// </summary>
        public DateTime Time
        {
            [DebuggerStepThrough]
            get { return timeUtc; }
            // No UTC conversion here, unlike the constructor.
            [DebuggerStepThrough]
            set { timeUtc = value; }
        }

        /// <summary>
        /// Gets/sets the related event source defined event type
        /// </summary>
        public Guid EventTypeId
        {
            [DebuggerStepThrough]
            get { return eventTypeId; }
            [DebuggerStepThrough]
            set { eventTypeId = value; }
        }

        /// <summary>
        /// Gets/sets the id of the event source
        /// </summary>
        public Guid SourceId
        {
            [DebuggerStepThrough]
            get { return sourceId; }
            [DebuggerStepThrough]
            set { sourceId = value; }
        }

        /// <summary>
        /// Set if this event came from a remote endpoint and not through the 
        /// local rule system.
        /// </summary>
        public bool IsRemoteEvent
        {
            [DebuggerStepThrough]
            get { return isRemoteEvent; }
            [DebuggerStepThrough]
            set { isRemoteEvent = value; }
        }
    }

    /// <summary>
    /// Used to request the unregistration of a remote endpoint
    /// </summary>
    public sealed class UnregisterTriggerEvent : TriggerEventBase
    {
        /// <summary>
        /// Creates a new UnregisterTriggerEvent
        /// </summary>
        /// <param name="sourceId">
        /// The id of the event source
        /// </param>
        /// <param name="eventTypeId">
        /// The event source related event type id
        /// </param>
        /// <param name="eventTimeUtc"></param>
        public UnregisterTriggerEvent(Guid sourceId, Guid eventTypeId, DateTime eventTimeUtc) : base(sourceId, eventTypeId, eventTimeUtc)
        {
        }

        /// <summary>
        /// Creates a new UnregisterTriggerEvent
        /// </summary>
        /// <param name="sourceId">
        /// The id of the event source
        /// </param>
        /// <param name="eventTypeId">
        /// The event source related event type id
        /// </param> 
        public UnregisterTriggerEvent(Guid sourceId, Guid eventTypeId) : base(sourceId, eventTypeId)
        {
        }

        /// <summary>
        /// Creates a copy of this instance
        /// </summary>
        /// <returns>An exact copy of this instance</returns>
        public UnregisterTriggerEvent Clone()
        {
            // Time and IsRemoteEvent are copied as stored.
            UnregisterTriggerEvent copy = new UnregisterTriggerEvent(this.SourceId, this.EventTypeId, this.Time);
            copy.Time = this.Time;
            copy.IsRemoteEvent = this.IsRemoteEvent;
            return copy;
        }
    }
}
