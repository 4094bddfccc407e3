using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Sends commands to and receives responses from a HardwareSetupInfo server asynchronously.
    /// </summary>
    public interface IServerCommandResponse
    {
        /// <summary>
        /// Raised whenever a new response is received.
        /// </summary>
        event EventHandler<ResponseReceivedEventArgs> ResponseReceived;

        /// <summary>
        /// Raised if any command fails.
        /// </summary>
        event EventHandler<ResponseReceivedEventArgs> CommandFailed;

        /// <summary>
        /// Sends a HardwareSetupInfo command.
        /// </summary>
        /// <param name="command">The command to send.</param>
        void SendCommand(CommandBase command);

        /// <summary>
        /// Waits for a particular response to the last sent command.
        /// </summary>
        /// <param name="commandToken">The token of the command for which a response is awaited.</param>
        /// <returns>True if a response is received, otherwise false.</returns>
        bool WaitForServerResponse(Guid commandToken);

        /// <summary>
        /// Waits for a particular response to the last sent command using a specified timeout.
        /// </summary>
        /// <param name="commandToken">The token of the command for which a response is awaited.</param>
        /// <param name="timeout">The maximum timeout.</param>
        /// <returns>True if a response is received before timeout elapses, otherwise false.</returns>
        bool WaitForServerResponse(Guid commandToken, TimeSpan timeout);
    }
}
