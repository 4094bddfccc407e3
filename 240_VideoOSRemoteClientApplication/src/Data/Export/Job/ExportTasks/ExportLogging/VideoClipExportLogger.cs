/*
 * Writes AVI export audit entries to the per-server AVI_JPEG log for cameras, microphones and
 * speakers, at start, cancellation, completion and failure. Each override fetches the login token
 * and the AVI_JPEG logger for the device's server. It then dispatches on the device's runtime type
 * to the matching camera, microphone or speaker entry. Unlike the DB export logging, no entry
 * depends on encryption. Begun and completed entries include the inherited _timeInterval bounds as
 * log text.
 */
using VideoOS.Log.SmartClient_en_US.SmartClient;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.ExportLogging
{
    /// <summary>
    /// Implements the ExportLoggerBase hooks for clip exports. It uses the inherited
    /// _controllerManager and _timeInterval.
    /// </summary>
    internal class VideoClipExportLogger : ExportLoggerBase
    {
        protected override void LogStarted(Device device)
        {
            // The token is fetched before the logger null check, so it is requested even when
            // nothing gets written.
            string loginToken = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            VideoOS.Log.SmartClient_en_US.SmartClient.Export.AVI_JPEG exportAVIJPEGLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportAVIJPEGLogger(device.ServerId);

            // Without an AVI_JPEG logger for this server, the hook writes nothing and does not
            // throw.
            if (exportAVIJPEGLogger != null)
            {
                // A device that is not a Camera, Microphone or Speaker matches no branch and
                // produces no entry.
                if (device is Camera)
                {
                    // Arguments in order are token, device id and name, recorder id and name, the
                    // local time of logging, then the interval start and end text.
                    exportAVIJPEGLogger.ExportAVICameraBegun(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
                }
                else if (device is Microphone)
                {
                    exportAVIJPEGLogger.ExportAVIMicrophoneBegun(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
                }
                else if (device is Speaker)
                {
                    exportAVIJPEGLogger.ExportAVISpeakerBegun(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
                }
            }
        }

        /// <summary>
        /// Uses the same lookup and dispatch as LogStarted, but writes the shorter cancelled
        /// entries that omit the interval.
        /// </summary>
        protected override void LogCancelled(Device device)
        {
            string loginToken = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            VideoOS.Log.SmartClient_en_US.SmartClient.Export.AVI_JPEG exportAVIJPEGLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportAVIJPEGLogger(device.ServerId);

            if (exportAVIJPEGLogger != null)
            {
                if (device is Camera)
                {
                    // The current local time is the only time value in a cancelled entry.
                    exportAVIJPEGLogger.ExportAVICameraCancelled(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now);
                }
                else if (device is Microphone)
                {
                    exportAVIJPEGLogger.ExportAVIMicrophoneCancelled(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now);
                }
                else if (device is Speaker)
                {
                    exportAVIJPEGLogger.ExportAVISpeakerCancelled(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now);
                }
            }
        }

        /// <summary>
        /// Completed entries repeat the interval from the begun entries, so a start and completion
        /// pair for one device can be matched by its time range.
        /// </summary>
        protected override void LogCompleted(Device device)
        {
            string loginToken = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            VideoOS.Log.SmartClient_en_US.SmartClient.Export.AVI_JPEG exportAVIJPEGLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportAVIJPEGLogger(device.ServerId);

            if (exportAVIJPEGLogger != null)
            {
                if (device is Camera)
                {
                    // The interval text comes from the same _timeInterval fields as in LogStarted,
                    // so it matches unless those fields change between the two hooks.
                    exportAVIJPEGLogger.ExportAVICameraCompleted(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
                }
                else if (device is Microphone)
                {
                    exportAVIJPEGLogger.ExportAVIMicrophoneCompleted(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
                }
                else if (device is Speaker)
                {
                    exportAVIJPEGLogger.ExportAVISpeakerCompleted(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
                }
            }
        }

        /// <summary>
        /// Failed entries have the same shape as cancelled ones, with identifiers and the current
        /// local time only.
        /// </summary>
        protected override void LogFailed(Device device)
        {
            string loginToken = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            VideoOS.Log.SmartClient_en_US.SmartClient.Export.AVI_JPEG exportAVIJPEGLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportAVIJPEGLogger(device.ServerId);

            if (exportAVIJPEGLogger != null)
            {
                if (device is Camera)
                {
                    // The recorder id and name come from device.Recorder, so each entry names the
                    // recorder that owns the device.
                    exportAVIJPEGLogger.ExportAVICameraFailed(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now);
                }
                else if (device is Microphone)
                {
                    exportAVIJPEGLogger.ExportAVIMicrophoneFailed(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now);
                }
                else if (device is Speaker)
                {
                    exportAVIJPEGLogger.ExportAVISpeakerFailed(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now);
                }
            }
        }
    }
}
