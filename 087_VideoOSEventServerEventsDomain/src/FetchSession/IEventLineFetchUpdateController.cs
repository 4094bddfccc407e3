/*
 * Receives one updated event line or a batch of them.
 */
using System.Collections.Generic;
namespace VideoOS.EventServer.Events.Domain.FetchSession
{
    public interface IEventLineFetchUpdateController
    {
        void NewUpdateEvent(EventLine eventLine);
        void NewUpdateEvents(IEnumerable<EventLine> eventLines);
    }
}
