/*
 * Holds the outcome of an evidence lock operation for one device. It keeps the device id, a
 * display name looked up once at construction, a message and a result type, plus a status icon
 * chosen from that result type. The name comes from the server configuration. If the device is not
 * found, it falls back to a localized unknown-device text that includes the id.
 */
using VideoOS.Platform.UI.Controls;
using VideoOS.Shared.ServerAPI;

using VideoOS.RemoteClient.Application.UI.GlobalTools.resources;

using System;
using System.Globalization;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    public class DeviceResult
    {
        /// <summary>
        /// The device name is fixed here, so later changes in the server configuration are not
        /// reflected in this result.
        /// </summary>
        public DeviceResult(IServerConfiguration serverConfiguration, Guid deviceId, string message, DeviceResultType deviceResultType)
        {
            DeviceId = deviceId;
            DeviceName = GetDeviceName(serverConfiguration, deviceId);
            Message = message;
            Result = deviceResultType;
        }

        public Guid DeviceId { get; private set; }
        public string DeviceName { get; private set; }
        public string Message { get; private set; }
        public DeviceResultType Result { get; private set; }

        /// <summary>
        /// A new icon source is created on each read. Success gives the green OK icon, Error gives
        /// the red not-responding icon, and any other result type gives the yellow outgoing icon.
        /// </summary>
        public VideoOSIconBuiltInSource ResultIconBuiltInSource
        {
            get
            {
                if (Result == DeviceResultType.Success)
                {
                    return new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.StatusOK, Appearance = VideoOSIconBuiltInSource.Appearances.ConnectionOkOrInfoOrGreen };
                }
                else if (Result == DeviceResultType.Error)
                {
                    return new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.ComponentNotResponding, Appearance = VideoOSIconBuiltInSource.Appearances.ConnectionFailedOrErrorOrRed };
                }
                else
                {
                    return new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.Outgoing, Appearance = VideoOSIconBuiltInSource.Appearances.WarningOrYellow };
                }
            }   
        }

        /// <summary>
        /// Returns the device's Name when the configuration knows the id. Otherwise it returns the
        /// unknown-device format string filled with the Guid, using the current culture.
        /// </summary>
        private static string GetDeviceName(IServerConfiguration serverConfiguration, Guid deviceId)
        {
            var device = serverConfiguration.GetDevice(deviceId);
            if (device == null)
            {
                return string.Format(CultureInfo.CurrentCulture, Strings.ErrorMessageUnknownDevice, deviceId);
            }
            return device.Name;
        }
    }
}
