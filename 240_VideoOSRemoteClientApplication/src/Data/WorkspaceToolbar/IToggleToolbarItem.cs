namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="WorkspaceToolBarItemSelectAll"/>.
    /// </summary>
    public interface IToggleToolbarItem
    {
    }
}
