using System;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration.Command;
using VideoOS.IO.Drivers;
using VideoOS.Recorder.ObjectModel;
namespace VideoOS.Recorder
{
    /// <summary>
    /// Handles CheckExternalRecorderRegistrationCommand.
    /// </summary>
    sealed internal class CheckExternalRecorderRegistrationCommandHandler : ICommandHandler
    {
        private IDeviceProvider _deviceProvider;
        private ILogger _recorderLog;
        /// <summary>
        /// Clone returns this, so this lock makes registration checks run one at a time across all
        /// hardware.
        /// </summary>
        private object sync = new object();

        /// <summary>
        /// Creates a new instance of the CheckExternalRecorderRegistrationCommandHandler class.
        /// </summary>
        /// <param name="recorderEnvironment">Environment that the new instance of the CheckExternalRecorderRegistrationCommandHandler will use.</param>
        public CheckExternalRecorderRegistrationCommandHandler(IRecorderEnvironment recorderEnvironment)
        {
            // Fails at construction, so later calls can use the logger and device provider without
            // null checks.
            if (recorderEnvironment == null)
                throw new ArgumentNullException("recorderEnvironment");

            _recorderLog = recorderEnvironment.EngineLogger;
            _deviceProvider = recorderEnvironment.DeviceProvider;
        }

        /// <summary>
        /// Returns a command handler with the same behaviour a this one.
        /// </summary>
        /// <returns>New ICommandHandler instance.</returns>
        public ICommandHandler Clone()
        {
            // Returns the shared instance, so all callers use the same sync lock.
            return this;
        }

        /// <summary>
        /// Will perform the command represented by a CheckExternalRecorderRegistrationCommand instance.
        /// </summary>
        /// <param name="command">A CheckExternalRecorderRegistrationCommand instance.</param>
        /// <param name="state">Calling state.</param>
        /// <param name="responseSink">Response sink to return response to.</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // verify that we are passed the correct command
            CheckExternalRecorderRegistrationCommand cmd = command as CheckExternalRecorderRegistrationCommand;
            // Argument problems are thrown before any work is done. Only failures during the check
            // become ErrorResponses.
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");
            }
            // The empty GUID is treated as a missing id.
            if (cmd.HardwareId == Guid.Empty)
            {
                throw new ArgumentException("A hardware ID was not passed to the command.");
            }

            // A null or empty address is rejected here, before any lock is taken or the hardware
            // is contacted.
            if (String.IsNullOrEmpty(cmd.Address))
            {
                throw new ArgumentException("An external recorder address was not passed to the command.");
            }

            // check result
            ResponseBase response = null;
            try
            {
                response = CheckExternalRecorderRegistration(cmd);
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown. Every other exception becomes an ExceptionInHandler
                // response, including the full exception text.
                throw;
            }
            catch (Exception ex)
            {
                _recorderLog.LogError("(CheckExternalRecorderRegistrationCommandHandler) CheckExternalRecorderRegistration encountered an unknown exception: {0}. HardwareId: {1}", ex.ToString(), cmd.HardwareId);
                responseSink.AddResponse(new ErrorResponse((int)CheckExternalRecorderRegistrationResultErrors.ExceptionInHandler, "Exception generated: " + ex.ToString()));
                return;
            }

            // Send response
            responseSink.AddResponse(response);
        }

        /// <summary>
        /// Checks with the hardware whether it is registered with the external recorder at the given address.
        /// </summary>
        /// <param name="cmd">The command holding the hardware id and the external recorder address.</param>
        /// <returns>A BoolResponse with the registration state, or an error or failure response.</returns>
        private ResponseBase CheckExternalRecorderRegistration(CheckExternalRecorderRegistrationCommand cmd)
        {
            // Go check the registration
            lock (sync)
            {
                // An unknown hardware id gives a FailResponse, not an ErrorResponse.
                IHardware hardware = _deviceProvider.GetHardware(cmd.HardwareId);

                // If the hardware could not be found
                // return a failure response.
                if (hardware == null)
                {
                    return new FailResponse();
                }
                // Holds the hardware through the state checks and the device query. This only
                // excludes code that locks the same instance.
                lock (hardware)
                {
                    // check the hardware status
                    if (!hardware.Enabled)
                    {
                        // These state failures go to the engine log only, with no audit or system
                        // log entry.
                        _recorderLog.LogError("(CheckExternalRecorderRegistrationCommand) Hardware is not enabled. HardwareId: {0}", cmd.HardwareId);
                        return new ErrorResponse((int)CheckExternalRecorderRegistrationResultErrors.HardwareNotEnabled, "Hardware is not enabled");
                    }
                    if (hardware.Blocked)
                    {
                        _recorderLog.LogError("(CheckExternalRecorderRegistrationCommand) Hardware is blocked. HardwareId: {0}", cmd.HardwareId);
                        return new ErrorResponse((int)CheckExternalRecorderRegistrationResultErrors.HardwareBlocked, "Hardware is blocked");
                    }
                    if (hardware.IsReadOnly)
                    {
                        _recorderLog.LogError("(CheckExternalRecorderRegistrationCommand) Hardware is read-only. HardwareId: {0}", cmd.HardwareId);
                        return new ErrorResponse((int)CheckExternalRecorderRegistrationResultErrors.HardwareIsReadOnly, "Hardware is read-only");
                    }
                    // The device is only queried once it is started.
                    if (!hardware.IsStarted)
                    {
                        _recorderLog.LogError("(CheckExternalRecorderRegistrationCommand) Hardware is not started. HardwareId: {0}", cmd.HardwareId);
                        return new ErrorResponse((int)CheckExternalRecorderRegistrationResultErrors.HardwareIsNotStarted, "The hardware is not started");
                    }

                    // Go do it
                    bool result = hardware.CheckExternalRecorderRegistration(cmd.Address);

                    // return result
                    return new BoolResponse(result);
                }
            }
        }
    }
}
