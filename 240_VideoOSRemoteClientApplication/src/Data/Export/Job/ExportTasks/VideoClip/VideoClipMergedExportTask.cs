/*
 * Builds the merged video clip export task: for each device, CreateExporter asks the factory for a
 * merged clip exporter with the job data, controller manager and the job's merged result
 * collection.
 */
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    /// <summary>
    /// This is the Export Task to Export Video Clips from multiple Cameras into one video file (Merged)
    /// </summary>
    internal class VideoClipMergedExportTask : ExportTaskBase
    {
        /// <summary>
        /// Points at the job's merged collection, which is separate from the plain video clip one,
        /// so merged and per-camera results stay apart.
        /// </summary>
        private readonly ExportResultCollection _exportResult;

        public override bool SupportNoVideoData => false;

        public VideoClipMergedExportTask(
            [NotNull] ExportJobData exportJobData,
            [NotNull] IControllerManager controllerManager,
            [NotNull] ExportCreator exporterFactory)
            : base(exportJobData, controllerManager, exporterFactory)
        {
            exportJobData.NullCheck();
            _exportResult = exportJobData.VideoClipMergedExportResultCollection;
        }

        #region override ExportTaskBase

        protected override IFormatExporter CreateExporter(ExportDeviceInformation deviceInformation)
        {
            // A new exporter is made per call, but all of them write to the same result
            // collection.
            return _exporterFactory.GetMergedVideoClipExporter(deviceInformation, ExportJobData, _controllerManager, _exportResult);
        }

        #endregion
    }
}
