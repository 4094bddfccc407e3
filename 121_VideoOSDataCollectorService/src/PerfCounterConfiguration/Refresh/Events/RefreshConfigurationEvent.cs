/*
 * Notification carrying a data collector configuration, handled by the installed services and live
 * counter refresh handlers, neither of which reads Item.
 */
using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.Events;

public class RefreshConfigurationEvent : BaseEvent
{
    public RefreshConfigurationEvent(DataCollectorConfiguration item)
    {
        Item = item;
    }

    public DataCollectorConfiguration Item { get; }
}
