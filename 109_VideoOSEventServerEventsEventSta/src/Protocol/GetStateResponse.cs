/*
 * Reply to getState. The constructor takes SerializableState items, and States exposes them as
 * platform State objects, beside the status and command id.
 */
using System.Collections.Generic;

using VideoOS.Platform.EventsAndState;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.Protocol
{
    public class GetStateResponse : ResponseBase
    {
        public IEnumerable<State> States { get; set; }

        public GetStateResponse(ulong commandId, int status, IEnumerable<SerializableState> states) : base(commandId, status)
        {
            States = states;
        }
    }
}
