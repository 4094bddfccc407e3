namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace
{
    /// <summary>
    /// The keys under which the built-in side panes of each workspace keep their state.
    /// </summary>
    public enum BuiltInPaneStateKey
    {
        Unknown,
        SetupProjectFile,
        SetupViews,
        SetupSystem,
        SetupOverlayButtons,
        SetupProperties,
        SetupDrarivelPlugin,
        ViewsViews,
        ViewsSystem,
        ViewsEvents,
        ViewsOutput,
        ViewsAudio,
        ViewsDrarivelPlugin,
        DrarivelWorkSpaceNormalDrarivelPlugin,
        DrarivelWorkSpaceSetupProperties,
        DrarivelWorkSpaceSetupDrarivelPlugin
    }
}
