/*
 * A response reporting HttpStatusCode.OK for the given command id.
 */
using System.Net;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class SuccessResponse : ResponseBase
    {
        public SuccessResponse(ulong commandId) : base(commandId, HttpStatusCode.OK)
        {
        }
    }
}
