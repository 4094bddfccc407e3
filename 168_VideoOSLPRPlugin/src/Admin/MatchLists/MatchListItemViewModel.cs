/*
 * Holds one match list row's display text, raw value, custom field values and item type; new
 * instances start with empty strings, the LicensePlate type and null Properties.
 */
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    internal class MatchListItemViewModel
    {
        public MatchListItemViewModel()
        {
            Value = string.Empty;
            DisplayValue = string.Empty;
            MatchListItemType = MatchListItemType.LicensePlate;
        }

        public string DisplayValue { get; set; }

        public string Value { get; set; }

        public LicensePlateProperty[] Properties { get; set; }

        public MatchListItemType MatchListItemType { get; set; }
    }
}
