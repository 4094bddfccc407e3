using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Common.SoapApi.Configuration
{
    /// <summary>
    /// Receives the heartbeat data that a client sends with its heartbeat to the configuration
    /// service, together with the client's session id.
    /// </summary>
    public interface IHeartbeatDataHandler
    {
        void Handle(IEnumerable<HeartbeatData> heartbeatData, Guid sessionId);
    }
}
