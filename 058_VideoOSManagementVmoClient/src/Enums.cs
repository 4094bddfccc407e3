namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// AspectRatio
    /// </summary>
    public enum AspectRatio
    {
        /// <summary>
        /// Item with proportions 16:9
        /// </summary>
        Aspect16x9,
        /// <summary>
        /// Item with proportions 4:3
        /// </summary>
        Aspect4x3
    }

    /// <summary>
    /// Set method for adding element to view layout 
    /// </summary>
    public enum ElementInsertionMethod
    {
        /// <summary>
        /// Uses linked item for view, everytime the selected item change in the source view, elements of this view will be also changed
        /// </summary>
        Linked,
        /// <summary>
        /// Copies source items, any change in the source view, not will be reflected in new view.
        /// </summary>
        Independent
    }

    /// <summary>
    /// The order of members follows the permission set; NumberOfElements is last so its value
    /// equals the count of the members before it, so new members go above it.
    /// </summary>
    internal enum CameraDevicePermissionSetValue
    {
		Read,
        Edit,
        ViewLive,
        ViewRestrictedLive,
        Playback,
        PlaybackRestrictedMedia,
        ReadRemoteRecordings,
        ReadSequences,
        SmartSearch,
		Export,
		CreateBookmarks,
        ReadBookmarks,
        EditBookmarks,
        DeleteBookmarks,
		CreateEvidenceLock,
		ReadEvidenceLock,
		DeleteEvidenceLock,
        CreateRestrictedMedia,
        ReadRestrictedMedia,
        DeleteRestrictedMedia,
        AuxCommands,
        PtzControl,
        ActivatePtzPreset,
        ManagePresetAndPatrolling,
        ManageLockPreset,
        ReservePtzSession,
        ReleasePtzSession,
        StartManualRecording,
        StopManualRecording,
        DeleteRecordings,
        LiftPrivacyMasking,
        AdministrateSecurity,
		/// <summary>
		/// Counts the members above, so it is not a permission itself and must stay last.
		/// </summary>
		NumberOfElements,
    }

    /// <summary>
    /// Task status
    /// </summary>
    public enum AsyncTaskStatus
    {
        /// <summary>
        /// The task status is unknown
        /// </summary>
        Unknown=0,
        /// <summary>
        /// The task is inactive
        /// </summary>
        Inactive,
        /// <summary>
        /// The task is in progress
        /// </summary>
        InProgress,
        /// <summary>
        /// The task succeded
        /// </summary>
        Succeeded,
        /// <summary>
        /// The task failed
        /// </summary>
        Failed,
        /// <summary>
        /// The task is stopping
        /// </summary>
        Stopping,
        /// <summary>
        /// The task is stopped
        /// </summary>
        Stopped,
        /// <summary>
        /// The task is removed
        /// </summary>
        Removed
    }

    /// <summary>
    /// Type of site address
    /// </summary>
    public enum AddressType
    {
        /// <summary>
        /// Internally valid address only
        /// </summary>
        Internal = 0,
        /// <summary>
        /// Externally (public access) valid address only
        /// </summary>
        External = 1,
        /// <summary>
        /// Server side address - usually used for automatic site registration
        /// </summary>
        Server = 2,
        // Appended for the management server (059), which registers and finds its https address by this type.
        /// <summary>
        /// The https address through which the management server's own services reach it
        /// </summary>
        Intercom = 3,
    }

    /// <summary>
    /// Values are given explicitly, so a new state should take a new number rather than shift the
    /// existing ones.
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// The server connection state is unknown.
        /// </summary>
        None = 0,
        /// <summary>
        /// The server is currently attached.
        /// </summary>
        Attached = 1,
        /// <summary>
        /// The server is currently attaching.
        /// </summary>
        AttachPending = 2,
        /// <summary>
        /// The server returns unauthorized.
        /// </summary>
        Unauthorized = 3,
        /// <summary>
        /// Waiting remote authorize.
        /// </summary>
        WaitRemoteAuthorize = 4,
        /// <summary>
        /// The server may no longer be reachable (the admin client keeps a site that it is
        /// attaching in that state).
        /// </summary>
        PossiblyUnavailable = 5,
    }
}
