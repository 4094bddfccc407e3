/*
 * Provider contract that is handed the go-sync-browse toolbar item as a ToolbarItemBase.
 */
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
public interface IToolBarItemGoSyncBrowseProvider
{
    void GoSyncBrowseSetToolBarItem( ToolbarItemBase toolBarItem);
}
