/*
 * Builds the exclusive upper bound: events whose UTC timestamp is strictly before the given value,
 * so the end instant itself is excluded.
 */
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.SearchAgents.Event
{
    internal class TimestampToFilter : IEventFilter
    {
        public Condition SetValue(object value)
        {
            return new Condition
            {
                Target = Target.EventTimestampUtc,
                Operator = Operator.LessThan,
                Value = value
            };
        }
    }
}
