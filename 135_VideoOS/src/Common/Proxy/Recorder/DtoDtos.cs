/*
 * Plain mutable data holders for recorder proxy arguments and results. Every class except
 * ClientCapabilitiesDto implements a matching interface from VideoOS.Shared.ServerAPI.Interface,
 * so code typed against those interfaces can accept these objects. None holds logic, validation or
 * explicit defaults: unset properties keep CLR defaults such as false, 0, null and Guid.Empty.
 * Nested members are typed as interfaces, so callers may fill them with any implementation,
 * including other classes here.
 */
using System;

namespace VideoOS.Common.Proxy.Recorder
{
    /// <summary>
    /// Implements no interface, so it is used only as this concrete type; its two members share
    /// names and types with the privacy mask pair on MulticastInfoDto.
    /// </summary>
    class ClientCapabilitiesDto
    {
        public bool PrivacyMask { get; set; }
        public int PrivacyMaskVersion { get; set; }
    }
    class ImageMaskDto : VideoOS.Shared.ServerAPI.Interface.IImageMask
    {
        public VideoOS.Shared.ServerAPI.Interface.ISize Size { get; set; }
        public string Mask { get; set; }
    }
    /// <summary>
    /// Data stores the array reference, so changes a caller makes to that array later show through
    /// this object.
    /// </summary>
    class JPEGDataDto : VideoOS.Shared.ServerAPI.Interface.IJPEGData
    {
        public DateTime Time { get; set; }
        public Byte[] Data { get; set; }
    }
    class ManualRecordingInfoDto : VideoOS.Shared.ServerAPI.Interface.IManualRecordingInfo
    {
        public Guid DeviceId { get; set; }
        public bool IsManualRecording { get; set; }
    }
    class ManualRecordingResultDto : VideoOS.Shared.ServerAPI.Interface.IManualRecordingResult
    {
        public Guid DeviceId { get; set; }
        public VideoOS.Shared.ServerAPI.BusinessData.ManualRecordingResultCode ResultCode { get; set; }
        public string Message { get; set; }
    }
    class MotionAreaInfoDto : VideoOS.Shared.ServerAPI.Interface.IMotionAreaInfo
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
    /// <summary>
    /// Areas accepts any IMotionAreaInfo array, such as MotionAreaInfoDto instances; null or empty
    /// arrays are not rejected here.
    /// </summary>
    class MotionAreaInfosDto : VideoOS.Shared.ServerAPI.Interface.IMotionAreaInfos
    {
        public VideoOS.Shared.ServerAPI.Interface.ISize Resolution { get; set; }
        public VideoOS.Shared.ServerAPI.Interface.IMotionAreaInfo[] Areas { get; set; }
    }
    class MulticastInfoDto : VideoOS.Shared.ServerAPI.Interface.IMulticastInfo
    {
        public Guid DeviceId { get; set; }
        public string IPAddress { get; set; }
        public int ServerPort { get; set; }
        public int ClientPort { get; set; }
        public VideoOS.Shared.ServerAPI.Interface.ITimeDuration KeepAliveInterval { get; set; }
        public bool Encrypted { get; set; }
        public Guid MulticastSessionId { get; set; }
        public uint SSRC { get; set; }
        public string PrivacyMask { get; set; }
        public int PrivacyMaskVersion { get; set; }
        /// <summary>
        /// Defaults to false, so a new instance reads as unsuccessful until set.
        /// </summary>
        public bool Success { get; set; }
    }
    /// <summary>
    /// The lowercase names movement, speed and automatic implicitly implement IPTZArgs members, so
    /// renaming them breaks the interface implementation.
    /// </summary>
    class PTZArgsDto : VideoOS.Shared.ServerAPI.Interface.IPTZArgs
    {
        public VideoOS.Shared.ServerAPI.Interface.IPTZPairDouble[] movement { get; set; }
        public VideoOS.Shared.ServerAPI.Interface.IPTZPairDouble[] speed { get; set; }
        public VideoOS.Shared.ServerAPI.Interface.IPTZPairBoolean[] automatic { get; set; }
        public bool Normalized { get; set; }
    }
    /// <summary>
    /// Instances of this class fit the automatic array of PTZArgsDto.
    /// </summary>
    class PTZPairBooleanDto : VideoOS.Shared.ServerAPI.Interface.IPTZPairBoolean
    {
        public string name { get; set; }
        public bool value { get; set; }
    }
    /// <summary>
    /// Instances of this class fit the movement and speed arrays of PTZArgsDto.
    /// </summary>
    class PTZPairDoubleDto : VideoOS.Shared.ServerAPI.Interface.IPTZPairDouble
    {
        public string name { get; set; }
        public double value { get; set; }
    }
    class PtzSessionInfoDto : VideoOS.Shared.ServerAPI.Interface.IPtzSessionInfo
    {
        public Guid DeviceId { get; set; }
        public Guid PatrollingProfileId { get; set; }
        public Guid ManualPatrollingProfileId { get; set; }
        public VideoOS.Shared.ServerAPI.Interface.RecorderAPI.IUserInfo User { get; set; }
        public int Priority { get; set; }
        public bool Reserved { get; set; }
        public bool IsPatrolling { get; set; }
        public bool IsAnonymous { get; set; }
        public bool IsPaused { get; set; }
        public int TimeoutSec { get; set; }
        public int TimeoutLeftSec { get; set; }
        public bool IsLicensed { get; set; }
    }
}
