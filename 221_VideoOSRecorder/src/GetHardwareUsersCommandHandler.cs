/*
 * Asks one recorder hardware device for its list of users and answers through a response sink with
 * either the parsed list or a coded error. Execute checks the command and the sink, calls
 * GetHardwareUsers, and then passes the result to RescheduleCommandIfNeeded. For two temporary
 * error codes, RescheduleCommandIfNeeded queues the command on the scheduler to run again after
 * five seconds, instead of answering now. GetHardwareUsers looks up the hardware by id and rejects
 * missing, disabled, blocked or unstarted hardware. It then reads the device's user XML and parses
 * it, logging each kind of user-handling exception and mapping it to an error code.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Interfaces.Scheduler;
using VideoOS.IO.Drivers;
using VideoOS.Recorder.ObjectModel;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The GetHardwareUsersCommand is used for retrieving the camera users list on a device
    /// </summary>
    [CommandHandlerType(CommandTypes.GetHardwareUsersCommand)]
    internal sealed class GetHardwareUsersCommandHandler : ICommandHandler
    {
        /// <summary>
        /// The error codes of this handler's ErrorResponse; ScriptExecutionNotFinished and
        /// HardwareNotResponding mark a temporary state after which the command is run again.
        /// </summary>
        private enum Error
        {
            /// <summary>
            /// Later members count up from 1, so HardwareNotEnabled is 2 and NoHardwareAccess is 7.
            /// These ints become ErrorResponse.ErrorCode, so inserting or reordering members
            /// changes the codes that callers and RescheduleCommandIfNeeded compare against.
            /// </summary>
            ExceptionGenerated = 1,
            HardwareNotEnabled,
            HardwareBlocked,
            HardwareNotResponding,
            ScriptExecutionNotFinished,
            NotSupported,
            NoHardwareAccess
        }

        /// <summary>
        /// This is the handler's only field. Logging, device lookup and scheduling all go through
        /// it, and the properties below read from it again on every access.
        /// </summary>
        private readonly IRecorderEnvironment recorderEnvironment;

        private ILogManager logManager => recorderEnvironment.LogManager;

        private ILogger RecorderLog => recorderEnvironment.EngineLogger;

        private IDeviceProvider DeviceProvider => recorderEnvironment.DeviceProvider;

        public GetHardwareUsersCommandHandler(IRecorderEnvironment recorderEnvironment)
        {
            // Rejecting null here means the properties below never dereference a missing
            // environment later.
            if (recorderEnvironment == null)
            {
                throw new ArgumentNullException(nameof(recorderEnvironment));
            }

            this.recorderEnvironment = recorderEnvironment;
        }

        /// <inheritdoc/>
        public ICommandHandler Clone()
        {
            // Hands back this same instance rather than a copy. That works with the code shown
            // because the field never changes after construction, and the retry count is stored on
            // the command, not the handler.
            return this;
        }

        /// <inheritdoc/>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // The pattern test both checks the type and binds cmd. A null command also fails it,
            // so null gets an ArgumentException rather than an ArgumentNullException.
            if (!(command is GetHardwareUsersCommand cmd))
            {
                throw new ArgumentException(@"Command/Command handler type mismatch", nameof(command));
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink));
            }

            // Call the accepted hardware driver method
            ResponseBase result = null;
            try
            {
                // Known failures come back as response objects rather than exceptions. Only
                // unexpected exceptions reach the general catch below.
                result = GetHardwareUsers(cmd);

                // When this returns true, the command has been queued with this same sink, so
                // nothing is added now and the later run supplies the response.
                var reschedulingDone = RescheduleCommandIfNeeded(cmd, result, responseSink);
                if (reschedulingDone)
                {
                    return;
                }
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown unchanged instead of being turned into an
                // ErrorResponse like every other exception.
                throw;
            }
            catch (Exception e)
            {
                // This also catches anything thrown by RescheduleCommandIfNeeded, such as a
                // scheduler failure. The full exception text goes both to the log and into the
                // response message.
                RecorderLog.LogError(@"(GetHardwareUsersCommand) GetHardwareUsers encountered an unknown exception: {0}. HardwareId: {1}", e.ToString(), cmd.HardwareId);
                responseSink.AddResponse(new ErrorResponse((int)Error.ExceptionGenerated, "Exception generated: " + e));
                return;
            }

            // Reached on success, on a non-retryable error, on a retryable error past the limit,
            // and on the response given for an unknown hardware id.
            responseSink.AddResponse(result);
        }

        private bool RescheduleCommandIfNeeded(GetHardwareUsersCommand command, ResponseBase response, IResponseSink responseSink)
        {
            // Only an ErrorResponse can lead to a retry; any other response is delivered at once.
            if (!(response is ErrorResponse result))
            {
                return false;
            }

            // Only these two codes are treated as temporary. In this file HardwareNotResponding
            // comes from hardware that is not started, so a device still starting is checked
            // again.
            if ((result.ErrorCode != (int)Error.ScriptExecutionNotFinished) && (result.ErrorCode != (int)Error.HardwareNotResponding))
            {
                return false;
            }

            // The limit is read from the command itself. While RescheduledTimes is 0 through 9
            // another run is queued; from 10 on, the error goes to the caller.
            if (command.RescheduledTimes >= 10)
            {
                return false;
            }

            //Re-scheduling task to be executed again after delay
            var cmd = new ScheduledCommand(command);
            cmd.ExecuteAsync = true;
            cmd.ResponseSink = responseSink; // if you use the original waiting sink, the scheduled task will never terminate.

            // Scheduling comes before the increment, so if ScheduleTask throws, the count stays
            // unchanged and Execute's catch reports ExceptionGenerated.
            recorderEnvironment.Scheduler.ScheduleTask(cmd, TimeSpan.FromSeconds(5));
            command.RescheduledTimes++;
            return true;
        }

        private ResponseBase GetHardwareUsers(GetHardwareUsersCommand cmd)
        {
            // An id with no hardware yields a plain FailResponse. Nothing is logged, and it is
            // never retried.
            IHardware hardware = DeviceProvider.GetHardware(cmd.HardwareId);

            if (hardware == null)
            {
                return new FailResponse();
            }

            // The checks run in order (enabled, blocked, started) and the first failure wins, so
            // hardware that is both disabled and blocked reports only HardwareNotEnabled. Each
            // failure writes the engine log, a log manager entry and a system log entry with the
            // same LogEntryId.
            if (hardware.Enabled == false)
            {
                RecorderLog.LogError(@"(GetHardwareUsersCommand) Hardware is not enabled. HardwareId: {0}", cmd.HardwareId);
                logManager.AddLogEntry(LogEntryId.ErrorHardwareNotEnabled, hardware.Name);
                recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorHardwareNotEnabled, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => VideoOS.Common.Integration.Properties.LogDefinitions.ErrorHardwareNotEnabled, hardware.Name);
                return new ErrorResponse((int)Error.HardwareNotEnabled, @"Hardware is not enabled");
            }

            if (hardware.Blocked)
            {
                RecorderLog.LogError("(GetHardwareUsersCommand) Hardware is blocked. HardwareId: {0}", cmd.HardwareId);
                logManager.AddLogEntry(LogEntryId.ErrorHardwareBlocked, hardware.Name);
                recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorHardwareBlocked, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => VideoOS.Common.Integration.Properties.LogDefinitions.ErrorHardwareBlocked, hardware.Name);
                return new ErrorResponse((int)Error.HardwareBlocked, "Hardware is blocked");
            }

            // Unstarted hardware is reported with the retryable HardwareNotResponding code, so
            // with the limit above it is retried up to ten times, five seconds apart.
            if (hardware.IsStarted == false)
            {
                RecorderLog.LogError(@"(GetHardwareUsersCommand) Hardware is not started. HardwareId: {0}", cmd.HardwareId);
                logManager.AddLogEntry(LogEntryId.ErrorHardwareNotStarted, hardware.Name);
                recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorHardwareNotStarted, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => VideoOS.Common.Integration.Properties.LogDefinitions.ErrorHardwareNotStarted, hardware.Name);
                return new ErrorResponse((int)Error.HardwareNotResponding, "The hardware is not started");
            }

            try
            {
                // The device returns its users as XML, which is parsed into the list sent back. An
                // exception from either call that none of the catch clauses below matches
                // propagates to Execute's general catch.
                var userXml = hardware.GetUserList();
                var users = HardwareUsersXmlParser.ParseXmlToList(userXml);
                return new GetHardwareUsersResponse(cmd.HardwareId, users);
            }
            catch(HardwareUserHandlingUnsupportedException ex)
            {
                // Unsupported user handling gets its own NotSupported code, and it is not retried.
                RecorderLog.LogError(@"(GetHardwareUsersCommand) Hardware would not return a user list. Hardware user handling is not supported on this device. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                logManager.AddLogEntry(LogEntryId.UserHandlingErrorUnsupported, hardware.Name);
                recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.UserHandlingErrorUnsupported, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => VideoOS.Common.Integration.Properties.LogDefinitions.UserHandlingErrorUnsupported, hardware.Name);
                return new ErrorResponse((int)Error.NotSupported, "The hardware does not support user handling");
            }
            catch(HardwareUserHandlingUnknownResultException ex)
            {
                // An unknown result code and an unknown error both map to ExceptionGenerated and
                // the same log entry; only the engine log text tells them apart.
                RecorderLog.LogError(@"(GetHardwareUsersCommand) Hardware would not return a user list. The hardware returned an unknown result code. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                logManager.AddLogEntry(LogEntryId.UserHandlingErrorUnknown, hardware.Name);
                recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.UserHandlingErrorUnknown, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => VideoOS.Common.Integration.Properties.LogDefinitions.UserHandlingErrorUnknown, hardware.Name);
                return new ErrorResponse((int)Error.ExceptionGenerated, "The hardware encountered an unknown error");
            }
            catch(HardwareUserHandlingUnknownErrorException ex)
            {
                RecorderLog.LogError(@"(GetHardwareUsersCommand) Hardware encountered an unknown error. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                logManager.AddLogEntry(LogEntryId.UserHandlingErrorUnknown, hardware.Name);
                recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.UserHandlingErrorUnknown, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => VideoOS.Common.Integration.Properties.LogDefinitions.UserHandlingErrorUnknown, hardware.Name);
                return new ErrorResponse((int)Error.ExceptionGenerated, "The hardware encountered an unknown error");
            }
            catch(HardwareUserHandlingNoAccessException ex)
            {
                // Lack of access gets the separate NoHardwareAccess code, so callers can tell it
                // from a generic failure. It is not retried.
                RecorderLog.LogError(@"(GetHardwareUsersCommand) There is no access to the hardware. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                logManager.AddLogEntry(LogEntryId.ErrorNoHardwareAccess, hardware.Name);
                recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorNoHardwareAccess, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => VideoOS.Common.Integration.Properties.LogDefinitions.ErrorNoHardwareAccess, hardware.Name);
                return new ErrorResponse((int)Error.NoHardwareAccess, "There is no access to the hardware.");
            }
            catch (HardwareUserHandlingException ex)
            {
                // Any HardwareUserHandlingException not matched by the clauses above lands here
                // and is reported as ExceptionGenerated.
                RecorderLog.LogError(@"(GetHardwareUsersCommand) Hardware would not return a user list. The reason is unknown. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                logManager.AddLogEntry(LogEntryId.UserHandlingErrorUnknown, hardware.Name);
                recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.UserHandlingErrorUnknown, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => VideoOS.Common.Integration.Properties.LogDefinitions.UserHandlingErrorUnknown, hardware.Name);
                return new ErrorResponse((int)Error.ExceptionGenerated, "The hardware encountered an unknown error");
            }
        }
    }
}
