/*
 * Notification carrying a single rule state change; it only exposes the StateChangeData given to
 * its constructor.
 */
using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Rule.Entities.State;

namespace VideoOS.DataCollector.Service.Rule.Events;

public class StateChangeEvent : BaseEvent
{
   public StateChangeEvent(StateChangeData stateChange)
   {
      this.StateChange = stateChange;
   }

   public StateChangeData StateChange { get; }
}
