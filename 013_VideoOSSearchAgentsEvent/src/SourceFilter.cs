/*
 * Builds a condition matching event source names against the given value using wildcard string
 * comparison rather than exact equality.
 */
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.SearchAgents.Event
{
    internal class SourceFilter : IEventFilter
    {
        public Condition SetValue(object value)
        {
            return new Condition
            {
                Target = Target.SourceName,
                Operator = Operator.WildcardString,
                Value = value
            };
        }
    }
}
