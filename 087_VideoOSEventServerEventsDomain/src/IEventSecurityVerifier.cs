/*
 * Decides whether a given BaseEvent must be verified.
 */
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain
{
    public interface IEventSecurityVerifier
    {
        bool HasToBeVerified(BaseEvent baseEvent);
    }
}
