/*
 * State subtype that passes type, source, state group and time to the base. GetStateResponse is
 * built with these states.
 */
using System;

using VideoOS.Platform.EventsAndState;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.Protocol
{
    public class SerializableState: State
    {

        public SerializableState(Guid Type, string Source, Guid? StateGroupId, DateTime Time) : base(Type, Source, StateGroupId, Time)
        {
        }
    }
}
