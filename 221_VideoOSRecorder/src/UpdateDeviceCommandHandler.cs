/*
 * Applies an UpdateDeviceCommand to a single device. Execute resolves the Device, and
 * ProcessCommand reports success without changes for read-only hardware. Otherwise ProcessCommand
 * locks the device and takes one of two paths. UpdateDeviceState reconciles the device's running
 * state with its configuration: it checks the license and then configures and starts the device,
 * or stops it. UpdateSettings applies Initialize or Update settings through
 * UpdateSettingsInternal. The handler holds only the two references passed to its constructor,
 * which lets Clone hand out the same instance.
 */
namespace VideoOS.Recorder
{
    using System;
    using System.Threading.Tasks;

    using Microsoft.Extensions.Logging;

    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Command;
    using VideoOS.Common.Integration.Logging;
    using VideoOS.Common.Integration.Properties;
    using VideoOS.Licensing;
    using VideoOS.Recorder.ObjectModel;
    using LogLevel = Microsoft.Extensions.Logging.LogLevel;

    /// <summary>
    /// Command handler for <see cref="UpdateDeviceCommand"/>
    /// </summary>
    internal sealed class UpdateDeviceCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateDeviceCommandHandler"/> class.
        /// </summary>
        /// <param name="recorder">The recorder.</param>
        /// <param name="recorderEnvironment">The recorder environment.</param>
        public UpdateDeviceCommandHandler(Recorder recorder, IRecorderEnvironment recorderEnvironment)
        {
            // Neither argument is checked for null, so a null reference only fails later, when a
            // command is executed.
            _recorderEnvironment = recorderEnvironment;
            _recorder = recorder;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <remarks>
        /// Since the command handler instances currently are stateless, we simply implement this method with the line <code>return this;</code>.
        /// </remarks>
        /// <returns>A command handler appropriate for handling a command.</returns>
        public ICommandHandler Clone()
        {
            // Every caller shares this one instance, so any mutable field added later would be
            // shared by concurrent executions.
            return this;
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <param name="state">The state.</param>
        /// <param name="responseSink">Placeholder for command response(s).</param>
        /// <exception cref="System.ArgumentException">Command/Command handler type mismatch;command</exception>
        /// <exception cref="System.ArgumentNullException">responseSink</exception>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            var deviceCmd = command as UpdateDeviceCommand;
            if (deviceCmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            Device device = _recorderEnvironment.DeviceProvider.GetDeviceInstance(deviceCmd.DeviceId);
            if (device == null)
            {
                Recorder.Instance.Logger.LogWarning("UpdateDeviceCommandHandler. Device not found. DeviceId: {0}", deviceCmd.DeviceId);
                responseSink.AddResponse(new ErrorResponse(0, "Device not found"));
                return;
            }

            ResponseBase commandResponse = this.ProcessCommand(device, deviceCmd);
            // Every path in ProcessCommand constructs a response, so in practice exactly one
            // response is added per command.
            if (commandResponse != null)
            {
                responseSink.AddResponse(commandResponse);
            }
        }

        private ResponseBase ProcessCommand(Device device, UpdateDeviceCommand command)
        {
            // Read-only hardware counts as a success, and neither the lock is taken nor the device
            // touched.
            if (device.Hardware.IsReadOnly)
            {
                Recorder.Instance.Logger.LogInformation("(UpdateDeviceCommandHandler->ProcessCommand) Hardware is read-only. HardwareId: {0}; Device id: {1}", device.Hardware.Id, device.Id);
                return new SuccessResponse();
            }

            // When UpdateDeviceState is true it wins outright, and the command's UpdateAction and
            // EdgePlaybackChanged are not used.
            lock (device)
            {
                if (command.UpdateDeviceState)
                {
                    return this.UpdateDeviceState(device);
                }
                else
                {
                    return this.UpdateSettings(device, command);
                }
            }
        }

        private ResponseBase UpdateDeviceState(Device device)
        {
            // Missing configuration gives FailResponse before anything on the device changes.
            DeviceUpdateInfo info = _recorderEnvironment.ConfigurationLookupProvider.GetDeviceUpdateInfo(device.Id);
            if (info == null)
            {
                return new FailResponse();
            }

            // The name is refreshed before the branch, so both the start path and the stop path
            // pick it up.
            device.Name = info.DeviceRow.Name;
            // The device should run only when it is enabled and not blocked. For example,
            // Enabled=true with Blocked=true falls to the else branch, which stops the device if
            // it is running.
            if (device.Enabled && !device.Blocked)
            {
                if (device.IsStarted)
                {
                    Recorder.Instance.Logger.LogDebug("Device already started. DeviceId: {0}", device.Id);
                    return new SuccessResponse();
                }

                Recorder.Instance.Logger.LogInformation("Starting device. DeviceId: {0}", device.Id);
                bool isLicensed = false;
                try
                {
                    // Licensing is judged only by whether this call throws a LicenseException.
                    _recorder.LicenseManager.IsDeviceLicensed(device.Hardware.RetrieveDefinitionMacAddress(), device.Id);
                    isLicensed = true;
                }
                catch (LicenseException licex)
                {
                    Recorder.Instance.Logger.LogWarning("Device not licensed. Id: {0}; Error: {1}", device.Id, licex.Message);
                    string displayName = _recorderEnvironment.ConfigurationLookupProvider.FindDeviceDisplayName(device.Id);
                    RecorderLogManager.Instance.AddLogEntry(LogEntryId.LicenseDeviceUnlicensed, displayName);
                    _recorderEnvironment.AuditAndSystemLogger.SystemLog(
                            LogLevel.Error,
                            LogEntryId.LicenseDeviceUnlicensed,
                            _recorderEnvironment.RecorderInfo.RecorderId,
                            _recorderEnvironment.RecorderInfo.DisplayName,
                            SourceType.Recorder,
                            () => LogDefinitions.LicenseDeviceUnlicensed,
                            displayName);
                    // An unlicensed device is flagged in error and is not configured or started.
                    device.IsInError = true;
                    return new FailResponse();
                }
                finally
                {
                    // Finally runs on every exit, so any exception thrown by the license call
                    // leaves IsLicensed false.
                    device.IsLicensed = isLicensed;
                }

                // IsClosing is checked both before and after configuration, so a shutdown seen at
                // either point returns before StartDevice; IsInError is left unchanged in that
                // case.
                if (Recorder.Instance.IsClosing)
                {
                    return new FailResponse();
                }

                // Initialize forces Configure even though the device is not yet started. Passing
                // false for edge playback means no background task is queued on this path.
                UpdateSettingsInternal(device, info, UpdateAction.Initialize, false);

                if (Recorder.Instance.IsClosing)
                {
                    return new FailResponse();
                }

                // A false result from StartDevice marks the device in error. Only a successful
                // start clears the flag below.
                if (_recorder.Engine.StartDevice(device) == false)
                {
                    device.IsInError = true;
                    return new FailResponse();
                }

                device.IsInError = false;
            }
            else
            {
                // A device that should not run and is already stopped gets only the name refresh.
                if (!device.IsStarted)
                {
                    return new SuccessResponse();
                }

                Recorder.Instance.Logger.LogInformation("Device is started - stop the device. DeviceId: {0}", device.Id);
                // Stopping leaves IsInError and IsLicensed as they were.
                _recorder.Engine.StopDevice(device);
            }

            return new SuccessResponse();
        }

        private ResponseBase UpdateSettings(Device device, UpdateDeviceCommand command)
        {
            UpdateAction action = command.UpdateAction;
            // Only Initialize and Update apply settings. NoAction and Remove share error code 1,
            // Add gets code 2, and any other enum value gets FailResponse.
            switch (action)
            {
                case UpdateAction.NoAction:
                    return new ErrorResponse(1, "Invalid action: UpdateAction.NoAction not to be used in UpdateSettings");
                case UpdateAction.Add:
                    return new ErrorResponse(2, "Invalid action: Device can only be added during hardware update");
                case UpdateAction.Initialize:
                case UpdateAction.Update:
                    DeviceUpdateInfo info = _recorderEnvironment.ConfigurationLookupProvider.GetDeviceUpdateInfo(device.Id);
                    // Unlike UpdateDeviceState, missing configuration here is silently reported as
                    // success.
                    if (info != null)
                    {
                        UpdateSettingsInternal(device, info, command.UpdateAction, command.EdgePlaybackChanged);
                    }

                    return new SuccessResponse();
                case UpdateAction.Remove:
                    return new ErrorResponse(1, "Invalid action: UpdateAction.Remove not to be used in UpdateSettings");
                default:
                    return new FailResponse();
            }
        }

        private static void UpdateSettingsInternal(Device device, DeviceUpdateInfo deviceUpdateInfo, UpdateAction updateAction, bool edgePlaybackChanged)
        {
            // A stopped device given Update is only renamed; Configure runs only for a started
            // device or for Initialize.
            if (device.IsStarted || updateAction == UpdateAction.Initialize)
            {
                device.Configure(deviceUpdateInfo);
            }
            else
            {
                device.Name = deviceUpdateInfo.DeviceRow.Name;
            }

            if (edgePlaybackChanged)
            {
                // The task is not awaited, so it can run after the lock is released and the
                // response is sent. The MinValue to MaxValue range spans all times for the device.
                Task.Run(() =>
                {
                    Recorder.Instance.WebServer.StopConnectionsForDevice(device.Id);
                    Recorder.Instance.CommunicationManager.ReportMediaCommittedToDatabaseAsync(device.Id, DateTime.MinValue, DateTime.MaxValue);
                });
            }
        }

        private IRecorderEnvironment _recorderEnvironment;
        private Recorder _recorder;
    }
}
