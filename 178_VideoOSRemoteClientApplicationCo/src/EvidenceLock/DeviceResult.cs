using System;
using System.Globalization;

using VideoOS.RemoteClient.Application.Components.EvidenceLock.resources;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
    /// <summary>
    /// A class providing details of the Create, Update or Delete process result for a given device.
    /// </summary>
    public class DeviceResult
    {
        /// <summary>
        /// Creates a new instance of the <see cref="DeviceResult" /> class.
        /// </summary>
        /// <param name="serverConfiguration">The server configuration client.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="message">The message result.</param>
        /// <param name="success">Flag indicating whether the operation was successful for the given device.</param>
        public DeviceResult(IServerConfiguration serverConfiguration, Guid deviceId, string message, bool success)
        {
            DeviceId = deviceId;
            // The name is looked up once, at construction, so a later rename of the device is not
            // reflected in this result.
            DeviceName = GetDeviceName(serverConfiguration, deviceId);
            Message = message;
            Success = success;
        }

        /// <summary>
        /// Gets the id of the device to which this result refers.
        /// </summary>
        public Guid DeviceId
        {
            get; private set;
        }

        /// <summary>
        /// Gets the name of the device to which this result refers.
        /// </summary>
        public string DeviceName
        {
            get; private set;
        }

        /// <summary>
        /// Gets the message result of the operation on the given device.
        /// </summary>
        public string Message
        {
            get; private set;
        }

        /// <summary>
        /// Gets a value indicating whether the operation was successful for the given device.
        /// </summary>
        public bool Success
        {
            get;
            private set;
        }

        private static string GetDeviceName(IServerConfiguration serverConfiguration, Guid deviceId)
        {
            var device = serverConfiguration.GetDevice(deviceId);

            // A device missing from the configuration still gets a readable name. That name is the
            // unknown-device message with the id inserted, formatted with the invariant culture.
            if (device == null)
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    Strings.ErrorMessageUnknownDevice,
                    deviceId);
            }

            return device.Name;
        }
    }
}
