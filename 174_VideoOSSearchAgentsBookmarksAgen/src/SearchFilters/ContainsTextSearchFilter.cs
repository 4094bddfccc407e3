using System;
using System.ComponentModel;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.SearchAgents.BookmarksAgent.Properties;

namespace VideoOS.SearchAgents.BookmarksAgent.SearchFilters
{
    /// <summary>
    /// This search filter allows searching for bookmarks where the header or description field containst the search string
    /// </summary>
    public class ContainsTextSearchFilter : SearchFilter
    {
        /// <summary>
        /// This fixed id identifies the filter, so its values can be looked up again from the
        /// search criteria.
        /// </summary>
        private static Guid _id = new Guid("{B3F68B8B-1885-496F-9268-896A526F4151}");

        /// <summary>
        ///  Request configuration for search filter UI
        /// </summary>
        public override FilterConfigurationBase GetFilterConfiguration()
        {
            return new ContainsTextSearchFilterConfiguration();
        }

        /// <summary>
        /// CreateValue
        /// </summary>
        public override FilterValueBase CreateValue()
        {
            var val = new ContainsTextSearchFilterValue();
            // New values start from the same defaults as a reset: empty text and both fields
            // searched.
            ResetValue(val);
            return val;
        }

        /// <summary>
        /// ResetValue
        /// </summary>
        /// <param name="value"></param>
        public override void ResetValue(FilterValueBase value)
        {
            // Values of any other type are rejected instead of being ignored.
            if (!(value is ContainsTextSearchFilterValue specificValue))
            {
                throw new ArgumentException("Does not match expected type: " + typeof(ContainsTextSearchFilterValue).Name, nameof(value));
            }
            specificValue.Text = string.Empty;
            specificValue.WhereToSearchIn = WhereToSearchInEnum.HeaderAndDescription;
            return;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ContainsTextSearchFilter()
        {
            Id = _id;
            Name = Strings.ContainsTextSearchAttributeName;
            Description = Strings.ContainsTextSearchAttributeDescription;
        }
    }
}
