using System;
using System.Collections.Generic;
using VideoOS.Platform.EventsAndState;

namespace VideoOS.Platform.Common.EventsAndState.Protocol
{
    /// <summary>
    /// Response listing the current states.
    /// </summary>
    public class GetStateResponse : ResponseBase
    {
        public GetStateResponse(ulong commandId, int status, IEnumerable<SerializableState> states) : base(commandId, status)
        {
            States = states;
        }

        public IEnumerable<State> States { get; set; }
    }

    /// <summary>
    /// State type that JSON can construct through its public constructor.
    /// </summary>
    public class SerializableState : State
    {
        public SerializableState(Guid Type, string Source, Guid? StateGroupId, DateTime Time) : base(Type, Source, StateGroupId, Time)
        {
        }
    }
}
