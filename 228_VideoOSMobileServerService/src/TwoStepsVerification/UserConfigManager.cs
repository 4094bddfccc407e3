using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.TwoStepsVerification.Common;

namespace VideoOS.Mobile.Server.Service.TwoStepsVerification
{
    /// <summary>
    /// The users' two-step verification settings as the admin plug-in stores them on the server's item
    /// (read by TwoStepsVerificationUserConfigHelper), found by the user's SID.
    /// </summary>
    internal class UserConfigManager
    {
        private Dictionary<string, TwoStepsVerificationUserConfig> _userConfigs = new Dictionary<string, TwoStepsVerificationUserConfig>();

        public void InitFromConfigSettings(Dictionary<string, string> settings)
        {
            _userConfigs = TwoStepsVerificationUserConfigHelper.ExtractUserData(settings)
                .Where(c => c.UserData.Sid != null)
                .ToDictionary(c => c.UserData.Sid, StringComparer.OrdinalIgnoreCase);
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
