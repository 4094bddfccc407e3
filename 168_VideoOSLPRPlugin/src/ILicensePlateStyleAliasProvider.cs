using System.Collections.Generic;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin
{
    /// <summary>
    /// An interface for exposing access to LicensePlateStyleAlias values.
    /// </summary>
    internal interface ILicensePlateStyleAliasProvider
    {
        /// <summary>
        /// Items passed in except are left out of the result; null leaves nothing out.
        /// </summary>
        IEnumerable<LicensePlateStyleAlias> Get(IEnumerable<LicensePlateStyleAlias> except = null);
    }
}
