/*
 * Defines a text search filter whose value is a StringFilterValue edited in a text box, limited to
 * 1000 characters unless another maximum is passed in.
 */
using System;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.MetadataSearch.Plugin.Search.Filters
{
    class FreeTextSearchFilter : SearchFilter
    {
        private int _maxLength;

        public FreeTextSearchFilter() : this(maxLength: 1000)
        {
        }

        public FreeTextSearchFilter(int maxLength)
        {
            _maxLength = maxLength;
        }

        public override FilterValueBase CreateValue()
        {
            return new StringFilterValue();
        }

        public override FilterConfigurationBase GetFilterConfiguration()
        {
            // The limit reaches only the text box configuration; the filter itself does not check
            // the length of a value.
            return new TextBoxFilterConfiguration() {MaxLength = _maxLength};
        }

        public override void ResetValue(FilterValueBase value)
        {
            // Resetting accepts only the StringFilterValue type that CreateValue produces, and
            // clears its text to an empty string.
            if (!(value is StringFilterValue stringValue))
            {
                throw new ArgumentException($"Does not match expected type: {nameof(StringFilterValue)}", nameof(value));
            }
            stringValue.Text = string.Empty;
        }
    }
}
