/*
 * Answers a preset-synchronization command for one device: it finds the device, then checks under
 * a lock on the device object that the device is started, is a preset device and has settings that
 * allow loading presets. If all three hold, it reads the preset data from the driver and returns
 * it in a SynchronizeDevicePresetsResponse. Each handled outcome adds exactly one response, with
 * error codes 0 (not found), 1 (not started), 2 (not a preset device), 3 (loading presets
 * unsupported) and 4 (communication failure). The device provider and the logger are read from the
 * recorder environment on every access.
 */
namespace VideoOS.Recorder
{
    using System;

    using Microsoft.Extensions.Logging;

    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Command;
    using VideoOS.Common.Integration.Drivers;
    using VideoOS.Recorder.ObjectModel;

    using ILogger = Microsoft.Extensions.Logging.ILogger;

    /// <summary>
    /// Command handler for <see cref="SynchronizeDevicePresetsCommand"/>.
    /// </summary>
    internal sealed class SynchronizeDevicePresetsCommandHandler : CommandHandlerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizeDevicePresetsCommandHandler"/> class.
        /// </summary>
        /// <param name="recorderEnvironment">The recorder environment.</param>
        public SynchronizeDevicePresetsCommandHandler(IRecorderEnvironment recorderEnvironment)
        {
            this.recorderEnvironment = recorderEnvironment;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="command">A <see cref="CommandBase"/> class holding the command to execute.</param>
        /// <param name="state">An object containing state that the command handler may require when executing the command.</param>
        /// <param name="responseSink">A <see cref="IResponseSink"/> interface that command handler can use to return responses to sender of command.</param>
        /// <exception cref="System.ArgumentException">Command/Command handler type mismatch;command</exception>
        /// <exception cref="System.ArgumentNullException">responseSink</exception>
        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // The cast both checks the type and gives typed access; a null command also fails the
            // cast and raises ArgumentException, not ArgumentNullException.
            var cmd = command as SynchronizeDevicePresetsCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            // An unknown id yields code 0, and no lock is taken because there is no device object
            // to lock.
            IDevice device = this.Deviceprovider.GetDevice(cmd.DeviceId);
            if (device == null)
            {
                this.Logger.LogWarning("SynchronizeDevicePresetsCommandHandler. Device not found. DeviceId: {0}", cmd.DeviceId);
                responseSink.AddResponse(new ErrorResponse(0, "Device not found"));
                return;
            }

            // UpdateDeviceCommandHandler also locks on the device instance it resolves. When both
            // handlers get the same object, a preset query cannot interleave with a configure,
            // start or stop of that device.
            lock (device)
            {
                if (!device.IsStarted)
                {
                    responseSink.AddResponse(new ErrorResponse(1, "Device is not started."));
                    return;
                }

                if (!device.IsPresetDevice)
                {
                    responseSink.AddResponse(new ErrorResponse(2, "Device does not implement the IPreset interface."));
                    return;
                }

                // The settings XML is parsed afresh on every call. This check and a
                // NotSupportedException from the driver both produce code 3 with the same text, so
                // a caller cannot tell them apart.
                var settingUtilities = new DeviceSettingUtilities(device.SettingsAsXml);
                if (!settingUtilities.CanLoadPresetsFromDevice)
                {
                    responseSink.AddResponse(new ErrorResponse(
                            3,
                            "Device does not support loading presets."));
                    return;
                }

                try
                {
                    // The driver's preset string is passed through unchanged, and the query runs
                    // while the device lock is held.
                    string presets = device.PresetHandler.QueryPresetsFromDevice();
                    responseSink.AddResponse(new SynchronizeDevicePresetsResponse(presets));
                    return;
                }
                catch (NotSupportedException)
                {
                    responseSink.AddResponse(new ErrorResponse(
                            3,
                            "Device does not support loading presets."));
                    return;
                }
                catch (DeviceCommunicationException ex)
                {
                    // Only communication errors are logged here. Any other exception leaves the
                    // lock and propagates without a response being added.
                    this.Logger.LogWarning("SynchronizeDevicePresetsCommandHandler. Device communication error. Device id: {0}\r\nException:\r\n{1}", cmd.DeviceId, ex);
                    responseSink.AddResponse(new ErrorResponse(4, "Communication with the device failed."));
                    return;
                }
            }
        }

        /// <summary>
        /// This property and Logger read through the environment on each use instead of caching a
        /// copy.
        /// </summary>
        private IDeviceProvider Deviceprovider => this.recorderEnvironment.DeviceProvider;

        private ILogger Logger => this.recorderEnvironment.EngineLogger;

        private IRecorderEnvironment recorderEnvironment;
    }
}
