/*
 * Runs the video clip export as a size estimate. Instead of exporting, each device's toolkit
 * estimates the export size, and the estimate is added to a SizeEstimatorTaskResult supplied by
 * the caller.
 */
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.Toolkit;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    // ReSharper disable once InconsistentNaming
    internal class ToolkitVideoClipSizeEstimator : ToolkitVideoClipExporter
    {
        [NotNull] private readonly SizeEstimatorTaskResult _sizeResult;

        public ToolkitVideoClipSizeEstimator([NotNull] ExportDeviceInformation exportDeviceInformation, [NotNull] ExportJobData exportJobData,
            [NotNull] IControllerManager controllerManager, [NotNull] ExportResultCollection exportResult, [NotNull] ToolkitFactory toolkitFactory,
            [NotNull] SizeEstimatorTaskResult sizeResult)
            : base(exportDeviceInformation, exportJobData, controllerManager, exportResult, toolkitFactory)
        {
            sizeResult.NullCheck(nameof(sizeResult));
            _sizeResult = sizeResult;
        }

        /// <summary>
        /// No export properties are produced. The estimated total is added to the shared result
        /// even when the returned result reports a problem.
        /// </summary>
        protected override IExportToolkit.ExportResult DoTask(string fullPath, IExportToolkit exportToolkit, out IData exportPropertyData)
        {
            exportPropertyData = null;
            var exportResult = exportToolkit.EstimateSizeOfExport(out ulong totalSize);
            _sizeResult.IncreaseSize(totalSize);
            return exportResult;
        }

        protected override void DoCancel()
        {
            // The toolkit may not exist yet, so cancelling before it is created does nothing.
            _exportToolkit?.CancelEstimation();
        }
    }
}
