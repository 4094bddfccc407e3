/*
 * Handler contract over a string update dictionary: CanHandle decides whether the updates apply,
 * and Handle processes them.
 */
using System.Collections.Generic;

namespace VideoOS.EventServer.Alarms.Infrastructure.Processors.UpdateAlarms
{
    public interface IUpdateAlarmCompositeValueHandler
    {
        bool CanHandle(Dictionary<string, string> updates);
        void Handle(Dictionary<string, string> updates);
    }
}
