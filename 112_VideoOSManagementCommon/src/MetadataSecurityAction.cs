/*
 * Names the security action strings for metadata. The value of each constant, not its name, is the
 * text that is used, so renaming a constant changes nothing but editing a string does.
 */
namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Security Action values for <see cref="MetadataSearch"/>.
    /// </summary>
    public static class MetadataSecurityAction
    {
        public const string Read = "GENERIC_READ";
        /// <summary>
        /// Edit holds the generic write string, the same text as Edit in the other action classes
        /// here.
        /// </summary>
        public const string Edit = "GENERIC_WRITE";
        /// <summary>
        /// Live takes the place of the Listen action that microphones have.
        /// </summary>
        public const string Live = "LIVE";
        public const string Playback = "PLAYBACK";
        public const string ReadRemoteRecordings = "READ_REMOTE_RECORDINGS";
        public const string ReadSequences = "READ_SEQUENCES";
        public const string Export = "EXPORT";
        public const string CreateEvidenceLock = "CREATE_EVIDENCE_LOCK";
        public const string ReadEvidenceLock = "READ_EVIDENCE_LOCK";
        public const string DeleteEvidenceLock = "DELETE_EVIDENCE_LOCK";
        public const string StartManualRecording = "START_MANUAL_RECORDING";
        public const string StopManualRecording = "STOP_MANUAL_RECORDING";
        public const string DeleteRecordings = "DELETE_RECORDINGS";
        public const string AdministrateSecurity = "ADMIN_SECURITY";
    }
}
