using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.SearchAgents.LPR.SearchAgent
{
    /// <summary>
    /// Restricts an event search to events whose category equals "LPR Event".
    /// </summary>
    public class LPREventFilter : IFilter
    {
        public SearchGroup Group { get; }

        public LPREventFilter()
        {
            Group = Filter.CreateGroup(LogicalOperator.And,
                Filter.CreateElement(Target.EventCategory,
                    SearchOperator.Equals,
                    "LPR Event"));
        }
    }
}
