/*
 * A notification that starts a rule sampling pass, carrying a DateTime set once at construction.
 */
using VideoOS.DataCollector.Service.Common;

namespace VideoOS.DataCollector.Service.Sample.Events;

public class SampleRulesEvent : BaseEvent
{
    public SampleRulesEvent(DateTime item)
    {
        Item = item;
    }

    public DateTime Item { get; }
}
