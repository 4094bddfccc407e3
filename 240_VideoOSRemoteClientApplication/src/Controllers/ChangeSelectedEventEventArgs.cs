using System;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Event with Event reference
    /// </summary>
    public class ChangeSelectedEventEventArgs : EventArgs
    {
        /// <summary>
        /// Selected Event Id
        /// This is the VideoOS.Platform Event id, not the EventStatus id
        /// </summary>
        protected Guid _eventId;

        /// <summary>
        /// Event with Event reference
        /// </summary>
        /// <param name="eventId">Event ID</param>
        public ChangeSelectedEventEventArgs(Guid eventId)
        {
            _eventId = eventId;
        }

        /// <summary>
        /// Event ID
        /// This is the VideoOS.Platform Event id, not the EventStatus id
        /// </summary>
        public virtual Guid EventId
        {
            get { return _eventId; }
            // Settable, so a handler can change the id. Handlers that run after it see the new
            // value.
            set { _eventId = value; }
        }
    }
}
