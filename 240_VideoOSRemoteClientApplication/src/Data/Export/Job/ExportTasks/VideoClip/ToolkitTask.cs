/*
 * Video clip export task whose progress is an average over all devices in the job: each device
 * counts as 0–100, and the device now exporting contributes its live toolkit percentage.
 */
using System;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Events;
using VideoOS.RemoteClient.Application.Managers.ApplicationState;
using VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder;
using VideoOS.RemoteClient.Application.Utility.ExtensionMethods;
using VideoOS.Toolkit;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    internal class ToolkitTask : Task
    {
        #region Public methods

        public override double Progress
        {
            get
            {
                // With no devices the result is 0, which also avoids dividing by zero.
                if (this.ExportJobData.ExportDeviceInformations.Count == 0)
                {
                    return 0;
                }

                double progress = 0;

                // Devices before the current index count as complete, so with index 1 none do.
                if (_currentExportIndex > 1)
                {
                    progress = (_currentExportIndex - 1) * 100;
                }

                // Only a ToolkitExporter adds partial progress; any other exporter adds nothing
                // until the index moves on.
                ToolkitExporter toolkitExporter = _currentExporter as ToolkitExporter;

                if (toolkitExporter != null)
                {
                    progress += toolkitExporter.CurrentProgress;
                }

                // Example: 4 devices, index 3, current exporter at 50 gives (2 × 100 + 50) / 4 =
                // 62.5, which truncates to 62.
                progress /= this.ExportJobData.ExportDeviceInformations.Count;

                return (int)progress;
            }
        }
        #endregion

        #region Internal methods

        public ToolkitTask(ExportJobData exportJobData, Controllers.ControllerManager.ControllerManager controllerManager, ExportCreator exporterFactory)
            : base(exportJobData, controllerManager, exporterFactory)
        {
        }

        #endregion
    }
}
