/*
 * Provider contract that is handed the open-smart-map toolbar item as a ToolbarItemBase.
 */
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
public interface IToolBarItemOpenSmartMap
{
    void OpenSmartMapSetToolBarItem( ToolbarItemBase toolBarItem);
}
