/*
 * Holds one shared OemResourcePackageHelper and uses it to supply application-wide names, each
 * looked up under its property's name. The default helper does not use the global resource file. A
 * custom helper set later affects every read after that.
 */
using System;
using System.IO;

namespace VideoOS.CUDAPlugin.Resources
{

internal static class OemResources
{
    private static OemResourcePackageHelper _resourcePackage = new OemResourcePackageHelper(false);

    public static void SetCustomOemResourcePackageHelper(OemResourcePackageHelper oemResourcePackageHelper)
    {
        _resourcePackage = oemResourcePackageHelper;
    }

    //Application wide resource items.
    public static string DataDirectory
    {
        get
        {
             // Builds the path as common application data, then the company short name, then the
             // application short name. Each part comes from its own resource lookup.
             return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CompanyNameShort, EventServerApplicationNameShort);
        }
    }

    public static string CompanyNameShort
    {
        get
        {
            return _resourcePackage.GetResourceString();
        }
    }

    public static string EventServerApplicationNameShort
    {
        get
        {
            return _resourcePackage.GetResourceString();
        }
    }


}
}
