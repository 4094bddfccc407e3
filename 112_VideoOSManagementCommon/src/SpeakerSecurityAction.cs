/*
 * Names the security action strings for speakers: the microphone list plus Speak, with the same
 * string for each constant the two classes share.
 */
namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Security Action values for <see cref="SpeakerConfiguration"/>.
    /// </summary>
    public static class SpeakerSecurityAction
    {
        public const string Read = "GENERIC_READ";
        public const string Edit = "GENERIC_WRITE";
        public const string Listen = "LISTEN";
        /// <summary>
        /// SPEAK is the one action here that MicrophoneSecurityAction does not have.
        /// </summary>
        public const string Speak = "SPEAK";
        public const string Playback = "PLAYBACK";
        public const string ReadSequences = "READ_SEQUENCES";
        public const string Export = "EXPORT";
        public const string CreateBookmarks = "CREATE_BOOKMARKS";
        public const string ReadBookmarks = "READ_BOOKMARKS";
        public const string EditBookmarks = "EDIT_BOOKMARKS";
        public const string DeleteBookmarks = "DELETE_BOOKMARKS";
        public const string CreateEvidenceLock = "CREATE_EVIDENCE_LOCK";
        public const string ReadEvidenceLock = "READ_EVIDENCE_LOCK";
        public const string DeleteEvidenceLock = "DELETE_EVIDENCE_LOCK";
        public const string ReadRemoteRecordings = "READ_REMOTE_RECORDINGS";
        /// <summary>
        /// The start, stop and delete recording actions use the same strings as
        /// RecordingDeviceSecurityAction, so a constant from either class gives the same string.
        /// </summary>
        public const string StartManualRecording = "START_MANUAL_RECORDING";
        public const string StopManualRecording = "STOP_MANUAL_RECORDING";
        public const string DeleteRecordings = "DELETE_RECORDINGS";
        /// <summary>
        /// ADMIN_SECURITY is the value of AdministrateSecurity in every action class in this
        /// namespace that has that constant.
        /// </summary>
        public const string AdministrateSecurity = "ADMIN_SECURITY";
    }
}
