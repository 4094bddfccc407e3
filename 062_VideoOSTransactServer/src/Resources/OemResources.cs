/*
 * Exposes three OEM branding strings, each looked up by a fixed key from one shared resource
 * package helper on every property read.
 */
using VideoOS.Transact.Common.Resources;

namespace VideoOS.Transact.Server.Resources
{
    internal static class OemResources
    {
        private static readonly OemResourcePackageHelper _resourcePackage = new OemResourcePackageHelper();

        public static string Manufacturer => _resourcePackage.GetResourceString("Manufacturer");
        public static string TransactProductName => _resourcePackage.GetResourceString("TransactProductName");
        public static string TransactProductNamePlain => _resourcePackage.GetResourceString("TransactProductNamePlain");
    }
}
