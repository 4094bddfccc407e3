/*
 * Sends commands straight to CommandProcessor.ProcessAsync with the caller's callback;
 * DiscardResponse keeps no state and does nothing.
 */
using System;

namespace VideoOS.Common.Integration.Command
{
    internal class CommandProcessorSender : ICommandSender
    {
        public void SendCommand(CommandBase command, object state, ResponseDelegate responseCallback)
        {
            CommandProcessor.ProcessAsync(command, state, responseCallback);
        }

        public void DiscardResponse(Guid commandToken)
        {
        }
    }
}
