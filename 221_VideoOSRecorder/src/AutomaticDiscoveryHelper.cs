using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Recorder
{
   
    /// <summary>
    /// Helper class for accessing functionality related to autodiscovery from the recorder
    /// </summary>
    internal class AutomaticDiscoveryHelper : IAutomaticDiscoveryHelper
    {
        /// <summary>
        /// Retrieves a system setting 
        /// </summary>
        /// <param name="settingName">The system setting identifier.</param>
        /// <returns></returns>
        public string GetSystemSetting(VideoOS.Vms.Utilities.SystemSettings.SettingList settingName)
        {
            // Returns an empty string rather than null when the recorder or its configuration
            // holder is not yet available, so callers must treat empty as "setting unknown".
            if ((Recorder.Instance != null) && (Recorder.Instance.ConfigurationDatasetHolder != null))
            {
                return Recorder.Instance.ConfigurationDatasetHolder.GetSystemSetting(settingName.ToString());
            }

            return string.Empty;
        }
    }
}
