/*
 * Looks up license plate styles by code in a list copied at construction, taking the first style
 * whose Code equals the given code, compared ordinally.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;
using VideoOS.Utilities.Validation;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels
{
    public class PlateStyleAliasProvider: IPlateStyleAliasProvider
    {
        private readonly List<LicensePlateStyle> _allPlateStyles;

        public PlateStyleAliasProvider(IEnumerable<LicensePlateStyle> allPlateStyles)
        {
            allPlateStyles.NullCheck();
            _allPlateStyles = allPlateStyles.ToList();
        }

        public string GetAliasOrStyle(string plateStyleCode)
        {
            plateStyleCode.NullCheck();
            var plateStyle = _allPlateStyles.FirstOrDefault(s => s.Code.Equals(plateStyleCode));
            // An unknown code is returned unchanged, so callers always get displayable text.
            return plateStyle == null ? plateStyleCode : plateStyle.Style;
        }

        public int GetAliasIdentifier(string plateStyleCode)
        {
            plateStyleCode.NullCheck();
            var plateStyle = _allPlateStyles.FirstOrDefault(s => s.Code.Equals(plateStyleCode));
            // Returns 0 when no style matches or the style has no alias.
            return plateStyle?.LicensePlateStyleAlias?.PlateStyleAliasId ?? 0;
        }
    }
}
