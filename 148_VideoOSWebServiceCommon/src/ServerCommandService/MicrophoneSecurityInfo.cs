/*
 * Holds a subset of the CameraSecurityInfo flags. It has no AVI or JPEG export, smart search, PTZ
 * rights or preset management.
 */
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents microphone security rights.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class MicrophoneSecurityInfo
    {
        /// <summary>
        /// Each flag is false until set, and it also stays false when its element is missing from
        /// the incoming data.
        /// </summary>
        [DataMember] public bool Live { get; set; }
        [DataMember] public bool Browse { get; set; }
        [DataMember] public bool GetSequences { get; set; }
        [DataMember] public bool ExportDatabase { get; set; }
        [DataMember] public bool BookmarkView { get; set; }
        [DataMember] public bool BookmarkAdd { get; set; }
        [DataMember] public bool BookmarkEdit { get; set; }
        [DataMember] public bool BookmarkDelete { get; set; }
        [DataMember] public bool RetentionView { get; set; }
        [DataMember] public bool RetentionCreate { get; set; }
        [DataMember] public bool RetentionRemove { get; set; }
        [DataMember] public bool RetrieveEdgeRecordings { get; set; }
        /// <summary>
        /// These flags are declared in a different order than in CameraSecurityInfo. Without an
        /// Order on DataMember, the serializer sorts members alphabetically, so declaration order
        /// does not change the wire format.
        /// </summary>
        [DataMember] public bool StartRecording { get; set; }
        [DataMember] public bool StopRecording { get; set; }
        [DataMember] public bool RestrictedMediaView { get; set; }
        [DataMember] public bool RestrictedMediaCreate { get; set; }
        [DataMember] public bool RestrictedMediaRemove { get; set; }
    }
}
