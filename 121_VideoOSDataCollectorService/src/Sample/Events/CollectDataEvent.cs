/*
 * A notification carrying the timestamp that the counter sampling handlers use for one collection
 * pass.
 */
using VideoOS.DataCollector.Service.Common;

namespace VideoOS.DataCollector.Service.Sample.Events;

public class CollectDataEvent : BaseEvent
{
    public CollectDataEvent(DateTime item)
    {
        Item = item;
    }

    public DateTime Item { get; }
}
