/*
 * Forwards an edge-job update to the server's service channel manager, passing the device id and
 * the start and end times. Execute first checks that the command is an EdgeJobUpdatedCommand and
 * that state implements ICallContextInfo; the context is only validated, never used. Nothing is
 * written to the response sink.
 */
using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.ServiceChannel;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class EdgeJobUpdatedCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Not checked for null in the constructor, so a null server fails only on the first
        /// Execute.
        /// </summary>
        private Server _server;

        public EdgeJobUpdatedCommandHandler(Server server)
        {
            _server = server;
        }

        public ICommandHandler Clone()
        {
            return this; // This command handler is stateless, so it is shared among multiple sessions.
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            var jobDispatchedCommand = command as EdgeJobUpdatedCommand;
            if (jobDispatchedCommand == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");

            // A missing or wrong-typed state throws even though the context is not used
            // afterwards.
            var callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");

            _server.ServiceChannelManager.SendEdgeJobUpdated(jobDispatchedCommand.DeviceId, jobDispatchedCommand.StartTime, jobDispatchedCommand.EndTime);
        }
    }
}
