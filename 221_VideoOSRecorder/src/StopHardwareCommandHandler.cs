using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    #region Command
    /// <summary>
    /// Can be used to stop hardware.
    /// </summary>
    internal sealed class StopHardwareCommand : CommandBase
    {
        /// <summary>
        /// Id of the hardware to stop.
        /// </summary>
        public Guid HardwareId
        {
            get;
            private set;
        }

        /// <summary>
        /// Remove the hardware from the engine when it is stopped, thereby destroying it.
        /// </summary>
        public bool Remove
        {
            get;
            private set;
        }

        /// <summary>
        /// Constructs a command for stopping the specified hardware.
        /// </summary>
        /// <param name="hardwareId">Id of the hardware to stop.</param>
        /// <param name="remove">Whether to remove it from the recorder after it has stopped.</param>
        public StopHardwareCommand(Guid hardwareId, bool remove)
        {
            HardwareId = hardwareId;
            Remove = remove;
        }
    }
    #endregion

    /// <summary>
    /// <see cref="StopHardwareCommand"/> handler.
    /// </summary>
    internal sealed class StopHardwareCommandHandler : Common.Integration.Command.ICommandHandler
    {
        private const int HardwareNotFoundErrorCode = 0;

        private Recorder _recorder;
        public StopHardwareCommandHandler(Recorder recorder)
        {
            _recorder = recorder;
        }

        public Common.Integration.Command.ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// Stops every device on the hardware, then the hardware itself. With Remove set, the
        /// hardware is unregistered before it is stopped and disposed after.
        /// </summary>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            StopHardwareCommand localCommand = command as StopHardwareCommand;
            if (localCommand == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");

            if (responseSink == null)
                throw new ArgumentNullException("responseSink");

            var device = _recorder.Engine.DriverManager.GetHardware(localCommand.HardwareId);
            if (device == null)
            {
                // An unknown id is reported through the sink rather than thrown.
                responseSink.AddResponse(new ErrorResponse(HardwareNotFoundErrorCode, "Hardware not found"));
                return;
            }

            // Lock on the hardware while its devices are being stopped.
            lock (device)
            {
                List<Device> lockList = new List<Device>();
                try
                {

                    // Every device is stopped twice: first in parallel without locks, then one by
                    // one while each device's monitor is held. StopDevice therefore has to
                    // tolerate being called on a device that is already stopped.
                    Parallel.ForEach(device.Devices, (deviceToStop) =>
                    {
                        _recorder.Engine.StopDevice((Device)deviceToStop);
                    });
                    foreach (Device devicetoStop in device.Devices)
                    {
                        // Each device is added to lockList only after Monitor.Enter succeeds, so
                        // the finally block releases exactly the locks that were taken. They stay
                        // held until after device.Stop and Dispose.
                        Monitor.Enter(devicetoStop);
                        lockList.Add(devicetoStop);
                        _recorder.Engine.StopDevice(devicetoStop);
                    }

                    // Unregister from the driver manager
                    if (localCommand.Remove)
                        _recorder.Engine.DriverManager.UnregisterHardware(device.Id);

                    // Then stop it
                    device.Stop();

                    if (localCommand.Remove)
                        device.Dispose();

                    responseSink.AddResponse(new SuccessResponse());
                }
                catch (Exception e)
                {
                    // The failure is logged and rethrown, so no response is added on error. The
                    // device locks are still released in finally.
                    Recorder.Instance.Logger.LogError("Stop hardware failed, HardwareId: {0}, Exception:\n{1}", device.Id, e);
                    throw;
                }
                finally
                {
                    foreach (Device item in lockList)
                    {
                        Monitor.Exit(item);
                    }
                }
            }
        }
    }
}
