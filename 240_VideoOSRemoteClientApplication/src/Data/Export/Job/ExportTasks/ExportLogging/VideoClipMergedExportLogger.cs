/*
 * Records the outcome of a video export in per-server logs. Callers first call Initialize with the
 * controller manager and job data, then call Add for each exported device and its time span, which
 * groups device entries by server id in a shared dictionary. ExportStarted and ExportCancelled
 * write one entry per server, packing that server's device lines into thirty length-limited text
 * slots. ExportCompleted writes one entry per device and picks completed, failed or denied entries
 * from the final export state; for CompletedWithErrors it rebuilds the device lists from the job's
 * per-device result collections instead of from the added devices. Each entry goes to the server's
 * combined export logger when there is one, and otherwise an audit log body with the same fields
 * is sent to the audit log service.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.Log.SmartClient_en_US.SmartClient.Export;
using System.Globalization;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using System.Linq;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.ExportLogging
{
    /// <summary>
    /// Logs the outcome of an export (begun, cancelled, completed, failed or denied) per server,
    /// to the combined export log or, when that is not available, to the audit log.
    /// </summary>
    internal class VideoClipMergedExportLogger
    {
        /// <summary>
        /// Holds device information for auditlog and combinedlog
        /// </summary>
        private class AuditInfo
        {
            /// <summary>
            /// Holds one device line for a log entry. Nothing in the class changes the values after
            /// construction, so Contains can compare two entries field by field.
            /// </summary>
            public AuditInfo(string deviceName, DateTime begin, DateTime end, bool isExportAllowed)
            {
                // Stored through private fields that only the getters below expose.
                _deviceName = deviceName;
                _begin = begin;
                _end = end;
                IsExportAllowed = isExportAllowed;
            }
            /// <summary>
            /// Used by LogMessage and by Contains when matching a success result against the
            /// recorded failures.
            /// </summary>
            private string _deviceName;
            public string DeviceName => _deviceName;

            /// <summary>
            /// Either the span given to Add or, in the CompletedWithErrors path, the start of the
            /// export result's own time interval.
            /// </summary>
            private DateTime _begin;
            public DateTime Begin => _begin;

            /// <summary>
            /// End of the same span as _begin; Contains compares it as well, so two entries with
            /// different spans for the same device do not match.
            /// </summary>
            private DateTime _end;
            public DateTime End => _end;

            /// <summary>
            /// False only for a camera whose CameraAccess.ExportAvi is off; LogExportFailed then
            /// writes a denied entry for the device instead of a failed one.
            /// </summary>
            public bool IsExportAllowed { get; }

            /// <summary>
            /// Produces "&lt;begin&gt; - &lt;end&gt; &lt;name&gt;", with both times turned into
            /// text by LogServiceManager.DateTimeToLogText. This text is what CreateDeviceNames
            /// measures against the slot length limit and what the completed, failed and denied
            /// entries put in their first device slot.
            /// </summary>
            public string LogMessage =>
                string.Format(CultureInfo.InvariantCulture, "{0} - {1} {2}", LogServiceManager.DateTimeToLogText(Begin),
                    LogServiceManager.DateTimeToLogText(End), DeviceName);
        }

        /// <summary>
        /// Maps a server id to its devices in the order Add received them. Add fills it;
        /// ExportStarted, ExportCancelled and the Completed and Failed branches of ExportCompleted
        /// read it. Nothing in this class removes entries.
        /// </summary>
        private Dictionary<Guid, List<AuditInfo>> _devicesByServer = new Dictionary<Guid, List<AuditInfo>>();
        /// <summary>
        /// Set by Initialize. Every logging method uses it to reach loggers, tokens and server
        /// names, so Initialize has to run before any of them.
        /// </summary>
        private IControllerManager _controllerManager;
        /// <summary>
        /// Set by Initialize. It supplies the export name, the overall time interval and the
        /// destination and format flags written in every entry.
        /// </summary>
        private ExportJobData _exportJobData;
        /// <summary>
        /// Applied to each device slot as a whole, so the count includes the separators and, in the
        /// first slot, the leading line break.
        /// </summary>
        private readonly int _maxLengthOfDevices = 256; // Auditlog deny devicenames if length is too large

        /// <summary>
        /// Must be called once before Add's results are logged; the logging methods dereference
        /// both stored references.
        /// </summary>
        public void Initialize([NotNull] IControllerManager controllerManager, [NotNull] ExportJobData exportJobData)
        {
            // Both arguments pass through NullCheck before either is stored.
            controllerManager.NullCheck(nameof(controllerManager));
            exportJobData.NullCheck(nameof(exportJobData));
            _controllerManager = controllerManager;
            _exportJobData = exportJobData;
        }

        /// <summary>
        /// Groups the device under its server. Nothing is logged here; the entries wait for
        /// ExportStarted, ExportCancelled or ExportCompleted.
        /// </summary>
        public void Add(Device device, DateTime begin, DateTime end)
        {
            // The first device of a server creates that server's list. Later devices of the same
            // server are appended, so adding a device twice gives two lines.
            if (!_devicesByServer.ContainsKey(device.ServerId))
            {
                _devicesByServer.Add(device.ServerId, new List<AuditInfo>());
            }

            // The null-conditional cast yields null for a non-camera, and ?? then turns that into
            // true. A camera uses its ExportAvi access as the value.
            bool isExportAllowed = (device as Camera)?.CameraAccess.ExportAvi ?? true; // devices other than cameras are always allowed
            _devicesByServer[device.ServerId]
                .Add(new AuditInfo(device.Name, begin, end, isExportAllowed));
        }

        /// <summary>
        /// Writes one begun entry per server that has at least one added device. If Add was never
        /// called, nothing is written.
        /// </summary>
        public void ExportStarted()
        {
            // The log calls only read the dictionary and do not modify it, so iterating its keys
            // directly is fine.
            foreach (var serverId in _devicesByServer.Keys)
            {
                // Walks the thirty device slots. The last argument uses devices[index] without
                // incrementing, so the arguments read slots 0 to 29 exactly once each.
                int index = 0;
                // Slots that the packing never reaches stay null and are passed on as they are.
                var devices = CreateDeviceNames(_devicesByServer[serverId]);
                // The server name is shared by both branches below.
                var serverName = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerName(serverId);
                // Whether this is null decides between the combined logger and the audit log for
                // this server.
                var exportCombinedLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportCombinedLogger(serverId);
                // Checked per server, so some servers can go to the combined log while others go
                // to the audit log.
                if (exportCombinedLogger != null) // should only be null for unit test
                {
                    // The fixed leading fields are this server's login token, two empty strings,
                    // the server id as text, the server name, the current time in UTC, an empty
                    // string and a line break. The export name, the interval as log text, the
                    // flags rendered by B2S and the thirty device slots follow.
                    exportCombinedLogger.ExportBegun(_controllerManager.ServerCommandController.GetLoginToken(serverId),
                        "",
                        "",
                        serverId.ToString(),
                        serverName,
                        DateTime.Now.ToUniversalTime(),
                        "",
                        Environment.NewLine,
                        _exportJobData.ExportData.ExportName,
                        LogServiceManager.DateTimeToLogText(_exportJobData.ExportData.GetEntireTimeInterval().StartTime),
                        LogServiceManager.DateTimeToLogText(_exportJobData.ExportData.GetEntireTimeInterval().EndTime),
                        B2S(_exportJobData.ExportData.ExportToPath),
                        B2S(_exportJobData.ExportData.ExportToOptics),
                        OemResourceController.Instance.MeltaLioString,
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.IncludeFormat),
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.EncryptData),
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.LockForReExport),
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.HasComment),
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.SignData),
                        B2S(_exportJobData.ExportData.VideoClipFormatData.IncludeFormat),
                        B2S(_exportJobData.ExportData.VideoClipMergedFormatData.IncludeFormat),
                        B2S(_exportJobData.ExportData.StillImageFormatData.IncludeFormat),
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index]
                        );
                }
                else
                {
                    // Audit log body messages.
                    var body = new AuditServerLogsBodyExportBegun(serverName,
                        _exportJobData.ExportData.ExportName,
                        _exportJobData.ExportData.GetEntireTimeInterval().StartTime,
                        _exportJobData.ExportData.GetEntireTimeInterval().EndTime,
                        B2S(_exportJobData.ExportData.ExportToPath),
                        B2S(_exportJobData.ExportData.ExportToOptics),
                        OemResourceController.Instance.MeltaLioString,
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.IncludeFormat),
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.EncryptData),
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.LockForReExport),
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.HasComment),
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.SignData),
                        B2S(_exportJobData.ExportData.VideoClipFormatData.IncludeFormat),
                        B2S(_exportJobData.ExportData.VideoClipMergedFormatData.IncludeFormat),
                        B2S(_exportJobData.ExportData.StillImageFormatData.IncludeFormat),
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index],
                        serverId);
                    // Unlike the combined entry, the audit body receives the interval start and
                    // end as DateTime values and the server id as a Guid in last place, with no
                    // token, timestamp or line-break arguments.
                    _controllerManager.ApplicationController.AuditLogServiceManager.LogMessage(body);
                }
            }
        }

        /// <summary>
        /// Same steps as ExportStarted, including the thirty-slot device packing, but with the
        /// cancelled entry type in both the combined and the audit log.
        /// </summary>
        public void ExportCancelled()
        {
            // One cancelled entry per server key. Devices are not logged one by one here.
            foreach (var serverId in _devicesByServer.Keys)
            {
                // Reads slots 0 to 29 in order, as in ExportStarted.
                int index = 0;
                // Rebuilt from the current contents of _devicesByServer, so devices added after
                // ExportStarted also appear here.
                var devices = CreateDeviceNames(_devicesByServer[serverId]);
                var serverName = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerName(serverId);
                // Looked up again rather than reused from ExportStarted, so a logger that became
                // available in between is used.
                var exportCombinedLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportCombinedLogger(serverId);
                if (exportCombinedLogger != null) // should only be null for unit test
                {
                    // Argument order matches the begun entry; only the called method differs.
                    exportCombinedLogger.ExportCanceled(_controllerManager.ServerCommandController.GetLoginToken(serverId),
                        "",
                        "",
                        serverId.ToString(),
                        serverName,
                        DateTime.Now.ToUniversalTime(),
                        "",
                        Environment.NewLine,
                        _exportJobData.ExportData.ExportName,
                        LogServiceManager.DateTimeToLogText(_exportJobData.ExportData.GetEntireTimeInterval().StartTime),
                        LogServiceManager.DateTimeToLogText(_exportJobData.ExportData.GetEntireTimeInterval().EndTime),
                        B2S(_exportJobData.ExportData.ExportToPath),
                        B2S(_exportJobData.ExportData.ExportToOptics),
                        OemResourceController.Instance.MeltaLioString,
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.IncludeFormat),
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.EncryptData),
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.LockForReExport),
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.HasComment),
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.SignData),
                        B2S(_exportJobData.ExportData.VideoClipFormatData.IncludeFormat),
                        B2S(_exportJobData.ExportData.VideoClipMergedFormatData.IncludeFormat),
                        B2S(_exportJobData.ExportData.StillImageFormatData.IncludeFormat),
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index]
                        );
                }
                else
                {
                    // Audit log body messages.
                    var body = new AuditServerLogsBodyExportCanceled(serverName,
                        _exportJobData.ExportData.ExportName,
                        _exportJobData.ExportData.GetEntireTimeInterval().StartTime,
                        _exportJobData.ExportData.GetEntireTimeInterval().EndTime,
                        B2S(_exportJobData.ExportData.ExportToPath),
                        B2S(_exportJobData.ExportData.ExportToOptics),
                        OemResourceController.Instance.MeltaLioString,
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.IncludeFormat),
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.EncryptData),
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.LockForReExport),
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.HasComment),
                        B2S(_exportJobData.ExportData.SmartClientPlayerFormatData.SignData),
                        B2S(_exportJobData.ExportData.VideoClipFormatData.IncludeFormat),
                        B2S(_exportJobData.ExportData.VideoClipMergedFormatData.IncludeFormat),
                        B2S(_exportJobData.ExportData.StillImageFormatData.IncludeFormat),
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index++],
                        devices[index],
                        serverId);
                    // Sends the cancelled body to the audit log for this server.
                    _controllerManager.ApplicationController.AuditLogServiceManager.LogMessage(body);
                }
            }
        }

        /// <summary>
        /// Matches the parameter lists of the combined logger's ExportFailed and ExportDenied. This
        /// lets LogExportFailed pick either method group and then make a single call. d1 to d30 are
        /// the thirty device slots.
        /// </summary>
        private delegate void ActionLogExportResult(
            string token,
            string objId,
            string objName,
            string objLocationId,
            string objLocationName,
            DateTime timestamp,
            string ResourceId,
            string newLine,
            string exportTitle,
            string starttime,
            string endtime,
            string exportToPath,
            string exportToOptics,
            string brandName,
            string database,
            string encrypted,
            string locked,
            string comments,
            string signed,
            string avi,
            string merge,
            string jpeg,
            string d1,
            string d2,
            string d3,
            string d4,
            string d5,
            string d6,
            string d7,
            string d8,
            string d9,
            string d10,
            string d11,
            string d12,
            string d13,
            string d14,
            string d15,
            string d16,
            string d17,
            string d18,
            string d19,
            string d20,
            string d21,
            string d22,
            string d23,
            string d24,
            string d25,
            string d26,
            string d27,
            string d28,
            string d29,
            string d30);

        /// <summary>
        /// Dispatches on the final export state. Any state other than the three handled here writes
        /// no entry.
        /// </summary>
        public void ExportCompleted(ExportDetails exportDetails)
        {
            // Only ExportState is read for the Completed and Failed cases; the results inside
            // exportDetails are used only for CompletedWithErrors.
            switch (exportDetails.ExportState)
            {
                // Every device passed to Add is logged as completed, regardless of its individual
                // result.
                case ExportJob.ExportStates.Completed: // Export Completed / Exported x/y devices
                    LogExportCompleted(_devicesByServer);
                    break;
                // Here the device lists come from the result collections, and _devicesByServer is
                // not consulted.
                case ExportJob.ExportStates.CompletedWithErrors:
                    LogExportCompletedWithErrors(exportDetails);
                    break;
                // Every device passed to Add is logged as failed, or as denied when its camera
                // lacks export access.
                case ExportJob.ExportStates.Failed: // Export Failed / Exported x/y devices
                    LogExportFailed(_devicesByServer);
                    break;
            }
        }

        /// <summary>
        /// Takes the dictionary as a parameter so that it can serve both the full set from Add and
        /// the succeeded subset from LogExportCompletedWithErrors. Unlike the begun and cancelled
        /// entries, it writes one entry per device. A server key with an empty list writes nothing.
        /// </summary>
        private void LogExportCompleted(Dictionary<Guid, List<AuditInfo>> devicesByServer)
        {
            // Server-level values below are computed once per server and shared by all of that
            // server's device entries.
            foreach (var serverId in devicesByServer.Keys)
            {
                // Null selects the audit log path for every device of this server.
                var exportCombinedLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportCombinedLogger(serverId);
                // Fetched once per server even though several entries may follow.
                var token = _controllerManager.ServerCommandController.GetLoginToken(serverId);
                var objId = serverId.ToString();
                var serverName = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerName(serverId);
                // Export settings are the same for every entry; only the timestamp and the device
                // line change between entries.
                var exportData = _exportJobData.ExportData;
                var smartClientPlayerFormatData = exportData.SmartClientPlayerFormatData;
                // Despite the variable name, these are the devices being logged as completed.
                var failedDevices = devicesByServer[serverId];
                foreach (var failedDevice in failedDevices)
                {
                    // Checked inside the device loop, but its value is fixed per server, so all
                    // devices of a server take the same branch.
                    if (exportCombinedLogger != null) // should only be null for unit test
                    {
                        // The single device line goes in the first device slot, preceded by a line
                        // break. The other twenty-nine slots are empty strings, not null.
                        exportCombinedLogger.ExportCompleted(
                            token,
                            "",
                            "",
                            objId,
                            serverName,
                            DateTime.Now.ToUniversalTime(),
                            "",
                            Environment.NewLine,
                            exportData.ExportName,
                            LogServiceManager.DateTimeToLogText(exportData.GetEntireTimeInterval().StartTime),
                            LogServiceManager.DateTimeToLogText(exportData.GetEntireTimeInterval().EndTime),
                            B2S(exportData.ExportToPath),
                            B2S(exportData.ExportToOptics),
                            OemResourceController.Instance.MeltaLioString,
                            B2S(smartClientPlayerFormatData.IncludeFormat),
                            B2S(smartClientPlayerFormatData.EncryptData),
                            B2S(smartClientPlayerFormatData.LockForReExport),
                            B2S(smartClientPlayerFormatData.HasComment),
                            B2S(smartClientPlayerFormatData.SignData),
                            B2S(exportData.VideoClipFormatData.IncludeFormat),
                            B2S(exportData.VideoClipMergedFormatData.IncludeFormat),
                            B2S(exportData.StillImageFormatData.IncludeFormat),
                            Environment.NewLine + failedDevice.LogMessage,
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "");
                    }
                    else
                    {
                        // Audit log body messages.
                        var body = new AuditServerLogsBodyExportCompleted(serverName,
                            exportData.ExportName,
                            exportData.GetEntireTimeInterval().StartTime,
                            exportData.GetEntireTimeInterval().EndTime,
                            B2S(exportData.ExportToPath),
                            B2S(exportData.ExportToOptics),
                            OemResourceController.Instance.MeltaLioString,
                            B2S(exportData.SmartClientPlayerFormatData.IncludeFormat),
                            B2S(exportData.SmartClientPlayerFormatData.EncryptData),
                            B2S(exportData.SmartClientPlayerFormatData.LockForReExport),
                            B2S(exportData.SmartClientPlayerFormatData.HasComment),
                            B2S(exportData.SmartClientPlayerFormatData.SignData),
                            B2S(exportData.VideoClipFormatData.IncludeFormat),
                            B2S(exportData.VideoClipMergedFormatData.IncludeFormat),
                            B2S(exportData.StillImageFormatData.IncludeFormat),
                            Environment.NewLine + failedDevice.LogMessage,
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            serverId);
                        // One audit message per device, each carrying that device's line in the
                        // first device slot.
                        _controllerManager.ApplicationController.AuditLogServiceManager.LogMessage(body);
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors LogExportCompleted with one entry per device. Each device is written as failed
        /// when IsExportAllowed is true and as denied when its camera's ExportAvi access is off.
        /// </summary>
        private void LogExportFailed(Dictionary<Guid, List<AuditInfo>> devicesByServer)
        {
            // Called with either _devicesByServer or the failed subset built from error results.
            foreach (var serverId in devicesByServer.Keys)
            {
                // Null sends every device of this server to the audit log branch.
                var exportCombinedLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportCombinedLogger(serverId);
                var token = _controllerManager.ServerCommandController.GetLoginToken(serverId);
                var objId = serverId.ToString();
                var serverName = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerName(serverId);
                var exportData = _exportJobData.ExportData;
                var smartClientPlayerFormatData = exportData.SmartClientPlayerFormatData;
                // Devices of this server to log as failed or denied.
                var failedDevices = devicesByServer[serverId];
                foreach (var failedDevice in failedDevices)
                {
                    // The combined-log path chooses the method through the delegate; the audit
                    // path below chooses between two body types.
                    if (exportCombinedLogger != null) // should only be null for unit test
                    {
                        // Holds whichever combined logger method applies to this device, so the
                        // long argument list is written only once.
                        ActionLogExportResult logOutcome;
                        // Example: a camera with ExportAvi off gets IsExportAllowed false and
                        // takes the denied branch. Any non-camera device is always written as
                        // failed.
                        if (failedDevice.IsExportAllowed)
                        {
                            logOutcome = exportCombinedLogger.ExportFailed;
                        }
                        else
                        {
                            // Method group conversion works because ExportDenied has the
                            // delegate's parameter list.
                            logOutcome = exportCombinedLogger.ExportDenied;
                        }

                        // Arguments follow the delegate: token, empty objId and objName, the
                        // server id as objLocationId, the server name as objLocationName, the UTC
                        // timestamp, an empty ResourceId, a line break, the export fields, the
                        // device line as d1, and empty d2 to d30.
                        logOutcome(
                            token,
                            "",
                            "",
                            objId,
                            serverName,
                            DateTime.Now.ToUniversalTime(),
                            "",
                            Environment.NewLine,
                            exportData.ExportName,
                            LogServiceManager.DateTimeToLogText(exportData.GetEntireTimeInterval().StartTime),
                            LogServiceManager.DateTimeToLogText(exportData.GetEntireTimeInterval().EndTime),
                            B2S(exportData.ExportToPath),
                            B2S(exportData.ExportToOptics),
                            OemResourceController.Instance.MeltaLioString,
                            B2S(smartClientPlayerFormatData.IncludeFormat),
                            B2S(smartClientPlayerFormatData.EncryptData),
                            B2S(smartClientPlayerFormatData.LockForReExport),
                            B2S(smartClientPlayerFormatData.HasComment),
                            B2S(smartClientPlayerFormatData.SignData),
                            B2S(exportData.VideoClipFormatData.IncludeFormat),
                            B2S(exportData.VideoClipMergedFormatData.IncludeFormat),
                            B2S(exportData.StillImageFormatData.IncludeFormat),
                            Environment.NewLine + failedDevice.LogMessage,
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "");
                    }
                    else
                    {
                        // Audit log body messages.
                        if (failedDevice.IsExportAllowed)
                        {
                            // Failed audit body for a device whose export was allowed. It has the
                            // same layout as the completed body, with the device line first and
                            // the server id last.
                            var body = new AuditServerLogsBodyExportFailed(serverName,
                           exportData.ExportName,
                           exportData.GetEntireTimeInterval().StartTime,
                           exportData.GetEntireTimeInterval().EndTime,
                           B2S(exportData.ExportToPath),
                           B2S(exportData.ExportToOptics),
                           OemResourceController.Instance.MeltaLioString,
                           B2S(exportData.SmartClientPlayerFormatData.IncludeFormat),
                           B2S(exportData.SmartClientPlayerFormatData.EncryptData),
                           B2S(exportData.SmartClientPlayerFormatData.LockForReExport),
                           B2S(exportData.SmartClientPlayerFormatData.HasComment),
                           B2S(exportData.SmartClientPlayerFormatData.SignData),
                           B2S(exportData.VideoClipFormatData.IncludeFormat),
                           B2S(exportData.VideoClipMergedFormatData.IncludeFormat),
                           B2S(exportData.StillImageFormatData.IncludeFormat),
                           Environment.NewLine + failedDevice.LogMessage,
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           "",
                           serverId);
                            // Sends the failed body for this device.
                            _controllerManager.ApplicationController.AuditLogServiceManager.LogMessage(body);
                        }
                        else
                        {
                            // Denied audit body, chosen only when IsExportAllowed is false.
                            var body = new AuditServerLogsBodyExportDenied(serverName,
                                exportData.ExportName,
                                exportData.GetEntireTimeInterval().StartTime,
                                exportData.GetEntireTimeInterval().EndTime,
                                B2S(exportData.ExportToPath),
                                B2S(exportData.ExportToOptics),
                                OemResourceController.Instance.MeltaLioString,
                                B2S(exportData.SmartClientPlayerFormatData.IncludeFormat),
                                B2S(exportData.SmartClientPlayerFormatData.EncryptData),
                                B2S(exportData.SmartClientPlayerFormatData.LockForReExport),
                                B2S(exportData.SmartClientPlayerFormatData.HasComment),
                                B2S(exportData.SmartClientPlayerFormatData.SignData),
                                B2S(exportData.VideoClipFormatData.IncludeFormat),
                                B2S(exportData.VideoClipMergedFormatData.IncludeFormat),
                                B2S(exportData.StillImageFormatData.IncludeFormat),
                                Environment.NewLine + failedDevice.LogMessage,
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                "",
                                serverId);
                            // Sends the denied body for this device.
                            _controllerManager.ApplicationController.AuditLogServiceManager.LogMessage(body);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Splits the results into failed and succeeded device lines and logs each group. Example:
        /// device A has an error in the video clip results and Info in the general results for the
        /// same interval, so it lands only in the failed group. Device B with only Info results
        /// lands in the succeeded group. A device whose results are at any other level is not
        /// logged at all.
        /// </summary>
        private void LogExportCompletedWithErrors(ExportDetails exportDetails)
        {
            // Filled by the second pass with Info and ImportantInfo results that have no matching
            // failure.
            var succeededDevices = new Dictionary<Guid, List<AuditInfo>>();
            // Filled by the first pass with every error-level result.
            var failedDevices = new Dictionary<Guid, List<AuditInfo>>();
            // Each device information entry is used as a key into all five result collections.
            foreach (var exportDeviceInformation in exportDetails.ExportResults.ExportDeviceInformations)
            {
                // The outcome filter accepts everything, so an error reported by several
                // collections for the same device and interval is recorded once per collection.
                CollectAuditMessages(failedDevices, exportDetails.ExportResults.GeneralExportResultCollection[exportDeviceInformation],
                    result => result.MessageLevel == MessageLevel.Error,
                    (serverId, ai) => true);
                // Error results of the SmartClientPlayer export format.
                CollectAuditMessages(failedDevices, exportDetails.ExportResults.SmartClientPlayerExportResultCollection[exportDeviceInformation],
                    result => result.MessageLevel == MessageLevel.Error,
                    (serverId, ai) => true);
                // Error results of the still image export.
                CollectAuditMessages(failedDevices, exportDetails.ExportResults.StillImageExportResultCollection[exportDeviceInformation],
                    result => result.MessageLevel == MessageLevel.Error,
                    (serverId, ai) => true);
                // Error results of the video clip export.
                CollectAuditMessages(failedDevices, exportDetails.ExportResults.VideoClipExportResultCollection[exportDeviceInformation],
                    result => result.MessageLevel == MessageLevel.Error,
                    (serverId, ai) => true);
                // Error results of the merged video clip export.
                CollectAuditMessages(failedDevices, exportDetails.ExportResults.VideoClipMergedExportResultCollection[exportDeviceInformation],
                    result => result.MessageLevel == MessageLevel.Error,
                    (serverId, ai) => true);
            }
            // Only informational results count as successful
            bool ignoreFailures(MessageLevel messageLevel) =>
                messageLevel == MessageLevel.Info
                || messageLevel == MessageLevel.ImportantInfo;
            // Skip devices that are already logged as failed
            Func<Guid, AuditInfo, bool> outcomesFilter =
                (serverId, info) =>
                    !failedDevices.ContainsKey(serverId)
                    || !Contains(failedDevices[serverId], info);
            // This pass must follow the complete first pass, because outcomesFilter reads
            // failedDevices. A match requires the same device name and the same result interval,
            // so a success reported with a different interval is still logged as completed.
            foreach (var exportDeviceInformation in exportDetails.ExportResults.ExportDeviceInformations)
            {
                // Uses the same five collections as the first pass, with the informational filter
                // and the failure check.
                CollectAuditMessages(succeededDevices, exportDetails.ExportResults.GeneralExportResultCollection[exportDeviceInformation],
                    result => ignoreFailures(result.MessageLevel),
                    outcomesFilter);
                // Successful SmartClientPlayer results.
                CollectAuditMessages(succeededDevices, exportDetails.ExportResults.SmartClientPlayerExportResultCollection[exportDeviceInformation],
                    result => ignoreFailures(result.MessageLevel),
                    outcomesFilter);
                // Successful still image results.
                CollectAuditMessages(succeededDevices, exportDetails.ExportResults.StillImageExportResultCollection[exportDeviceInformation],
                    result => ignoreFailures(result.MessageLevel),
                    outcomesFilter);
                // Successful video clip results.
                CollectAuditMessages(succeededDevices, exportDetails.ExportResults.VideoClipExportResultCollection[exportDeviceInformation],
                    result => ignoreFailures(result.MessageLevel),
                    outcomesFilter);
                // Successful merged video clip results.
                CollectAuditMessages(succeededDevices, exportDetails.ExportResults.VideoClipMergedExportResultCollection[exportDeviceInformation],
                    result => ignoreFailures(result.MessageLevel),
                    outcomesFilter);
            }
            // Log as in operation sucessful
            LogExportCompleted(succeededDevices);
            // Log as operation failed
            LogExportFailed(failedDevices);
        }

        /// <summary>
        /// Adds an AuditInfo for each result that passes resultFilter, resolving the device through
        /// the server configuration by the result's DeviceId. The server key is created before
        /// outcomesFilter runs, so a rejected result can leave an empty list behind. The logging
        /// methods then write nothing for that list.
        /// </summary>
        private void CollectAuditMessages(
            Dictionary<Guid, List<AuditInfo>> auditInfos,
            List<ExportResult> results,
            Func<ExportResult, bool> resultFilter,
            Func<Guid, AuditInfo, bool> outcomesFilter)
        {
            // Read once per call and used for all device lookups below.
            var serverConfiguration = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
            // With no results or no server configuration, nothing is added and the dictionary
            // stays unchanged.
            if (results != null && serverConfiguration != null) // Check for null for unit test
            {
                // The variable name aside, this loop sees every result the filter admits,
                // including the informational ones in the success pass.
                foreach (var failedResult in results.Where(resultFilter))
                {
                    // The device's ServerId decides which list in the dictionary receives the
                    // entry.
                    var device = serverConfiguration.GetDevice(failedResult.DeviceId);
                    // Creates the server's list on first use, the same way Add does.
                    if (!auditInfos.ContainsKey(device.ServerId))
                    {
                        auditInfos.Add(device.ServerId, new List<AuditInfo>());
                    }
                    // Computed the same way as in Add, so LogExportFailed can still tell failed
                    // from denied for devices collected here.
                    bool isExportAllowed = (device as Camera)?.CameraAccess.ExportAvi ?? true; // devices other than cameras are always allowed
                    // Takes the interval from the result itself, not from anything passed to Add.
                    var auditInfo = new AuditInfo(device.Name, failedResult.TimeInterval.StartTime, failedResult.TimeInterval.EndTime, isExportAllowed);
                    // The filter gets both the server id and the candidate entry so it can look
                    // the entry up in the failed set of the same server.
                    if (outcomesFilter(device.ServerId, auditInfo))
                    {
                        // Only entries accepted by the filter are stored.
                        auditInfos[device.ServerId]
                            .Add(auditInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Matches on device name, begin and end, and ignores IsExportAllowed. AuditInfo does not
        /// override equality, so two separately built entries for the same device and span would
        /// not be equal by reference; the fields are compared instead.
        /// </summary>
        private bool Contains(List<AuditInfo> auditInfos, AuditInfo auditInfo) =>
            auditInfos.Any(
                i => i.DeviceName == auditInfo.DeviceName
                     && i.Begin == auditInfo.Begin
                     && i.End == auditInfo.End);

        /// <summary>
        /// Renders an include or option flag for the log text.
        /// </summary>
        private static string B2S(bool include)
        {
            // True becomes "x" and false becomes "-".
            return include ? "x" : "-";
        }

        /// <summary>
        /// Packs device lines into the fixed slots, starting a new slot when appending would exceed
        /// _maxLengthOfDevices. Example with 60-character lines and a two-character line break:
        /// slot 0 grows to 62, 126, 190 and 254 characters. The fifth line would make 318, so slot
        /// 0 only gets the trailing separator and the line starts slot 1 at 60 characters.
        /// </summary>
        private string[] CreateDeviceNames(List<AuditInfo> auditInfos, int lengthOfArray = 30)
        {
            // Thirty slots, matching the thirty device arguments that ExportStarted and
            // ExportCancelled pass. Slots never written stay null.
            string[] devices = new string[lengthOfArray]; // appears to be max 30 parameters
            // Index of the slot currently being filled.
            var index = 0;
            // Slot 0 starts with a line break. AppendDeviceName treats that value as empty for the
            // separator, so the first device follows the line break without a comma.
            devices[0] = Environment.NewLine; // prerequisite for AppendDeviceName
            // Lines are taken in the order they were added for the server.
            foreach (var auditInfo in auditInfos)
            {
                // A false result means the line did not fit; the current slot now ends with the
                // separator and the line itself is not in it.
                if (!AppendDeviceName(ref devices[index], auditInfo.LogMessage))
                {
                    // Moves on to the next slot.
                    index++;
                    // Reached only when all thirty slots are full.
                    if (index >= lengthOfArray) // Too many for the message format
                    {
                        // Marks the last slot. The line that did not fit and every line after it
                        // are left out.
                        devices[lengthOfArray - 1] += "..."; // Indicate cut off.
                        // Stops packing; the remaining lines of this server are not written.
                        break; // no more arrays to add to
                    }

                    // The result is ignored. A single line longer than the limit leaves the new
                    // slot as an empty string and that device is not written. The next line then
                    // starts in the same slot with no separator.
                    AppendDeviceName(ref devices[index], auditInfo.LogMessage);
                }
            }
            // Returns all thirty slots, including any that are still null.
            return devices;
        }

        /// <summary>
        /// Appends deviceName to the slot through ref and returns true when the result stays within
        /// _maxLengthOfDevices. Otherwise it appends only the separator and returns false, so a
        /// caller that moves to the next slot leaves a slot ending in a comma.
        /// </summary>
        private bool AppendDeviceName(ref string currentDevices, string deviceName)
        {
            // Slots after the first start as null in the array from CreateDeviceNames.
            if (currentDevices == null)
                currentDevices = "";

            // Stays empty for the first line of a slot.
            var comma = "";
            // Built as a candidate so the slot is left untouched until the length check passes.
            var newString = currentDevices;
            // A slot holding only the starting line break counts as empty, so no comma goes before
            // its first line.
            if (currentDevices.Length > 0 && currentDevices != Environment.NewLine)
            {
                // Each later line goes on its own line after a comma.
                comma = ", " + Environment.NewLine;
            }
            // Example: a slot holding "A" plus a line "B" gives "A, " followed by a line break and
            // then "B".
            newString += comma + deviceName;
            // The check covers the whole slot text, not only the new line.
            if (newString.Length > _maxLengthOfDevices)
            {
                // Because the separator is appended after the check, a full slot can end a few
                // characters above the limit.
                currentDevices += comma;
                // Signals the caller to continue in the next slot.
                return false;
            }

            // The line fitted and is now part of the slot.
            currentDevices = newString;
            // The caller stays on the same slot for the next line.
            return true;
        }
    }
}
