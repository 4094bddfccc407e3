/*
 * Runs the smart-client-player export flow without writing data. DoTask asks the toolkit for an
 * estimated size and adds it to the SizeEstimatorTaskResult shared by its creator. Cancel stops
 * the estimate instead of an export.
 */
using System;
using VideoOS.Common.CommandApi;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.ApplicationState;
using VideoOS.Toolkit;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.SmartClientPlayer
{
    internal class SizeEstimator : Exporter
    {
        #region Private fields

        private SizeEstimatorTaskResult _sizeResult;

        #endregion

        #region Internal methods

        public SizeEstimator(ExportJobData exportJobData, Setting smartClientPlayerSettings, Controllers.ControllerManager.ControllerManager controllerManager, ExportResultCollection exportResult, ToolkitFactory toolkitFactory, SizeEstimatorTaskResult sizeResult)
            : base(exportJobData, smartClientPlayerSettings, controllerManager, exportResult, toolkitFactory)
        {
            _sizeResult = sizeResult;
        }

        protected override IExportToolkit.ExportResult DoTask(string exportPath, Guid deviceId, IExportToolkit exportToolkit, out IData exportPropertyData)
        {
            // Without property data, DoWork's signature checks find nothing; since the base DoTask
            // is not called, no desktop.ini is written.
            exportPropertyData = null;
            ulong estimatedSize;
            IExportToolkit.ExportResult exportResult = exportToolkit.EstimateSizeOfExport(out estimatedSize);
            // The estimate is added whatever the result value, before DoWork inspects it.
            _sizeResult.IncreaseSize(estimatedSize);
            return exportResult;
        }

        protected override void DoCancel()
        {
            if (_exportToolkit != null)
            {
                // Cancels the running estimation, the counterpart of CancelExport in the base
                // class.
                _exportToolkit.CancelEstimation();
            }
        }

        #endregion
    }
}
