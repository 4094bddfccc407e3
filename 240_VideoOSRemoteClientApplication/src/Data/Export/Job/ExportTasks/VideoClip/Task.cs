/*
 * Video clip export task. The base loop's per-device exporter comes from
 * ExportCreator.GetVideoClipExporter, and every exporter in the job records its outcome in the
 * job's VideoClipExportResultCollection, which is read once in the constructor. SupportNoVideoData
 * returns false for this task.
 */
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    internal class Task : ExportTaskBase
    {
        private ExportResultCollection _exportResult;

        public override bool SupportNoVideoData
        {
            get { return false; }
        }

        public Task(ExportJobData exportJobData, ControllerManager controllerManager, ExportCreator exporterFactory)
            : base(exportJobData, controllerManager, exporterFactory)
        {
            _exportResult = exportJobData.VideoClipExportResultCollection;
        }
     
        protected override IFormatExporter CreateExporter(ExportDeviceInformation deviceInformation)
        {
            return _exporterFactory.GetVideoClipExporter(deviceInformation, ExportJobData, _controllerManager, _exportResult);
        }
    }
}
