namespace VideoOS.RemoteClient.Application.Data.States
{
    /// <summary>
    /// The kinds of state that the state manager keeps (one <see cref="StateBase"/> each).
    /// </summary>
    public enum StateTypes
    {
        ApplicationMode,
        WorkspaceModeState,
        LastSelectedViewState,
        PaneState,
        PanelStates,
        TimelineState,
        NewTimelineState,
        PlaybackSpeedState,
        SequencePreviewState,
        CentralizedSearchState,
        ExportWorkspaceState,
        ReportViewerWorkspaceState,
        CustomStartScreenState,
        AddDatabaseDialogState,
        ExportDialogState,
        NotificationDialogState,
        OptionDialogState,
        SettingsDialogState,
        RetrieveEdgeDialog
    }
}
