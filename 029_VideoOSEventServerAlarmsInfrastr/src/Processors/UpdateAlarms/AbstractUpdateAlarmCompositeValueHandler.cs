/*
 * Base link of a handler chain that processes an alarm update dictionary; each handler holds the
 * next one and forwards the same dictionary to it.
 */
using System.Collections.Generic;
using VideoOS.EventServer.Alarms.Infrastructure.Entities;
using VideoOS.EventServer.Alarms.Infrastructure.Strategies;

namespace VideoOS.EventServer.Alarms.Infrastructure.Processors.UpdateAlarms
{
    public abstract class AbstractUpdateAlarmCompositeValueHandler : IUpdateAlarmCompositeValueHandler
    {
        protected readonly IUpdateAlarmCompositeValueHandler UpdateAlarmCompositeValueHandler; 

        protected AbstractUpdateAlarmCompositeValueHandler(IUpdateAlarmCompositeValueHandler updateAlarmCompositeValueHandler)
        {
            UpdateAlarmCompositeValueHandler = updateAlarmCompositeValueHandler;
        }

        /// <summary>
        /// Rejects null or empty dictionaries; subclasses add their own key checks on top of this.
        /// </summary>
        public virtual bool CanHandle(Dictionary<string, string> updates)
        {
            return updates != null && updates.Count > 0;
        }

        public virtual void Handle(Dictionary<string, string> updates)
        {
            // A null next handler ends the chain.
            UpdateAlarmCompositeValueHandler?.Handle(updates);
        }
    }
}
