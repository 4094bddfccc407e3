/*
 * Reply carrying a list of State entries, serialized as states next to the commandId and status
 * from ResponseBase.
 */
using System.Collections.Generic;
using System.Net;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class GetStateResponse : ResponseBase
    {
        public IEnumerable<State> States { get; set; }

        public GetStateResponse(ulong commandId, HttpStatusCode statusCode, IEnumerable<State> states) : base(commandId, statusCode)
        {
            States = states;
        }
    }
}
