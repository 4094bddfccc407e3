/*
 * Passes a SetUserSecurityTokenCommand's security-token data and token to the recorder's
 * version-checked configuration update, along with the call context taken from the state argument.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The handler for the SetUserSecurityTokenCommand command.
    /// </summary>
    internal sealed class SetUserSecurityTokenCommandHandler : CommandHandlerBase
    {
        private Recorder _recorder = null;
        public SetUserSecurityTokenCommandHandler(Recorder recorder)
        {
            _recorder = recorder;
        }

        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            SetUserSecurityTokenCommand localCommand = command as SetUserSecurityTokenCommand;
            if (localCommand == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");

            // The state must carry the call context; a null state or any other type throws instead
            // of producing a response.
            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");

            // No response is added here; the sink is handed on to the recorder along with the
            // false flag.
            _recorder.UpdateConfigurationIfVersionOk(localCommand.SecurityTokensDto, localCommand.Token, false, responseSink, callContextInfo);
        }
    }
}
