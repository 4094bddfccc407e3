namespace VideoOS.RemoteClient.Application.UI.WorkspaceTab
{
    /// <summary>
    /// The kind of window whose workspace tabs a tab view shows.
    /// </summary>
    public enum WorkspaceTabViewState
    {
        MainWindow,
        DetachedWindow
    }
}
