using System;

namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary> 
    /// Contains an interface which represents informations about DeviceId and the
    /// state of the manual recording
    /// </summary>
    public interface IManualRecordingInfo
    {
        /// <summary> 
        /// Device Id.
        /// </summary>
        Guid DeviceId { get; set; }

        /// <summary> 
        /// Specifies return value of manual recording call.
        /// Manual recording was started flag.
        /// </summary>
        bool IsManualRecording { get; set; }
    }
}
