/*
 * Exposes manufacturer and product-name display strings as static read-only properties. Each
 * getter looks up its key in one shared OemResourcePackageHelper, created when the class is first
 * used. This class caches no string, so every read repeats the lookup.
 */
namespace VideoOS.Transact.ClientPlugin.Resources
{
    using VideoOS.Transact.Common.Resources;

    internal static class OemResources
    {
        static OemResourcePackageHelper _resourcePackage = new OemResourcePackageHelper();

        public static string Manufacturer
        {
            get { return _resourcePackage.GetResourceString("Manufacturer"); }
        }

        public static string TransactProductName
        {
            get { return _resourcePackage.GetResourceString("TransactProductName"); }
        }

        public static string TransactProductNameShort
        {
            get { return _resourcePackage.GetResourceString("TransactProductNameShort"); }
        }

        public static string TransactProductNamePlain
        {
            get { return _resourcePackage.GetResourceString("TransactProductNamePlain"); }
        }
    }
}
