using System.Windows;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType;

namespace VideoOS.RemoteClient.Plugin.VideoWall.UIElements.DropTargets
{
    /// <summary>
    /// The image content type dragged from the setup tree onto a cell: the cell gets a new image view item.
    /// </summary>
    internal class VideoWallImageDropTarget : VideoWallDropTarget, IVideoWallCellDropTarget
    {
        public VideoWallImageDropTarget(VideoWallMonitor target) : base(target)
        {
        }

        public override bool CanHandle(DragEventArgs e)
        {
            return GetDraggedContentType(e)?.ViewItemType == typeof(ImageViewItem);
        }

        public void HandleDrop(DragEventArgs e, VideoWallMonitorCellData extraArg)
        {
            Target.SetViewItemForCell(extraArg.ViewId, extraArg.CellId + 1, GetDraggedContentType(e).GenerateViewItem());
        }
    }
}
