using System.Windows;

namespace VideoOS.RemoteClient.Plugin.VideoWall.UIElements.DropTargets
{
    /// <summary>
    /// The text content type (the text view item plug-in, 040) dragged from the setup tree onto a cell: the cell gets a new
    /// text view item.
    /// </summary>
    internal class VideoWallTextDropTarget : VideoWallDropTarget, IVideoWallCellDropTarget
    {
        /// <summary>
        /// The text view item's type, as the platform's view item utility names it for the built-in text view item.
        /// </summary>
        private const string TextViewItemTypeName = "VideoOS.RemoteClient.Plugin.TextViewItem.TextViewItem";

        public VideoWallTextDropTarget(VideoWallMonitor target) : base(target)
        {
        }

        public override bool CanHandle(DragEventArgs e)
        {
            return GetDraggedContentType(e)?.ViewItemType?.FullName == TextViewItemTypeName;
        }

        public void HandleDrop(DragEventArgs e, VideoWallMonitorCellData extraArg)
        {
            Target.SetViewItemForCell(extraArg.ViewId, extraArg.CellId + 1, GetDraggedContentType(e).GenerateViewItem());
        }
    }
}
