using System.Collections.Generic;
using System.Windows;
using VideoOS.Platform.Search;

namespace VideoOS.SearchAgents.Event.SearchToolbar
{

    //Optional, defining the controls for your search agent. Add implementation of SearchToolbarPlugin here
    //If you want to add some plugin buttons to your search results, implement SearchToolbarPlugin base class
    public class EventsAgentSearchToolbarPluginInstance : SearchToolbarPluginInstance
    {
        public override void Init()
        {
        }

        public override void Close()
        {
        }

        /// <summary>
        /// Ignores the selected results and only shows a message box, then returns the default
        /// result.
        /// </summary>
        public override ActivateResult Activate(IEnumerable<SearchResultData> searchResults)
        {
            MessageBox.Show("Action clicked", "Action", MessageBoxButton.OK);
            return ActivateResult.Default;
        }
    }
}
