using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to Device data - used to filter on RecordingServer and enabled devices.
    /// </summary>
    public interface IDeviceLinkDataComponent : System.IDisposable
    {
        /// <summary>
        /// Query all devices with recorders
        /// </summary>
        IEnumerable<DeviceLinkData> QueryDeviceLinks();

        /// <summary>
        /// Adds an device link
        /// </summary>
        void AddDeviceLink(string deviceId, string relatedDeviceId);
        
        /// <summary>
        /// Removes an device link
        /// </summary>
        void RemoveDeviceLink(string deviceId, string relatedDeviceId);
        
        /// <summary>
        /// Query a list of device links starting from a device id.
        /// </summary>
        /// <param name="deviceId">Id of device to perform search on</param>
        /// <returns>IEnumerable of DeviceLinkData objects</returns>
        IEnumerable<DeviceLinkData> QueryDeviceLinksFromId(string deviceId);
        
        /// <summary>
        /// Query a list of device links starting from a linked device id.
        /// </summary>
        /// <param name="linkedDeviceId">Id of device that is linked to a main device</param>
        /// <returns>IEnumerable of DeviceLinkData objects</returns>
        IEnumerable<DeviceLinkData> QueryDeviceLinksFromLinkedId(string linkedDeviceId);
    }
}
