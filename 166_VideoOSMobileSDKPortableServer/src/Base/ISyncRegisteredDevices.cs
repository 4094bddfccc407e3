using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface of sync registered devices
    /// </summary>
    public interface ISyncRegisteredDevices
    {
        /// <summary>
        /// Get registered devices
        /// </summary>
        GetRegisteredDevicesResponse GetRegisteredDevices(System.TimeSpan timeout);

        /// <summary>
        /// Set registered device enable or not
        /// </summary>
        bool SetRegisteredDevicesState(IEnumerable<RegisteredDevice> devices, System.TimeSpan timeout);
    }
}
