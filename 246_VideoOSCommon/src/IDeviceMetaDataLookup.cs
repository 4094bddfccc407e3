using System;

namespace VideoOS.Common
{
    /// <summary>
    /// Interface used for looking up device metadata from device IDs
    /// </summary>
    public interface IDeviceMetaDataLookup
    {
        /// <summary>
        /// Get the display name (user configured name in the Management Client) for a specific device (ID)
        /// </summary>
        /// <param name="deviceID">Device ID (must exist in the configuration)</param>
        /// <returns>Display name</returns>
        string DeviceDisplayName(Guid deviceID);
    }
}
