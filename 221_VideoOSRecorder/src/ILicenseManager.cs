/*
 * Declares a check of whether a named feature is licensed.
 */
namespace VideoOS.Recorder
{
    internal interface ILicenseManager
    {
        bool IsFeatureLicensed(string featureName);
    }
}
