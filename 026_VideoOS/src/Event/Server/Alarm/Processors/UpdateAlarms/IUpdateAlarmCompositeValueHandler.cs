/*
 * A handler that reports whether it can process an update dictionary, and then processes it.
 */
using System.Collections.Generic;

namespace VideoOS.Event.Server.Alarm.Processors.UpdateAlarms
{
    interface IUpdateAlarmCompositeValueHandler
    {
        bool CanHandle(Dictionary<string, string> updates);
        void Handle(Dictionary<string, string> updates);
    }
}
