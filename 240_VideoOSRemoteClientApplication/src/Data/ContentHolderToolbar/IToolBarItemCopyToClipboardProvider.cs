/*
 * Provider contract that is handed the copy-to-clipboard toolbar item as a ToolbarItemBase.
 */
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
public interface IToolBarItemCopyToClipboardProvider
{
    void CopyToClipboardSetToolBarItem( ToolbarItemBase toolBarItem);
}
