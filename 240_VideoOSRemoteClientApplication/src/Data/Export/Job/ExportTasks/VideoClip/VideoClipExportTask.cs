/*
 * Builds the video clip export task: for each device, CreateExporter asks the factory for a video
 * clip exporter with the job data, controller manager and the job's video clip result collection,
 * so every device reports into one shared collection.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    /// <summary>
    /// This is the Export Task to Export Video Clips
    /// </summary>
    internal class VideoClipExportTask : ExportTaskBase
    {
        /// <summary>
        /// Taken from the job data, not created here, so results from all exporters of this task
        /// land in the job's video clip collection.
        /// </summary>
        private readonly ExportResultCollection _exportResult;

        public override Boolean SupportNoVideoData => false;

        public VideoClipExportTask(
            [NotNull]ExportJobData exportJobData,
            [NotNull] IControllerManager controllerManager,
            [NotNull] ExportCreator exporterFactory)
            : base(exportJobData, controllerManager, exporterFactory)
        {
            exportJobData.NullCheck();
            _exportResult = exportJobData.VideoClipExportResultCollection;
        }

        #region override ExportTaskBase

        protected override IFormatExporter CreateExporter(ExportDeviceInformation deviceInformation)
        {
            // Each call makes a new exporter for the given device.
            return _exporterFactory.GetVideoClipExporter(deviceInformation, ExportJobData, _controllerManager, _exportResult);
        }

        #endregion
    }
}
