/*
 * Cache with start and close calls that tells whether an event status is already held.
 */
extern alias Integration;
using VideoOS.Event.Server.Utils;
using Integration::VideoOS.Event.Server.Utils;

namespace VideoOS.Event.Server.Communication.Corporate
{
    public interface IDuplicateEventCache
    {
        bool Contains(IEventStatus eventStatus);
        void Start();
        void Close();
    }
}
