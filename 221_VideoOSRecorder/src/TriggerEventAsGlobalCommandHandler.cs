namespace VideoOS.Recorder
{
    using System;

    using VideoOS.Common.Integration.Command;

    /// <summary>
    /// Command handler for trigger rule event command that puts the event on the rule engine wait queue. Rules are executed later in the engine thread.
    /// </summary>
    internal sealed class TriggerEventAsGlobalCommandHandler : CommandHandlerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerEventAsGlobalCommandHandler"/> class.
        /// </summary>
        /// <param name="recorder">The recorder</param>
        public TriggerEventAsGlobalCommandHandler(Recorder recorder)
        {
            _recorder = recorder;
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <param name="state">The state.</param>
        /// <param name="responseSink">The response sink.</param>
        /// <exception cref="System.ArgumentException">Command/Command handler type mismatch;command</exception>
        /// <exception cref="System.ArgumentNullException">responseSink</exception>
        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            var cmd = command as TriggerEventAsGlobalCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            // Make sure the trigger event is global.
            cmd.TriggerEvent.IsGlobal = true;

            // Only queues the event for the rule engine; success does not mean any rule has run.
            _recorder.RuleEngine.AddTriggerEvent(VideoOS.Rules.Boundary.ToNew(cmd.TriggerEvent));
            responseSink.AddResponse(new SuccessResponse());
        }

        private Recorder _recorder;
    }
}
