/*
 * Writes JPEG export audit entries to the per-server AVI_JPEG log, at start, cancellation,
 * completion and failure. Each override fetches the login token and the AVI_JPEG logger for the
 * device's server. It writes only when that logger exists and the device is a Camera, so
 * microphones and speakers in the same export leave no entry here. Begun and completed entries
 * include the inherited _timeInterval bounds as log text.
 */
using VideoOS.Log.SmartClient_en_US.SmartClient;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.ExportLogging
{
    /// <summary>
    /// Implements the ExportLoggerBase hooks for still images. It reads the inherited
    /// _controllerManager and _timeInterval but not the encryption flag.
    /// </summary>
    internal class StillImageLogger : ExportLoggerBase
    {
        protected override void LogStarted(Device device)
        {
            string loginToken = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            VideoOS.Log.SmartClient_en_US.SmartClient.Export.AVI_JPEG exportAVIJPEGLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportAVIJPEGLogger(device.ServerId);

            // Both conditions must hold. A missing logger or a non-camera device makes the hook
            // return without writing anything.
            if (exportAVIJPEGLogger != null && device is Camera)
            {
                // The local time of logging comes before the interval bounds, and both bounds are
                // formatted by LogServiceManager.DateTimeToLogText.
                exportAVIJPEGLogger.ExportJPEGBegun(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
            }
        }

        protected override void LogCancelled(Device device)
        {
            string loginToken = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            VideoOS.Log.SmartClient_en_US.SmartClient.Export.AVI_JPEG exportAVIJPEGLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportAVIJPEGLogger(device.ServerId);

            // Applies the same camera-only gate as LogStarted, so the start and cancel entries are
            // written for the same set of devices.
            if (exportAVIJPEGLogger != null && device is Camera)
            {
                // The cancelled entry carries no interval, only identifiers and the current local
                // time.
                exportAVIJPEGLogger.ExportJPEGCancelled(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now);
            }
        }

        protected override void LogCompleted(Device device)
        {
            string loginToken = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            VideoOS.Log.SmartClient_en_US.SmartClient.Export.AVI_JPEG exportAVIJPEGLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportAVIJPEGLogger(device.ServerId);

            if (exportAVIJPEGLogger != null && device is Camera)
            {
                // Repeats the interval from the begun entry, so the two entries for one camera
                // share their start and end text.
                exportAVIJPEGLogger.ExportJPEGCompleted(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
            }
        }

        protected override void LogFailed(Device device)
        {
            string loginToken = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            VideoOS.Log.SmartClient_en_US.SmartClient.Export.AVI_JPEG exportAVIJPEGLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportAVIJPEGLogger(device.ServerId);

            if (exportAVIJPEGLogger != null && device is Camera)
            {
                // The failed entry has the same argument shape as the cancelled one.
                exportAVIJPEGLogger.ExportJPEGFailed(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now);
            }
        }
    }
}
