/*
 * Builds an alarm-proxy condition that matches events whose camera id equals the given value,
 * passed through unchanged.
 */
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.SearchAgents.Event
{
    internal class CameraFilter : IEventFilter
    {
        public Condition SetValue(object value)
        {
            return new Condition
            {
                Target = Target.CameraIdAsGuid,
                Operator = Operator.SingleValue,
                Value = value
            };
        }
    }
}
