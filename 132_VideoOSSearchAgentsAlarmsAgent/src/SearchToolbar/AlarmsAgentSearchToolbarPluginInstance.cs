/*
 * Toolbar action instance whose Activate ignores the selected search results, shows a message box
 * and returns the default result; Init and Close do nothing.
 */
namespace VideoOS.SearchAgents.AlarmsAgent.SearchToolbar
{
    using System.Collections.Generic;
    using System.Windows;
    using VideoOS.Platform.Search;

    public class AlarmsAgentSearchToolbarPluginInstance: SearchToolbarPluginInstance
    {
        public override void Init()
        {
            
        }

        public override void Close()
        {
            
        }

        public override ActivateResult Activate(IEnumerable<SearchResultData> searchResults)
        {
            // The message box is modal, so Activate does not return until the user closes it.
            MessageBox.Show("Action clicked", "Action", MessageBoxButton.OK);
            return ActivateResult.Default;
        }
    }
}
