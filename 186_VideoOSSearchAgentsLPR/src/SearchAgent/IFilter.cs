/*
 * Contract for a filter that exposes its search criteria as a SearchGroup.
 */
using VideoOS.EventServer.Communication.AlarmClient;

namespace VideoOS.SearchAgents.LPR.SearchAgent
{
    public interface IFilter
    {
        SearchGroup Group { get; }
    }
}
