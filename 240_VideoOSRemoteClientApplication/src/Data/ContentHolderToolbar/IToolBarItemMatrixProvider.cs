/*
 * Handed the matrix toolbar item, and told when its sub-item root is shown.
 */
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
public interface IToolBarItemMatrixProvider
{
    void MatrixSetToolBarItem( ToolbarItemBase toolBarItem);

    void MatrixSubitemsRootShown();
}
