using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a camera.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class CameraInfo : DeviceInfo
    {
        /// <summary>
        /// Zero is a valid value and must not be used as a divisor without a check.
        /// </summary>
        [DataMember] public double MaxFPS { get; set; } // value can be zero
        [DataMember] public bool BrowsableStream { get; set; }
        [DataMember] public StreamInfo[] Streams { get; set; }
        [DataMember] public TrackInfo[] Tracks { get; set; }
        /// <summary>
        /// Rights for the current user on this camera; null if not supplied.
        /// </summary>
        [DataMember] public CameraSecurityInfo CameraSecurity { get; set; }
        /// <summary>
        /// Null-able nested settings; check each one before use.
        /// </summary>
        [DataMember] public PtzInfo PtzSettings { get; set; }
        [DataMember] public IpixInfo IpixSettings { get; set; }

        /// <summary>
        /// Gets or sets the panoramic lens settings of the camera.
        /// </summary>
        [DataMember] public PanoramicLensInfo PanoramicLensSettings { get; set; }
        [DataMember] public bool MulticastEnabled { get; set; }
        [DataMember] public bool EdgeStorageSupported { get; set; }
        /// <summary>
        /// Whether edge-stored recordings can be played back.
        /// </summary>
        [DataMember] public bool EdgeStoragePlayback { get; set; }
        /// <summary>
        /// Zero is valid; do not treat it as "unset".
        /// </summary>
        [DataMember] public int StopManualRecordingSeconds { get; set; } // value can be zero
    }
}
