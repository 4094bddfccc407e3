/*
 * Turns edge task commands into service channel notifications. Only PlaybackSession tasks send a
 * retrieval-task-changed message with the Updated action, keyed by task id. Every other task type
 * passes validation and is silently ignored. Any subclass of EdgeTaskCommandBase is accepted, and
 * nothing is written to the response sink.
 */
using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.ServiceChannel;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class EdgeTaskCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Not null-checked; a null server fails only when a PlaybackSession task arrives.
        /// </summary>
        private Server _server;

        public EdgeTaskCommandHandler(Server server)
        {
            _server = server;
        }

        public ICommandHandler Clone()
        {
            return this; // This command handler is stateless, so it is shared among multiple sessions.
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // Despite its name, this variable holds the command, cast to the shared edge-task base
            // type.
            var handler = command as EdgeTaskCommandBase;
            if (handler == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");

            // The call context is validated but not used afterwards.
            var callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");

            switch (handler.TaskType)
            {
                case EdgeTaskType.PlaybackSession:
                    _server.ServiceChannelManager.SendRetrievalTaskChangedMessage(handler.TaskId, EventAction.Updated);
                    break;
                // Other task types complete without any effect and without any response.
                default:
                    break;
            }
        }
    }
}
