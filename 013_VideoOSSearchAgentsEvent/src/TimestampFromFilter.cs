/*
 * Builds the inclusive lower bound of the search window: events whose UTC timestamp is at or after
 * the given value.
 */
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.SearchAgents.Event
{
    internal class TimestampFromFilter : IEventFilter
    {
        public Condition SetValue(object value)
        {
            return new Condition
            {
                Target = Target.EventTimestampUtc,
                Operator = Operator.GreaterThanOrEqualTo,
                Value = value
            };
        }
    }
}
