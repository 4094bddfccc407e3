using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Report manual recording state command handler.
    /// </summary>
    internal sealed class ReportManualRecordingStateCommandHandler : ICommandHandler
    {
        private Server _server;

        /// <summary>
        /// Creates an instance of the ReportManualRecordingStateCommandHandler class.
        /// </summary>
        public ReportManualRecordingStateCommandHandler(Server server)
        {
            _server = server;
        }

        /// <summary>
        /// Clones the command handler.
        /// </summary>
        /// <returns>A cloned Command handler.</returns>
        public ICommandHandler Clone()
        {
            // Clone hands back this same instance, so every caller shares one handler and its
            // server reference; keep the handler free of per-call state.
            return this;
        }

        /// <summary>
        /// Executes the given command.
        /// </summary>
        /// <param name="responseSink">Parameter is not used in this handler</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            ReportManualRecordingStateCommand cmd = command as ReportManualRecordingStateCommand;
            if (cmd == null)
            {
                throw new ArgumentException(@"Command/Command handler type mismatch", nameof(command));
            }

            // The call context is checked but not used; the command still requires one.
            VideoOS.Common.Integration.ICallContextInfo callContextInfo = state as VideoOS.Common.Integration.ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException(@"Object that implements ICallContextInfo expected.", nameof(state));
            }

            // Only the device id and the manual flag are forwarded. No response is added to the
            // sink.
            _server.ServiceChannelManager.SendManualRecordingStateMessage(cmd.DeviceId, cmd.IsManualRecording);
        }
    }
}
