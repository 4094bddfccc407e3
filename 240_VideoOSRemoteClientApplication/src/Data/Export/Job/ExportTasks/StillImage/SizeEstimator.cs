/*
 * Reuses the still-image export path to measure instead of write. Only the toolkit call and its
 * cancellation are replaced, so folder creation, configuration, locking and result reporting
 * follow Exporter.DoWork.
 */
using VideoOS.RemoteClient.Application.Controllers;

using VideoOS.Toolkit;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.StillImage
{
    /// <summary>
    /// Estimates the size of still image exports. 
    /// </summary>
    internal class SizeEstimator : Exporter
    {
        #region Private fields
        /// <summary>
        /// Receives this device's size estimate through IncreaseSize.
        /// </summary>
        private SizeEstimatorTaskResult _sizeResult;
        #endregion Private fields

        #region Internal constructor
        public SizeEstimator(ExportDeviceInformation deviceInformation, ExportJobData exportJobData, ControllerManager controllerManager, ExportResultCollection exportResult,
            VideoOS.Toolkit.ToolkitFactory toolkitFactory, SizeEstimatorTaskResult sizeResult)
            : base(deviceInformation, exportJobData, controllerManager, exportResult, toolkitFactory)
        {
            _sizeResult = sizeResult;
        }
        #endregion Internal constructor

        #region Overrides
        protected override IExportToolkit.ExportResult DoTask(IExportToolkit exportToolkit, out VideoOS.Toolkit.IData exportPropertyData)
        {
            // An estimate produces no data object, so DoWork's finally has nothing to dispose.
            exportPropertyData = null;

            ulong exportSize;

            IExportToolkit.ExportResult result = exportToolkit.EstimateSizeOfExport(out exportSize);
            // The estimate is added whatever result value the toolkit returns.
            _sizeResult.IncreaseSize(exportSize);

            return result;
        }

        /// <summary>
        /// Stops an estimation rather than an export.
        /// </summary>
        protected override void DoCancel()
        {
            if (_exportToolkit != null)
                _exportToolkit.CancelEstimation();
        }

        #endregion Overrides
    }
}
