/*
 * Handed the select-camera toolbar item, and told when its sub-item root is shown.
 */
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
public interface IToolBarItemSelectCameraProvider
{
    void SelectCameraSetToolBarItem( ToolbarItemBase toolBarItem);
    void SelectCameraSubitemsRootShown();

}
