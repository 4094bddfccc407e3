/*
 * Provider contract that is handed the PTZ control toolbar item as a ToolbarItemBase.
 */
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;

public interface IToolBarItemPtzControlProvider
{
    void PtzControlSetToolBarItem( ToolbarItemBase toolBarItem);
}
