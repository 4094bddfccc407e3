using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Common.Infrastructure.Session
{
    /// <summary>
    /// Arguments for session cache onChange event.
    /// </summary>
    public class SessionCacheEventArgs : EventArgs
    {
        /// <summary>
        /// Session id.
        /// </summary>
        public Guid SessionId { get; private set; }
        /// <summary>
        /// User id.
        /// </summary>
        public IEnumerable<IUser> UserIds { get; private set; }
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="userIds">User id.</param>
        public SessionCacheEventArgs(Guid sessionId, IEnumerable<IUser> userIds)
        {
            // Captures the collection reference as passed, without copying it.
            SessionId = sessionId;
            UserIds = userIds;
        }
    }
}
