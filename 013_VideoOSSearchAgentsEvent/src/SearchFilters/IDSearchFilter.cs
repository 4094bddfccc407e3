using System;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.SearchAgents.Event.Properties;

namespace VideoOS.SearchAgents.Event.SearchFilters
{
    //implement your filter - complete public interface SearchFilter API
    internal class IDSearchFilter : SearchFilter
    {
        //constructor should create SearchFilter with some random Guid and all required filter properties (like minConfidence, maxConfidence)
        public IDSearchFilter()
        {
            // Static Guid so the filter keeps the same identity in every instance and session.
            Id = _id;
            Name = Strings.IDSearchAttributeName;
            Description = Strings.IDSearchAttributeDescription;
        }
        private static readonly Guid _id = new Guid("{D7CFD47F-7248-4A8A-9B49-5F3A7590CACF}");

        //this method creates instance of FilterConfigurationBase that will be used for rendering SearchFilter
        public override FilterConfigurationBase GetFilterConfiguration()
        {
            // Free text up to 1000 characters; EventProvider checks later that it parses as an
            // int.
            return new TextBoxFilterConfiguration
            {
                MaxLength = 1000,
                DisplayMode = EditControlDisplayMode.Both
            };
        }

        //creates new instance of FilterValue for the current filter
        public override FilterValueBase CreateValue()
        {
            var value = new StringFilterValue();
            // New values start from the same reset state as a cleared filter.
            ResetValue(value);
            return value;
        }

        //reset filter value to the default
        public override void ResetValue(FilterValueBase value)
        {
            var stringFilterValue = value as StringFilterValue;
            // A value of another type throws rather than being silently ignored, since the
            // empty-text default only fits strings.
            if (!(value is StringFilterValue))
            {
                throw new ArgumentException(String.Format(
                    Strings.FilterValueDoesNotMatchExpectedType,
                    typeof(StringFilterValue).Name), nameof(value));
            }

            // Empty text means no event-number condition is added to the search.
            stringFilterValue.Text = string.Empty;
        }
    }
}
