using System;
using System.Windows;

namespace VideoOS.RemoteClient.Plugin.VideoWall.UIElements.DropTargets
{
    /// <summary>
    /// Something that can be dropped on a monitor of the video wall: the monitor asks its drop targets in turn whether they
    /// handle the dragged data, and the first one that does highlights the target and takes the drop.
    /// </summary>
    public interface IVideoWallDropTarget
    {
        bool CanHandle(DragEventArgs e);

        void HighlightDropTarget(DragEventArgs e);

        void SetDragCursor(DragEventArgs e);
    }

    /// <summary>
    /// A drop on one cell (view position) of a monitor.
    /// </summary>
    public interface IVideoWallCellDropTarget : IVideoWallDropTarget
    {
        void HandleDrop(DragEventArgs e, VideoWallMonitorCellData extraArg);
    }

    /// <summary>
    /// A drop on a whole monitor (its border), given the id of the view that the monitor shows.
    /// </summary>
    public interface IVideoWallMonitorDropTarget : IVideoWallDropTarget
    {
        void HandleDrop(DragEventArgs e, Guid viewId);
    }
}
