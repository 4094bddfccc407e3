using System;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Classes that represents if there is any warning error
    /// </summary>
    public sealed class WarningDevice
    {
        /// <summary> Unknow error </summary>
        public const int ErrorCodeUnknownError = 0;
        /// <summary> Recorder offline error </summary>
        public const int ErrorCodeRecorderOffline = 1;

        /// <summary>
        /// These codes overlap numerically with FaultDevice: 1 here is recorder offline, but in
        /// FaultDevice it is ErrorCodeNone. Compare ErrorCode only against this class's constants.
        /// </summary>
        private IWarningDevice _apiWarningDevice;

        /// <summary>
        /// Device or camera id
        /// </summary>
        public Guid DeviceId => _apiWarningDevice.DeviceId;

        /// <summary>
        /// Warning process code
        /// </summary>
        public int ErrorCode => _apiWarningDevice.ErrorCode;

        /// <summary>
        /// Warning message
        /// </summary>
        public string Message => _apiWarningDevice.Message;

        /// <summary>
        /// No null check. A null argument fails on the first property read.
        /// </summary>
        public WarningDevice(IWarningDevice apiWarningDevice)
        {
            _apiWarningDevice = apiWarningDevice;
        }
    }
}
