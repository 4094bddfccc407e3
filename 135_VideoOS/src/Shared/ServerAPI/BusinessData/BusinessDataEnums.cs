namespace VideoOS.Shared.ServerAPI.BusinessData
{
    /// <summary>
    /// The state of a smart search on a recorder; mapped by name to and from the recorder command
    /// service's SmartSearchStatusType (RecorderClientMapping), so both keep the same names.
    /// </summary>
    public enum SmartSearchStatusType
    {
        UnspecifiedError,
        SearchInProgress,
        SearchResultReady,
        SearchEndTimeReached,
        SearchCancelled
    }

    /// <summary>
    /// The kind of a view group.
    /// </summary>
    public enum ViewGroupType
    {
        Normal = 0,

        // A value the desktop client (240) gives its offline project's root view group (this build's own value).
        Root = 1
    }

    /// <summary>
    /// The outcome of starting or stopping manual recording on one device; the recorder command
    /// service sends it as a number.
    /// </summary>
    public enum ManualRecordingResultCode
    {
        Success = 0,
        InvalidDevice = 1,
        InsufficientRights = 2
    }
}
