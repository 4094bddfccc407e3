/*
 * Base for free-text search filters: it offers a text box limited to 1000 characters and resets
 * values to an empty string.
 */
using System;
using VideoOS.Common.SearchAgents.Properties;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.Common.SearchAgents.SearchFilters
{
    public abstract class StringSearchFilter : SearchFilter<StringFilterValue>
    {
        public override FilterConfigurationBase GetFilterConfiguration()
        {
            return new TextBoxFilterConfiguration
            {
                MaxLength = 1000,
            };
        }

        public override void ResetValue(FilterValueBase value)
        {
            var stringFilterValue = value as StringFilterValue;
            // A null or non-string filter value throws ArgumentException, with a message formatted
            // with the expected type name, before Text is set.
            if (!(value is StringFilterValue))
            {
                throw new ArgumentException(
                    string.Format(Messages.FilterValueDoesNotMatchExpectedType, typeof(StringFilterValue).Name), nameof(value));
            }

            stringFilterValue.Text = string.Empty;
        }
    }
}
