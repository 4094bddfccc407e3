using System;

namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Abstract event definition, used by Trigger event and Timer event.
    /// </summary>
    [Serializable]
    public abstract class TriggerEventBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerEventBase"/> class.
        /// </summary>
        /// <param name="sourceId">event source id</param>
        /// <param name="eventTypeId">event type id</param>
        /// <param name="eventTimeUtc">event time</param>
        protected TriggerEventBase(Guid sourceId, Guid eventTypeId, DateTime eventTimeUtc)
        {
            // The time is stored as given; nothing converts it to UTC or checks its Kind.
            timeUtc = eventTimeUtc;
            this.eventTypeId = eventTypeId;
            this.sourceId = sourceId;
            // Events start as local; the flag has to be set explicitly for events from elsewhere.
            this.isRemoteEvent = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerEventBase"/> class - timestamped with current UTC time
        /// </summary>
        /// <param name="sourceId">event source id</param>
        /// <param name="eventTypeId">event type id</param>
        protected TriggerEventBase(Guid sourceId, Guid eventTypeId)
        {
            // Taken at construction, so this is the time the object was created, not when the
            // source raised the event.
            timeUtc = DateTime.UtcNow;
            this.eventTypeId = eventTypeId;
            this.sourceId = sourceId;
            this.isRemoteEvent = false;
        }
        #endregion Constructors

        /// <summary>
        /// Gets and sets the time (UTC) the event was raised.
        /// </summary>
        public DateTime Time
        {
            get { return timeUtc; }
            set { timeUtc = value; }
        }

        /// <summary>
        /// Gets and sets the event type id for this event
        /// </summary>
        public Guid EventTypeId
        {
            get { return eventTypeId; }
            set { eventTypeId = value; }
        }

        /// <summary>
        /// Gets and sets the source id for this event.
        /// </summary>
        public Guid SourceId
        {
            get { return sourceId; }
            set { sourceId=value; }
        }

        /// <summary>
        /// Gets and sets the remote status. This is used to identify remote and local events.
        /// </summary>
        public bool IsRemoteEvent
        {
            get { return isRemoteEvent; }
            set { isRemoteEvent = value; }
        }

        #region Private variables
        private DateTime timeUtc;
        private Guid eventTypeId;
        private Guid sourceId;
        private bool isRemoteEvent;
        #endregion
    }
}
