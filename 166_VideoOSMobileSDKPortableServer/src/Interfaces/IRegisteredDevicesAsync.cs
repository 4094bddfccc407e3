using System;
using System.Collections.Generic;

using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{ 
    /// <summary>
    /// The async interface.
    /// </summary>
    public interface IRegisteredDevicesAsync
    {
        /// <summary>
        /// Command for getting registered devices.
        /// </summary>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult GetRegisteredDevices(OnResponse<GetRegisteredDevicesResponse> onSuccess = null,
            OnResponse<GetRegisteredDevicesResponse> onFail = null);

        /// <summary>
        /// Command for Setting registered devices state.
        /// </summary>
        /// <param name="devices">Registered Devices.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult SetRegisteredDevicesState(IEnumerable<RegisteredDevice> devices,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);
    }
}
