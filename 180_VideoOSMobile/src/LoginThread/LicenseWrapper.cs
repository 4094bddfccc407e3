using System;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Utilities;
using VideoOS.Platform;

namespace VideoOS.Mobile.LoginThread
{
    /// <summary>
    /// A wrapper around VideoOS.Platform.EnvironmentManager.Instance.SystemLicense that
    /// handles the different types of clients.
    /// </summary>
    public class LicenseWrapper
    {
        /// <summary>
        /// String identifier for TwoStepVerification feature flag
        /// </summary>
        public const string TwoStepVerification = "TwoStepVerification";
        /// <summary>
        /// String identifier for ManageAlarms feature flag
        /// </summary>
        public const string ManageAlarms = "ManageAlarms";
        /// <summary>
        /// String identifier for PreventMobileLogin feature flag
        /// </summary>
        public const string PreventMobileLogin = "PreventMobileLogin";
        /// <summary>
        /// String identifier for MobileLogin feature flag
        /// </summary>
        public const string MobileLogin = "MobileLogin";
        /// <summary>
        /// String identifier for Online feature flag
        /// </summary>
        public const string Online = "Online";
        /// <summary>
        /// String identifier for OnlineExpiration feature flag
        /// </summary>
        public const string OnlineExpiration = "OnlineExpiration";
        /// <summary>
        /// String identifier for DirectStreaming feature flag
        /// </summary>
        public const string DirectStreaming = "DirectStreaming";
        /// <summary>
        /// String identifier for AdaptiveStreaming feature flag
        /// </summary>
        public const string AdaptiveStreaming = "AdaptiveStreaming";
        /// <summary>
        /// String identifier for Bookmarking feature flag
        /// </summary>
        public const string Bookmarking = "Bookmarking";
        /// <summary>
        /// String identifier for SmartMap feature flag
        /// </summary>
        public const string SmartMap = "SmartMap";

        private LicenseWrapper() { }

        /// <summary>
        /// Singleton instances of the Wrapper
        /// </summary>
        public static readonly LicenseWrapper Instance = new LicenseWrapper();

        /// <summary>
        /// Should VideoOS.Mobile ignore the SystemLicense property PreventMobileLogin
        /// </summary>
        /// <returns>a boolean</returns>
        public bool CheckPreventMobileLogin()
        {
            // A missing SystemLicense or FeatureFlags throws here. Debug flags cannot override
            // this result.
            var preventMobileLogin = EnvironmentManager.Instance.SystemLicense.FeatureFlags.Contains(PreventMobileLogin);
            Logger.Instance.Log(LogContent.Debug, "LicenseWrapper", "PreventMobileLogin is " + preventMobileLogin);
            return preventMobileLogin;
        }

        /// <summary>
        /// Should VideoOS.Mobile ignore the SystemLicense property MobileLogin
        /// </summary>
        /// <returns>a boolean</returns>
        public bool CheckMobileLogin()
        {
            var login = EnvironmentManager.Instance.SystemLicense.FeatureFlags.Contains(MobileLogin);
            Logger.Instance.Log(LogContent.Debug, "LicenseWrapper", "Login is " + login);

            // The debug flag can only turn login on; it can never turn it off.
            login |= DebugFeatureFlags.Instance.MobileEnabled;

            return login;
        }

        /// <summary>
        /// Check if Bookmarks are licensed
        /// </summary>
        /// <returns>a boolean</returns>
        public bool CheckBookmarks()
        {
            var bookmarksEnabled = EnvironmentManager.Instance.SystemLicense.FeatureFlags.Contains(Bookmarking);
            Logger.Instance.Log(LogContent.Debug, "LicenseWrapper", "CheckBookmarks is " + bookmarksEnabled);
            return bookmarksEnabled;
        }

        /// <summary>
        /// Should VideoOS.Mobile check the SystemLicense property TwoStepVerification
        /// </summary>
        /// <param name="log"></param>
        /// <returns>a boolean</returns>
        public bool CheckTwoStepVerification(bool log = true)
        {
            var twoStepVerification = EnvironmentManager.Instance.SystemLicense.FeatureFlags.Contains(TwoStepVerification);
            if (log)
            {
                Logger.Instance.Log(LogContent.Debug, "LicenseWrapper", "CheckTwoStepVerification is " + twoStepVerification);
            }
            return twoStepVerification;
        }

        /// <summary>
        /// Should VideoOS.Mobile check the SystemLicense property ManageAlarms
        /// </summary>
        /// <param name="log"></param>
        /// <returns>a boolean</returns>
        public bool CheckAlarms(bool log = true)
        {
            var manageAlarms = EnvironmentManager.Instance.SystemLicense.FeatureFlags.Contains(ManageAlarms);
            if (log)
            {
                Logger.Instance.Log(LogContent.Debug, "LicenseWrapper", "ManageAlarms is " + manageAlarms);
            }
            return manageAlarms;
        }

        /// <summary>
        /// The local named expired actually holds the opposite: true means the expiry time is still
        /// in the future.
        /// </summary>
        private bool LicenseNotExpired()
        {
            bool expired = false;
            var dictionary = EnvironmentManager.Instance.SystemLicense.ExpirationDateTimes;
            // A license without an OnlineExpiration entry counts as expired, so these features are
            // off unless a debug flag enables them.
            if (dictionary != null && dictionary.ContainsKey(OnlineExpiration))
            {
                // The expiry time is compared with UtcNow, so stored expiry times need to be in
                // UTC.
                expired |= dictionary[OnlineExpiration] > DateTime.UtcNow;
            }

            Logger.Instance.Log(LogContent.Debug, "LicenseWrapper", "OnlineExpiration is " + expired);
            return expired;
        }

        /// <summary>
        /// Should ABS be enabled - given this particular system license
        /// </summary>
        /// <returns>a boolean</returns>
        public bool SmartConnectEnabled()
        {
            // The non-short-circuit | always evaluates both sides, so the expiry check is logged
            // even when the debug flag is set.
            return LicenseNotExpired() | DebugFeatureFlags.Instance.AbsEnabled;
        }

        /// <summary>
        /// Should Push Notifications be enabled - given this particular system license
        /// </summary>
        /// <returns>a boolean</returns>
        public bool PushNotificationsEnabled()
        {
            return LicenseNotExpired() | DebugFeatureFlags.Instance.PushEnabled;
        }

        /// <summary>
        /// Is direct streaming enabled either via debug flags or license
        /// </summary>
        /// <returns>a boolean</returns>
        public bool DirectStreamingEnabled()
        {
            return EnvironmentManager.Instance.SystemLicense.FeatureFlags.Contains(DirectStreaming) ||
                   DebugFeatureFlags.Instance.DirectStreamingEnabled;
        }

        /// <summary>
        /// Is adaptive streaming enabled either via debug flags or license
        /// </summary>
        /// <returns>a boolean</returns>
        public bool AdaptiveStreamingEnabled()
        {
            return EnvironmentManager.Instance.SystemLicense.FeatureFlags.Contains(AdaptiveStreaming) ||
                   DebugFeatureFlags.Instance.AdaptiveStreamingEnabled;
        }

        /// <summary>
        /// Is SmartMap enabled either via debug flags or license
        /// </summary>
        /// <returns>a boolean</returns>
        public bool SmartMapEnabled()
        {
            return EnvironmentManager.Instance.SystemLicense.FeatureFlags.Contains(SmartMap) ||
                   DebugFeatureFlags.Instance.SmartMapEnabled;
        }
    }
}
