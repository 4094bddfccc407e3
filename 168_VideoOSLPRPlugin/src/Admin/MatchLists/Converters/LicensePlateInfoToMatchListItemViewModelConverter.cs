/*
 * Maps between the LicensePlateInfo data contract and the MatchListItemViewModel used by match
 * list views. Convert keeps the raw RegistrationNumber as Value and works out DisplayValue from
 * the entry type: plates show the number itself, while alias entries hold an alias id in
 * RegistrationNumber and show the alias text found through the injected provider. ConvertBack
 * rebuilds the contract from Value, MatchListItemType and Properties only, so DisplayValue never
 * travels back.
 */
using System;
using System.Globalization;
using System.Linq;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.LicensePlateStyles.Aliases;

namespace VideoOS.LPR.Plugin.Admin.MatchLists.Converters
{
    internal sealed class LicensePlateInfoToMatchListItemViewModelConverter
    {
        private readonly ILicensePlateStyleAliasProvider _licensePlateStyleAliasProvider;

        internal LicensePlateInfoToMatchListItemViewModelConverter(ILicensePlateStyleAliasProvider licensePlateStyleAliasProvider)
        {
            _licensePlateStyleAliasProvider = licensePlateStyleAliasProvider;
        }

        public MatchListItemViewModel Convert(LicensePlateInfo licensePlateInfo)
        {
            return new MatchListItemViewModel
            {
                Value = licensePlateInfo.LicensePlate.RegistrationNumber,
                DisplayValue = GetShownValue(licensePlateInfo),
                Properties = licensePlateInfo.Properties,
                MatchListItemType = licensePlateInfo.LicensePlate.MatchListItemType
            };
        }

        public static LicensePlateInfo ConvertBack(MatchListItemViewModel matchListItemViewModel)
        {
            return new LicensePlateInfo
            {
                Properties = matchListItemViewModel.Properties,
                LicensePlate = new LicensePlate
                {
                    RegistrationNumber = matchListItemViewModel.Value,
                    MatchListItemType = matchListItemViewModel.MatchListItemType
                }
            };
        }

        private string GetShownValue(LicensePlateInfo licensePlateInfo)
        {
            switch (licensePlateInfo.LicensePlate.MatchListItemType)
            {
                case MatchListItemType.LicensePlate:
                    return licensePlateInfo.LicensePlate.RegistrationNumber;
                case MatchListItemType.Alias:
                    return GetAlias(licensePlateInfo.LicensePlate.RegistrationNumber);
                default:
                    // Any MatchListItemType other than LicensePlate and Alias is rejected, so a
                    // new enum member needs a case here first.
                    throw new NotSupportedException();
            }
        }

        private string GetAlias(string plateStyleAliasId)
        {
            // Get is called with no exclusions; each alias id is turned into an invariant-culture
            // string and compared ordinally, case included, with the stored registration number.
            var alias = _licensePlateStyleAliasProvider.Get().FirstOrDefault(s => s.PlateStyleAliasId.ToString(CultureInfo.InvariantCulture).Equals(plateStyleAliasId, StringComparison.Ordinal));

            // An unknown id or an alias with empty text falls back to showing the raw id.
            if (alias == null || string.IsNullOrEmpty(alias.Alias))
            {
                return plateStyleAliasId;
            }

            return alias.Alias;
        }
    }
}
