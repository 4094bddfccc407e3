/*
 * Handles a ReportMediaCommittedToDatabaseCommand. It requires a call context in the state and
 * then asks the server's ServiceChannelManager to announce changed recordings for the command's
 * device and its start and end times. Nothing is written to the response sink, and Clone returns
 * this same instance.
 */
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class ReportMediaCommittedToDatabaseCommandHandler : ICommandHandler
    {
        private readonly Server _server;

        public ReportMediaCommittedToDatabaseCommandHandler(Server server)
        {
            _server = server;
        }

        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
			ReportMediaCommittedToDatabaseCommand cmd = command as ReportMediaCommittedToDatabaseCommand;
			if (cmd == null)
				throw new System.ArgumentException("Command/Command handler type mismatch", nameof(command));

			// A state that does not implement ICallContextInfo makes the call fail with
			// ArgumentException before any message is sent.
			VideoOS.Common.Integration.ICallContextInfo callContextInfo = state as VideoOS.Common.Integration.ICallContextInfo;
			if (callContextInfo == null)
				throw new System.ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));

            // Send out a RecordingsChanged message to all recording servers. It will be recognized by all recording servers, which are related to the device.
            _server.ServiceChannelManager.SendRecordingsChangedMessage(cmd.DeviceId, cmd.StartTime, cmd.EndTime);
    	}
    }
}
