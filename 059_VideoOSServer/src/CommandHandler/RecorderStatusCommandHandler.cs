/*
 * Reads the status of the attached recorders through the server's RecorderCommManager and adds it
 * as the only response. The state argument is ignored, and Clone hands out the same instance.
 */
using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Answers a recorder status command with the status of every recording server service that
    /// the server knows.
    /// </summary>
    internal sealed class RecorderStatusCommandHandler : ICommandHandler
    {
        private readonly Server _server;

        public RecorderStatusCommandHandler(Server server)
        {
            _server = server;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // A null command also fails the type test, so it throws ArgumentException rather than
            // ArgumentNullException, before the sink is checked.
            if (!(command is RecorderStatusCommand))
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }

            if (responseSink is null)
            {
                throw new ArgumentNullException(nameof(responseSink));
            }

            responseSink.AddResponse(new RecorderStatusResponse(_server.RecorderCommManager.AttachedRecorders.GetRecorderStatus()));
        }

        /// <inheritdoc />
        public ICommandHandler Clone()
        {
            // Sharing one instance works because the only field is readonly and is set once in the
            // constructor.
            return this;
        }
    }
}
