using System;
using System.Collections.Generic;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;

namespace VideoOS.SearchAgents.BookmarksAgent.SearchFilters
{
    public class BookmarksAgentSearchUserControlPlugin : SearchUserControlsPlugin
    {
        /// <summary>
        /// Used to identify this UserControlsPlugin
        /// </summary>
        public override Guid Id { get; protected set; } = new Guid("{A4A03163-0B27-4094-89DA-47587F1B31B2}");

        /// <summary>
        /// Identify this UserControlsPlugin
        /// </summary>
        public override string Name { get; protected set; } = "BookmarksAgentSearchUserControlPlugin";

        /// <summary>
        /// UserControl that is created when the SearchSettings's FilterConfiguration are shown
        /// </summary>
        /// <param name="filterConfiguration">The SearchSettings FilterConfiguration object that defines the filter and how the result is shown for the SearchAgent</param>
        /// <returns></returns>
        public override SearchFilterEditControl CreateSearchFilterEditControl(FilterConfigurationBase filterConfiguration)
        {
            // Check that the filterConfiguration object type the correct type
            if (filterConfiguration is ContainsTextSearchFilterConfiguration)
            {
                // Only the text filter configuration has a custom control here. Every other
                // configuration is handled by the base class.
                return new ContainsTextSearchFilterEditControl();
            }
            return base.CreateSearchFilterEditControl(filterConfiguration);
        }

        /// <summary>
        /// This function is required to tell which search filters the UserControlsPlugin deals with.
        /// </summary>
        public override IEnumerable<Type> SearchFilterConfigurationTypes { get; protected set; } = new Type[]
        {
            typeof(ContainsTextSearchFilterConfiguration)
        };
        
        /// <summary>
        /// This function is required to tell which result UserControls the UserControlsPlugin deals with
        /// OBS: Not implemented in this example
        /// </summary>
        public override IEnumerable<Guid> SearchResultUserControlTypes { get; protected set; } = Array.Empty<Guid>();
    }
}
