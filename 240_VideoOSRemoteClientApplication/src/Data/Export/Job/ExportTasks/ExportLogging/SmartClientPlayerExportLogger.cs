/*
 * Writes audit entries to a per-server export log for each device in an export, at four points:
 * start, cancellation, completion and failure. Every override first gets the login token and the
 * Export.DB logger for the device's server, then picks the entry method by the device's runtime
 * type: Camera, Microphone or Speaker. Begun entries also split on the inherited
 * _encryptedDatabase flag. Begun and completed entries carry the bounds of the inherited
 * _timeInterval as log text, while cancelled and failed entries carry only the device, its
 * recorder and the current time.
 */
using VideoOS.Log.SmartClient_en_US.SmartClient;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.ExportLogging
{
    /// <summary>
    /// Implements the four hooks declared by ExportLoggerBase. The fields _controllerManager,
    /// _encryptedDatabase and _timeInterval are inherited and are read inside every hook, so they
    /// must be usable whenever a hook runs.
    /// </summary>
    internal class SmartClientPlayerExportLogger : ExportLoggerBase
    {
        /// <summary>
        /// Chooses among six begun entries: three device kinds, each with an encrypted and a
        /// non-encrypted variant. For example, a Microphone with _encryptedDatabase false goes to
        /// ExportMicrophoneBegunWithNoEncryption. A device of any other kind writes nothing.
        /// </summary>
        protected override void LogStarted(Device device)
        {
            // The token is requested before the logger null check, so this call happens even when
            // no entry ends up being written.
            string loginToken = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            // The logger is looked up per server on each call rather than cached, so devices from
            // different servers in one export write to their own server's log.
            VideoOS.Log.SmartClient_en_US.SmartClient.Export.DB exportDBLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportDBLogger(device.ServerId);

            // When no DB logger exists for this server, the hook returns quietly without writing
            // and without throwing.
            if (exportDBLogger != null)
            {
                // The kinds are tested in order with "is", so a subclass of Camera would take the
                // camera branch.
                if (device is Camera)
                {
                    // The encryption flag affects only the begun entry. The cancelled, completed
                    // and failed entries below have no encryption variant.
                    if (_encryptedDatabase)
                    {
                        // Arguments in order are token, device id and name, recorder id and name,
                        // the local time of logging, then the interval start and end formatted by
                        // LogServiceManager.DateTimeToLogText.
                        exportDBLogger.ExportCameraBegunWithEncryption(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
                    }
                    else
                    {
                        exportDBLogger.ExportCameraBegunWithNoEncryption(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
                    }
                }
                else if (device is Microphone)
                {
                    if (_encryptedDatabase)
                    {
                        exportDBLogger.ExportMicrophoneBegunWithEncryption(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
                    }
                    else
                    {
                        exportDBLogger.ExportMicrophoneBegunWithNoEncryption(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
                    }
                }
                else if (device is Speaker)
                {
                    if (_encryptedDatabase)
                    {
                        exportDBLogger.ExportSpeakerBegunWithEncryption(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
                    }
                    else
                    {
                        exportDBLogger.ExportSpeakerBegunWithNoEncryption(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same server lookup and kind dispatch as LogStarted, but the entry carries no
        /// interval and no encryption variant.
        /// </summary>
        protected override void LogCancelled(Device device)
        {
            string loginToken = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            VideoOS.Log.SmartClient_en_US.SmartClient.Export.DB exportDBLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportDBLogger(device.ServerId);

            if (exportDBLogger != null)
            {
                if (device is Camera)
                {
                    exportDBLogger.ExportCameraCancelled(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now);
                }
                else if (device is Microphone)
                {
                    exportDBLogger.ExportMicrophoneCancelled(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now);
                }
                else if (device is Speaker)
                {
                    exportDBLogger.ExportSpeakerCancelled(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now);
                }
            }
        }

        /// <summary>
        /// Repeats the interval that the begun entry recorded, so a start and completion pair for
        /// one device can be matched by its time range.
        /// </summary>
        protected override void LogCompleted(Device device)
        {
            string loginToken = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            VideoOS.Log.SmartClient_en_US.SmartClient.Export.DB exportDBLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportDBLogger(device.ServerId);

            if (exportDBLogger != null)
            {
                if (device is Camera)
                {
                    exportDBLogger.ExportCameraCompleted(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
                }
                else if (device is Microphone)
                {
                    exportDBLogger.ExportMicrophoneCompleted(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
                }
                else if (device is Speaker)
                {
                    exportDBLogger.ExportSpeakerCompleted(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now, LogServiceManager.DateTimeToLogText(_timeInterval.StartTime), LogServiceManager.DateTimeToLogText(_timeInterval.EndTime));
                }
            }
        }

        /// <summary>
        /// The failed entry has the same shape as the cancelled one: identifiers plus the local
        /// time, with no interval.
        /// </summary>
        protected override void LogFailed(Device device)
        {
            string loginToken = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            VideoOS.Log.SmartClient_en_US.SmartClient.Export.DB exportDBLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportDBLogger(device.ServerId);

            if (exportDBLogger != null)
            {
                if (device is Camera)
                {
                    exportDBLogger.ExportCameraFailed(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now);
                }
                else if (device is Microphone)
                {
                    exportDBLogger.ExportMicrophoneFailed(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now);
                }
                else if (device is Speaker)
                {
                    exportDBLogger.ExportSpeakerFailed(loginToken, device.DeviceId.ToString(), device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, System.DateTime.Now);
                }
            }
        }
    }
}
