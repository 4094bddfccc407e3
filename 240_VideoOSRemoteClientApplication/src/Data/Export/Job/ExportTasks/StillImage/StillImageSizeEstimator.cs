using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.Toolkit;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.StillImage
{
    /// <summary>
    /// This is the Still Image Exporter used for estimating the size of the export.
    /// Almost the same works are being done like a Still Image exporter except this does not export to the file as well as returning the Estimated size.
    /// </summary>
    internal class StillImageSizeEstimator : StillImageExporter
    {
        /// <summary>
        /// Shared with the other estimators of the job. Each one adds its own device's size to it.
        /// </summary>
        [NotNull]
        private readonly SizeEstimatorTaskResult _sizeResult;

        /// <summary>
        /// Contructs a instance of a Still Image Size Estimator
        /// </summary>
        /// <param name="deviceInformation">The device in which should be exported</param>
        /// <param name="exportJobData"></param>
        /// <param name="controllerManager"></param>
        /// <param name="exportResult"></param>
        /// <param name="toolkitFactory"></param>
        /// <param name="sizeResult"></param>
        /// <param name="exportPaths">This contains the full paths of the exports already done</param>
        public StillImageSizeEstimator(
            [NotNull] ExportDeviceInformation deviceInformation,
            [NotNull] ExportJobData exportJobData,
            [NotNull] IControllerManager controllerManager,
            [NotNull] ExportResultCollection exportResult,
            [NotNull] ToolkitFactory toolkitFactory,
            [NotNull] SizeEstimatorTaskResult sizeResult,
            [NotNull] List<string> exportPaths)
            : base(deviceInformation, exportJobData, controllerManager, exportResult, toolkitFactory, exportPaths)
        {
            sizeResult.NullCheck();
            _sizeResult = sizeResult;
        }

        #region override StillImageExporter

        /// <inheritdoc />
        protected override IExportToolkit.ExportResult DoTask(IExportToolkit exportToolkit, out IData exportPropertyData)
        {
            // Set to null so the base's finally block has nothing to dispose.
            exportPropertyData = null;
            // The size is added whatever the result is, including an empty or failed estimate.
            IExportToolkit.ExportResult result = exportToolkit.EstimateSizeOfExport(out ulong exportSize);
            _sizeResult.IncreaseSize(exportSize);
            return result;
        }

        /// <inheritdoc />
        protected override void DoCancel()
        {
            // Cancels the estimation rather than an export, matching EstimateSizeOfExport. It is
            // called under the base class lock.
            _exportToolkit?.CancelEstimation();
        }

        #endregion
    }
}
