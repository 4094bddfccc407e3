/*
 * Writes audit entries for one export job to a combined export log on each server that owns an
 * exported device. Callers first call Initialize and then Add once per device and time span; Add
 * groups these by server id in _devicesByServer, which every later logging call reads.
 * ExportStarted and ExportCancelled write one entry per server and pack all of that server's
 * device lines into thirty text slots. ExportCompleted writes one entry per device, choosing
 * completed, failed or denied from the final export state and, on partial success, from the
 * per-device error results. A server whose logger cannot be obtained is skipped without error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using CombinedExportLogger_en_US = VideoOS.Log.SmartClient_en_US.SmartClient.Export.CombinedExportLogger;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.ExportLogging
{
    internal class CombinedExportLogger
    {
        /// <summary>
        /// Matches the signature shared by the logger's ExportFailed and ExportDenied methods, so
        /// LogExportFailed can pick one of them per device and make a single call. The thirty
        /// trailing d parameters receive device text. Any change to the parameter list breaks the
        /// method group conversion in LogExportFailed.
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

        private IControllerManager _controllerManager;
        private ExportJobData _exportJobData;

        /// <summary>
        /// Keyed by server id. Each list holds one AuditInfo per Add call, in call order, and
        /// duplicates are kept. Add calls made after ExportStarted do not appear in the begin
        /// entry.
        /// </summary>
        private Dictionary<Guid, List<AuditInfo>> _devicesByServer = new Dictionary<Guid, List<AuditInfo>>();
        /// <summary>
        /// Upper bound for the text in one device slot, checked by AppendDeviceName. A slot can end
        /// slightly over it, because a separator is appended to the slot when the next name moves
        /// to the following slot.
        /// </summary>
        private readonly int _maxLengthOfDevices = 256;

        /// <summary>
        /// Must run before any logging method, because all of them read both stored references.
        /// </summary>
        public void Initialize([NotNull] IControllerManager controllerManager, [NotNull] ExportJobData exportJobData)
        {
            controllerManager.NullCheck(nameof(controllerManager), nameof(Initialize));
            exportJobData.NullCheck(nameof(exportJobData), nameof(Initialize));

            _controllerManager = controllerManager;
            _exportJobData = exportJobData;
        }

        public void Add(Device device, DateTime begin, DateTime end)
        {
            // Creates the server's list the first time one of its devices is added.
            if(!_devicesByServer.ContainsKey(device.ServerId))
            {
                _devicesByServer.Add(device.ServerId, new List<AuditInfo>());
            }
            // Only cameras carry an export permission, so any other device type counts as allowed.
            // The flag later decides whether a device is logged as failed or as denied.
            bool isExportAllowed = ((device as Camera)?.CameraAccess.ExportAvi ?? true);
            _devicesByServer[device.ServerId].Add(new AuditInfo(device.Name, begin, end, isExportAllowed));
        }

        /// <summary>
        /// Writes one begin entry per server, with that server's devices packed into the thirty
        /// device fields. CreateDeviceNames always returns thirty slots, so index stays within 0 to
        /// 29. Slots after the last one used are null and are passed as null.
        /// </summary>
        public void ExportStarted()
        {
            foreach (var serverId in _devicesByServer.Keys)
            {
                // index walks the slots in order, so slot 0 fills d1 and slot 29 fills d30.
                int index = 0;
                string[] devices = CreateDeviceNames(_devicesByServer[serverId]);

                CombinedExportLogger_en_US combinedLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportCombinedLogger(serverId);
                if (combinedLogger == null)
                {
                    continue; //can not log in to application server...
                }

                // Object id and name are left empty, and the server id and name fill the location
                // fields. The timestamp is UTC, and each flag is passed as x or - through B2S.
                combinedLogger.ExportBegun(
                    _controllerManager.ServerCommandController.GetLoginToken(serverId),
                    "",
                    "",
                    serverId.ToString(),
                    _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerName(serverId),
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
                    B2S(_exportJobData.ExportData.VideoClipFormatData.IncludeFormat), //AVI
                    B2S(_exportJobData.ExportData.StillImageFormatData.IncludeFormat), //JPEG
                    //cameras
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
                    devices[index]);
            }
        }

        /// <summary>
        /// Uses the same field layout as ExportStarted but calls ExportCanceled. _devicesByServer
        /// is not cleared, so a later ExportCompleted call still sees the same devices.
        /// </summary>
        public void ExportCancelled()
        {
            foreach (var serverId in _devicesByServer.Keys)
            {
                int index = 0;
                string[] devices = CreateDeviceNames(_devicesByServer[serverId]);

                CombinedExportLogger_en_US combinedLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportCombinedLogger(serverId);
                if (combinedLogger == null)
                {
                    continue; //can not log in to application server...
                }

                combinedLogger.ExportCanceled(
                    _controllerManager.ServerCommandController.GetLoginToken(serverId),
                    "",
                    "",
                    serverId.ToString(),
                    _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerName(serverId),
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
                    B2S(_exportJobData.ExportData.VideoClipFormatData.IncludeFormat), //AVI
                    B2S(_exportJobData.ExportData.StillImageFormatData.IncludeFormat), //JPEG
                    //cameras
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
                    devices[index]);
            }
        }

        /// <summary>
        /// Only Completed, CompletedWithErrors and Failed produce entries. Every other state,
        /// including Cancelled, writes nothing here; cancellation is logged through
        /// ExportCancelled.
        /// </summary>
        public void ExportCompleted(ExportDetails exportDetails)
        {
            switch (exportDetails.ExportState)
            {
                case ExportJob.ExportStates.NotStarted:
                    break;
                case ExportJob.ExportStates.Preparing:
                    break;
                case ExportJob.ExportStates.Exporting:
                    break;
                case ExportJob.ExportStates.Cancelling:
                    break;
                case ExportJob.ExportStates.Cancelled:
                    break;
                case ExportJob.ExportStates.Completed:
                    // Every device passed to Add is logged as exported.
                    LogExportCompleted(_devicesByServer);
                    break;
                case ExportJob.ExportStates.CompletedWithErrors:
                    // Partial success ignores the devices passed to Add and rebuilds the split
                    // from the per-device export results.
                    LogExportCompletedWithErrors(exportDetails);
                    break;
                case ExportJob.ExportStates.Failed:
                    // Every device passed to Add is logged as failed or denied.
                    LogExportFailed(_devicesByServer);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes one ExportCompleted entry per audit item rather than one per server, so no slot
        /// packing is needed. Only the first device field carries text: a line break followed by
        /// the item's time span and device name.
        /// </summary>
        private void LogExportCompleted(Dictionary<Guid, List<AuditInfo>> devicesByServer)
        {
            foreach (var pair in devicesByServer)
            {
                CombinedExportLogger_en_US combinedLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportCombinedLogger(pair.Key);

                if (combinedLogger == null)
                {
                    continue;
                }

                // The token, server name and export settings are read once per server and reused
                // for each of that server's items.
                var token = _controllerManager.ServerCommandController.GetLoginToken(pair.Key);
                var serverId = pair.Key.ToString();
                var serverName = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerName(pair.Key);

                var exportData = _exportJobData.ExportData;
                var smartClientPlayerFormatData = exportData.SmartClientPlayerFormatData;

                // A server whose list is empty gets its logger fetched, but no entry is written
                // for it.
                foreach (var info in devicesByServer[pair.Key])
                {
                    combinedLogger.ExportCompleted(
                        token,
                        "",
                        "",
                        serverId,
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
                        B2S(exportData.VideoClipFormatData.IncludeFormat),     //AVI
                        B2S(exportData.StillImageFormatData.IncludeFormat),   //JPEG
                        Environment.NewLine + info.LogMessage,
                        "",  //d2
                        "",  //d3
                        "",  //d4
                        "",  //d5
                        "",  //d6
                        "",  //d7
                        "",  //d8
                        "",  //d9
                        "",  //d10
                        "",  //d11
                        "",  //d12
                        "",  //d13
                        "",  //d14
                        "",  //d15
                        "",  //d16
                        "",  //d17
                        "",  //d18
                        "",  //d19
                        "",  //d20
                        "",  //d21
                        "",  //d22
                        "",  //d23
                        "",  //d24
                        "",  //d25
                        "",  //d26
                        "",  //d27
                        "",  //d28
                        "",  //d29
                        "");  //d30
                }
            }
        }

        /// <summary>
        /// Writes one entry per audit item, as LogExportCompleted does, but as a failure. Items
        /// whose device lacks export permission are written as denied instead.
        /// </summary>
        private void LogExportFailed(Dictionary<Guid, List<AuditInfo>> devicesByServer)
        {
            foreach (var pair in devicesByServer)
            {
                CombinedExportLogger_en_US combinedLogger = _controllerManager.ApplicationController.LogServiceManager.GetExportCombinedLogger(pair.Key);

                if (combinedLogger == null)
                {
                    continue;
                }

                var token = _controllerManager.ServerCommandController.GetLoginToken(pair.Key);
                var serverId = pair.Key.ToString();
                var serverName = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerName(pair.Key);

                var exportData = _exportJobData.ExportData;
                var smartClientPlayerFormatData = exportData.SmartClientPlayerFormatData;

                foreach (var info in devicesByServer[pair.Key])
                {
                    // The explicit delegate construction gives the conditional expression a type,
                    // so the method group in the other branch can convert to it.
                    ActionLogExportResult exportResult = info.IsExportAllowed ? new ActionLogExportResult(combinedLogger.ExportFailed) : combinedLogger.ExportDenied;
                    exportResult(
                        token,
                        "",
                        "",
                        serverId,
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
                        B2S(exportData.VideoClipFormatData.IncludeFormat),     //AVI
                        B2S(exportData.StillImageFormatData.IncludeFormat),   //JPEG
                        Environment.NewLine + info.LogMessage,
                        "",  //d2
                        "",  //d3
                        "",  //d4
                        "",  //d5
                        "",  //d6
                        "",  //d7
                        "",  //d8
                        "",  //d9
                        "",  //d10
                        "",  //d11
                        "",  //d12
                        "",  //d13
                        "",  //d14
                        "",  //d15
                        "",  //d16
                        "",  //d17
                        "",  //d18
                        "",  //d19
                        "",  //d20
                        "",  //d21
                        "",  //d22
                        "",  //d23
                        "",  //d24
                        "",  //d25
                        "",  //d26
                        "",  //d27
                        "",  //d28
                        "",  //d29
                        "");  //d30
                }
            }
        }

        /// <summary>
        /// Splits the detailed results into failed and successful sets per server and logs both. It
        /// uses the intervals reported in the results, not those passed to Add.
        /// </summary>
        private void LogExportCompletedWithErrors(ExportDetails exportDetails)
        {
            var theSuccessfulDevices = new Dictionary<Guid, List<AuditInfo>>();
            var failedDevices = new Dictionary<Guid, List<AuditInfo>>();

            // First pass: any Error-level result in the general, player, still image or video clip
            // collections puts that device and interval in the failed set. A device with errors in
            // several collections is added once per result.
            foreach (ExportDeviceInformation info in exportDetails.ExportResults.ExportDeviceInformations)
            {
                CollectAuditMessages(failedDevices, exportDetails.ExportResults.GeneralExportResultCollection[info], result => result.MessageLevel == MessageLevel.Error, (serverId, ai) => true);
                CollectAuditMessages(failedDevices, exportDetails.ExportResults.SmartClientPlayerExportResultCollection[info], result => result.MessageLevel == MessageLevel.Error, (serverId, ai) => true);
                CollectAuditMessages(failedDevices, exportDetails.ExportResults.StillImageExportResultCollection[info], result => result.MessageLevel == MessageLevel.Error, (serverId, ai) => true);
                CollectAuditMessages(failedDevices, exportDetails.ExportResults.VideoClipExportResultCollection[info], result => result.MessageLevel == MessageLevel.Error, (serverId, ai) => true);
            }

            // Info and ImportantInfo results count as good. Any other message level is left out of
            // both sets.
            Func<ExportResult, bool> goodResultFilter = result => result.MessageLevel == MessageLevel.Info || result.MessageLevel == MessageLevel.ImportantInfo;
            // Drops a good result when the same server already has a failed item with the same
            // device name and interval, so a device is not logged as both completed and failed. It
            // reads failedDevices, so the first pass must finish before the second starts.
            // Example: camera A at 10:00-10:05 with an Error in video clip and an Info in general
            // gets only a failed entry.
            Func<Guid, AuditInfo, bool> goodOutcomesFilter = ((serverId, info) => failedDevices.ContainsKey(serverId) ? !Contains(failedDevices[serverId], info) : true);
            foreach (ExportDeviceInformation info in exportDetails.ExportResults.ExportDeviceInformations)
            {
                CollectAuditMessages(theSuccessfulDevices, exportDetails.ExportResults.GeneralExportResultCollection[info], goodResultFilter, goodOutcomesFilter);
                CollectAuditMessages(theSuccessfulDevices, exportDetails.ExportResults.SmartClientPlayerExportResultCollection[info], goodResultFilter, goodOutcomesFilter);
                CollectAuditMessages(theSuccessfulDevices, exportDetails.ExportResults.StillImageExportResultCollection[info], goodResultFilter, goodOutcomesFilter);
                CollectAuditMessages(theSuccessfulDevices, exportDetails.ExportResults.VideoClipExportResultCollection[info], goodResultFilter, goodOutcomesFilter);
            }

            // Completed entries are written before failed ones.
            LogExportCompleted(theSuccessfulDevices);

            LogExportFailed(failedDevices);
        }

        /// <summary>
        /// Builds an AuditInfo from each result that passes resultFilter, taking the interval from
        /// the result, and keeps it only if outcomesFilter accepts it. A null result list or a null
        /// server configuration adds nothing.
        /// </summary>
        private void CollectAuditMessages(Dictionary<Guid, List<AuditInfo>> auditInfos, List<ExportResult> results, Func<ExportResult, bool> resultFilter, Func<Guid, AuditInfo, bool> outcomesFilter)
        {
            IServerConfiguration conf = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
            if (results != null && conf != null)
            {
                foreach (ExportResult result in results.Where(resultFilter))
                {
                    Device device = conf.GetDevice(result.DeviceId);

                    // The server key is created even when outcomesFilter then rejects the item, so
                    // a server can map to an empty list.
                    if (!auditInfos.ContainsKey(device.ServerId))
                    {
                        auditInfos.Add(device.ServerId, new List<AuditInfo>());
                    }

                    bool isExportAllowed = ((device as Camera)?.CameraAccess.ExportAvi ?? true);
                    AuditInfo info = new AuditInfo(device.Name, result.TimeInterval.StartTime, result.TimeInterval.EndTime, isExportAllowed);

                    if (outcomesFilter(device.ServerId, info))
                    {
                        auditInfos[device.ServerId].Add(info);
                    }
                }
            }
        }

        /// <summary>
        /// Compares device name, begin and end only. The export permission flag is ignored.
        /// </summary>
        private bool Contains(List<AuditInfo> auditInfos, AuditInfo auditInfo)
        {
            return auditInfos.Any(i => i.DeviceName == auditInfo.DeviceName && i.Begin == auditInfo.Begin && i.End == auditInfo.End);
        }

        /// <summary>
        /// Renders a flag as x for true and - for false in the log fields.
        /// </summary>
        private static string B2S(bool include)
        {
            return include ? "x" : "-";
        }

        /// <summary>
        /// Packs the audit messages into a fixed array of slots for the device fields, filling each
        /// slot up to _maxLengthOfDevices before moving to the next. Slot 0 starts with a line
        /// break, and slots never reached stay null.
        /// </summary>
        private string[] CreateDeviceNames(List<AuditInfo> auditInfos, int lengthOfArray = 30)
        {
            string[] devices = new string[lengthOfArray];

            int index = 0;
            devices[0] = Environment.NewLine;

            foreach (AuditInfo info in auditInfos)
            {
                // When a message does not fit, the current slot gets a trailing separator and the
                // message is retried in the next slot. Example with a two-character line break: a
                // 250-character slot and a 30-character message give 250 + 4 + 30 = 284, which is
                // over 256, so the slot becomes 254 characters and the message starts slot 1.
                if (!AppendDeviceName(ref devices[index], info.LogMessage))
                {
                    index++;
                    // Once every slot is used, three dots are appended to the last slot, and the
                    // message that did not fit and all later ones are left out.
                    if (index >= lengthOfArray)
                    {
                        devices[lengthOfArray - 1] += "...";
                        break;
                    }
                    // On a fresh slot the separator is empty, so a message that alone exceeds the
                    // limit is not stored, and the next message is tried in the same slot.
                    AppendDeviceName(ref devices[index], info.LogMessage);
                }
            }

            return devices;
        }

        /// <summary>
        /// Appends deviceName to the slot and returns true when the result stays within
        /// _maxLengthOfDevices. Otherwise it appends only the separator and returns false. A null
        /// slot is treated as empty.
        /// </summary>
        private bool AppendDeviceName(ref string currentDevices, string deviceName)
        {
            currentDevices ??= "";

            string separator = "";
            string newDevices = currentDevices;

            // No separator is added to an empty slot or to the lone line break that opens slot 0,
            // so the first name in each slot follows directly.
            if (currentDevices.Length > 0 && currentDevices != Environment.NewLine)
            {
                separator = ", " + Environment.NewLine;
            }
            newDevices += separator;
            newDevices += deviceName;

            if (newDevices.Length > _maxLengthOfDevices)
            {
                currentDevices += separator;

                return false;
            }

            currentDevices = newDevices;
            return true;
        }

        /// <summary>
        /// One device's export span, together with whether that device allows export.
        /// </summary>
        private class AuditInfo
        {
            private string _deviceName;
            private DateTime _begin;
            private DateTime _end;

            public AuditInfo(string deviceName, DateTime begin, DateTime end, bool isExportAllowed)
            {
                _deviceName = deviceName;
                _begin = begin;
                _end = end;
                IsExportAllowed = isExportAllowed;
            }

            public string DeviceName => _deviceName;
            public DateTime Begin => _begin;
            public DateTime End => _end;
            public bool IsExportAllowed { get; }

            /// <summary>
            /// Produces the begin - end name text used both in the packed slots and in the per-item
            /// entries, formatted with the invariant culture.
            /// </summary>
            public string LogMessage => string.Format(CultureInfo.InvariantCulture, "{0} - {1} {2}", LogServiceManager.DateTimeToLogText(Begin), LogServiceManager.DateTimeToLogText(End), DeviceName);
        }
    }
}
