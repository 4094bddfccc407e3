using System.Linq;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// The filter of one event fetch session, as AlarmFetchSessionData holds the alarm filter.
    /// <remarks>Internal usage only within the EventCacheController, do not use elsewhere</remarks>
    /// </summary>
    public class EventFetchSessionData : FetchSessionData<EventFilter>
    {
        public EventFetchSessionData(EventFilter filter) : base(filter)
        {
        }

        /// <summary>
        /// Copies the filter one level deep, so the session keeps its conditions and orders when the
        /// filter manager changes its own; null arrays stay null.
        /// </summary>
        public override EventFilter Copy(EventFilter filter)
        {
            return new EventFilter
            {
                ExtensionData = filter.ExtensionData,
                Conditions = filter.Conditions?.Select(c => new Condition { Operator = c.Operator, Target = c.Target, Value = c.Value, ExtensionData = c.ExtensionData }).ToArray(),
                Orders = filter.Orders?.Select(o => new OrderBy { Order = o.Order, Target = o.Target, ExtensionData = o.ExtensionData }).ToArray()
            };
        }
    }
}
