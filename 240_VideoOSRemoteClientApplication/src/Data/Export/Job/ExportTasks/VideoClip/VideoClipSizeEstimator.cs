using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    /// <summary>
    /// This is the VideoClip Exporter used for estimating the size of the export.
    /// Almost the same works are being done as with a Video Clip exporter except this does not export to the file as well as returning the Estimated size.
    /// </summary>
    internal class VideoClipSizeEstimator : VideoClipExporter
    {
        [NotNull]
        private readonly SizeEstimatorTaskResult _sizeResult;

        /// <summary>
        /// Contructs a instance of a Video Clip Size Estimator
        /// </summary>
        /// <param name="deviceInformation">The device in which should be exported</param>
        /// <param name="exportJobData"></param>
        /// <param name="controllerManager"></param>
        /// <param name="exportResult"></param>
        /// <param name="sizeResult"></param>
        public VideoClipSizeEstimator(
            [NotNull] ExportDeviceInformation deviceInformation,
            [NotNull] ExportJobData exportJobData,
            [NotNull] IControllerManager controllerManager,
            [NotNull] ExportResultCollection exportResult,
            [NotNull] SizeEstimatorTaskResult sizeResult)
            : base(deviceInformation, exportJobData, controllerManager, exportResult)
        {
            sizeResult.NullCheck();
            _sizeResult = sizeResult;
        }

        #region override VideoClipExporter

        /// <summary>
        /// Runs an estimation instead of writing a file and polls it until it ends. On success,
        /// this camera's estimated size is added to the shared total.
        /// </summary>
        protected override void StartWork(AVIExporterClient.AVICodec selectedCodec, System.DateTime begin, System.DateTime end)
        {
            if (_aviExportClient.StartEstimation(
                selectedCodec,
                begin,
                end))
            {
                while (true)
                {
                    AVIExporterClient.ErrorCode errorCode = _aviExportClient.GetLastErrorCode();
                    // The error code is checked before progress on every pass. An estimation that
                    // fails partway adds an error entry and no size.
                    if (errorCode != AVIExporterClient.ErrorCode.Success)
                    {
                        _exportResultCollection.Add(_cameraInformation, AviExportClientLastErrorMessage(), MessageLevel.Error);
                        break;
                    }
                    //If the operation succeeded
                    uint percentAchieved = _aviExportClient.QueryProgress();
                    Progress = (int)percentAchieved;
                    // Size is added only when progress reaches 100, so a failed or cancelled
                    // camera adds nothing to the total.
                    if (percentAchieved == 100)
                    {
                        //Estimation is done
                        _exportResultCollection.Add(_cameraInformation, Strings.Succeeded, MessageLevel.Info);
                        // Add the size of the current camera export to the package.
                        _sizeResult.IncreaseSize(_aviExportClient.GetEstimatedSize());
                        return;
                    }

                    // Cancelling is checked after completion, so a camera that finishes in the
                    // same poll is still counted.
                    if (_isCancelled)
                    {
                        _aviExportClient.Cancel();
                        return;
                    }

                    // Waits 100 ms between polls so the loop does not spin the thread.
                    System.Threading.Thread.Sleep(100);
                }
            }
            else
            {
                // If the estimation never starts, an error entry is added and no size is counted.
                _exportResultCollection.Add(_cameraInformation, AviExportClientLastErrorMessage(), MessageLevel.Error);
            }
        }

        #endregion
    }
}
