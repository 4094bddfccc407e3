/*
 * WinForms menu entries that list the video walls and, under each wall, the monitors the user may
 * read. VideoWallTopMenuItem asks the video wall manager for every wall and builds a
 * VideoWallMenuItem for each. It keeps only the walls with at least one monitor entry and hides
 * itself when none remain. Each VideoWallMenuItem creates one MonitorMenuItem per readable monitor
 * and passes along the view item that a click would place.
 */
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Common.VideoWallMenuItems.WinForms
{
    class VideoWallMenuItem : ToolStripMenuItem
    {
        [NotNull]
        private IControllerManager _controllerManager;

        public VideoWallMenuItem([NotNull] IControllerManager controllerManager, [NotNull] VideoWall videoWall, ViewItemBase viewItem)
        {
            // Throws on a null manager or wall before any state is set.
            controllerManager.NullCheck();
            videoWall.NullCheck();

            _controllerManager = controllerManager;

            Text = videoWall.Name;
            if (videoWall.Monitors != null)
            {
                // Prepares the log client for the master server once per wall that has monitors.
                // This is the same server id MonitorMenuItem uses when it fetches its drop logger.
                _controllerManager.ApplicationController.LogServiceManager.PrepareLogClientAsync(_controllerManager.ServerCommandController.MasterServerInfo.Id);

				foreach (Monitor monitor in videoWall.Monitors)
					if (monitor.Permission.HasFlag(Permission.Read))
					{
                        MonitorMenuItem monitorMenuItem = new MonitorMenuItem(monitor, viewItem);
                        DropDownItems.Add(monitorMenuItem);
                    }
                }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes every child before clearing the list, whatever the disposing flag is.
            for (int i = 0; i < DropDownItems.Count; i++)
            {
                ToolStripItem item = DropDownItems[i];
                if (item != null) item.Dispose();
            }
            DropDownItems.Clear();
            base.Dispose(disposing);
        }
    }

	class VideoWallTopMenuItem : ToolStripMenuItem
    {
        public VideoWallTopMenuItem(ViewItemBase viewItem)
        {
            Managers.VideoWallManager viewRepository = Application.ControllerManager.ApplicationController.VideoWallManager;
            if (viewRepository.HasVideoWall)
            {
                var videoWalls = viewRepository.GetVideoWalls();
                foreach (var videoWall in videoWalls)
                {
                    var videoWallMenuItem = new VideoWallMenuItem(Application.ControllerManager, videoWall, viewItem);
                    // A wall with no readable monitors is left out of the menu.
                    if (videoWallMenuItem.DropDownItems.Count > 0)
                    {
                        DropDownItems.Add(videoWallMenuItem);
                    }
                }
                // The item is hidden rather than shown empty when every wall was left out.
                if (DropDownItems.Count == 0)
                {
                    Visible = false;
                }
            }
            else
            {
                Visible = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            for (int i = 0; i < DropDownItems.Count; i++)
            {
                ToolStripItem item = DropDownItems[i];
                if (item != null) item.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
