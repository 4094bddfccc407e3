using System;
using VideoOS.Shared.CommandHandling;

namespace VideoOS.Shared.Commands
{
    /// <summary>
    /// Process a list of Commands synchronously in the client/server they are in.
    /// </summary>
    [Serializable]
    public class ProcessCommandsSyncCommand : Command
    {
        /// <summary>
        /// Commands run in list order. The collection is serialized along with the command.
        /// </summary>
        private CommandCollection commands = new CommandCollection();

        /// <summary>
        /// Constructor for ProcessCommandsSyncCommand.
        /// </summary>
        public ProcessCommandsSyncCommand()
        {
        }

        /// <summary>
        /// Constructor for ProcessCommandsSyncCommand.
        /// </summary>
        public ProcessCommandsSyncCommand(Command[] commands)
        {
            // A null array makes AddRange throw.
            this.commands.AddRange(commands);
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public CommandCollection Commands
        {
            get { return commands; }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public override Response ResponseMapper(Response response)
        {
            // Wraps the handler's response so callers can tell it came from this command type.
            return new ProcessCommandsSyncResponse(response);
        }
    }

    /// <summary>
    /// Response corresponding to the ProcessCommandsSyncCommand Command.
    /// </summary>
    [Serializable]
    public class ProcessCommandsSyncResponse : Response
    {
        private Response response;
        /// <summary>
        /// Constructor for ProcessCommandsSyncResponse.
        /// </summary>
        public ProcessCommandsSyncResponse(Response response)
        {
            this.response = response;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public Response Response
        {
            get { return response; }
        }
    }
}
