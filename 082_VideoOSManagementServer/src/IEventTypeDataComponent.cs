using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to EventType gathering requests
    /// </summary>
    public interface IEventTypeDataComponent : System.IDisposable
    {
        /// <summary>
        /// Query all Event Types in the configuration
        /// </summary>
        IEnumerable<EventTypeData> QueryEventTypes();
    }
}
