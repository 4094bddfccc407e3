/*
 * Names the security action strings for microphones. Values such as GENERIC_READ and
 * ADMIN_SECURITY are the same text used by other action classes, so any of those constants gives
 * the same string.
 */
namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Security Action values for <see cref="MicrophoneConfiguration"/>.
    /// </summary>
    public static class MicrophoneSecurityAction
    {
        public const string Read = "GENERIC_READ";
        public const string Edit = "GENERIC_WRITE";
        /// <summary>
        /// Listen is used here where the metadata class has Live.
        /// </summary>
        public const string Listen = "LISTEN";
        public const string Playback = "PLAYBACK";
        public const string ReadSequences = "READ_SEQUENCES";
        public const string Export = "EXPORT";
        /// <summary>
        /// The four bookmark actions appear for microphones and speakers but not for metadata.
        /// </summary>
        public const string CreateBookmarks = "CREATE_BOOKMARKS";
        public const string ReadBookmarks = "READ_BOOKMARKS";
        public const string EditBookmarks = "EDIT_BOOKMARKS";
        public const string DeleteBookmarks = "DELETE_BOOKMARKS";
        public const string CreateEvidenceLock = "CREATE_EVIDENCE_LOCK";
        public const string ReadEvidenceLock = "READ_EVIDENCE_LOCK";
        public const string DeleteEvidenceLock = "DELETE_EVIDENCE_LOCK";
        public const string ReadRemoteRecordings = "READ_REMOTE_RECORDINGS";
        public const string StartManualRecording = "START_MANUAL_RECORDING";
        public const string StopManualRecording = "STOP_MANUAL_RECORDING";
        public const string DeleteRecordings = "DELETE_RECORDINGS";
        public const string AdministrateSecurity = "ADMIN_SECURITY";
    }
}
