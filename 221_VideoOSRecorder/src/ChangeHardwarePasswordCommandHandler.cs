/*
 * Changes the password of one hardware device and reports the outcome through a response sink.
 * Execute checks the command type and the sink, then hands off to ChangeHardwarePassword. Any
 * exception escaping from there, other than out-of-memory, becomes an ExceptionInHandler error.
 * ChangeHardwarePassword finds the hardware and rejects it if it is disabled, blocked, read-only
 * or not started. It then asks the hardware to change its credentials and maps each known driver
 * exception to its own error code, writing the failure to three logs. After a successful change it
 * synchronously runs an UpdateHardwareCommand and returns SuccessResponse.
 */
using System;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.ServerLog;
using VideoOS.IO.Drivers;
using VideoOS.Recorder.ObjectModel;
namespace VideoOS.Recorder
{
    /// <summary>
    /// Handles ChangeHardwarePasswordCommand
    /// </summary>
    sealed internal class ChangeHardwarePasswordCommandHandler : ICommandHandler
    {
        private IDeviceProvider deviceProvider;
        /// <summary>
        /// Used only after a successful credential change, to run an UpdateHardwareCommand
        /// synchronously with the caller's state object.
        /// </summary>
        private ICommandProcessor commandProcessor;
        private ILogger recorderLog;
        /// <summary>
        /// Handler-wide lock held for the whole of each password change, so changes through this
        /// instance run one at a time. Because Clone returns this same instance, clones share this
        /// lock.
        /// </summary>
        private object sync = new object();
        /// <summary>
        /// Receives one entry, keyed by a LogEntryId, for every refusal after the hardware has been
        /// found. A missing hardware writes nothing here.
        /// </summary>
        private ILogManager logManager;
        /// <summary>
        /// Third log target for each refusal. It gets the recorder's id and display name from
        /// _recorderInfo, with the message definition passed as a delegate rather than as a value.
        /// </summary>
        private ILocalizedLogger _auditAndSystemLogger;
        private IRecorderInfo _recorderInfo;

        /// <summary>
        /// Creates a new instance of the ChangeHardwarePasswordCommandHandler class.
        /// </summary>
        /// <param name="recorderEnvironment">Environment that the new instance of the ChangeHardwarePasswordCommandHandler will use.</param>
        public ChangeHardwarePasswordCommandHandler(IRecorderEnvironment recorderEnvironment)
        {
            // The handler keeps the references returned here and never reads the environment
            // again, so a null environment must be rejected before any property is read.
            if (recorderEnvironment == null)
                throw new ArgumentNullException(nameof(recorderEnvironment));

            logManager = recorderEnvironment.LogManager;
            recorderLog = recorderEnvironment.EngineLogger;
            commandProcessor = recorderEnvironment.CommandProcessor;
            deviceProvider = recorderEnvironment.DeviceProvider;

            _auditAndSystemLogger = recorderEnvironment.AuditAndSystemLogger;
            _recorderInfo = recorderEnvironment.RecorderInfo;
        }

        /// <summary>
        /// Returns a command handler with the same behaviour a this one.
        /// </summary>
        /// <returns>New ICommandHandler instance.</returns>
        public ICommandHandler Clone()
        {
            // No copy is made, so every caller of Clone shares this instance's fields, including
            // the sync lock.
            return this;
        }

        /// <summary>
        /// Will perform the command represented by a ChangeHardwarePasswordCommand instance.
        /// </summary>
        /// <param name="command">A ChangeHardwarePasswordCommand instance.</param>
        /// <param name="state">Calling state.</param>
        /// <param name="responseSink">Response sink to return response to.</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // verify that we are passed the correct command
            ChangeHardwarePasswordCommand cmd = command as ChangeHardwarePasswordCommand;
            // A null command or one of another type is treated as a caller error and thrown,
            // rather than reported through the sink.
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }

