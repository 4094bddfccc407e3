using VideoOS.Platform;

namespace VideoOS.Analytics.Events.Server
{
    /// <summary>
    /// IDeviceManager is an interface to the device manager singleton.
    /// </summary>
    public interface IDeviceManager
    {
        /// <summary>
        /// Forces a refresh of device state.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Adds a device with the specified unique address, channel and device ID.
        /// </summary>
        /// <param name="address">Unique device address.</param>
        /// <param name="channel">Unique device channel.</param>
        /// <param name="deviceId">Unique device ID.</param>
        void Add(string address, int channel, FQID deviceId);

        /// <summary>
        /// Add a device with the specified unique address, port, channel and device ID.
        /// </summary>
        /// <param name="address">Unique device address.</param>
        /// <param name="port">Unique device port.</param>
        /// <param name="channel">Unique device channel.</param>
        /// <param name="deviceId">Unique device ID.</param>
        void Add(string address, int port, int channel, FQID deviceId);

        /// <summary>
        /// Lookup a device with the specified unique address, port and channel.
        /// </summary>
        /// <param name="address">Unique device address.</param>
        /// <param name="port">Unique device port.</param>
        /// <param name="channel">Unique device channel.</param>
        /// <returns>The device ID.</returns>
        FQID Lookup(string address, int port, int channel);
    }
}
