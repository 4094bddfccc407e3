using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder
{
    //Purpose of this interface is to make the deviceInfo structure something that can easily be Mocked in a Unit Test Project
    interface IReapplySettingsUtilities
    {
        /// <summary>
        /// Builds the settings XML for a device update.
        /// </summary>
        string PrepareDeviceSettingsXml(DeviceUpdateInfo deviceUpdateInfo);
    }
}
