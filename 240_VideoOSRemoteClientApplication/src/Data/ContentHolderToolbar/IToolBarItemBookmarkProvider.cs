/*
 * Provider contract that is handed the bookmark toolbar item as a ToolbarItemBase.
 */
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
public interface IToolBarItemBookmarkProvider
{
    void BookmarkSetToolBarItem( ToolbarItemBase toolBarItem);
}
