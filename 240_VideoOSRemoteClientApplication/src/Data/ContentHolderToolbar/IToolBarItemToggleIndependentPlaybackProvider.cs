/*
 * Provider contract that is handed the toggle-independent-playback toolbar item as a
 * ToolbarItemBase.
 */
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;

public interface IToolBarItemToggleIndependentPlaybackProvider
{
    void ToggleIndependentPlaybackSetToolBarItem(ToolbarItemBase toolBarItem);
}
