using System;
using System.Net;

namespace VideoOS.Platform.SDK.Util
{
    /// <summary>
    /// Loads the site item (the top of a server's configuration) of a server.
    /// </summary>
    internal interface ISiteUtil
    {
        Item LoadSiteItem(bool secureOnly, Uri uri);
        Item LoadSiteItem(bool secureOnly, Uri uri, UserContext userContext);
        Item LoadSiteItem(bool secureOnly, Uri uri, CredentialCache credentialCache);
        Item LoadSiteItem(bool secureOnly, Uri uri, CredentialCache credentialCache, string serverType);
    }
}
