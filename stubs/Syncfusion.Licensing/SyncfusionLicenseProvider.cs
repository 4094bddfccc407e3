// Stand-in for Syncfusion.Licensing.SyncfusionLicenseProvider: a program registers its Syncfusion
// licence key here before it uses Syncfusion controls. The stand-in registers nothing.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
