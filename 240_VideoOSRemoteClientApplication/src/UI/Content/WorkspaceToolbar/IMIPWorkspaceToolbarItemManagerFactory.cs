namespace VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar
{
    /// <summary>
    /// Creates a workroom's plug-in toolbar item manager; implemented by <see cref="DRARIVELWorkspaceToolbarItemManagerFactory"/>.
    /// </summary>
    public interface IMIPWorkspaceToolbarItemManagerFactory
    {
        IMIPWorkspaceToolbarItemManager Create(VideoOS.RemoteClient.Application.Controllers.Workroom.ITabWorkroom workroom);
    }
}
