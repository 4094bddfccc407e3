/*
 * Reports overall progress for a video clip export that covers several devices, giving each device
 * an equal 100-point share. The share of the device being exported comes from the current toolkit
 * exporter.
 */
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    // ReSharper disable once InconsistentNaming
    internal class ToolkitVideoClipExportTask : VideoClipExportTask
    {
        public override double Progress
        {
            get
            {
                // With no devices the method returns 0 rather than dividing by zero below.
                if (ExportJobData.ExportDeviceInformations.Count == 0)
                    return 0;
                double progress = 0;
                // Devices before the current index count as finished. For example, with 4 devices,
                // index 3 and the current exporter at 50, the result is (200 + 50) / 4 = 62.5,
                // which the int cast truncates to 62.
                if (_currentExportIndex > 1)
                    progress = (_currentExportIndex - 1) * 100;
                if (_currentExporter is ToolkitVideoClipExporter videoClipExporter)
                    progress += videoClipExporter.CurrentProgress;
                progress /= ExportJobData.ExportDeviceInformations.Count;
                return (int)progress;
            }
        }

        public ToolkitVideoClipExportTask([NotNull] ExportJobData exportJobData, [NotNull] IControllerManager controllerManager, [NotNull] ExportCreator exporterFactory) 
            : base(exportJobData, controllerManager, exporterFactory)
        {
        }
    }
}
