/*
 * Collects the export devices that hold data into a single merged-clip audit logger, then forwards
 * the export's lifecycle events (started, cancelled, completed) to it. Initialize sets up the
 * logger with the controller manager and job data and registers the devices. The Log methods only
 * forward to that same logger instance.
 */
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.ExportLogging
{
    internal class AuditExportLogging
    {
        [NotNull]
        private readonly IControllerManager _controllerManager;
        private ExportJobData _exportJobData;

        /// <summary>
        /// A single merged-clip logger is created per instance, so every registered device and
        /// every lifecycle call goes to the same logger.
        /// </summary>
        private readonly VideoClipMergedExportLogger _videoClipMergedExportLogger = new VideoClipMergedExportLogger();

        public AuditExportLogging([NotNull] IControllerManager controllerManager)
        {
            controllerManager.NullCheck();

            _controllerManager = controllerManager;
        }

        public void Initialize(ExportJobData exportJobData)
        {
            _exportJobData = exportJobData;

            // First initialize the audit loggers
            _videoClipMergedExportLogger.Initialize(_controllerManager, exportJobData);

            // then add stuff based on the specific export settings
            foreach (ExportDeviceInformation eci in exportJobData.ExportDeviceInformations)
            {
                // A device whose ContainsData is false is never passed to the merged logger.
                if (!eci.ContainsData)
                {
                    continue;
                }

                // Add to specific audit loggers
                AddDeviceToMergedExportLogger(eci);
            }
        }

        private void AddDeviceToMergedExportLogger(ExportDeviceInformation eci)
        {
            _videoClipMergedExportLogger.Add(eci.Device, eci.StartTime, eci.EndTime);
        }

        public void LogExportStarted()
        {
            _videoClipMergedExportLogger.ExportStarted();
        }

        public void LogExportCancelled()
        {
            _videoClipMergedExportLogger.ExportCancelled();
        }

        public void LogExportComplete(ExportDetails exportDetails)
        {
            _videoClipMergedExportLogger.ExportCompleted(exportDetails);
        }
    }
}
