/*
 * Base of a chain of handlers that rewrite an alarm update dictionary in place; by default each
 * one just passes the same dictionary to the next handler it holds.
 */
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Event.Server.Alarm.Processors.UpdateAlarms
{
    internal abstract class AbstractUpdateAlarmCompositeValueHandler : IUpdateAlarmCompositeValueHandler
    {
        protected readonly IUpdateAlarmCompositeValueHandler UpdateAlarmCompositeValueHandler;

        protected AbstractUpdateAlarmCompositeValueHandler(IUpdateAlarmCompositeValueHandler updateAlarmCompositeValueHandler)
        {
            UpdateAlarmCompositeValueHandler = updateAlarmCompositeValueHandler;
        }

        public virtual bool CanHandle(Dictionary<string, string> updates)
        {
            // Rejecting null or empty updates here spares subclasses a null check before they test
            // keys.
            return updates != null && updates.Any();
        }

        public virtual void Handle(Dictionary<string, string> updates)
        {
            // A null next handler ends the chain.
            UpdateAlarmCompositeValueHandler?.Handle(updates);
        }
    }
}
