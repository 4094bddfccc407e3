using System.Windows;
using VideoOS.RemoteClient.Application.DragDrop;

namespace VideoOS.RemoteClient.Plugin.VideoWall.UIElements.DropTargets
{
    /// <summary>
    /// A view item dragged from a view onto a cell: the cell takes the view item's stored state.
    /// </summary>
    internal class VideoWallViewItemDropTarget : VideoWallDropTarget, IVideoWallCellDropTarget
    {
        public VideoWallViewItemDropTarget(VideoWallMonitor target) : base(target)
        {
        }

        private static DraggedViewItem GetDraggedViewItem(DragEventArgs e)
        {
            return e.Data.GetData(typeof(DraggedViewItem).FullName) as DraggedViewItem;
        }

        public override bool CanHandle(DragEventArgs e)
        {
            return !string.IsNullOrEmpty(GetDraggedViewItem(e)?.ViewItemXml);
        }

        public void HandleDrop(DragEventArgs e, VideoWallMonitorCellData extraArg)
        {
            Target.SetViewItemForCell(extraArg.ViewId, extraArg.CellId + 1, GetDraggedViewItem(e).ViewItemXml);
        }
    }
}
