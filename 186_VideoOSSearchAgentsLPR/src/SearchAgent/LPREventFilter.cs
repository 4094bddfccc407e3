using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.SearchAgents.LPR.SearchAgent
{
    /// <summary>
    /// Restricts an event search to events whose type is "LPR Event".
    /// </summary>
    public class LPREventFilter : IFilter
    {
        public SearchGroup Group { get; }

        public LPREventFilter()
        {
            Group = Filter.CreateGroup(LogicalOperator.And,
                Filter.CreateElement(Target.Type,
                    SearchOperator.Equals,
                    "LPR Event"));
        }
    }
}
