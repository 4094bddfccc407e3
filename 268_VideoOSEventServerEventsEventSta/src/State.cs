using System.Collections.Concurrent;
using System.Net.WebSockets;
using VideoOS.EventServer.Events.Infrastructure;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    /// <summary>
    /// Holds the state for an EventStatusSubscriptionWsApi invocation.
    /// </summary>
    public struct State
    {
        /// <summary>
        /// Holds a dummy variable.
        /// </summary>
        public int Dummy { get; set; }
    }
}
