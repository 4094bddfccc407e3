/*
 * Handed the snapshot toolbar item, typed as ToolBarItemSnapshot rather than the base.
 */
namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;

public interface IToolBarItemSnapshotProvider
{
    void SnapshotSetToolBarItem(ToolBarItemSnapshot toolBarItem);
}
