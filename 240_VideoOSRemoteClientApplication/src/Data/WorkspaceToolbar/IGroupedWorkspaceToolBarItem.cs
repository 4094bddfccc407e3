namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="WorkspaceToolBarItemEvidenceLockGroup"/>.
    /// </summary>
    public interface IGroupedWorkspaceToolBarItem
    {
        /// <summary>
        /// The items of the group, in their order (the workspace toolbar's action list shows them as a group).
        /// </summary>
        System.Collections.Generic.IReadOnlyCollection<WorkspaceToolbarItem> SubWorkspaceToolbarItems { get; }
    }
}
