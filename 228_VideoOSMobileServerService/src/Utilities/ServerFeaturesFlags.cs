using VideoOS.Mobile.LoginThread;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Server.Service.Configuration;

namespace VideoOS.Mobile.Server.Service.Utilities
{
    /// <summary>
    /// The server's features as the system license grants them (LicenseWrapper), as the VMS version allows
    /// them, and as the configuration turns them on.
    /// </summary>
    internal static class ServerFeaturesFlags
    {
        public static bool AdaptiveStreamingEnabled() => LicenseWrapper.Instance.AdaptiveStreamingEnabled();

        public static bool DirectStreamingLiveEnabled() => LicenseWrapper.Instance.DirectStreamingEnabled();

        public static bool BookmarksEnabled() => LicenseWrapper.Instance.CheckBookmarks();

        public static bool SmartMapEnabled() => LicenseWrapper.Instance.SmartMapEnabled();

        public static bool TwoStepVerificationIsAllowed(bool log) => LicenseWrapper.Instance.CheckTwoStepVerification(log);

        /// <summary>
        /// Basic users (and the identity provider's pages) from VMS version 21 on.
        /// </summary>
        public static bool BasicUserManagementEnabled() =>
            SurveillanceServer.Instance.Version.Major >= SurveillanceServer.BasicUserManagementFlagVersion;

        /// <summary>
        /// Users of external identity providers from VMS version 22.3 on.
        /// </summary>
        public static bool ExternalUsersEnabled()
        {
            var version = SurveillanceServer.Instance.Version;
            return version.Major > SurveillanceServer.ExternalUsersFlagVersionMajor ||
                   version.Major == SurveillanceServer.ExternalUsersFlagVersionMajor && version.Minor >= SurveillanceServer.ExternalUsersFlagVersionMinor;
        }

        public static bool ProxyApiGatewayEnabled() => InternalConfig.Instance.ProxyApiGateway.IsEnabled;
    }
}
