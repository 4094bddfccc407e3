using System;
using System.Windows;

namespace VideoOS.RemoteClient.Plugin.VideoWall.UIElements.DropTargets
{
    /// <summary>
    /// A view dragged from the views tree onto a monitor: the monitor shows that view.
    /// </summary>
    internal class VideoWallViewDropTarget : VideoWallDropTarget, IVideoWallMonitorDropTarget
    {
        public VideoWallViewDropTarget(VideoWallMonitor target) : base(target)
        {
        }

        public override bool CanHandle(DragEventArgs e)
        {
            return DragDropHelper.ExtractViewId(e) != Guid.Empty;
        }

        public void HandleDrop(DragEventArgs e, Guid viewId)
        {
            Target.MonitorPositioner.SetNewViewInMonitor(Target.VideoWallID, Target.MonitorID, DragDropHelper.ExtractViewId(e));
        }
    }
}
