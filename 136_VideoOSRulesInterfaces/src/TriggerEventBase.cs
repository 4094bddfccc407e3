using System;
using System.Diagnostics;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// The EventArgs class for the TriggerEvent event
    /// </summary>
    public class TriggerEventEventArgs : EventArgs
    {
        /// <summary>
        /// Returns the TriggerEvent
        /// </summary>
        public TriggerEvent TriggerEvent { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="triggerEvent">Event that triggered the event</param>
        public TriggerEventEventArgs(TriggerEvent triggerEvent)
        {
            // The event is stored as given; no null check is made here.
            TriggerEvent = triggerEvent;
        }
    }

    /// <summary>
    /// An abstract class containing common functionality for evaluation of rule events and unregister events
    /// </summary>
    public abstract class TriggerEventBase
    {
        private DateTime timeUtc;
        private Guid eventTypeId;
        private Guid sourceId;
        private bool isRemoteEvent;

        /// <summary>
        /// Constructor for evaluating rule trigger
        /// </summary>
        /// <param name="sourceId">The sourceId</param>
        /// <param name="eventTypeId">The eventTypeId</param>
        /// <param name="eventTimeUtc">The time this event occurred.</param>
        protected TriggerEventBase(Guid sourceId, Guid eventTypeId, DateTime eventTimeUtc)
        {
            // ToUniversalTime treats an Unspecified kind as local time, so an Unspecified value
            // is taken as UTC and only its kind is set.
            timeUtc = eventTimeUtc.Kind == DateTimeKind.Unspecified
                ? DateTime.SpecifyKind(eventTimeUtc, DateTimeKind.Utc)
                : eventTimeUtc.ToUniversalTime();
            this.eventTypeId = eventTypeId;
            this.sourceId = sourceId;
            // Events start as local; the flag is only changed through the IsRemoteEvent setter.
            isRemoteEvent = false;
        }

        /// <summary>
        /// Constructor for unregister
        /// </summary>
        /// <param name="sourceId">The sourceId</param>
        /// <param name="eventTypeId">The eventTypeId</param>
        protected TriggerEventBase(Guid sourceId, Guid eventTypeId) 
        {
            // Unregister events carry no source time, so the moment of construction stands in as
            // the event time.
            timeUtc = DateTime.UtcNow;
            this.eventTypeId = eventTypeId;
            this.sourceId = sourceId;
            isRemoteEvent = false;
        }

        /// <summary>
        /// The Time this event occurred
        /// </summary>
        public DateTime Time
        {
            [DebuggerStepThrough]
            get => timeUtc;
            // The setter bypasses the UTC conversion done in the constructor, so values assigned
            // here are stored exactly as given.
            [DebuggerStepThrough]
            set => timeUtc = value;
        }

        /// <summary>
        /// The Id of the EventType that occurred
        /// </summary>
        public Guid EventTypeId
        {
            [DebuggerStepThrough]
            get => eventTypeId;
            [DebuggerStepThrough]
            set => eventTypeId = value;
        }

        /// <summary>
        /// The Source of the event
        /// </summary>
        public Guid SourceId
        {
            [DebuggerStepThrough]
            get => sourceId;
            [DebuggerStepThrough]
            set => sourceId = value;
        }

        /// <summary>
        /// Whether or not this is a remote event
        /// </summary>
        public bool IsRemoteEvent
        {
            [DebuggerStepThrough]
            get => isRemoteEvent;
            [DebuggerStepThrough]
            set => isRemoteEvent = value;
        }
    }

    /// <summary>
    /// Contains information about an Unregister event.
    /// <see cref="IEvaluate"/>
    /// </summary>
    public sealed class UnregisterTriggerEvent: TriggerEventBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sourceId">The sourceId for the event</param>
        /// <param name="eventTypeId">The eventTypeId for the event</param>
        /// <param name="eventTimeUtc">The eventTime for the event</param>
        public UnregisterTriggerEvent(Guid sourceId, Guid eventTypeId, DateTime eventTimeUtc)
            : base(sourceId, eventTypeId, eventTimeUtc)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sourceId">The sourceId for the event</param>
        /// <param name="eventTypeId">The eventTypeId for the event</param>
        public UnregisterTriggerEvent(Guid sourceId, Guid eventTypeId)
            : base(sourceId, eventTypeId)
        {
        }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns>A deep clone of this instance.</returns>
        public UnregisterTriggerEvent Clone()
        {
            // Time and IsRemoteEvent are copied as stored.
            return new UnregisterTriggerEvent(SourceId, EventTypeId, Time) { Time = this.Time, IsRemoteEvent = this.IsRemoteEvent };
        }
    }
}
