/*
 * Handed the select-live-stream toolbar item, and told when its sub-item root is shown.
 */
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
public interface IToolBarItemSelectLiveStreamProvider
{
    void SelectLiveStreamSetToolBarItem(ToolbarItemBase toolBarItem);
    void SelectLiveStreamSubitemsRootShown();
}
