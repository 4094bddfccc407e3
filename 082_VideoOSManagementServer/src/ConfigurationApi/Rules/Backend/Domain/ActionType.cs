namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain
{
    /// <summary>
    /// The members are numbered implicitly from None = 0. Inserting or reordering a member shifts
    /// the value of every member after it. Add new ones at the end.
    /// </summary>
    public enum ActionType
    {
        None,
        StartRecording,
        StopRecording,
        PtzMoveToDefault,
        PtzMoveToPreset,
        SetDeviceOutputState,
        StartSetFramerate,
        StopSetFramerate,
        StartSetRecordingFramerate,
        StopSetRecordingFramerate,
        StartFeed,
        StopFeed,
        StartRecordAllFrames,
        StopRecordAllFrames,
        SetBookmark,
        VideoWallSetToCameras,
        RetrieveEdgeStorage,
        RetrieveEdgeStorageTimeOrMetadata,
        CreateLogEntry,
        VideoWallSetToText,
        SendSNMPTrap,
        VideoWallSetToPreset,
        ActivateArchiving,
        VideoWallRemoveCameras,
        /// <summary>
        /// DRARIVELAction and DRARIVELAction2 are separate members with separate values, so code handling one
        /// does not cover the other.
        /// </summary>
        DRARIVELAction,
        DRARIVELAction2,
        StartPluginOnDevices,
        StopPluginOnDevices,
        DeviceChangeSettings,
        TriggerEventOnRemoteSite,
        StartPatrolling,
        StopPatrolling,
        PausePatrolling,
        ResumePatrolling,
        SetMatrixView,
        // The rule action that SaveImageAttachmentsActionDefinition names (080's admin client:
        // "VideoOS.SaveImageAttachments"); appended.
        SaveImageAttachments
    }
}
