/*
 * Provider contract that is handed the toggle-digital-zoom toolbar item as a ToolbarItemBase.
 */
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;

public interface IToolBarItemToggleDigitalZoomProvider
{
    void ToggleDigitalZoomSetToolBarItem(ToolbarItemBase toolBarItem);
}
