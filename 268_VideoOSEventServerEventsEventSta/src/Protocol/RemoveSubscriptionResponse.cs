/*
 * Reply carrying only the command id and numeric status inherited from ResponseBase, with no extra
 * fields.
 */
using System.Net;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class RemoveSubscriptionResponse : ResponseBase
    {
        public RemoveSubscriptionResponse(ulong commandId, HttpStatusCode statusCode) : base(commandId, statusCode)
        {
        }
    }
}
