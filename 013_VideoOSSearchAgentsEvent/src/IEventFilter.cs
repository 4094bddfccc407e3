using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.SearchAgents.Event
{
    /// <summary>
    /// Builds the alarm-proxy Condition of one kind of event criterion from its value.
    /// </summary>
    internal interface IEventFilter
    {
        Condition SetValue(object value);
    }

    /// <summary>
    /// The kinds of event criteria that EventFilterConditionFactory turns into conditions.
    /// </summary>
    internal enum EventFilterType
    {
        Camera,
        From,
        To,
        Source,
        Id
    }
}
