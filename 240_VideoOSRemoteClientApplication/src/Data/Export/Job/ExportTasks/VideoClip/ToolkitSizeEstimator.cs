/*
 * Estimates the size of a video clip export instead of writing it. It reuses ToolkitExporter's
 * DoWork for rights checks, settings and toolkit lifetime. Its DoTask asks the toolkit for an
 * estimate and adds it to the shared SizeEstimatorTaskResult, so estimates for several devices add
 * up. Cancelling stops the estimation rather than an export.
 */
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;
using VideoOS.Toolkit;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    class ToolkitSizeEstimator : ToolkitExporter
    {
        private SizeEstimatorTaskResult _sizeResult;

        public ToolkitSizeEstimator(
            ExportDeviceInformation exportDeviceInformation,
            ExportJobData exportJobData,
            ControllerManager controllerManager,
            ExportResultCollection exportResult,
            ToolkitFactory toolkitFactory,
            SizeEstimatorTaskResult sizeResult)
            : base(exportDeviceInformation, exportJobData, controllerManager, exportResult, toolkitFactory)
        {
            _sizeResult = sizeResult;
        }
        
        protected override IExportToolkit.ExportResult DoTask(string fullPath, IExportToolkit exportToolkit, out IData exportPropertyData)
        {
            // No property data is produced, so DoWork's cleanup has nothing to dispose.
            exportPropertyData = null;

            ulong size;
            IExportToolkit.ExportResult result = exportToolkit.EstimateSizeOfExport(out size);
            // The reported size is added whatever result the estimation returns.
            _sizeResult.IncreaseSize(size);
            return result;
        }

        protected override void DoCancel()
        {
            if (_exportToolkit != null)
            {
                _exportToolkit.CancelEstimation();
            }
        }
    }
}
