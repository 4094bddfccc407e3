using System;

namespace VideoOS.Platform.SDK.StatusClient.StatusEventArgs
{
    /// <summary>
    /// Event arguments that describes the current state for devices associated with one recording server.
    /// </summary>
    public class DeviceStateChangedEventArgs : StatusApiEventArgs
    {
        /// <summary>
        /// Immutable snapshot of one device's flags at Time. Every field is set once, in the
        /// constructor.
        /// </summary>
        private readonly Guid _deviceId;
        private readonly bool _enabled;
        private readonly bool _started;
        /// <summary>
        /// True when the report marks a transition, as opposed to a repeat of the current state.
        /// </summary>
        private readonly bool _isChange;
        private readonly bool _error;
        private readonly bool _errorNoConnection;
        private readonly bool _errorNotLicensed;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="time"></param>
        /// <param name="deviceId"></param>
        /// <param name="enabled"></param>
        /// <param name="started"></param>
        /// <param name="isChange"></param>
        /// <param name="error"></param>
        /// <param name="errorNoConnection"></param>
        /// <param name="errorNotLicensed"></param>
        public DeviceStateChangedEventArgs(DateTime time, Guid deviceId, bool enabled, bool started, bool isChange, bool error, bool errorNoConnection, bool errorNotLicensed) : base(time)
        {
            // The values are stored as given. No flag is checked against another, so, for example,
            // an error can be set while the device is started.
            _deviceId = deviceId;
            _enabled = enabled;
            _started = started;
            _isChange = isChange;
            _error = error;
            _errorNoConnection = errorNoConnection;
            _errorNotLicensed = errorNotLicensed;
        }

        /// <summary>
        /// The device identifier.
        /// </summary>
        public Guid DeviceId
        {
            get { return _deviceId; }
        }

        /// <summary>
        /// Is the device enabled?
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
        }

        /// <summary>
        /// Is the device running?
        /// </summary>
        public bool Started
        {
            get { return _started; }
        }

        /// <summary>
        /// Has the device become enabled, disabled, started or stopped? 
        /// </summary>
        public bool IsChange
        {
            get { return _isChange; }
        }

        /// <summary>
        /// Does the device report an error?
        /// </summary>
        public bool Error
        {
            get { return _error; }
        }

        /// <summary>
        /// Cannot connect to hardware (equipment failure)
        /// </summary>
        public bool ErrorNoConnection
        {
            get { return _errorNoConnection; }
        }

        /// <summary>
        /// Too many active devices, to start verify license
        /// </summary>
        public bool ErrorNotLicensed
        {
            get { return _errorNotLicensed; }
        }
    }
}
