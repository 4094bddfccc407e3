/*
 * Creates a user account on a hardware device known to the recorder, in answer to an incoming
 * command, and reports the outcome through a response sink. Execute checks the command type and
 * the sink, calls AddHardwareUser, and adds whatever response it returns to the sink.
 * AddHardwareUser looks up the hardware under a lock, rejects it if it is not enabled, blocked,
 * read only or not started, then calls CreateUser and maps each driver exception type to a
 * numbered ErrorResponse. Loggers, the log manager and the device provider are all reached through
 * the environment passed to the constructor.
 */
using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Logging;
using VideoOS.IO.Drivers;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Server.Environment;

using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder
{
    internal sealed class AddHardwareUserCommandHandler : ICommandHandler
    {
        //----------------------constructor---------------
        public AddHardwareUserCommandHandler(IRecorderEnvironment recorderEnvironment)
        {
            // The properties at the bottom all dereference recorderEnvironment, so rejecting null
            // here keeps every later call from failing with a NullReferenceException.
            if (recorderEnvironment == null)
            {
                throw new ArgumentNullException("recorderEnvironment");
            }

            this.recorderEnvironment = recorderEnvironment;
        }
        //--------------ICommandHandler impl--------------
        public ICommandHandler Clone()
        {
            // Clone hands back this same instance, so every clone shares the environment and the
            // sync object, and AddHardwareUser calls made through any of them wait on one lock.
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // The as cast yields null both for a command of another type and for a null command,
            // so both cases end in this ArgumentException.
            AddHardwareUserCommand cmd = command as AddHardwareUserCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            // This check and the type check sit outside the try, so their exceptions reach the
            // caller instead of being turned into an ErrorResponse.
            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            try
            {
                // Execution
                ResponseBase response = AddHardwareUser(cmd);

                // If AddResponse itself throws here, the generic catch below logs it and calls the
                // sink again with an ErrorResponse.
                responseSink.AddResponse(response);
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown unchanged rather than turned into an error
                // response.
                throw;
            }
            catch (Exception ex)
            {
                // Any exception AddHardwareUser lets through lands here, including the
                // ArgumentNullException it rethrows from CreateUser, and becomes code 2, which is
                // the same code AddHardwareUser uses for the driver's unknown error and unknown
                // result cases.
                recorderLog.LogError("(AddHardwareUserCommand) AddHardwareUser encountered an unknown exception: {0}. HardwareId: {1}", ex.ToString(), cmd.HardwareId);
                // Create error response to send to the command caller
                responseSink.AddResponse(new ErrorResponse(2, "Exception generated: " + ex.ToString()));
            }
        }
        /// <summary>
        /// Adds a new user to the hardware.
        /// </summary>
        /// <param name="cmd">Command with information about what to add.</param>
        /// <returns>Standard response.</returns>
        public ResponseBase AddHardwareUser(AddHardwareUserCommand cmd)
        {
            // The lock spans the lookup, the state checks and CreateUser, so two adds on the same
            // handler instance, even for different hardware, run one after the other.
            lock (sync)
            {
                IHardware hw = deviceProvider.GetHardware(cmd.HardwareId);
                if (hw == null)
                {
                    // An unknown hardware id gives a plain FailResponse and writes nothing to any
                    // log.
                    return new FailResponse();
                }
                // The checks run in a fixed order: enabled, blocked, read only, started, and the
                // first one that fails decides the answer. For example, hardware that is both
                // disabled and blocked returns code 6, never 5.
                if (!hw.Enabled)
                {
                    recorderLog.LogError("(AddHardwareUserCommand) Hardware is not enabled. HardwareId: {0}", cmd.HardwareId);
                    // Each rejection is recorded three ways: the engine logger with the hardware
                    // id, a log manager entry with the hardware name, and a system log entry with
                    // the recorder id and display name.
                    logManager.AddLogEntry(LogEntryId.ErrorHardwareNotEnabled, hw.Name);
                    // The message definition is passed as a lambda, so the system logger reads it
                    // only when it needs the text.
                    recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorHardwareNotEnabled,
                        recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => VideoOS.Common.Integration.Properties.LogDefinitions.ErrorHardwareNotEnabled, hw.Name);
                    return new ErrorResponse(6, "Hardware is not enabled");
                }
                if (hw.Blocked)
                {
                    recorderLog.LogError("(AddHardwareUserCommand) Hardware is blocked. HardwareId: {0}", cmd.HardwareId);
                    logManager.AddLogEntry(LogEntryId.ErrorHardwareBlocked, hw.Name);
                    recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorHardwareBlocked,
                        recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => VideoOS.Common.Integration.Properties.LogDefinitions.ErrorHardwareBlocked, hw.Name);
                    return new ErrorResponse(5, "Hardware is blocked");
                }
                if (hw.IsReadOnly)
                {
                    recorderLog.LogError("(AddHardwareUserCommand) Hardware is read only. Cannot add user. HardwareId: {0}", cmd.HardwareId);
                    logManager.AddLogEntry(LogEntryId.ErrorHardwareReadOnly, hw.Name);
                    recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorHardwareReadOnly,
                        recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => VideoOS.Common.Integration.Properties.LogDefinitions.ErrorHardwareReadOnly, hw.Name);
                    return new ErrorResponse(4, "The hardware is read only");
                }
                if (!hw.IsStarted)
                {
                    recorderLog.LogError("(AddHardwareUserCommand) Hardware is not started. HardwareId: {0}", cmd.HardwareId);
                    logManager.AddLogEntry(LogEntryId.ErrorHardwareNotStarted, hw.Name);
                    recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorHardwareNotStarted,
                        recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => VideoOS.Common.Integration.Properties.LogDefinitions.ErrorHardwareNotStarted, hw.Name);
                    return new ErrorResponse(3, "The hardware is not started");
                }
                try
                {
                    // User name, password and level are taken straight from cmd.HardwareUser and
                    // handed to the hardware; a success response is returned only if CreateUser
                    // returns without throwing.
                    hw.CreateUser(cmd.HardwareUser.UserName, cmd.HardwareUser.UserPassword, cmd.HardwareUser.UserLevel);
                    // Success response
                    return new SuccessResponse();
                }
                catch (ArgumentNullException)
                {
                    // Rethrown so it leaves the lock and reaches Execute, which reports it as code
                    // 2.
                    throw;
                }
                catch (HardwareUserHandlingAccessDeniedException ex)
                {
                    // Access denied is written only to the engine logger, with no log manager or
                    // system log entry.
                    recorderLog.LogError("(AddHardwareUserCommand) The driver reported that the user does not have access for the operation. Id: {0}; Error: {1}",
                        hw.Id, ex.Message);
                    return new ErrorResponse(13, "The driver reported that the user does not have access for the operation.");
                }
                catch (HardwareUserHandlingUnsupportedException ex)
                {
                    recorderLog.LogError("(AddHardwareUserCommand) Hardware would not accept new user. User handling is not supported on this device. Id: {0}; Error: {1}",
                        hw.Id, ex.Message);
                    logManager.AddLogEntry(LogEntryId.UserHandlingErrorUnsupported, hw.Name);
                    recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.UserHandlingErrorUnsupported,
                        recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => VideoOS.Common.Integration.Properties.LogDefinitions.UserHandlingErrorUnsupported, hw.Name);
                    // Unsupported user handling is reported with code 0.
                    return new ErrorResponse(0, "The hardware does not support user handling");
                }
                catch (HardwareUserHandlingUserAlreadyExistsException)
                {
                    recorderLog.LogError("(AddHardwareUserCommand) User already exists on the hardware and cannot be added again. Id: {0}", hw.Id);
                    // Unlike most entries here, the name clash entry carries both the requested
                    // user name and the hardware name.
                    logManager.AddLogEntry(LogEntryId.UserHandlingErrorUserNameClash, cmd.HardwareUser.UserName, hw.Name);
                    recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.UserHandlingErrorUserNameClash,
                        recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => VideoOS.Common.Integration.Properties.LogDefinitions.UserHandlingErrorUserNameClash, cmd.HardwareUser.UserName, hw.Name);
                    return new ErrorResponse(11, "The user already exists on hardware");
                }
                catch (HardwareUserHandlingPasswordTooLongException ex)
                {
                    // Password and user name length failures, the weak password case and the too
                    // many users case are written only to the engine logger, with codes 17 to 21.
                    recorderLog.LogError("(AddHardwareUserCommand) Hardware would not accept new user. The password of the new user is too long. Id: {0}; Error: {1}",
                        hw.Id, ex.Message);
                    return new ErrorResponse(20, "The new password was too long.");
                }
                catch (HardwareUserHandlingUserNameTooLongException ex)
                {
                    recorderLog.LogError("(AddHardwareUserCommand) Hardware would not accept new user. The user name of the new user is too long. Id: {0}; Error: {1}",
                        hw.Id, ex.Message);
                    return new ErrorResponse(18, "The new user name was too long.");
                }
                catch (HardwareUserHandlingPasswordTooShortException ex)
                {
                    recorderLog.LogError("(AddHardwareUserCommand) Hardware would not accept new user. The password of the new user does not satisfy complexity requirements. Id: {0}; Error: {1}",
                        hw.Id, ex.Message);
                    // The password too short exception is reported with code 19 and a message
                    // about the password being too weak.
                    return new ErrorResponse(19, "The password is too weak.");
                }
                catch (HardwareUserHandlingTooManyUsersException ex)
                {
                    recorderLog.LogError("(AddHardwareUserCommand) Hardware would not accept new user. There are too many users defined on the hardware. Id: {0}; Error: {1}",
                        hw.Id, ex.Message);
                    return new ErrorResponse(21, "There are too many users on the hardware.");
                }
                catch (HardwareUserHandlingUserNameTooShortException ex)
                {
                    recorderLog.LogError("(AddHardwareUserCommand) Hardware would not accept new user. The user name of the new user is too short. Id: {0}; Error: {1}",
                        hw.Id, ex.Message);
                    return new ErrorResponse(17, "The new user name was too short.");
                }
                catch (HardwareUserHandlingUserNotCreatedException ex)
                {
                    recorderLog.LogError("(AddHardwareUserCommand) The user was not created{0}. Id: {1}", ex.Message, hw.Id);
                    // The not created entry records the requested user name along with the
                    // hardware name, the same as the name clash case.
                    logManager.AddLogEntry(LogEntryId.UserHandlingErrorUserNotCreated, cmd.HardwareUser.UserName, hw.Name);
                    recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.UserHandlingErrorUserNotCreated,
                        recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => VideoOS.Common.Integration.Properties.LogDefinitions.UserHandlingErrorUserNotCreated, cmd.HardwareUser.UserName, hw.Name);
                    return new ErrorResponse(12, "The user was not created.");
                }
                catch (HardwareUserHandlingUnknownErrorException ex)
                {
                    recorderLog.LogError("(AddHardwareUserCommand) Hardware encountered an error. Id: {0}; Error: {1}", hw.Id, ex.Message);
                    logManager.AddLogEntry(LogEntryId.UserHandlingErrorUnknown, hw.Name);
                    recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.UserHandlingErrorUnknown,
                        recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName, SourceType.Hardware, () => VideoOS.Common.Integration.Properties.LogDefinitions.UserHandlingErrorUnknown, hw.Name);
                    // The driver's unknown error is reported with code 2 and is the only code 2
                    // case here that also writes log manager and system log entries.
                    return new ErrorResponse(2, "The hardware encountered an unknown error");
                }
                catch (HardwareUserHandlingUnknownResultException ex)
                {
                    // An unknown result gets the same code and text as an unknown error but is
                    // written only to the engine logger.
                    recorderLog.LogError("(AddHardwareUserCommand) Hardware encountered an error. Id: {0}; Error: {1}", hw.Id, ex.Message);
                    return new ErrorResponse(2, "The hardware encountered an unknown error");
                }
            }
        }
        //--------------private---------------------

        private IRecorderEnvironment recorderEnvironment;

        /// <summary>
        /// This property and the two below read the environment on every access; the handler keeps
        /// no copy of its own.
        /// </summary>
        private ILogManager logManager { get { return recorderEnvironment.LogManager; } }

        private ILogger recorderLog { get { return recorderEnvironment.EngineLogger; } }

        private IDeviceProvider deviceProvider { get { return recorderEnvironment.DeviceProvider; } }

        /// <summary>
        /// Lock object for AddHardwareUser; since Clone returns this, a single lock is shared by
        /// the handler and all its clones.
        /// </summary>
        private object sync = new object();
    }
}
