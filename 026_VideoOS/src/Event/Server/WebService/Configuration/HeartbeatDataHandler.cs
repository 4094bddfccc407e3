using System;
using System.Collections.Generic;

namespace VideoOS.Event.Server.WebService.Configuration
{
    /// <summary>
    /// contains callback method that receives the heart beat data below from the data holder in Main server 
    /// </summary>
    public interface HeartbeatDataHandler
    {
        /// <summary>
        /// Called with a batch of heartbeat data and a session id, not one item at a time.
        /// </summary>
        void Handle(IEnumerable<HeartbeatData> heartbeatData, Guid sessionId);
    }
}
