/*
 * Estimates how large one device's export would be and adds that estimate to a shared
 * SizeEstimatorTaskResult, reusing the Exporter base for the client, the result messages, progress
 * and the cancel flag. StartWork starts an estimation, then polls the client every 100 ms until it
 * reports an error, reaches 100 percent or sees a cancel.
 */
using System;
using VideoOS.AVIExporterClient;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    class SizeEstimator : Exporter
    {
        /// <summary>
        /// Total passed in by the creator; a run adds its estimate here through IncreaseSize only
        /// when it reaches 100 percent.
        /// </summary>
        SizeEstimatorTaskResult _sizeResult;

        public SizeEstimator(ExportDeviceInformation deviceInformation, ExportJobData exportJobData, ControllerManager controllerManager, ExportResultCollection exportResult, SizeEstimatorTaskResult sizeResult)
            : base(deviceInformation, exportJobData, controllerManager, exportResult)
        {
            _sizeResult = sizeResult;
        }

        protected override void StartWork(AVICodec selectedCodec, DateTime begin, DateTime end)
        {
            if (_aviExportClient.StartEstimation(selectedCodec, begin, end))
            {
                while (true)
                {
                    // The error check runs before the progress read, so an error reported in the
                    // same pass is logged as an error and no size is added.
                    ErrorCode errorCode = _aviExportClient.GetLastErrorCode();
                    if (errorCode != ErrorCode.NoError)
                    {
                        _exportResultCollection.Add(_cameraInformation, AviExportClientLastErrorMessage(), MessageLevel.Error);
                        return;
                    }
                    
                    uint progress = _aviExportClient.QueryProgress();
                    Progress = (int)progress;
                    // Only an exact 100 counts as done; a cancelled or failed run adds no size.
                    if (progress == 100)    // done
                    {
                        _exportResultCollection.Add(_cameraInformation, Strings.Succeeded, MessageLevel.Info);
                        _sizeResult.IncreaseSize(_aviExportClient.GetEstimatedSize());
                        return;
                    }

                    if (_isCancelled) // user cancelled
                    {
                        _aviExportClient.Cancel();
                        return;
                    }
                    // This pause keeps the loop from polling the client without a break on this
                    // thread.
                    System.Threading.Thread.Sleep(100); // reduce this time to ensure smoother GUI experience
                }
            }
            // Reached only when StartEstimation returns false.
            _exportResultCollection.Add(_cameraInformation, AviExportClientLastErrorMessage(), MessageLevel.Error);
        }
    }
}
