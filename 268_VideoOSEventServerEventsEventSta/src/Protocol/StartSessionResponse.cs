/*
 * Response to a session start. ResponseBase carries the command id and status, and this class adds
 * the session id and the inactivity timeout in seconds; all are set once in the constructor.
 */
using System;
using System.Net;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class StartSessionResponse : ResponseBase
    {
        public StartSessionResponse(ulong commandId, HttpStatusCode statusCode, Guid sessionId, int inactiveTimeoutSeconds):base(commandId, statusCode)
        {
            SessionId = sessionId;
            InactiveTimeoutSeconds = inactiveTimeoutSeconds;
        }

        public Guid SessionId { get; }
        public int InactiveTimeoutSeconds { get; }
    }
}
