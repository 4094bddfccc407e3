using VideoOS.Platform;

namespace VideoOS.Analytics.Events.Server
{
    /// <summary>
    /// Interface for decicemanager
    /// </summary>
    public interface IDeviceManager
    {
        /// <summary>
        /// Refreshes devices
        /// </summary>
        void Refresh();

        /// <summary>
        /// Adds a device with port
        /// </summary>
        /// <param name="address">IP adress</param>
        /// <param name="channel">Channel</param>
        /// <param name="deviceId">Device fqid</param>
        void Add(string address, int channel, FQID deviceId);

        /// <summary>
        /// Adds a device with port
        /// </summary>
        /// <param name="address">IP adress</param>
        /// <param name="port">Port</param>
        /// <param name="channel">Chanel</param>
        /// <param name="deviceId">FQID</param>
        void Add(string address, int port, int channel, FQID deviceId);

        /// <summary>
        /// Checks if device already exists
        /// </summary>
        /// <param name="address">IP adress</param>
        /// <param name="port">Port</param>
        /// <param name="channel">Channel</param>
        /// <returns>FQID</returns>
        FQID Lookup(string address, int port, int channel);
    }
}
