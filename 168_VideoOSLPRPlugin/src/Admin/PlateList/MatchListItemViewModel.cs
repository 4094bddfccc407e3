/*
 * Row model for a match list: Value holds the stored registration number or alias id, DisplayValue
 * the text to show, and new rows start empty and typed as a plate.
 */
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.PlateList
{
    internal class MatchListItemViewModel
    {
        public string DisplayValue { get; set; }

        public string Value { get; set; }

        public LicensePlateProperty[] Properties { get; set; }

        public MatchListItemType MatchListItemType { get; set; }

        public MatchListItemViewModel()
        {
            Value = string.Empty;
            DisplayValue = string.Empty;
            MatchListItemType = MatchListItemType.LicensePlate;
        }
    }
}
