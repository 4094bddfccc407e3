using System;

namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Reports one device whose timeline data could not be delivered.
    /// </summary>
    public interface IWarningDevice
    {
        /// <summary>
        /// Device Id (may be camera, microphone, or another device that provide media data)
        /// </summary>
        Guid DeviceId { get; set; }
        /// <summary>
        /// Internal error code that explain the issue with the device.
        /// </summary>
        int ErrorCode { get; set; }
        /// <summary>
        /// Message that describes why the data for time line is not available.
        /// </summary>
        string Message { get; set; }
    }
}
