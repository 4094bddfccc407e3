/*
 * Runs a firmware upgrade for one piece of hardware on a recording server, sending progress and a
 * final task result into a response sink. Execute validates the command and hands it to
 * ProcessCommand. ProcessCommand checks the recorder's state and gets the firmware file onto the
 * recorder through the file upload synchronizer. It then sends a FirmwareUpgradeCommand and lets
 * ProcessResponses relay progress replies as task percentages. The final reply becomes a
 * TaskSuccessResponse or a TaskFailedResponse through the Handle* methods. Failures carry a
 * numeric error code, resource text and the hardware name as argument 0.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using static VideoOS.Common.Integration.Data;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Logging;
using VideoOS.Management.Common.Tasks;
using VideoOS.Server.Properties;
using VideoOS.Server.RecorderCommunication;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Apart from the environment reference it keeps no fields, which is what lets Clone hand back
    /// the same instance.
    /// </summary>
    internal sealed class FirmwareUpgradeTaskCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Every collaborator (recorder and message managers, logger, storage, log managers) is
        /// read through this environment on each use rather than cached.
        /// </summary>
        readonly IServerEnvironment _serverEnvironment;

        private IFileUploadSynchronizer UploadSynchronizer => _serverEnvironment.FileUploadSynchronizer;

        public FirmwareUpgradeTaskCommandHandler(IServerEnvironment serverEnvironment)
        {
            // Rejecting null here means the properties below never dereference a null environment.
            _serverEnvironment = serverEnvironment ?? throw new ArgumentNullException(nameof(serverEnvironment));
        }

        private IRecorderCommManager RecorderCommManager => _serverEnvironment.RecorderCommManager;
        private IMessageManager MessageManager => _serverEnvironment.MessageManager;
        private Microsoft.Extensions.Logging.ILogger Logger => _serverEnvironment.Server.Logger;

        #region ICommandHandler implementation

        /// <summary>
        /// Returns this instance rather than a copy, so every caller shares it; this holds only
        /// while the handler keeps no per-command state in fields.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // This handler serves only FirmwareUpgradeTaskCommand; any other command throws
            // instead of producing a task response.
            if (!(command is FirmwareUpgradeTaskCommand taskCommand))
                throw new ArgumentException(@"Command/Command handler type mismatch", nameof(command));

            // The call context is taken from the command itself; state is used only to name the
            // argument in the exception.
            var ctx = taskCommand.CallContextInfo;
            if (ctx == null)
                throw new ArgumentException(@"Object that implements ICallContextInfo expected.", nameof(state));

            if (responseSink == null)
                throw new ArgumentNullException(nameof(responseSink), @"A response sink was not passed to the Execute() method.");

            // The final result is added after any progress and upload responses that
            // ProcessCommand already pushed to the same sink, so it follows them.
            var response = ProcessCommand(taskCommand, responseSink, ctx);
            responseSink.AddResponse(response);
        }

        #endregion    
    
        private TaskResponseBase ProcessCommand(FirmwareUpgradeTaskCommand cmd, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            // Captured once and passed to every TaskProgressResponse, so all progress updates for
            // this task share one start time.
            var taskStartTime = DateTime.UtcNow;

            // A disconnected or incompatible recorder ends the task before any upload; both cases
            // report 66108 with the hardware name.
            if (!RecorderCommManager.IsRecorderNotDisconnected(cmd.RecordingServerId))
            {
                Logger.LogError("Firmware Upgrade task - Recorder not available. Recorder Id: {ServerId}", cmd.RecordingServerId);

                return CreateTaskFailedResponse(66108,
                    VmoResources.VMO66108,
                    cmd.HardwareName);
            }

            if (RecorderCommManager.IsRecorderIncompatible(cmd.RecordingServerId))
            {
                Logger.LogError("Firmware Upgrade task - Recorder is running unsupported version. Recorder Id: {ServerId}", cmd.RecordingServerId);

                return CreateTaskFailedResponse(66108,
                    VmoResources.VMO66108,
                    cmd.HardwareName);
            }

            var fileUploadPercentage = 10;
            
            // The upload step reports its own progress through UploadToRsProgress, and a failed
            // upload ends the task as 66109; the 10% value below is sent only after it succeeds.
            if (!ExecuteUploadFileToRecorder(cmd, callContextInfo, responseSink, taskStartTime))
            {
                return CreateTaskFailedResponse(66109,
                    VmoResources.VMO66109,
                    cmd.HardwareName);
            }
            
            responseSink.AddResponse(new TaskProgressResponse(taskStartTime, fileUploadPercentage));

            // Carries only the hardware id and the same file id the upload step used.
            var firmwareUpgradeCommand = new FirmwareUpgradeCommand(cmd.HardwareId, cmd.FileId);

            try
            {
                // The using block disposes the collector on every exit, including the returns from
                // the catch blocks.
                using (var responseCollector = MessageManager.SendCommand(cmd.RecordingServerId, firmwareUpgradeCommand, callContextInfo))
                {
                    try
                    {
                        return ProcessResponses(cmd, responseCollector, responseSink, taskStartTime);
                    }
                    catch (TimeoutException)
                    {
                        // ProcessResponses converts GetNextResponse timeouts into a
                        // TimeoutResponse; this catch handles a TimeoutException that still
                        // escapes it, mapping it to 60144 with the hardware name.
                        Logger.LogError("Firmware Upgrade task - timeout while waiting for a response.");

                        return CreateTaskFailedResponse(60144,
                            VmoResources.VMO60144,
                            cmd.HardwareName);
                    }
                }
            }
            catch (RecorderNotFoundException e)
            {
                // A recorder that is missing at send time is reported like an unavailable one, as
                // 66108.
                Logger.LogError("Recorder not found while updating firmware: {ExceptionMessage}", e.Message);

                return CreateTaskFailedResponse(66108,
                    VmoResources.VMO66108,
                    cmd.HardwareName);
            }
            catch (NotSupportedByLegacyRecorderException e)
            {
                // A legacy recorder is also reported as the generic 66108.
                Logger.LogError("Legacy Recorder used while updating firmware: {ExceptionMessage}", e.Message);

                return CreateTaskFailedResponse(66108,
                    VmoResources.VMO66108,
                    cmd.HardwareName);
            }
        }

        /// <summary>
        /// Returns true only when the synchronizer reports success, and then also tells the sink
        /// the file id. Every false return makes ProcessCommand fail with 66109.
        /// </summary>
        bool ExecuteUploadFileToRecorder(FirmwareUpgradeTaskCommand command, object state, IResponseSink responseSink, DateTime startTime)
        {
            if (!(command is FirmwareUpgradeTaskCommand taskCommand))
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));

            // ProcessCommand passes its ICallContextInfo as state; anything else throws.
            var ctx = state as ICallContextInfo;
            if (ctx == null)
                throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));

            if (responseSink == null)
                throw new ArgumentNullException(nameof(responseSink), "A response sink was not passed to the Execute() method.");

            // An empty file id or an empty recorder id fails without contacting the recorder or
            // writing to the sink.
            if (string.IsNullOrEmpty(taskCommand.FileId))
            {
                _serverEnvironment.Server.Logger.LogWarning("Invalid file ID");
                return false;
            }

            if (taskCommand.RecordingServerId == Guid.Empty)
            {
                _serverEnvironment.Server.Logger.LogWarning("Invalid recorder ID");
                return false;
            }

            // Stricter than the earlier disconnection check: the recorder must be attached and
            // connected, and a failure also adds a RecorderUnavailableResponse to the sink.
            if (!_serverEnvironment.RecorderCommManager.IsRecorderAttachedAndConnected(taskCommand.RecordingServerId))
            {
                _serverEnvironment.Server.Logger.LogWarning("Recorder unavailable");
                responseSink.AddResponse(new RecorderUnavailableResponse(taskCommand.RecordingServerId));
                return false;
            }

            // The synchronizer is keyed by recorder id and file id and given a 10-minute limit, an
            // existence check and the upload action; which of them it runs is decided inside it.
            var uploadResult = UploadSynchronizer.Upload(taskCommand.RecordingServerId, taskCommand.FileId,
                TimeSpan.FromMinutes(10),
                () => FileExistsOnRecorder(ctx, taskCommand),
                () => UploadFileToRecorder(responseSink, ctx, startTime, taskCommand)
                );

            if (uploadResult)
            {
                responseSink.AddResponse(new FileUploadResponse(taskCommand.FileId));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads recorder replies until one is not a progress reply, then turns that reply into the
        /// task's final response.
        /// </summary>
        private TaskResponseBase ProcessResponses(
            FirmwareUpgradeTaskCommand cmd, IMessageManagerResponseCollector responseCollector, IResponseSink responseSink,
            DateTime startTime)
        {
            ResponseBase response;

            ProgressResponse progress;
            // The first reply that is not a ProgressResponse ends the loop and decides the
            // outcome.
            do
            {
                try
                {
                    // Each wait is limited to 95 seconds per reply, so a long upgrade continues as
                    // long as progress keeps arriving.
                    response = responseCollector.GetNextResponse(TimeSpan.FromSeconds(95.0));
                }
                catch (TimeoutException)
                {
                    // A timeout becomes a TimeoutResponse, so it leaves the loop and is mapped
                    // below instead of propagating.
                    response = new TimeoutResponse();
                }

                progress = response as ProgressResponse;

                // Scales recorder progress 0–100 onto 30–100 and truncates: 50 gives 30 + 35 = 65,
                // and 33 gives 30 + 23.1 = 53.
                if (progress != null)
                {
                    //30-100%
                    var percentage = (int)(30 + 0.70f * progress.Progress);
                    responseSink.AddResponse(new TaskProgressResponse(startTime, percentage));
                }

            } while (progress != null);

            // Checked in this order: error, warning, success, timeout; any other reply type falls
            // through to HandleUnexpectedError.
            if (response is ErrorResponse errorResponse)
            {
                return HandleErrorResponse(cmd, responseSink, startTime, errorResponse);
            }

            if (response is WarningResponse warningResponse)
            {
                return HandleWarningResponse(cmd, responseSink, startTime, warningResponse);
            }

            if (response is FirmwareUpgradeSuccessResponse successResponse)
            {
                return HandleSuccessResponse(cmd, responseSink, startTime, successResponse);
            }

            if (response is TimeoutResponse)
            {
                // Unlike the other failures, this one passes no arguments, so the task error gets
                // no hardware name.
                return CreateTaskFailedResponse(60144, "", System.Array.Empty<string>());
            }

            return HandleUnexpectedError(cmd, responseSink, startTime);
        }

        /// <summary>
        /// Logs the recorder's message, sets progress to 100 and maps the recorder's error code to
        /// a task error.
        /// </summary>
        TaskFailedResponse HandleErrorResponse(FirmwareUpgradeTaskCommand cmd,
            IResponseSink responseSink,
            DateTime startTime, ErrorResponse errorResponse)
        {
            Logger.LogError("Firmware Upgrade command for Hardware Id: {HardwareId} failed. Error: {ErrorMessage}",
                cmd.HardwareId, errorResponse.Message);

            // Each Handle* method pushes 100% before returning, so the task shows as finished even
            // when it failed.
            responseSink.AddResponse(new TaskProgressResponse(startTime, 100));

            return GetFailedResponse(cmd, errorResponse);
        }

        TaskResponseBase HandleUnexpectedError(FirmwareUpgradeTaskCommand cmd,
            IResponseSink responseSink,
            DateTime startTime)
        {
            Logger.LogWarning("Firmware Upgrade command failed for unknown reason.");

            responseSink.AddResponse(new TaskProgressResponse(startTime, 100));

            return CreateTaskFailedResponse(66108, VmoResources.VMO66108, cmd.HardwareName);
        }

        /// <summary>
        /// A warning reply still counts as success: the result carries warning 66107 and takes the
        /// new firmware version from the warning's Message.
        /// </summary>
        TaskResponseBase HandleWarningResponse(FirmwareUpgradeTaskCommand cmd,
            IResponseSink responseSink,
            DateTime startTime, WarningResponse warningResponse)
        {
            Logger.LogInformation("Firmware Upgrade Succeeded with a warning. HardwareId: {HardwareId}",
                cmd.HardwareId);

            responseSink.AddResponse(new TaskProgressResponse(startTime, 100));

            var taskResult =
                new FirmwareUpgradeTaskResult
                {
                    NewFirmwareVersion = warningResponse.Message,
                    WarningCode = 66107,
                    WarningMessage = VmoResources.VMO66107,
                    HardwareId = cmd.HardwareId,
                    HardwareName = cmd.HardwareName,
                    RecordingServerId = cmd.RecordingServerId
                };

            // The result is serialized to XML as the success payload; HandleSuccessResponse builds
            // the same result without the warning fields.
            return new TaskSuccessResponse(taskResult.ToXml());
        }

        TaskResponseBase HandleSuccessResponse(FirmwareUpgradeTaskCommand cmd,
            IResponseSink responseSink,
            DateTime startTime, FirmwareUpgradeSuccessResponse successResponse)
        {
            Logger.LogInformation("Firmware Upgrade Succeeded. HardwareId: {HardwareId}",
                cmd.HardwareId);

            responseSink.AddResponse(new TaskProgressResponse(startTime, 100));

            var taskResult =
                new FirmwareUpgradeTaskResult
                {
                    NewFirmwareVersion = successResponse.NewFirmwareVersion,
                    HardwareId = cmd.HardwareId,
                    HardwareName = cmd.HardwareName,
                    RecordingServerId = cmd.RecordingServerId
                };

            return new TaskSuccessResponse(taskResult.ToXml());
        }

        /// <summary>
        /// Recorder error codes 21 to 26 map one-to-one onto 66101 to 66106, so 23 gives 66103; any
        /// other code gives the generic 66108.
        /// </summary>
        private static TaskFailedResponse GetFailedResponse(FirmwareUpgradeTaskCommand cmd,
            ErrorResponse errorResponse)
        {
            switch (errorResponse.ErrorCode)
            {
                case 21:
                    return CreateTaskFailedResponse(66101, VmoResources.VMO66101, cmd.HardwareName);
                case 22:
                    return CreateTaskFailedResponse(66102, VmoResources.VMO66102, cmd.HardwareName);
                case 23:
                    return CreateTaskFailedResponse(66103, VmoResources.VMO66103, cmd.HardwareName);
                case 24:
                    return CreateTaskFailedResponse(66104, VmoResources.VMO66104, cmd.HardwareName);
                case 25:
                    return CreateTaskFailedResponse(66105, VmoResources.VMO66105, cmd.HardwareName);
                case 26:
                    return CreateTaskFailedResponse(66106, VmoResources.VMO66106, cmd.HardwareName);
            }
            return CreateTaskFailedResponse(66108, VmoResources.VMO66108, cmd.HardwareName);
        }

        /// <summary>
        /// Arguments are stored by position starting at 0, so the hardware name passed by callers
        /// becomes argument 0; an empty array adds none.
        /// </summary>
        private static TaskFailedResponse CreateTaskFailedResponse(int errorCode, string errorText, params string[] arguments)
        {
            var taskError =
                new TaskError
                {
                    ErrorCode = errorCode,
                    ErrorText = errorText
                };
            for (int i = 0; i < arguments.Length; i++)
            {
                taskError.Arguments.Add(i, arguments[i]);
            }

            // The error text is used both as the response message and inside the TaskError.
            return
                new TaskFailedResponse(true, taskError.ErrorText, taskError);
        }

        /// <summary>
        /// Asks the recorder whether it already holds the file and waits up to 10 seconds. Only a
        /// BoolResponse whose Value is true counts as present; any other reply counts as absent.
        /// </summary>
        bool FileExistsOnRecorder(ICallContextInfo callContextInfo, FirmwareUpgradeTaskCommand command)
        {
            var checkFileOnRecorderCommand =
                new CheckFilePresentOnRecorderCommand(command.FileId);

            var checkFileOnRecorderResponseCollector =
                _serverEnvironment.MessageManager.SendCommand(command.RecordingServerId, checkFileOnRecorderCommand, callContextInfo);

            var checkFilePresentResponse = checkFileOnRecorderResponseCollector.GetNextResponse(
                TimeSpan.FromSeconds(10.0));

            return (checkFilePresentResponse is BoolResponse boolResponse) && boolResponse.Value;
        }
        bool UploadFileToRecorder(IResponseSink responseSink, ICallContextInfo callContextInfo, DateTime startTime, FirmwareUpgradeTaskCommand command)
        {
            // Maps upload progress 0–100 onto task progress 20–30: a span of 10 percent starting
            // at 20.
            var progressResponseEmitter = new UploadToRsProgress(responseSink, startTime, 10, 20); //20-30%

            // The file is looked up in server storage by its id and handed to the upload command
            // together with the progress emitter.
            var entry = _serverEnvironment.ServerFileStorage.GetStorage(command.FileId);

            var fileUploadCommand = new FileUploadCommand(entry, progressResponseEmitter);

            try
            {
                // The audit entry is written before sending, so it is recorded even when the
                // upload later fails or throws.
                _serverEnvironment.ServerLogManager.AuditLogger.AuditFileUploadToRecorder(command.FileId,
                GetRecorderName(command.RecordingServerId),
                callContextInfo.UserDomainAccountName,
                callContextInfo.LocationIPAddress);

                using (var fileUploadResponseCollector =
                _serverEnvironment.MessageManager.SendCommand(command.RecordingServerId, fileUploadCommand, callContextInfo))
                {
                    // Waits up to 10 minutes for one reply; only a FileUploadResponse means
                    // success, and any other reply is logged as a failed upload.
                    var response = fileUploadResponseCollector.GetNextResponse(TimeSpan.FromMinutes(10.0));

                    if (response is FileUploadResponse)
                    {
                        LogFileUploaded(command.FileId, command.RecordingServerId, true);
                        return true;
                    }

                    LogFileUploaded(command.FileId, command.RecordingServerId, false);
                    return false;
                }
            }
            catch (RecorderNotFoundException)
            {
                // Unlike the timeout case below, these two failures also tell the sink why the
                // recorder could not be used.
                _serverEnvironment.Server.Logger.LogError("Recorder unavailable");
                responseSink.AddResponse(new RecorderUnavailableResponse(command.RecordingServerId));
                return false;

            }
            catch (NotSupportedByLegacyRecorderException)
            {
                _serverEnvironment.Server.Logger.LogError("Legacy recorder unsupported");
                responseSink.AddResponse(new RecorderNotSupportedResponse(command.RecordingServerId));
                return false;

            }
            catch (TimeoutException)
            {
                // A timeout logs an error but adds nothing to the sink and writes no upload log
                // entry.
                Logger.LogError("Firmware Upgrade task - timeout while waiting for a response for file upload to Recording Server.");
                return false;
            }
        }

        string GetRecorderName(Guid recorderId)
        {
            // Used for both the audit entry and the upload log entries.
            return _serverEnvironment.ServerConfigurationLookup.FindRecorderDisplayName(recorderId);
        }

        /// <summary>
        /// Writes the outcome twice, to the server log and to the system log. The success flag
        /// chooses the entry id, the level and the message, and the message text is supplied
        /// through a delegate.
        /// </summary>
        void LogFileUploaded(string fileName, Guid recorderId, bool success)
        {
            var recorderName = GetRecorderName(recorderId);

            _serverEnvironment.ServerLogManager.AddLogEntry(success ?
                LogEntryId.FileUploadedToServer :
                LogEntryId.FileUploadToServerFailed,
                fileName, recorderName);

            _serverEnvironment.AuditAndSystemLogger.SystemLog(success ? LogLevel.Information : LogLevel.Error,
                success ? LogEntryId.FileUploadedToServer : LogEntryId.FileUploadToServerFailed,
                Guid.Empty,
                Environment.MachineName,
                SourceType.Recorder,
                () => success ? VideoOS.Common.Integration.Properties.LogDefinitions.FileTransferredToRecorder :
                                VideoOS.Common.Integration.Properties.LogDefinitions.FileTransferToRecorderFailed,
            fileName, recorderName);
        }

        /// <summary>
        /// Converts upload progress into task progress and skips repeated values, so the sink gets
        /// one update per distinct percentage.
        /// </summary>
        private class UploadToRsProgress : IProgress<int>
        {
            IResponseSink _responseSink;
            /// <summary>
            /// Starts at 0, so a first Report(0) sends nothing.
            /// </summary>
            int _lastProgress;
            DateTime _taskStartTime;
            int _percentageOfTotalProgress;
            int _startingProgress;

            internal UploadToRsProgress(IResponseSink sink, DateTime startTime, int percentageOfTotalProgress, int startingProgress)
            {
                _responseSink = sink;
                _taskStartTime = startTime;
                _percentageOfTotalProgress = percentageOfTotalProgress;
                _startingProgress = startingProgress;
            }

            public void Report(int value)
            {
                if (value != _lastProgress)
                {
                    // Uses integer arithmetic: with start 20 and span 10, a value of 55 gives 20 +
                    // 550 / 100 = 25.
                    _responseSink.AddResponse(new TaskProgressResponse(_taskStartTime, _startingProgress + (_percentageOfTotalProgress * value / 100)));
                    _lastProgress = value;
                }
            }
        }
    }
}
