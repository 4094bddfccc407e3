namespace VideoOS.Management.Common
{
    /// <summary>
    /// The order of members fixes their numeric values; add new members at the end.
    /// </summary>
    public enum AuthenticationType
    {
        Windows,
        Basic,
        Token
    }

    /// <summary>
    /// Contains actions 
    /// for cameras
    /// </summary>
    public static class CameraSecurityAction
    {
        /// <summary>
        /// Read 
        /// </summary>
        public const string Read = "GENERIC_READ";
        /// <summary>
        /// Edit
        /// </summary>
        public const string Edit = "GENERIC_WRITE";
        /// <summary>
        /// ViewLive
        /// </summary>
        public const string ViewLive = "VIEW_LIVE";
        /// <summary>
        /// Playback
        /// </summary>
        public const string Playback = "PLAYBACK";
        /// <summary>
        /// ReadRemoteRecordings
        /// </summary>
        public const string ReadRemoteRecordings = "READ_REMOTE_RECORDINGS";
        /// <summary>
        /// ReadSequences
        /// </summary>
        public const string ReadSequences = "READ_SEQUENCES";
        /// <summary>
        /// SmartSearch
        /// </summary>
        public const string SmartSearch = "SMARTSEARCH";
        /// <summary>
        /// Export
        /// </summary>
        public const string Export = "EXPORT";
        /// <summary>
        /// CreateBookmarks
        /// </summary>
        public const string CreateBookmarks = "CREATE_BOOKMARKS";
        /// <summary>
        /// ReadBookmarks
        /// </summary>
        public const string ReadBookmarks = "READ_BOOKMARKS";
        /// <summary>
        /// EditBookmarks
        /// </summary>
        public const string EditBookmarks = "EDIT_BOOKMARKS";
        /// <summary>
        /// DeleteBookmarks
        /// </summary>
        public const string DeleteBookmarks = "DELETE_BOOKMARKS";
        /// <summary>
        /// CreateEvidenceLock
        /// </summary>
        public const string CreateEvidenceLock = "CREATE_EVIDENCE_LOCK";
        /// <summary>
        /// ReadEvidenceLock
        /// </summary>
        public const string ReadEvidenceLock = "READ_EVIDENCE_LOCK";
        /// <summary>
        /// DeleteEvidenceLock
        /// </summary>
        public const string DeleteEvidenceLock = "DELETE_EVIDENCE_LOCK";
        /// <summary>
        /// AuxCommands
        /// </summary>
        public const string AuxCommands = "AUX_COMMANDS";
        /// <summary>
        /// PtzControl
        /// </summary>
        public const string PtzControl = "PTZ_CONTROL";
        /// <summary>
        /// ActivatePtzPreset
        /// </summary>
        public const string ActivatePtzPreset = "ACTIVATE_PTZ_PRESET";
        /// <summary>
        /// ManagePresetAndPatrolling
        /// </summary>
        public const string ManagePresetAndPatrolling = "MANAGE_PTZ_PRESET";
        /// <summary>
        /// ManageLockPreset
        /// </summary>
        public const string ManageLockPreset = "MANAGE_LOCK_PTZ_PRESET";
        /// <summary>
        /// ReservePtzSession
        /// </summary>
        public const string ReservePtzSession = "RESERVE_PTZ_SESSION";
        /// <summary>
        /// ReleasePtzSession
        /// </summary>
        public const string ReleasePtzSession = "RELEASE_PTZ_SESSION";
        /// <summary>
        /// StartManualRecording
        /// </summary>
        public const string StartManualRecording = "START_MANUAL_RECORDING";
        /// <summary>
        /// StopManualRecording
        /// </summary>
        public const string StopManualRecording = "STOP_MANUAL_RECORDING";
        /// <summary>
        /// DeleteRecordings
        /// </summary>
        public const string DeleteRecordings = "DELETE_RECORDINGS";
        /// <summary>
        /// AdministrateSecurity
        /// </summary>
        public const string AdministrateSecurity = "ADMIN_SECURITY";
        /// <summary>
        /// LiftPrivacyMasking
        /// </summary>
        public const string LiftPrivacyMasking = "LIFT_PRIVACY_MASKING";
    }
}
