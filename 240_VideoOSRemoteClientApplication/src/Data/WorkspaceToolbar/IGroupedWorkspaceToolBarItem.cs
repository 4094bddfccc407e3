namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="WorkspaceToolBarItemEvidenceLockGroup"/>.
    /// </summary>
    public interface IGroupedWorkspaceToolBarItem
    {
    }
}
