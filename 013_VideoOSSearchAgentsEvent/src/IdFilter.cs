/*
 * Builds a condition matching an event's local id to the given value, which EventProvider passes
 * as a validated integer string.
 */
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.SearchAgents.Event
{
    internal class IdFilter : IEventFilter
    {
        public Condition SetValue(object value)
        {
            return new Condition
            {
                Target = Target.LocalId,
                Operator = Operator.SingleValue,
                Value = value
            };
        }
    }
}
