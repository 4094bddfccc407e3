/*
 * Handles the command that deletes a user account on a hardware device, and always reports one
 * response to the sink. Execute checks the command type and sink, then calls DeleteHardwareUser.
 * An unexpected exception becomes error code 2 with the exception text. DeleteHardwareUser looks
 * up the hardware by id and holds both a handler-wide lock and a lock on the hardware object. It
 * refuses the deletion, in a fixed order, when the hardware is disabled, blocked, read-only or not
 * started. It then calls the driver and maps each known user-handling exception to its own error
 * code. Every refusal is written to three places: the engine log, the log manager and the audit
 * and system log.
 */
using System;

using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.IO.Drivers;
using VideoOS.Recorder.ObjectModel;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Clone returns the same instance, so every use of this handler shares one sync object and one
    /// environment reference.
    /// </summary>
    internal sealed class DeleteHardwareUserCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Supplies the device provider, the loggers and the recorder identity used in system log
        /// entries; the constructor rejects null.
        /// </summary>
        private IRecorderEnvironment recorderEnvironment;

        private ILogManager logManager => recorderEnvironment.LogManager;

        private ILogger recorderLog => recorderEnvironment.EngineLogger;

        private IDeviceProvider deviceProvider => recorderEnvironment.DeviceProvider;

        #region ICommandHandler Members

        /// <summary>
        /// Handler-wide lock that serializes all delete-user requests, across all hardware, that
        /// pass through this instance.
        /// </summary>
        private object sync = new object();

        public DeleteHardwareUserCommandHandler(IRecorderEnvironment recorderEnvironment)
        {
            if (recorderEnvironment == null)
                throw new ArgumentNullException(nameof(recorderEnvironment));

            this.recorderEnvironment = recorderEnvironment;
        }

        /// <summary>
        /// Returns this instance itself, so state such as the sync lock is shared by all callers.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// The state argument is not used. The command must be a DeleteHardwareUserCommand and the
        /// sink non-null, or an ArgumentException is thrown before any work starts.
        /// </summary>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            DeleteHardwareUserCommand cmd = command as DeleteHardwareUserCommand;

            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }

            if (responseSink == null)
                throw new ArgumentNullException(nameof(responseSink));

            // Filled only by a normal return from DeleteHardwareUser; when that call throws, the
            // catch block reports instead and returns early.
            ResponseBase response = null;
            try
            {
                response = DeleteHardwareUser(cmd);
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown instead of being turned into an error response.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure is logged with the hardware id and answered with error code 2,
                // the same code used for the driver's unknown user-handling error.
                recorderLog.LogError("(DeleteHardwareUserCommand) DeleteHardwareUser encountered an unknown exception: {0}. HardwareId: {1}", e.ToString(), cmd.HardwareId);
                responseSink.AddResponse(new ErrorResponse(2, "Exception generated: " + e.ToString()));
                return;
            }

            // Every normal path adds exactly one response, whether success, fail or error.
            responseSink.AddResponse(response);
        }

        /// <summary>
        /// Returns a response object for each outcome, including failures, and lets only unexpected
        /// exceptions escape to Execute.
        /// </summary>
        private ResponseBase DeleteHardwareUser(DeleteHardwareUserCommand cmd)
        {
            // The outer lock serializes requests within this handler. The inner lock on the
            // hardware object also keeps out other code that locks that object while the state
            // checks and the deletion run.
            lock (sync)
            {
                IHardware hw = deviceProvider.GetHardware(cmd.HardwareId);
                // An unknown hardware id gives a plain FailResponse, with no log entry.
                if (hw == null)
                {
                    return new FailResponse();
                }

                lock (hw)
                {
                    // The checks run in a fixed order, so a hardware that is both disabled and
                    // blocked is reported as not enabled (code 6). Each refusal is logged three
                    // times and returns before the driver is called.
                    if (hw.Enabled == false)
                    {
                        recorderLog.LogError("(DeleteHardwareUserCommand) Hardware is not enabled. HardwareId: {0}", cmd.HardwareId);
                        logManager.AddLogEntry(LogEntryId.ErrorHardwareNotEnabled, hw.Name);
                        recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorHardwareNotEnabled, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => LogDefinitions.ErrorHardwareNotEnabled, hw.Name);
                        return new ErrorResponse(6, "Hardware is not enabled");
                    }

                    // Blocked hardware gives code 5.
                    if (hw.Blocked == true)
                    {
                        recorderLog.LogError("(DeleteHardwareUserCommand) Hardware is blocked. HardwareId: {0}", cmd.HardwareId);
                        logManager.AddLogEntry(LogEntryId.ErrorHardwareBlocked, hw.Name);
                        recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorHardwareBlocked, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => LogDefinitions.ErrorHardwareBlocked, hw.Name);
                        return new ErrorResponse(5, "Hardware is blocked");
                    }

                    // Read-only hardware gives code 4.
                    if (hw.IsReadOnly == true)
                    {
                        recorderLog.LogError("(DeleteHardwareUserCommand) Hardware is read-only. HardwareId: {0}", cmd.HardwareId);
                        logManager.AddLogEntry(LogEntryId.ErrorHardwareReadOnly, hw.Name);
                        recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorHardwareReadOnly, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => LogDefinitions.ErrorHardwareReadOnly, hw.Name);
                        return new ErrorResponse(4, "Hardware is read-only");
                    }

                    // Hardware that is not started gives code 3, the last check before the driver
                    // is called.
                    if (hw.IsStarted == false)
                    {
                        recorderLog.LogError("(DeleteHardwareUserCommand) Hardware is not started. HardwareId: {0}", cmd.HardwareId);
                        logManager.AddLogEntry(LogEntryId.ErrorHardwareNotStarted, hw.Name);
                        recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorHardwareNotStarted, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => LogDefinitions.ErrorHardwareNotStarted, hw.Name);
                        return new ErrorResponse(3, "The hardware is not started");
                    }

                    try
                    {
                        // The driver signals each kind of failure with its own exception type. The
                        // catch blocks below turn each one into a distinct error code.
                        hw.DeleteUser(cmd.UserName);
                    }
                    catch (HardwareUserHandlingDeleteUserNameNotRecognizedException exp)
                    {
                        // An unrecognized user name gives code 15; the log entries include the
                        // user name.
                        recorderLog.LogError("(DeleteHardwareUserCommand) The driver reported that the user name is not recognized. Id: {0}; Error: {1}", hw.Id, exp.Message);

                        logManager.AddLogEntry(LogEntryId.UserHandlingErrorUserNameNotRecognized, cmd.UserName, hw.Name);
                        recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.UserHandlingErrorUserNameNotRecognized, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => LogDefinitions.UserHandlingErrorUserNameNotRecognized, cmd.UserName, hw.Name);
                        return new ErrorResponse(15, "The driver reported that the user name is not recognized.");
                    }
                    catch (HardwareUserHandlingDeleteCurrentUserNotAllowedException exp)
                    {
                        // Deleting the user currently in use on the device gives code 14.
                        recorderLog.LogError("(DeleteHardwareUserCommand) Current user cannot be deleted. Id: {0}; Error: {1}", hw.Id, exp.Message);
                        logManager.AddLogEntry(LogEntryId.UserHandlingErrorDeleteCurrentUserNotAllowed, hw.Name);
                        recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.UserHandlingErrorDeleteCurrentUserNotAllowed, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => LogDefinitions.UserHandlingErrorDeleteCurrentUserNotAllowed, hw.Name);
                        return new ErrorResponse(14, "Current user cannot be deleted.");
                    }
                    catch (HardwareUserHandlingAccessDeniedException exp)
                    {
                        // An access-denied report from the driver gives code 13.
                        recorderLog.LogError("(DeleteHardwareUserCommand) The driver reported that the user does not have access for the operation. Id: {0}; Error: {1}", hw.Id, exp.Message);
                        logManager.AddLogEntry(LogEntryId.UserHandlingErrorAccessDenied, hw.Name);
                        recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.UserHandlingErrorAccessDenied, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => LogDefinitions.UserHandlingErrorAccessDenied, cmd.UserName, hw.Name);
                        return new ErrorResponse(13, "The driver reported that the user does not have access for the operation.");
                    }
                    catch (HardwareUserHandlingUnsupportedException exp)
                    {
                        // Hardware without user handling gives code 0.
                        recorderLog.LogError("(DeleteHardwareUserCommand) Hardware would not delete the user. The hardware does not support user handling. Id: {0}; Error: {1}", hw.Id, exp.Message);
                        logManager.AddLogEntry(LogEntryId.UserHandlingErrorUnsupported, hw.Name);
                        recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.UserHandlingErrorUnsupported, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => LogDefinitions.UserHandlingErrorUnsupported, hw.Name);
                        return new ErrorResponse(0, "The hardware does not support user handling.");
                    }
                    catch (HardwareUserHandlingUserFixedErrorException exp)
                    {
                        // A user fixed by the manufacturer gives code 16; the log entries include
                        // the user name.
                        recorderLog.LogError("(DeleteHardwareUserCommand) User is locked by the manufacturer and cannot be edited. Id: {0}; Error: {1}", hw.Id, exp.Message);
                        logManager.AddLogEntry(LogEntryId.UserHandlingErrorUserFixed, cmd.UserName, hw.Name);
                        recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.UserHandlingErrorUserFixed, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => LogDefinitions.UserHandlingErrorUserFixed, cmd.UserName, hw.Name);
                        return new ErrorResponse(16, "User is locked by the manufacturer and cannot be edited.");
                    }
                    catch (HardwareUserHandlingUnknownErrorException exp)
                    {
                        // An unknown driver error gives code 2.
                        recorderLog.LogError("(DeleteHardwareUserCommand) An unknown error occurred during a user handling operation. Id: {0}; Error: {1}", hw.Id, exp.Message);
                        logManager.AddLogEntry(LogEntryId.UserHandlingErrorUnknown, hw.Name);
                        recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.UserHandlingErrorUnknown, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => LogDefinitions.UserHandlingErrorUnknown, hw.Name);
                        return new ErrorResponse(2, "An unknown error occurred during a user handling operation.");
                    }
                    catch (HardwareUserHandlingNoAccessException exp)
                    {
                        // A lost connection to the hardware gives code 7.
                        recorderLog.LogError("(DeleteHardwareUserCommand) There is no connection to the hardware. Id: {0}; Error: {1}", hw.Id, exp.Message);
                        logManager.AddLogEntry(LogEntryId.ErrorNoHardwareAccess, hw.Name);
                        recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorNoHardwareAccess, recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => LogDefinitions.ErrorNoHardwareAccess, hw.Name);
                        return new ErrorResponse(7, "There is no connection to the hardware.");
                    }

                    // Reached only when DeleteUser returned without throwing.
                    return new SuccessResponse();
                }
            }
        }

        #endregion
    }
}
