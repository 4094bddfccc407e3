using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

using System;
using System.Collections.Generic; 



namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface IRegisteredDevicesSync
    {
        /// <summary>
        /// Command for getting registered devices.
        /// </summary> 
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>GetRegisteredDevicesResponse.</returns>
        GetRegisteredDevicesResponse GetRegisteredDevices(TimeSpan timeout);

        /// <summary>
        /// Command for Setting registered devices.
        /// </summary>
        /// <param name="devices">Registered Devices.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse SetRegisteredDevicesState(IEnumerable<RegisteredDevice> devices, TimeSpan timeout);
    }
}
