/*
 * Configuration type with no state of its own; the user controls plugin checks for it to choose
 * the checkbox edit control.
 */
namespace VideoOS.SearchAgents.AlarmsAgent.SearchUserControl
{
    using VideoOS.Platform.Search.FilterConfigurations;

    public class AlarmsAgentFilterConfiguration: FilterConfigurationBase
    {
        public AlarmsAgentFilterConfiguration()
        {
        }

    }
}
