/*
 * Adds microphone recording data to the shared DeviceInfo fields: tracks, security rights,
 * multicast and edge-storage flags, and the manual-recording stop time.
 */
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a microphone.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class MicrophoneInfo : DeviceInfo
    {
        [DataMember] public TrackInfo[] Tracks { get; set; }
        [DataMember] public MicrophoneSecurityInfo MicrophoneSecurity { get; set; }
        [DataMember] public bool MulticastEnabled { get; set; }
        [DataMember] public bool EdgeStorageSupported { get; set; }
        [DataMember] public bool EdgeStoragePlayback { get; set; }
        /// <summary>
        /// No DataMember here sets an explicit Name, so renaming any property changes its
        /// serialized name.
        /// </summary>
        [DataMember] public int StopManualRecordingSeconds { get; set; } // value can be zero
    }
}
