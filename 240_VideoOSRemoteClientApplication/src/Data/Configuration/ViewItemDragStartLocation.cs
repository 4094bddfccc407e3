/*
 * Records where on a view item a drag began: the toolbar handle or the header bar.
 */
namespace VideoOS.RemoteClient.Application.Data.Configuration;

public enum ViewItemDragStartLocation
{
    ToolbarDragHandle,
    ViewItemHeaderBar
}
