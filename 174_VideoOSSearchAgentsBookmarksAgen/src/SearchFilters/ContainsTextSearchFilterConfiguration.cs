using VideoOS.Platform.Search.FilterConfigurations;

namespace VideoOS.SearchAgents.BookmarksAgent.SearchFilters
{
    /// <summary>
    /// This is the FilterConfiguration that is manipulated by the ContainsTextSearchFilterEditControl UserControl
    /// See ContainsTextSearchFilterEditControl.cs for more info
    /// </summary>
    public class ContainsTextSearchFilterConfiguration : FilterConfigurationBase
    { 
        /// <summary>
        /// Constructor, that sets the display mode in FilterConfigurationBase
        /// </summary>
        public ContainsTextSearchFilterConfiguration()
        {
            // This makes the edit control appear when the search scope changes or when the filter
            // is shown.
            DisplayMode = EditControlDisplayMode.OnScopeChangeOrShow;
        }
    }
}
