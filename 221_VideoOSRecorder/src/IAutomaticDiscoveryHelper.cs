using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Helper interface that allows Recorder.AutomaticDeviceDiscovery to override SystemSettings for MaxAddDevicesPerDiscoverRequest and UseSendARP
    /// Implementation ensures that changes to system settings are exported to the database for use by other services.
    /// 
    /// Interface defined in this way in order to allow use of a fake implementation for testing recorder service.
    /// </summary>
    internal interface IAutomaticDiscoveryHelper
    {
        /// <summary>
        /// Access and override for system settings, limited to the set required for Automatic Device Discovery mechanism.
        /// </summary>
        /// <param name="settingName"></param>
        /// <returns></returns>
        string GetSystemSetting(VideoOS.Vms.Utilities.SystemSettings.SettingList settingName);
    }
}
