using System;

namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary> 
    /// Contains an interface which represents informations about DeviceId and the
    /// result code of the manual recording
    /// </summary>
    public interface IManualRecordingResult
    {
        /// <summary> 
        /// Device Id.
        /// </summary>
        Guid DeviceId { get; set; }

        /// <summary> 
        /// Specifies return value of manual recording call.
        /// Manual recording result code.
        /// </summary>
        VideoOS.Shared.ServerAPI.BusinessData.ManualRecordingResultCode ResultCode { get; set; }
        /// <summary>
        ///  An optional error message.
        /// </summary>
        string Message { get; set; }
    }
}
