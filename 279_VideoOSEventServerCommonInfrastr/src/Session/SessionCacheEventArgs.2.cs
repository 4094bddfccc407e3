/*
 * Event data naming the session that a session cache event refers to. The session id is fixed at
 * construction and read-only afterwards.
 */
namespace VideoOS.EventServer.Common.Infrastructure.Session
{
    using System;
    using System.Collections.Concurrent;
    using Microsoft.Extensions.Logging;
    using VideoOS.Common.UserAuthentication;
    using static VideoOS.EventServer.Common.Domain.Logging.LogConstants;

    public class SessionCacheEventArgs : EventArgs
    {
        public SessionCacheEventArgs(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        public Guid SessionId { get; }
    }
}
