/*
 * Supplies license plate style aliases; Get can take aliases to exclude, and that argument
 * defaults to null.
 */
using System.Collections.Generic;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.LicensePlateStyles.Aliases
{
    internal interface ILicensePlateStyleAliasProvider
    {
        IEnumerable<LicensePlateStyleAlias> Get(IEnumerable<LicensePlateStyleAlias> except = null);
    }
}
