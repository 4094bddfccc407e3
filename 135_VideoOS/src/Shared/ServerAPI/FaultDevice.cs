using System;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Classes that represents if there is any fault error
    /// </summary>
    public sealed class FaultDevice
    {
        /// <summary> Unknow error </summary>
        public const int ErrorCodeUnknownError = 0;
        /// Error code none
        public const int ErrorCodeNone = 1;
        /// Warning error code
        public const int ErrorCodeWarning = 2;
        /// Error code when recorder not found
        public const int ErrorCodeRecorderNotFound = 3;
        /// Error code when legacy not supported
        public const int ErrorCodeLegacyNotSupported = 4;
        /// Error code for type database error
        public const int ErrorCodeMediaDbError = 5;
        /// Error code if not authorized
        public const int ErrorCodeUnauthorized = 6;
        /// Error code for type edge storage
        public const int EdgeStoragePlaybackError = 7;
        /// Error code when device  not found
        public const int DeviceNotFound = 8;
        /// Error code for type failover mode
        public const int ErrorFailoverMode = 9;
        /// Error code when marked data not supported
        public const int MarkedDataNotSupported = 10;

        /// <summary>
        /// ErrorCode is returned as the server sent it and is not checked against the constants
        /// above. Note that 0 means unknown error and 1 means none, so a zero code does not mean
        /// success. The object is stored without a null check.
        /// </summary>
        private IFaultDevice _apiFaultDevice;

        /// <summary>
        /// Device or camera id
        /// </summary>
        public Guid DeviceId => _apiFaultDevice.DeviceId;

        /// <summary>
        /// Error process code
        /// </summary>
        public int ErrorCode => _apiFaultDevice.ErrorCode;

        /// <summary>
        /// Error message
        /// </summary>
        public string Message => _apiFaultDevice.Message;

        public FaultDevice(IFaultDevice apiFaultDevice)
        {
            _apiFaultDevice = apiFaultDevice;
        }
    }
}
