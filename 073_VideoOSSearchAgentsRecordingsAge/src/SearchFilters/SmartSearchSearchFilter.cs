/*
 * Defines a search filter whose value is a list of region selections. New values are created
 * through ResetValue, so they start with no selections. The display text counts only the
 * selections whose Mask string contains the character "0", and picks a none, single or formatted
 * plural summary from that count.
 */
using System;
using System.Globalization;
using System.Linq;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.SearchAgents.RecordingsAgent.Properties;
using VideoOS.SearchAgents.Shared;

namespace VideoOS.SearchAgents.RecordingsAgent.SearchFilters
{
    public class SmartSearchSearchFilter : SearchFilter
    {
        /// <summary>
        /// This fixed identifier is assigned to Id in the constructor, so every instance of this
        /// filter reports the same Id.
        /// </summary>
        private static readonly Guid _id = new Guid("{0F2D2771-2758-4D76-98CA-1AFB78E47EEE}");

        public SmartSearchSearchFilter()
        {
            Id = _id;
            Name = Strings.SmartSearchSearchFilterName;
            Description = Strings.SmartSearchSearchFilterDescription;
            UsesScopeItems = true;
        }

        public override FilterConfigurationBase GetFilterConfiguration()
        {
            return new SmartSearchFilterConfiguration();
        }

        public override FilterValueBase CreateValue()
        {
            var value = new SmartSearchFilterValue();
            // CreateValue relies on ResetValue to clear Selections, so a freshly created value
            // always starts with zero selections.
            ResetValue(value);
            return value;
        }

        public override void ResetValue(FilterValueBase value)
        {
            var smartSearchValue = value as SmartSearchFilterValue;
            // A null value or one of another type fails this check and throws ArgumentException
            // before Selections is touched.
            if (!(value is SmartSearchFilterValue))
            {
                throw new ArgumentException(
                    "Does not match expected type: " + typeof(SmartSearchFilterValue).Name, nameof(value));
            }
            smartSearchValue.Selections.Clear();
        }

        public override string GetDisplayValue(FilterValueBase value)
        {
            if (value is SmartSearchFilterValue smartSearchValue)
            {
                // Only selections whose Mask contains a '0' are counted; e.g. three selections
                // where one mask has no '0' give 2, which takes the default branch and formats the
                // plural summary with 2.
                var selections = smartSearchValue.Selections.Count(s => s.Mask.Contains("0"));
                switch (selections)
                {
                    case 0:
                        return Strings.MotionsSequencesSmartSearchAttributeSummaryNone;
                    case 1:
                        return Strings.MotionsSequencesSmartSearchAttributeSummarySingle;
                    default:
                        return string.Format(CultureInfo.CurrentCulture, Strings.MotionsSequencesSmartSearchAttributeSummary,
                            selections);
                }
            }

            // Values of any other type fall back to the base class display text.
            return base.GetDisplayValue(value);
        }
    }
}
