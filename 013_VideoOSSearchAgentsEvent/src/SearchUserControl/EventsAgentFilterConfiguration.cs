/*
 * Declares an empty filter configuration type that EventsAgentSearchUserControlsPlugin matches to
 * create its checkbox edit control.
 */
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.SearchAgents.Event.SearchUserControl
{
    public class EventsAgentFilterConfiguration : FilterConfigurationBase
    {
        
    }

}
