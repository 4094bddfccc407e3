namespace VideoOS.Recorder
{
    using System;

    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Command;

    /// <summary>
    /// Command handler for gathering the trigger of an Event in the RuleEngine
    /// adds an entire bulk CustomEvent Commandset to the TriggerEventWaitQueue of the RuleEngine.
    /// </summary>
    internal sealed class TriggerCustomEventBulkCommandHandler : CommandHandlerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerCustomEventBulkCommandHandler"/> class.
        /// </summary>
        /// <param name="recorder">The recorder.</param>
        public TriggerCustomEventBulkCommandHandler(Recorder recorder)
        {
            _recorder = recorder;
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="state">The state.</param>
        /// <param name="responseSink">The response sink.</param>
        /// <exception cref="System.ArgumentNullException">command</exception>
        /// <exception cref="System.ArgumentException">Command/Command handler type mismatch;command</exception>
        /// <exception cref="System.ArgumentNullException">responseSink</exception>
        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // Command is null-checked first because the trace on the next lines calls
            // command.ToString().
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            EventTracer.Log.TraceMethodStart("Execute");
            EventTracer.Log.Trace("Execute {0} ", command.ToString());
            var cmd = command as TriggerCustomEventBulkCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            // Events are queued one by one as the loop runs. If a later package is not a
            // TriggerCustomEventCommand, the events already queued stay queued, the exception is
            // raised and no success response is sent.
            foreach (var package in cmd.Commands)
            {
                var custCmd = package.CommandBase as TriggerCustomEventCommand;
                if (custCmd == null)
                {
                    throw new ArgumentException("Command/Command handler type mismatch", "command");
                }

                // Queuing only puts the event on the rule engine's wait queue. Rules run later, so
                // success means the events were queued, not that they were handled.
                _recorder.RuleEngine.AddTriggerEvent(VideoOS.Rules.Boundary.ToNew(custCmd.TriggerEvent));
            }

            // An empty Commands collection still returns success.
            responseSink.AddResponse(new SuccessResponse());
            EventTracer.Log.TraceMethodStop("Execute");
        }

        private Recorder _recorder;
    }
}
