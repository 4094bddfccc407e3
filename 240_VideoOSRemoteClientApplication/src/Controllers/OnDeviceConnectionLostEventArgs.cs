using System;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Event arguments for an event that occurs when a device connection is lost in Smart Client.
    /// </summary>
    public class OnDeviceConnectionLostEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the identifier of the device.
        /// </summary>
        public Guid DeviceId { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OnDeviceConnectionLostEventArgs"/> class.
        /// </summary>
        /// <param name="deviceId">The identifier of the device.</param>
        public OnDeviceConnectionLostEventArgs(Guid deviceId)
        {
            // The property has no setter, so every handler of this event sees the same device
            // identifier.
            DeviceId = deviceId;
        }
    }
}
