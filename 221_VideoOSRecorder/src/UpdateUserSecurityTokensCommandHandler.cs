/*
 * Applies a batch of user security tokens. It extracts the tokens from the command's DTO and
 * updates each token's identity through the shared TokenHandler, reached via Recorder.Instance
 * rather than through an injected recorder.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Recorder
{
    internal sealed class UpdateUserSecurityTokensCommandHandler : CommandHandlerBase
    {
        internal UpdateUserSecurityTokensCommandHandler()
        {
        }

        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            UpdateUserSecurityTokensCommand typedCommand = command as UpdateUserSecurityTokensCommand;
            if (typedCommand == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");

            // Tokens are applied one by one in array order, and nothing is sent to responseSink.
            // If one update throws, the loop stops and the earlier tokens stay applied.
            SecurityToken[] securityTokens = SecurityTokenCollectionDto2.GetSecurityTokens(typedCommand.SecurityTokensDto);
            foreach (SecurityToken securityToken in securityTokens)
            {
                Recorder.Instance.SecurityProvider.TokenHandler.UpdateTokenIdentity(securityToken.Value, securityToken.Identity);
            }
        }
    }
}