            // Checked after the command type, so a wrong command with a null sink reports the type
            // mismatch first.
            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink));
            }

            // check result
            ResponseBase response = null;
            try
            {
                // Every expected outcome, including hardware refusals, comes back as a response.
                // Only unexpected exceptions reach the catch clauses below.
                response = ChangeHardwarePassword(cmd, state);
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown unchanged; every other exception type is converted
                // into an error response.
                throw;
            }
            catch (Exception ex)
            {
                // Logs the full exception text with the command's HardwareId, because the hardware
                // object may never have been found.
                recorderLog.LogError("(ChangeHardwarePasswordCommand) ChangeHardwarePassword encountered an unknown exception: {0}. HardwareId: {1}", ex.ToString(), cmd.HardwareId);
                // The caller gets the ExceptionInHandler code plus the exception's full ToString
                // text. This includes a password change that succeeded but whose follow-up update
                // command threw.
                responseSink.AddResponse(new ErrorResponse((int)ChangeHardwarePasswordResultErrors.ExceptionInHandler, "Exception generated: " + ex.ToString()));
                // Returning here ensures the sink receives exactly one response per call.
                return;
            }

            // Send response
            responseSink.AddResponse(response);
        }

        /// <summary>
        /// Used to invoke the ChangeHardwarePassword on the hardware.
        /// </summary>
        /// <param name="cmd">The command holding the hardware id, the new password and the target user name.</param>
        /// <param name="state">Calling state.</param>
        /// <returns>The response describing the outcome.</returns>
        private ResponseBase ChangeHardwarePassword(ChangeHardwarePasswordCommand cmd, object state)
        {
            // Go change the password.
            lock (sync)
            {
                // Looked up while holding the handler-wide lock, so lookup, checks and change form
                // one serialized sequence for this instance.
                IHardware hardware = deviceProvider.GetHardware(cmd.HardwareId);

                // If the hardware could not be found
                // return a failure response.
                if (hardware == null)
                {
                    // An unknown HardwareId produces a bare FailResponse with no error code and no
                    // log entries, unlike every later refusal.
                    return new FailResponse();
                }
                // A second, nested lock on the hardware object itself; it is always taken after
                // sync. The four status checks and the credential change all run under it.
                lock (hardware)
                {
                    // check the hardware status
                    if (!hardware.Enabled)
                    {
                        // The status checks run in a fixed order: enabled, blocked, read-only,
                        // started. Only the first failure is reported, so hardware that is both
                        // disabled and blocked yields HardwareNotEnabled. Each refusal writes an
                        // engine log line with cmd.HardwareId, then a log-manager entry and an
                        // audit/system entry carrying the hardware name.
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware is not enabled. HardwareId: {0}", cmd.HardwareId);
                        logManager.AddLogEntry(LogEntryId.HardwarePasswordChangeFailedHardwareNotEnabled, hardware.Name);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.HardwarePasswordChangeFailedHardwareNotEnabled, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.HardwarePasswordChangeFailedHardwareNotEnabled,
                            hardware.Name);

                        // The enum value is cast to int because ErrorResponse carries a numeric
                        // code. The text is for humans only.
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.HardwareNotEnabled, "Hardware is not enabled");
                    }
                    // Reached only by enabled hardware. Same three-log pattern with the Blocked
                    // entry id and error code.
                    if (hardware.Blocked)
                    {
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware is blocked. HardwareId: {0}", cmd.HardwareId);
                        logManager.AddLogEntry(LogEntryId.HardwarePasswordChangeFailedHardwareBlocked, hardware.Name);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.HardwarePasswordChangeFailedHardwareBlocked, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.HardwarePasswordChangeFailedHardwareBlocked,
                            hardware.Name);
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.HardwareBlocked, "Hardware is blocked");
                    }
                    // Reached only by enabled, unblocked hardware. It refuses read-only hardware
                    // before any change is attempted.
                    if (hardware.IsReadOnly)
                    {
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware is read-only. HardwareId: {0}", cmd.HardwareId);
                        logManager.AddLogEntry(LogEntryId.HardwarePasswordChangeFailedHardwareReadOnly, hardware.Name);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.HardwarePasswordChangeFailedHardwareReadOnly, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.HardwarePasswordChangeFailedHardwareReadOnly,
                            hardware.Name);
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.HardwareIsReadOnly, "Hardware is read-only");
                    }
                    // Last gate before the device is contacted. Hardware that passes the three
                    // earlier checks but is not started gets HardwareIsNotStarted.
                    if (!hardware.IsStarted)
                    {
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware is not started. HardwareId: {0}", cmd.HardwareId);
                        logManager.AddLogEntry(LogEntryId.HardwarePasswordChangeFailedHardwareNotStarted, hardware.Name);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.HardwarePasswordChangeFailedHardwareNotStarted, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.HardwarePasswordChangeFailedHardwareNotStarted,
                            hardware.Name);
                        // Returning here skips both ChangeCredentials and the follow-up update
                        // command.
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.HardwareIsNotStarted, "The hardware is not started");
                    }
                    // The driver reports refusals as exceptions. Catch clauses are tried in order,
                    // so the final HardwarePasswordChangeException clause only handles what no
                    // earlier clause matched. Any other exception type leaves both locks and
                    // becomes ExceptionInHandler in Execute.
                    try
                    {
                        // Passes the new password and the target user name from the command.
                        // Failures are signalled solely through the exceptions caught below.
                        hardware.ChangeCredentials(cmd.NewPassword, cmd.TargetUserName);
                    }
                    catch (HardwareUserHandlingPasswordTooLongException ex)
                    {
                        // From here on, log lines use hardware.Id and the driver's exception
                        // message rather than cmd.HardwareId.
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware would not accept new password. Password is too long. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                        logManager.AddLogEntry(LogEntryId.HardwarePasswordChangeFailedPasswordTooLong, hardware.Name);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.HardwarePasswordChangeFailedPasswordTooLong, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.HardwarePasswordChangeFailedPasswordTooLong,
                            hardware.Name);
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.PasswordTooLong, "The password is longer than supported by the hardware");
                    }
                    catch (HardwareUserHandlingPasswordTooShortException ex)
                    {
                        // The single error code PasswordTooShort covers both too-short and
                        // too-weak passwords, as the log and response texts say.
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware would not accept new password. Password is too short or weak. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                        logManager.AddLogEntry(LogEntryId.HardwarePasswordChangeFailedPasswordTooShort, hardware.Name);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.HardwarePasswordChangeFailedPasswordTooShort, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.HardwarePasswordChangeFailedPasswordTooShort,
                            hardware.Name);
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.PasswordTooShort, "The password is shorter or weaker than supported by the hardware");
                    }
                    catch (HardwareUserHandlingInvalidCharacterException ex)
                    {
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware would not accept new password. Password is contains invalid characters. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                        logManager.AddLogEntry(LogEntryId.HardwarePasswordChangeFailedPasswordInvalidCharacter, hardware.Name);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.HardwarePasswordChangeFailedPasswordInvalidCharacter, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.HardwarePasswordChangeFailedPasswordInvalidCharacter,
                            hardware.Name);
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.PasswordContainsInvalidCharacters, "The password contains one or more unsupported characters");
                    }
                    catch (HardwareUserHandlingUnsupportedException ex)
                    {
                        // Signals that the device cannot change passwords at all, as distinct from
                        // rejecting this particular password.
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware would not accept new password. Password change is not supported on this device. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                        logManager.AddLogEntry(LogEntryId.HardwarePasswordChangeFailedUnsupported, hardware.Name);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.HardwarePasswordChangeFailedUnsupported, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.HardwarePasswordChangeFailedUnsupported,
                            hardware.Name);
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.ChangeIsNotSupportedByDevice, "The hardware does not support password change");
                    }
                    catch (HardwareUserHandlingUnknownResultException ex)
                    {
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware would not accept new password. The hardware returned an unknown result code. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                        logManager.AddLogEntry(LogEntryId.HardwarePasswordChangeFailedUnknownResult, hardware.Name);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.HardwarePasswordChangeFailedUnknownResult, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.HardwarePasswordChangeFailedUnknownResult,
                            hardware.Name);
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.UnknownResult, "The hardware returned an unknown result code");
                    }
                    catch (HardwareUserHandlingNetworkErrorException ex)
                    {
                        // A network failure while talking to the device maps to NetworkProblem.
                        // The password state on the device is not known to this code.
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware would not accept new password. The driver encountered a network error communicating the the hardware device. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                        logManager.AddLogEntry(LogEntryId.HardwarePasswordChangeFailedNetworkIssue, hardware.Name);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.HardwarePasswordChangeFailedNetworkIssue, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.HardwarePasswordChangeFailedNetworkIssue,
                            hardware.Name);
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.NetworkProblem, "The driver encountered network issues communicating with the device");
                    }
                    catch (HardwareUserHandlingUserLevelAnonymousNotAllowedException ex)
                    {
                        // The error enum member name is spelled UserLevelAnomymousNotAllowed and
                        // must be used as written.
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware would not accept new password. User level anonymous is not allowed. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                        logManager.AddLogEntry(LogEntryId.HardwarePasswordChangeFailedUserLevelAnonymousNotAllowed, hardware.Name);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.HardwarePasswordChangeFailedUserLevelAnonymousNotAllowed, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.HardwarePasswordChangeFailedUserLevelAnonymousNotAllowed,
                            hardware.Name);
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.UserLevelAnomymousNotAllowed, "User level anonymous is not allowed.");

                    }
                    catch (HardwareUserHandlingDeleteUserNameNotRecognizedException ex)
                    {
                        // This case uses a UserHandling log id rather than a
                        // HardwarePasswordChange one, and passes hardware.Username as well as the
                        // name.
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware would not accept new password. The username is not recognized. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                        // The arguments are the hardware name, then the user name. They fill that
                        // log entry's placeholders in this order.
                        logManager.AddLogEntry(LogEntryId.UserHandlingErrorUserNameNotRecognized, hardware.Name, hardware.Username);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.UserHandlingErrorUserNameNotRecognized, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.UserHandlingErrorUserNameNotRecognized,
                            hardware.Name, hardware.Username);
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.UserNameNotRecognized, "The username is not recognized.");

                    }
                    catch (HardwareUserHandlingUserFixedErrorException ex)
                    {
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware would not accept new password. The password or the user level may not be changed. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                        logManager.AddLogEntry(LogEntryId.HardwarePasswordChangeFailedPasswordOrUserLevelMayNotBeChanged, hardware.Name);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.HardwarePasswordChangeFailedPasswordOrUserLevelMayNotBeChanged, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.HardwarePasswordChangeFailedPasswordOrUserLevelMayNotBeChanged,
                            hardware.Name);
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.PasswordOrUserLevelMayNotBeChanged, "The password or the user level may not be changed.");

                    }
                    catch (HardwareUserHandlingAccessDeniedException ex)
                    {
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware would not accept new password. The user does not have access for the operation. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                        // The arguments run in the reverse order: user name first, then hardware
                        // name. They must match the placeholders of the
                        // UserHandlingErrorAccessDenied definitions.
                        logManager.AddLogEntry(LogEntryId.UserHandlingErrorAccessDenied, hardware.Username, hardware.Name);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.UserHandlingErrorAccessDenied, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.UserHandlingErrorAccessDenied,
                            hardware.Username, hardware.Name);
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.AccessDenied, "The user does not have access for the operation.");

                    }
                    catch (HardwareUserHandlingSubsequentAuthenticationFailedException ex)
                    {
                        // The device accepted the new password, but authenticating with it
                        // afterwards failed. This is reported as UpdateCredentialsFailed rather
                        // than as a rejection.
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware did not reject the new password, but the subsequent authentication attempt using the new password failed. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                        logManager.AddLogEntry(LogEntryId.HardwarePasswordChangeFailedUpdateCredentials, hardware.Name);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.HardwarePasswordChangeFailedUpdateCredentials, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.HardwarePasswordChangeFailedUpdateCredentials,
                            hardware.Name);
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.UpdateCredentialsFailed, "The hardware reported that the operation was successful, but the subsequent authentication attempt using the new password failed.");

                    }
                    catch (HardwareUserHandlingNoAccessException ex)
                    {
                        // This is the only catch whose log message does not say the password was
                        // rejected, and its error code is named NotActive.
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware can no longer be accessed. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                        logManager.AddLogEntry(LogEntryId.HardwarePasswordChangeFailedNoAccess, hardware.Name);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.HardwarePasswordChangeFailedNoAccess, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.HardwarePasswordChangeFailedNoAccess,
                            hardware.Name);
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.NotActive, "The hardware can no longer be accessed");
                    }
                    catch (HardwarePasswordChangeException ex)
                    {
                        // Fallback for any other HardwarePasswordChangeException. It maps to the
                        // generic HardwareError code.
                        recorderLog.LogError("(ChangeHardwarePasswordCommand) Hardware would not accept new password. The reason is unknown. Id: {0}; Error: {1}", hardware.Id, ex.Message);
                        logManager.AddLogEntry(LogEntryId.HardwarePasswordChangeFailedOtherHardwareError, hardware.Name);
                        _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.HardwarePasswordChangeFailedOtherHardwareError, _recorderInfo.RecorderId, _recorderInfo.DisplayName, SourceType.Recorder,
                            () => LogDefinitions.HardwarePasswordChangeFailedOtherHardwareError,
                            hardware.Name);
                        // Every catch clause returns. Control falls through to the
                        // UpdateHardwareCommand only after ChangeCredentials completes without
                        // throwing. That command runs while both locks are still held, and its
                        // responses go to a NullResponseSink. SuccessResponse is returned unless
                        // that command throws.
                        return new ErrorResponse((int)ChangeHardwarePasswordResultErrors.HardwareError, "The hardware returned a generic error");
                    }

                    // Trigger device update (state up to date)
                    commandProcessor.ProcessSync(new UpdateHardwareCommand(cmd.HardwareId, UpdateAction.Update) { UpdateHardwareState = true }, state, new NullResponseSink());
                }

                // Report success
                return new SuccessResponse();
            }
        }
    }
}
