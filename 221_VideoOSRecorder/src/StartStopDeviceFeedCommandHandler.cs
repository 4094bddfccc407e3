using System;
using System.Diagnostics;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    #region Command

    /// <summary>
    /// Command for starting and stopping feed on a device.
    /// </summary>
    internal sealed class StartStopDeviceFeedCommand : CommandBase, ICommandWithSource
    {
        private readonly Guid deviceId;
        private readonly bool start;

        /// <summary>
        /// Id of device to start or stop feed on.
        /// </summary>
        public Guid DeviceId { [DebuggerStepThrough] get { return deviceId; } }
        /// <summary>
        /// True to start feed, false to stop.
        /// </summary>
        public bool Start { [DebuggerStepThrough] get { return start; } }

        public StartStopDeviceFeedCommand(Guid deviceId, bool start)
        {
            this.deviceId = deviceId;
            this.start = start;
        }

        /// <summary>
        /// The device id doubles as the command source, so the command is tied to the device it
        /// targets.
        /// </summary>
        Guid ICommandWithSource.SourceId { [DebuggerStepThrough] get { return deviceId; } }
    }
    #endregion

    /// <summary>
    /// The handler for the <see cref="StartStopDeviceFeedCommand"/> command.
    /// </summary>
    internal sealed class StartStopDeviceFeedCommandHandler : Common.Integration.Command.ICommandHandler
    {
        private Recorder recorder;

        public StartStopDeviceFeedCommandHandler(Recorder recorder)
        {
            this.recorder = recorder;
        }

        public Common.Integration.Command.ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// No response is added, so the caller gets no success or error result from this handler. A
        /// failure in StartStopDeviceFeed propagates as an exception.
        /// </summary>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            StartStopDeviceFeedCommand cmd = command as StartStopDeviceFeedCommand;
            if (cmd == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");

            // One command serves both directions: Start true starts the feed, false stops it.
            recorder.Engine.StartStopDeviceFeed(cmd.DeviceId, cmd.Start);
        }
    }
}
