/*
 * Contract for turning a current-state record from the state service into an event entity.
 */
using VideoOS.Event.Server.Event.EventTypeProviders;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.Common.Integration.StateServiceRef;

namespace VideoOS.Event.Server.Communication.Corporate
{
    internal interface ICurrentStateToEventMapper
    {
        VideoOS.EventServer.Events.Domain.Entity.Event CurrentStateToEvent(CurrentState currentState);
    }
}
