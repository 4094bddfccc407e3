/*
 * Handles a DRARIVELActionExecuteCommand by passing its action id, action name, one target set and
 * its trigger event to the server's DRARIVELMessageManager. A missing event type definition is
 * first looked up from the rule engine by EventTypeId, and then the event is converted with
 * Boundary.ToNew. Nothing is written to the response sink.
 */
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class DRARIVELActionExecuteCommandHandler : ICommandHandler
    {
        private readonly Server _server;

        public DRARIVELActionExecuteCommandHandler(Server server)
        {
            _server = server;
        }

        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
			DRARIVELActionExecuteCommand cmd = command as DRARIVELActionExecuteCommand;
			if (cmd == null)
				throw new System.ArgumentException("Command/Command handler type mismatch", nameof(command));

            // The definition is written back onto the command's own event, so the incoming command
            // object is changed.
            if (cmd.TriggerEvent.Definition == null)
                cmd.TriggerEvent.Definition = _server.RuleEngine.GetEventTypeDefinition(cmd.TriggerEvent.EventTypeId);

            _server.DRARIVELMessageManager.ActionExecutionRequest(cmd.ActionId, cmd.ActionName, cmd.Targets, VideoOS.Rules.Boundary.ToNew(cmd.TriggerEvent));
    	}
    }
}
