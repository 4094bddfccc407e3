using System;
using System.Collections.Generic;
using VideoOS.Event.Server.UserValidation.Data;

namespace VideoOS.Event.Server.Session
{
    /// <summary>
    /// Provides arguments for subscribers to session cache events.
    /// </summary>
    public class SessionCacheEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the session ID the event concerns.
        /// </summary>
        public Guid SessionId { get; private set; }
        
        /// <summary>
        /// Gets the user IDs created for the session in the session cache.
        /// </summary>
        public IEnumerable<UserId> UserIds { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionCacheEventArgs"/> class.
        /// </summary>
        /// <param name="sessionId">The ID of the session where this event occurs.</param>
        /// <param name="userIds">The users in the cache concerned for this event.</param>
        public SessionCacheEventArgs(Guid sessionId, IEnumerable<UserId> userIds)
        {
            // UserIds is stored as the given reference. It is not copied.
            SessionId = sessionId;
            UserIds = userIds;
        }
    }
}
