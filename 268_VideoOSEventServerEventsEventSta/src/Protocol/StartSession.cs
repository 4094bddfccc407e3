/*
 * Command with optional sessionId and eventId strings; each must be missing, empty or a parseable
 * Guid to pass validation.
 */
using Newtonsoft.Json.Linq;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class StartSession : CommandBase
    {
        public string SessionId { get; set; }
        public string EventId { get; set; }

        public override bool IsValid()
        {
            return SessionId.IsGuidOrEmpty() && EventId.IsGuidOrEmpty();
        }
    }
}
