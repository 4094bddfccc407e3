/*
 * Turns a StartSession into a pair of Guids, session id first and event id second. A missing or
 * empty string becomes Guid.Empty; other text goes to Guid.Parse, which throws on bad input.
 */
using System;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    internal class SessionMapper : ISessionMapper
    {
        public (Guid, Guid) FromProtocol(StartSession startSession)
        {
            return (FromString(startSession.SessionId), FromString(startSession.EventId));
        }
  
        private static Guid FromString(string guidString)
        {
            return !string.IsNullOrEmpty(guidString) ? Guid.Parse(guidString) : new Guid();
        }
    }
}
