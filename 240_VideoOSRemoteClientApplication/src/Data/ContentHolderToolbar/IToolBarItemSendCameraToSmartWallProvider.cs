/*
 * Handed the typed ToolBarItemSendCameraToSmartWall item, and told when its sub-item root is
 * shown.
 */
namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;

public interface IToolBarItemSendCameraToSmartWallProvider
{
    void SendCameraToSmartWallSetToolBarItem( ToolBarItemSendCameraToSmartWall toolBarItem);

    void SendCameraToSmartWallSubitemsRootShown();
}
