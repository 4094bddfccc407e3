using System;
using System.Collections.Generic;
using VideoOS.Mobile.TwoStepsVerification.Common;

namespace VideoOS.Mobile.Server.Service.TwoStepsVerification
{
    /// <summary>
    /// The users' two-step verification settings as the admin plug-in stores them on the server's item:
    /// "TwoStepsVerificationUserConfig.&lt;user SID&gt;.ProviderName" and ".ProviderData".
    /// </summary>
    internal class UserConfigManager
    {
        private const string KeyPrefix = "TwoStepsVerificationUserConfig.";

        private Dictionary<string, TwoStepsVerificationUserConfig> _userConfigs = new Dictionary<string, TwoStepsVerificationUserConfig>();

        public void InitFromConfigSettings(Dictionary<string, string> settings)
        {
            var userConfigs = new Dictionary<string, TwoStepsVerificationUserConfig>(StringComparer.OrdinalIgnoreCase);
            foreach (var setting in settings)
            {
                var dot = setting.Key.IndexOf('.', KeyPrefix.Length);
                if (!setting.Key.StartsWith(KeyPrefix) || dot < 0)
                {
                    continue;
                }
                var sid = setting.Key.Substring(KeyPrefix.Length, dot - KeyPrefix.Length);
                TwoStepsVerificationUserConfig userConfig;
                if (!userConfigs.TryGetValue(sid, out userConfig))
                {
                    userConfig = new TwoStepsVerificationUserConfig { UserData = new TwoStepsVerificationUserData { Sid = sid } };
                    userConfigs[sid] = userConfig;
                }
                switch (setting.Key.Substring(dot + 1))
                {
                    case "ProviderName":
                        userConfig.ProviderName = setting.Value;
                        break;
                    case "ProviderData":
                        userConfig.ProviderData = setting.Value;
                        break;
                }
            }
            _userConfigs = userConfigs;
        }

        /// <summary>
        /// The settings of the user with this SID, or null when the user has none.
        /// </summary>
        public TwoStepsVerificationUserConfig GetUserConfiguration(string sid, string username)
        {
            TwoStepsVerificationUserConfig userConfig;
            if (sid == null || !_userConfigs.TryGetValue(sid, out userConfig))
            {
                return null;
            }
            userConfig.UserData.Name = username;
            return userConfig;
        }
    }
}
