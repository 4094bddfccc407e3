using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.Tasks
{
    /// <summary>
    /// Simple factory interface used to create task commands.
    /// </summary>
    /// <remarks>
    /// The task commands are used to create command channel messages to be forwarded to
    /// the remote command processor (server-based IpcCommandRouter).
    /// </remarks>
    public interface ITaskCommandFactory
    {
        /// <summary>
        /// Creates the task command.
        /// </summary>
        /// <param name="task">The task to be converted to a command.</param>
        /// <returns>The task command.</returns>
        TaskCommandBase CreateTaskCommand(ServerTaskDto task);
    }
}
