/*
 * Estimates the size of one device's database export by reusing the player exporter's per-device
 * flow. Its DoTask asks the export toolkit for a size estimate instead of exporting. Each
 * completed estimate is added to a SizeEstimatorTaskResult that is shared across devices, and
 * cancelling stops the estimation.
 */
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.Toolkit;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.SmartClientPlayer
{
    /// <summary>
    /// Class takes one Camera and measure the size of the export of it. SmartClientPlayerExporter is the related Exporter.
    /// </summary>
    internal class SmartClientPlayerSizeEstimator : SmartClientPlayerExporter
    {

        /// <summary>
        /// Accumulates sizes across every estimator that shares this instance.
        /// </summary>
        [NotNull]
        private readonly SizeEstimatorTaskResult _sizeResult;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="exportResult">The place to put error messages</param>
        /// <param name="sizeResult">The place to put the accumulated size</param>
        public SmartClientPlayerSizeEstimator([NotNull] ExportJobData exportJobData, [NotNull] SmartClientPlayerSetting smartClientPlayerSettings, [NotNull] IControllerManager controllerManager, [NotNull] ExportResultCollection exportResult, [NotNull] ToolkitFactory toolkitFactory, [NotNull] SizeEstimatorTaskResult sizeResult) : base(exportJobData, smartClientPlayerSettings, controllerManager, exportResult, toolkitFactory)
        {
            sizeResult.NullCheck(nameof(sizeResult));

            _sizeResult = sizeResult;
        }

        /// <inheritdoc/>
        protected override IExportToolkit.ExportResult DoTask(string exportPath, System.Guid deviceId, IExportToolkit exportToolkit, out IData exportPropertyData)
        {
            // Estimation produces no export properties.
            exportPropertyData = null;

            IExportToolkit.ExportResult result = exportToolkit.EstimateSizeOfExport(out ulong totalExportedDataSize);

            // Incomplete or cancelled estimates add nothing to the total.
            if (result == IExportToolkit.ExportResult.Complete)
            {
                _sizeResult.IncreaseSize(totalExportedDataSize);
            }

            return result;
        }

        /// <summary>
        /// Replaces the export cancel; it stops a running estimate only if the toolkit exists.
        /// </summary>
        protected override void DoCancel()
        {
            if (_exportToolkit != null)
            {
                _exportToolkit.CancelEstimation();
            }
        }
    }
}
