/*
 * Maps license plate records from the service contracts to list-row view models and back. Convert
 * copies the registration number, properties and item type, and computes the text to show. Plate
 * entries show their number. Alias entries treat the registration number as an alias id and look
 * up the alias name through the injected provider. ConvertBack rebuilds the record from the row's
 * Value, properties and type only, so DisplayValue is never sent back and is recomputed on the
 * next Convert.
 */
using System;
using System.Linq;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.PlateList.Converters
{
    internal sealed class LicensePlateInfoToMatchListItemViewModelConverter
    {
        private readonly ILicensePlateStyleAliasProvider _licensePlateStyleAliasProvider;

        internal LicensePlateInfoToMatchListItemViewModelConverter(
            ILicensePlateStyleAliasProvider licensePlateStyleAliasProvider)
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

        public LicensePlateInfo ConvertBack(MatchListItemViewModel matchListItemViewModel)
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
            // Any item type other than these two throws, so Convert fails for such a record.
            switch (licensePlateInfo.LicensePlate.MatchListItemType)
            {
                case MatchListItemType.LicensePlate:
                    return licensePlateInfo.LicensePlate.RegistrationNumber;
                case MatchListItemType.Alias:
                    return GetAlias(licensePlateInfo.LicensePlate.RegistrationNumber);
                default:
                    throw new NotSupportedException();
            }
        }

        private string GetAlias(string plateStyleAliasId)
        {
            // Each alias id is compared as text with the stored value; for example, a stored id
            // string matches only an alias whose id's ToString gives exactly the same characters.
            var alias = _licensePlateStyleAliasProvider.Get(null).FirstOrDefault(s =>
                s.PlateStyleAliasId.ToString().Equals(plateStyleAliasId));
            // With no match, or a match whose alias is null or empty, the raw id is shown instead
            // of a blank cell.
            if (alias == null || string.IsNullOrEmpty(alias.Alias)) return plateStyleAliasId;
            return alias.Alias;
        }
    }
}
