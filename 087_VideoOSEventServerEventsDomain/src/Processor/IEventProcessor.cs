/*
 * Processes single events or collections, in both BaseEvent and domain Event form. Every call
 * carries an xpcoRuleSupport flag, and the processor is disposable.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.Processor
{
    public interface IEventProcessor : IDisposable
    {
        void ProcessBaseEvent(BaseEvent baseEvent, bool xpcoRuleSupport);
        void ProcessBaseEvents(ICollection<BaseEvent> baseEvents, bool xpcoRuleSupport);
        void ProcessEvent(Event newEvent, bool xpcoRuleSupport);
        void ProcessEvents(ICollection<Event> events, bool xpcoRuleSupport);
    }
}
