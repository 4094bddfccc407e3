/*
 * Handles a trigger-custom-event command by converting its trigger event through
 * Rules.Boundary.ToNew, adding it to the recorder's rule engine, and reporting success to the
 * response sink.
 */
using VideoOS.Common.Integration.Command;
using VideoOS.Recorder;

namespace VideoOS.Recorder
{
    internal class TriggerCustomEventCommandHandler : CommandHandlerBase
    {
        private Recorder _recorder;

        public TriggerCustomEventCommandHandler(Recorder recorder)
        {
            _recorder = recorder;
        }

        public override void Execute(Common.Integration.Command.CommandBase command, object state, IResponseSink responseSink)
        {
            TriggerCustomEventCommand triggerCustomEventCommand = command as TriggerCustomEventCommand;
            // The type check runs before the sink check, so a wrong command type with a null sink
            // raises the type mismatch, not ArgumentNullException.
            if (triggerCustomEventCommand == null)
            {
                throw new System.ArgumentException("Command/Command handler type mismatch", "command");
            }

            if (responseSink == null)
                throw new System.ArgumentNullException("responseSink");

            _recorder.RuleEngine.AddTriggerEvent(VideoOS.Rules.Boundary.ToNew(triggerCustomEventCommand.TriggerEvent));

            // accept even if no listeners
            responseSink.AddResponse(new VideoOS.Common.Integration.Command.SuccessResponse());
        }
    }
}
