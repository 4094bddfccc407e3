/*
 * Converts between state and event strings; the event form also takes a triggered flag and an
 * item.
 */
using VideoOS.EventServer.Common.Domain.Items;

namespace VideoOS.EventServer.Common.Domain
{
    public interface IStateEventConverter
    {
        string ConvertToEvent(string state, bool triggered, BaseItem item);
        string ConvertToState(string triggeringEvent);
    }
}
