namespace VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="DRARIVELWorkspaceToolbarItemManagerFactory"/>.
    /// </summary>
    public interface IMIPWorkspaceToolbarItemManagerFactory
    {
    }
}
