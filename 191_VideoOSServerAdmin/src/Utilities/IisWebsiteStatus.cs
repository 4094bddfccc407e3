/*
 * Result states for a website check; Unknown comes first, so the default value is Unknown.
 */
namespace VideoOS.Server.Admin.Utilities
{
    public enum IisWebsiteStatus
    {
        Unknown,
        Valid,
        OtherSiteHttps,
        HttpsNotConfiguredCorrectly
    }

    
}
