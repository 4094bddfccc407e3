using System;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// A user-defined event to activate on another site of the hierarchy. The server holds no
    /// connection to its parent or child sites here (the site connection that would carry it is
    /// not in the tree), so the command fails, and the failure is logged.
    /// </summary>
    internal sealed class ActivateUserDefinedEventOnRemoteSiteCommandHandler : ICommandHandler
    {
        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            ActivateUserDefinedEventOnRemoteSiteCommand cmd = command as ActivateUserDefinedEventOnRemoteSiteCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            Server.Instance.Logger.LogWarning("User-defined event {UserDefinedEvent} not activated on site {SiteId}: no connection to remote sites.", cmd.UserDefinedEventNameOrId, cmd.SiteId);
            responseSink.AddResponse(new FailResponse());
        }
    }
}
