using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels
{
    /// <summary>
    /// Provides access to the Style Aliases from all the CountryModuleWithLicensePlateStyles.
    /// </summary>
    public interface IPlateStyleAliasProvider
    {
        /// <summary>
        /// Returns the alias for the style code, or the code itself when it has no alias.
        /// </summary>
        string GetAliasOrStyle(string plateStyleCode);
        int GetAliasIdentifier(string plateStyleCode);
    }
}
