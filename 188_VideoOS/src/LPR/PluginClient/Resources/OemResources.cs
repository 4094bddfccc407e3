/*
 * Supplies the manufacturer and product name strings by looking them up by key in an OEM resource
 * package helper, which callers may swap out through the setter.
 */
using VideoOS.LPR.Common.OEM;

namespace VideoOS.LPR.PluginClient.Resources
{
    internal static class OemResources
    {
        private static OemResourcePackageHelper _resourcePackage = new OemResourcePackageHelper(true);

        /// <summary>
        /// Both properties read the field on every access, so a helper set here applies to all
        /// later lookups.
        /// </summary>
        public static void SetCustomOemResourcePackageHelper(OemResourcePackageHelper oemResourcePackageHelper)
        {
            _resourcePackage = oemResourcePackageHelper;
        }

        public static string Manufacturer
        {
            get { return _resourcePackage.GetResourceString("Manufacturer"); }
        }

        public static string LPRProductName
        {
            get { return _resourcePackage.GetResourceString("LPRProductName"); }
        }
    }
}
