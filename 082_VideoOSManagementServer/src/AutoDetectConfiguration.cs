/*
 * Reads and writes the single system-wide auto-detect switch, which is held as a management server
 * system setting, and wraps it in an object tagged with the caller's id. The query and update
 * methods each open and dispose their own management server component. The id is echoed back and
 * never used to choose the setting.
 */
#pragma warning disable 1591

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Configuration about whether Auto Detect RecorderService is enabled. 
    /// The configuration Id is fixed according to AutomaticDiscoveryDefinitions.AutoDetectConfigurationId.
    /// </summary>
    public class AutoDetectConfiguration
    {
        internal string Id { get; set; }
        internal bool Enabled { get; set; }

        internal static AutoDetectConfiguration QueryAutoDetectConfiguration(IGeminiRequestContext requestContext, string id)
        {
            AutoDetectConfiguration config = new AutoDetectConfiguration();
            using (var component = requestContext.CreateManagementServerComponent())
            {
                string enabled = component.GetSystemSetting(VideoOS.Common.Integration.Configuration.SettingList.AutoDetectEnabled);
                config.Id = id;
                // bool.TryParse ignores case and surrounding spaces, so "True" and "false" both
                // parse. Any other text, including null, makes the method return null rather than
                // a default.
                if (bool.TryParse(enabled, out bool enabledBool))
                {
                    config.Enabled = enabledBool;
                    return config;
                }
            }
            return null;
        }

        internal static AutoDetectConfiguration UpdateAutoDetectConfiguration(IGeminiRequestContext requestContext, string id, bool enabled)
        {
            DetectedDeviceInfo.CheckSecurityPermissionsAndThrow(requestContext);
            AutoDetectConfiguration config = new AutoDetectConfiguration() { Id = id, Enabled = enabled };
            using (var component = requestContext.CreateManagementServerComponent())
            {
                // The value is stored as the literal "True" or "False", which the query's
                // bool.TryParse reads back.
                component.SetSystemSetting(VideoOS.Common.Integration.Configuration.SettingList.AutoDetectEnabled, enabled ? "True" : "False");
            }
            return config;
        }
    }
}
