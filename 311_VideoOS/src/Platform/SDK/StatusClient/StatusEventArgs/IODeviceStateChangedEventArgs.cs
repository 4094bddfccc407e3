using System;

namespace VideoOS.Platform.SDK.StatusClient.StatusEventArgs
{
    /// <summary>
    /// Event arguments that describes the current state for io devices associated with one recording server.
    /// </summary>
    public class IODeviceStateChangedEventArgs : DeviceStateChangedEventArgs
    {
        /// <summary>
        /// Holds the name of the proxy IOState enum value, produced by EventArgsMapper.
        /// </summary>
        private readonly string _ioState;

        /// <inheritdoc />
        public IODeviceStateChangedEventArgs(DateTime time, Guid deviceId, bool enabled, bool started, bool isChange, bool error, bool errorNoConnection, bool errorNotLicensed, string ioState) : base(time, deviceId, enabled, started, isChange, error, errorNoConnection, errorNotLicensed)
        {
            // Stored as given. The mapper always produces an enum name here, but the constructor
            // itself accepts any string.
            _ioState = ioState;
        }

        /// <summary>
        /// Gets the io state of a device.
        /// </summary>
        public string IoState
        {
            get { return _ioState; }
        }
    }
}
