using System;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.RuleEngine
{
    /// <summary>
    /// Interface for handling incoming events and passes them on to the rule engine and if needed store the events in the database.
    /// </summary>
    public interface IEventProcessor : IDisposable
    {
        /// <summary>
        /// Process the event streamed to the event server from other event sources, matching events against rules.
        /// </summary>
        /// <param name="baseEvent">Event</param>
        /// <param name="xpcoRuleSupport">Enables rule support for MeltaLio Corporate 8.2 and earlier</param>
        void ProcessEvent(BaseEvent baseEvent, bool xpcoRuleSupport);
    }
}
