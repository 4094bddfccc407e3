/*
 * Declares a receiver for event lines that takes either a single line or a batch.
 */
using System.Collections.Generic;
using VideoOS.EventServer.Events.Infrastructure.Repository;

namespace VideoOS.EventServer.Events.Infrastructure
{
    public interface IEventLineFetchUpdateController
    {
        void NewUpdateEvent(EventLine eventLine);
        void NewUpdateEvents(IEnumerable<EventLine> eventLines);
    }
}
