/*
 * Handles a DRARIVELAction2ExecuteCommand by passing its action id, action name, both target sets
 * and its trigger event to the server's DRARIVELMessageManager. A missing event type definition is
 * first looked up from the rule engine by EventTypeId, and then the event is converted with
 * Boundary.ToNew. Nothing is written to the response sink.
 */
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class DRARIVELAction2ExecuteCommandHandler : ICommandHandler
    {
        private readonly Server _server;

        public DRARIVELAction2ExecuteCommandHandler(Server server)
        {
            _server = server;
        }

        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
			DRARIVELAction2ExecuteCommand cmd = command as DRARIVELAction2ExecuteCommand;
			if (cmd == null)
				throw new System.ArgumentException("Command/Command handler type mismatch", nameof(command));

            // The definition is filled in on the command's own event, so the incoming command
            // object is changed.
            if (cmd.TriggerEvent.Definition == null)
                cmd.TriggerEvent.Definition = _server.RuleEngine.GetEventTypeDefinition(cmd.TriggerEvent.EventTypeId);

            _server.DRARIVELMessageManager.Action2ExecutionRequest(cmd.ActionId, cmd.ActionName, cmd.Targets, cmd.Targets2, VideoOS.Rules.Boundary.ToNew(cmd.TriggerEvent));
    	}
    }
}
