/*
 * Sets up the first user account on hardware by creating a short-lived driver for the given driver
 * number and address. The driver is then asked to enter its operational state with the supplied
 * user name, password and secure port. Execute checks the command type and sink and adds the
 * response that SetupInitialHardwareUser returns. Known setup exceptions are logged and mapped to
 * numeric error codes, and password and user-name problems arrive as the inner exception of
 * OperationalStateSetupException. All setups on one instance are serialized by a lock.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers;

namespace VideoOS.Recorder
{
    internal sealed class SetupInitialHardwareUserCommandHandler : Common.Integration.Command.ICommandHandler
    {
        /// <summary>
        /// Client-visible codes in ErrorResponse. UnknownErrorCode 2 covers unrecognized setup
        /// results, unlisted inner exceptions and exceptions that escape setup.
        /// </summary>
        private const int UnsupportedErrorCode = 0;
        private const int DeviceErrorCode = 1;
        private const int UnknownErrorCode = 2;
        private const int UserNameTooShortErrorCode = 17;
        private const int UserNameTooLongErrorCode = 18;
        private const int PasswordTooShortErrorCode = 19;
        private const int PasswordTooLongErrorCode = 20;
        private const int PasswordInvalidCharacterErrorCode = 24;
        private const int DeviceNotInFactoryDefaultStateErrorCode = 26;

        private readonly IRecorderEnvironment _recorderEnvironment;
        private ILogger RecorderLog { get { return _recorderEnvironment.EngineLogger; } }
        private IDriverFactory DriverFactory { get { return _recorderEnvironment.DriverFactory; } }

        /// <summary>
        /// Because Clone returns this, one instance handles every command, and this lock lets only
        /// one initial-user setup run through it at a time.
        /// </summary>
        private readonly object _sync = new object();

        public SetupInitialHardwareUserCommandHandler(IRecorderEnvironment recorderEnvironment)
        {
            if (recorderEnvironment == null)
            {
                throw new ArgumentNullException("recorderEnvironment");
            }

            _recorderEnvironment = recorderEnvironment;
        }

        public Common.Integration.Command.ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            SetupInitialHardwareUserCommand localCommand = command as SetupInitialHardwareUserCommand;
            if (localCommand == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");

            if (responseSink == null)
                throw new ArgumentNullException("responseSink");

            try
            {
                ResponseBase response = SetupInitialHardwareUser(localCommand);
                responseSink.AddResponse(response);
            }
            catch (OutOfMemoryException)
            {
                // No point in continuing to try to send exception messages; abort
                throw;
            }
            catch (Exception e)
            {
                // Any other exception is logged and answered with UnknownErrorCode 2 carrying the
                // whole exception text. It is then rethrown, so the caller sees the exception
                // after the response has already been added.
                LogRecorderError(localCommand.HardwareUri.AbsoluteUri, e.Message);
                responseSink.AddResponse(new ErrorResponse(UnknownErrorCode, "Exception generated: " + e));
                throw;
            }
        }
        /// <summary>
        /// Holds the lock for the whole setup, including driver creation. Each recognized exception
        /// type returns a response instead of throwing; other exceptions leave the method and reach
        /// Execute.
        /// </summary>
        public ResponseBase SetupInitialHardwareUser(SetupInitialHardwareUserCommand cmd)
        {
            lock (_sync)
            {
                try
                {
                    // The driver gets the new user's credentials plus two empty strings. The using
                    // block disposes it whether setup succeeds or throws, before any response is
                    // built.
                    using (IDriver driverDevice = DriverFactory.CreateSetupNewTransientDriverInstance(cmd.DriverNumber, cmd.HardwareUri, cmd.HardwareUser.UserName, cmd.HardwareUser.UserPassword, string.Empty, string.Empty))
                    {
                        driverDevice.SetupOperationalState(cmd.HardwareUser.UserName, cmd.HardwareUser.UserPassword, cmd.SecurePort);
                    }
                    return new SuccessResponse();
                }
                catch (OperationalStateSetupDeviceErrorException e)
                {
                    // Each specific setup exception returns its own code with the exception's
                    // message. These clauses come before OperationalStateSetupException, so they
                    // are tried first.
                    LogRecorderError(cmd.HardwareUri.AbsoluteUri, e.Message);
                    return new ErrorResponse(DeviceErrorCode, e.Message);
                }
                catch (OperationalStateSetupUnsupportedException e)
                {
                    LogRecorderError(cmd.HardwareUri.AbsoluteUri, e.Message);
                    return new ErrorResponse(UnsupportedErrorCode, e.Message);
                }
                catch (OperationalStateSetupDeviceNotInFactoryDefaultStateException e)
                {
                    LogRecorderError(cmd.HardwareUri.AbsoluteUri, e.Message);
                    return new ErrorResponse(DeviceNotInFactoryDefaultStateErrorCode, e.Message);
                }
                catch (OperationalStateSetupUnknownResultException e)
                {
                    LogRecorderError(cmd.HardwareUri.AbsoluteUri, e.Message);
                    return new ErrorResponse(UnknownErrorCode, e.Message);
                }
                catch (OperationalStateSetupException e)
                {
                    // The inner exception decides the code and is checked in this order. The
                    // client receives fixed text, while the inner message goes to the log. For
                    // example, an inner HardwareUserHandlingPasswordTooLongException gives code
                    // 20.
                    if (e.InnerException is HardwareUserHandlingPasswordTooShortException)
                    {
                        LogRecorderError(cmd.HardwareUri.AbsoluteUri, e.InnerException.Message);
                        return new ErrorResponse(PasswordTooShortErrorCode, "The password is too weak.");
                    }

                    if (e.InnerException is HardwareUserHandlingPasswordTooLongException)
                    {
                        LogRecorderError(cmd.HardwareUri.AbsoluteUri, e.InnerException.Message);
                        return new ErrorResponse(PasswordTooLongErrorCode, "The new password was too long.");
                    }

                    if (e.InnerException is HardwareUserHandlingInvalidCharacterException)
                    {
                        LogRecorderError(cmd.HardwareUri.AbsoluteUri, e.InnerException.Message);
                        return new ErrorResponse(PasswordInvalidCharacterErrorCode, "The new password contains invalid characters.");
                    }

                    if (e.InnerException is HardwareUserHandlingUserNameTooShortException)
                    {
                        LogRecorderError(cmd.HardwareUri.AbsoluteUri, e.InnerException.Message);
                        return new ErrorResponse(UserNameTooShortErrorCode, "The new user name was too short.");
                    }

                    if (e.InnerException is HardwareUserHandlingUserNameTooLongException)
                    {
                        LogRecorderError(cmd.HardwareUri.AbsoluteUri, e.InnerException.Message);
                        return new ErrorResponse(UserNameTooLongErrorCode, "The new user name was too long.");
                    }
                    
                    // No inner exception, or one not listed above, falls back to UnknownErrorCode
                    // 2 with the outer message.
                    LogRecorderError(cmd.HardwareUri.AbsoluteUri, e.Message);
                    return new ErrorResponse(UnknownErrorCode, e.Message);
                }
            }
        }

        /// <summary>
        /// Every error is logged with the hardware URI's absolute form next to the message.
        /// </summary>
        private void LogRecorderError(string hardwareUri, string errorMessage)
        {
            RecorderLog.LogError("(SetupInitialHardwareUserCommand) Hardware address: {0}; Error: {1}", hardwareUri, errorMessage);
        }
    }
}
