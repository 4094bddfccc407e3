/*
 * A search filter shown as a single checkbox whose value is a BoolFilterValue. New values start
 * unchecked through ResetValue, and any value of another type is rejected.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.SearchAgents.BookmarksAgent.Properties;

namespace VideoOS.SearchAgents.BookmarksAgent.SearchFilters
{
    public class MyBookmarksOnlySearchFilter : SearchFilter
    {
        /// <summary>
        /// The field is static, so every instance of this filter carries the same Id.
        /// </summary>
        private static Guid _id = new Guid("{7F5C8B68-012B-4B17-B84D-34358E4B72B0}");
        
        public MyBookmarksOnlySearchFilter()
        {
            Id = _id;
            Name = Strings.MyBookmarksOnlySearchAttributeName;
            Description = Strings.MyBookmarksOnlySearchAttributeDescription;
        }

        public override FilterConfigurationBase GetFilterConfiguration()
        {
            return new CheckBoxFilterConfiguration
            {
                CheckBoxTextValue = Strings.MyBookmarksOnlySearchAttributeCheckBoxValue
            };
        }

        public override FilterValueBase CreateValue()
        {
            var value = new BoolFilterValue();
            // CreateValue reuses ResetValue so that new values and reset values start from the
            // same unchecked state.
            ResetValue(value);
            return value;
        }

        public override void ResetValue(FilterValueBase value)
        {
            var bodValue = value as BoolFilterValue;
            // This branch also catches a null argument, because the as cast yields null.
            if (bodValue == null)
            {
                throw new ArgumentException("Does not match expected type: " + typeof(BoolFilterValue).Name, nameof(value));
            }

            bodValue.Value = false;
        }
    }
}
