/*
 * When activated with any set of results, the action shows a modal message box and returns the
 * default result; Init and Close do nothing.
 */
using System.Collections.Generic;
using System.Windows;
using VideoOS.Platform.Search;

namespace VideoOS.SearchAgents.Alarm.SearchToolbar
{
    public class AlarmsAgentSearchToolbarPluginInstance : SearchToolbarPluginInstance
    {
        public override void Init()
        {
        }

        public override void Close()
        {
        }

        public override ActivateResult Activate(IEnumerable<SearchResultData> searchResults)
        {
            MessageBox.Show("Action clicked", "Action", MessageBoxButton.OK);
            return ActivateResult.Default;
        }
    }
}
