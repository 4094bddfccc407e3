/*
 * Empty configuration type; the user-controls plugin maps it to the checkbox edit control.
 */
using VideoOS.Platform;
using VideoOS.Platform.Search.FilterConfigurations;

namespace VideoOS.SearchAgents.Alarm.SearchUserControl
{
    public class AlarmsAgentFilterConfiguration : FilterConfigurationBase
    {
    }
}
