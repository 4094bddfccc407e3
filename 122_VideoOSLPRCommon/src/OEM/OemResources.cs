/*
 * Exposes branding strings as static properties. Each getter passes no argument to
 * GetResourceString, so the compiler supplies the property name as the resource key. A missing key
 * comes back as the name in brackets.
 */
using System;
using System.IO;

namespace VideoOS.LPR.Common.OEM
{
    public static class OemResources
    {
        /// <summary>
        /// Shared by every property, so replacing it through the setter below changes all later
        /// reads.
        /// </summary>
        private static OemResourcePackageHelper _resourcePackage = new OemResourcePackageHelper(false);

        /// <summary>
        /// Replaces the default resource package helper
        /// </summary>
        /// <param name="oemResourcePackageHelper">The new resource package helper</param>
        public static void SetCustomOemResourcePackageHelper(OemResourcePackageHelper oemResourcePackageHelper)
        {
            _resourcePackage = oemResourcePackageHelper;
        }

        public static string CompanyNameShort => _resourcePackage.GetResourceString();
        public static string LPRProductNameShort => _resourcePackage.GetResourceString();

        /// <summary>
        /// Example: if CompanyNameShort is A and LPRProductNameShort is B, this gives
        /// CommonApplicationData\A\B, read fresh on each access.
        /// </summary>
        public static string DataDirectory => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CompanyNameShort, LPRProductNameShort);

        public static string LPRProductName => _resourcePackage.GetResourceString();
        public static string LPRProductNameFull => _resourcePackage.GetResourceString();
        public static string LPRServiceName => _resourcePackage.GetResourceString();
    }
}
