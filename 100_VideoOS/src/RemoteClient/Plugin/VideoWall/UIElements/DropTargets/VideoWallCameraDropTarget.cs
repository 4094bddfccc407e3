using System.Windows;

namespace VideoOS.RemoteClient.Plugin.VideoWall.UIElements.DropTargets
{
    /// <summary>
    /// A camera dragged from the system overview onto a cell: the monitor's view shows it in that cell.
    /// </summary>
    internal class VideoWallCameraDropTarget : VideoWallDropTarget, IVideoWallCellDropTarget
    {
        public VideoWallCameraDropTarget(VideoWallMonitor target) : base(target)
        {
        }

        public override bool CanHandle(DragEventArgs e)
        {
            var cameraIds = DragDropHelper.ExtractCameraIds(e);
            return cameraIds != null && Target.MonitorPositioner.DoesCameraExist(cameraIds[0]);
        }

        public void HandleDrop(DragEventArgs e, VideoWallMonitorCellData extraArg)
        {
            var cameraIds = DragDropHelper.ExtractCameraIds(e);
            if (cameraIds != null)
            {
                // Cells are numbered from 1 in the monitor's view.
                Target.MonitorPositioner.SetNewCameraInCell(Target.VideoWallID, extraArg.ViewId, cameraIds[0], extraArg.CellId + 1, null);
            }
        }
    }
}
