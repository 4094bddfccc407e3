/*
 * Maps plate style codes to display text and alias identifiers by a linear search over a list of
 * styles captured at construction.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Utilities.Validation;

namespace VideoOS.LPR.Common.Platestyles
{
    public class PlateStyleAliasProvider : IPlateStyleAliasProvider
    {
        private readonly List<LicensePlateStyle> _allPlateStyles;

        public PlateStyleAliasProvider(IEnumerable<LicensePlateStyle> allPlateStyles)
        {
            allPlateStyles.NullCheck();

            // ToList takes a snapshot, so styles added to the source sequence later are not seen.
            _allPlateStyles = allPlateStyles.ToList();
        }

        public string GetAliasOrStyle(string plateStyleCode)
        {
            plateStyleCode.NullCheck();

            if (string.IsNullOrEmpty(plateStyleCode))
            {
                return "Unknown";
            }

            // The comparison is ordinal and case-sensitive, and the first matching style wins. An
            // unrecognised code is returned unchanged as its own display text.
            var licensePlateStyle = _allPlateStyles.FirstOrDefault(s => s.Code.Equals(plateStyleCode));
            if (licensePlateStyle == null)
            {
                return plateStyleCode;
            }
            return licensePlateStyle.Style;
        }

        public int GetAliasIdentifier(string plateStyleCode)
        {
            plateStyleCode.NullCheck();

            LicensePlateStyle licensePlateStyle = _allPlateStyles.FirstOrDefault(s => s.Code.Equals(plateStyleCode));
            // Zero stands for no alias. It is returned both for an unknown code and for a known
            // style that has no alias object.
            if (licensePlateStyle == null || licensePlateStyle.LicensePlateStyleAlias == null)
            {
                return 0;
            }
            return licensePlateStyle.LicensePlateStyleAlias.PlateStyleAliasId;
        }
    }
}
