using System;

namespace VideoOS.Platform.SDK.StatusClient.StatusEventArgs
{
    /// <summary>
    /// Event arguments that describes the current state for hardware.
    /// </summary>
    public class HardwareStateChangedEventArgs : StatusApiEventArgs
    {
        /// <summary>
        /// Same flag set as DeviceStateChangedEventArgs, but this class derives straight from
        /// StatusApiEventArgs, so handlers for device args do not receive it.
        /// </summary>
        private readonly Guid _hardwareId;
        private readonly bool _enabled;
        private readonly bool _started;
        private readonly bool _isChange;
        private readonly bool _error;
        private readonly bool _errorNoConnection;
        private readonly bool _errorNotLicensed;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="time"></param>
        /// <param name="hardwareId"></param>
        /// <param name="enabled"></param>
        /// <param name="started"></param>
        /// <param name="isChange"></param>
        /// <param name="error"></param>
        /// <param name="errorNoConnection"></param>
        /// <param name="errorNotLicensed"></param>
        public HardwareStateChangedEventArgs(DateTime time, Guid hardwareId, bool enabled, bool started, bool isChange, bool error, bool errorNoConnection, bool errorNotLicensed) : base(time)
        {
            // Values are stored unchanged. The time comes from the server, and no flag is checked
            // against another.
            _hardwareId = hardwareId;
            _enabled = enabled;
            _started = started;
            _isChange = isChange;
            _error = error;
            _errorNoConnection = errorNoConnection;
            _errorNotLicensed = errorNotLicensed;
        }

        /// <summary>
        /// The hardware identifier
        /// </summary>
        public Guid HardwareId
        {
            get { return _hardwareId; }
        }
        /// <summary>
        /// Is the hardware enabled?
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
        }
        /// <summary>
        /// Is the hardware running?
        /// </summary>
        public bool Started
        {
            get { return _started; }
        }
        /// <summary>
        /// Has the hardware become enabled, disabled, started or stopped?
        /// </summary>
        public bool IsChange
        {
            get { return _isChange; }
        }
        /// <summary>
        /// Does the hardware report an error?
        /// </summary>
        public bool Error
        {
            get { return _error; }
        }

        /// <summary>
        /// Is there an error with the connection?
        /// </summary>
        public bool ErrorNoConnection
        {
            get { return _errorNoConnection; }
        }
        /// <summary>
        /// Is the hardware reported as not licensed?
        /// </summary>
        public bool ErrorNotLicensed
        {
            get { return _errorNotLicensed; }
        }
    }
}
