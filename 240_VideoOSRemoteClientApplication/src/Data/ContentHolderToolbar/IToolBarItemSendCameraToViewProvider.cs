/*
 * Handed the send-camera-to-view toolbar item, and told when its sub-item root is shown.
 */
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
public interface IToolBarItemSendCameraToViewProvider
{
    void SendCameraToViewSetToolBarItem( ToolbarItemBase toolBarItem);
    void SendCameraToViewSubitemsRootShown();
}
