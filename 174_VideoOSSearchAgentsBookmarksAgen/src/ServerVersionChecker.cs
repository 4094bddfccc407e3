/*
 * Reports whether the current site's server is at least a given major.minor version and whether
 * the Smart Client is offline. The bookmark data source uses these checks to choose between
 * server-side field selection and local result filtering.
 */
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.SearchAgents.BookmarksAgent
{
    public static class ServerVersionChecker
    {
        public static bool IsVersionOrGreater(int majorVersion, int minorVersion)
        {
            LoginServerProductInfo serverProductInfo = EnvironmentManager.Instance.CurrentSite.ServerId.UserContext
                .GetLoginSettings(EnvironmentManager.Instance.CurrentSite)?.ServerProductInfo;
            if (serverProductInfo != null)
            {
                if (int.TryParse(serverProductInfo.MajorVersion, out var serverMajorVersion) &&
                    int.TryParse(serverProductInfo.MinorVersion, out var serverMinorVersion))
                {
                    // For example, asking for 22.2 gives true for a 23.0 server, since the major
                    // version is higher, and false for a 22.1 server.
                    if (serverMajorVersion > majorVersion ||
                        (serverMajorVersion == majorVersion && serverMinorVersion >= minorVersion))
                        return true;
                }
            }

            // Missing product info or non-numeric version parts also end here.
            return false;
        }

        public static bool IsSmartClientInOfflineMode => EnvironmentManager.Instance.SmartClientInOfflineMode;
    }
}
