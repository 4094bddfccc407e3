using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Management;

namespace VideoOS.Mobile.TwoStepsVerification.Common
{
    /// <summary>
    /// The user a code is sent to.
    /// </summary>
    public class TwoStepsVerificationUserData
    {
        public string Sid { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// A user's two-step verification setting: the provider that verifies the user, and the provider's
    /// data for the user (such as the address to send the code to).
    /// </summary>
    public class TwoStepsVerificationUserConfig
    {
        public TwoStepsVerificationUserConfig()
        {
            UserData = new TwoStepsVerificationUserData();
        }

        public TwoStepsVerificationUserConfig(SurveillanceUser user)
        {
            UserData = new TwoStepsVerificationUserData { Name = user.Name, Sid = user.Sid };
            Type = user.TSVUserType;
        }

        public TwoStepsVerificationUserData UserData { get; set; }

        public TSVUserType Type { get; set; }

        public string ProviderName { get; set; }

        public string ProviderData { get; set; }
    }

    public static class TwoStepsVerificationUserConfigHelper
    {
        public const string KeyPrefix = "TwoStepsVerificationUserConfig.";

        /// <summary>
        /// The users' settings from the server's properties, which hold them as
        /// TwoStepsVerificationUserConfig.&lt;user name&gt;.(ProviderName|ProviderData|Sid|UserType).
        /// </summary>
        public static List<TwoStepsVerificationUserConfig> ExtractUserData(Dictionary<string, string> properties)
        {
            var configs = new Dictionary<string, TwoStepsVerificationUserConfig>();
            foreach (var property in properties.Where(p => p.Key.StartsWith(KeyPrefix)))
            {
                var nameAndField = property.Key.Substring(KeyPrefix.Length);
                var separator = nameAndField.LastIndexOf('.');
                if (separator < 0)
                    continue;
                var userName = nameAndField.Substring(0, separator);
                if (!configs.TryGetValue(userName, out var config))
                {
                    config = new TwoStepsVerificationUserConfig();
                    config.UserData.Name = userName;
                    configs.Add(userName, config);
                }
                switch (nameAndField.Substring(separator + 1))
                {
                    case "ProviderName":
                        config.ProviderName = property.Value;
                        break;
                    case "ProviderData":
                        config.ProviderData = property.Value;
                        break;
                    case "Sid":
                        config.UserData.Sid = property.Value;
                        break;
                    case "UserType":
                        Enum.TryParse(property.Value, out TSVUserType type);
                        config.Type = type;
                        break;
                }
            }
            return configs.Values.ToList();
        }
    }
}
