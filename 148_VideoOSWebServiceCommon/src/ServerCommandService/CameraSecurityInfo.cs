/*
 * Carries one camera's permission flags as a serialized data contract, with the PTZ rights split
 * out into a nested PtzSecurityInfo object. CameraInfo holds an instance of this in its
 * CameraSecurity property.
 */
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents camera security rights.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class CameraSecurityInfo
    {
        /// <summary>
        /// Every bool here is false until set, and stays false when its element is missing from
        /// incoming data, so a right counts as granted only when it is explicitly true.
        /// </summary>
        [DataMember] public bool Live { get; set; }
        [DataMember] public bool Browse { get; set; }
        [DataMember] public bool ExportAvi { get; set; }
        [DataMember] public bool ExportJpeg { get; set; }
        [DataMember] public bool SmartSearch { get; set; }
        [DataMember] public bool GetSequences { get; set; }
        [DataMember] public bool ExportDatabase { get; set; }
        [DataMember] public bool StartRecording { get; set; }
        [DataMember] public bool StopRecording { get; set; }
        /// <summary>
        /// This is the only member that is not a bool, and it can be null when it was not set or
        /// not sent.
        /// </summary>
        [DataMember] public PtzSecurityInfo PtzSecurity { get; set; }
        /// <summary>
        /// Bookmark, retention and restricted-media rights come as separate view, add or create,
        /// edit and remove flags, so each action is granted on its own.
        /// </summary>
        [DataMember] public bool BookmarkView { get; set; }
        [DataMember] public bool BookmarkAdd { get; set; }
        [DataMember] public bool BookmarkEdit { get; set; }
        [DataMember] public bool BookmarkDelete { get; set; }
        [DataMember] public bool RetentionView { get; set; }
        [DataMember] public bool RetentionCreate { get; set; }
        [DataMember] public bool RetentionRemove { get; set; }
        [DataMember] public bool ManagePresets { get; set; }
        [DataMember] public bool ManagePatrollingProfiles { get; set; }
        [DataMember] public bool ManagePresetLocks { get; set; }
        [DataMember] public bool RetrieveEdgeRecordings { get; set; }
        [DataMember] public bool RestrictedMediaView { get; set; }
        [DataMember] public bool RestrictedMediaCreate { get; set; }
        [DataMember] public bool RestrictedMediaRemove { get; set; }
    }
}
