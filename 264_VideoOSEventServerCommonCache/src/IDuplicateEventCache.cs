/*
 * Declares a contract for checking event statuses against a cache, with start and close calls.
 */
extern alias Integration;
using Integration::VideoOS.Event.Server.Utils;

namespace VideoOS.EventServer.Common.Cache
{
    public interface IDuplicateEventCache
    {
        bool Contains(IEventStatus eventStatus);

        void Start();

        void Close();
    }
}
