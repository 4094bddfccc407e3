/*
 * Queues a batch of remote rule-action requests on the recorder's rule engine after adjusting each
 * trigger event's timestamp, then reports success. One timestamp correction is worked out per
 * command from the sender's UTC clock and applied to every request in the batch.
 */
using System;
using VideoOS.Common.Integration.Command;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder
{
    internal sealed class ExecuteRuleActionsCommandHandler : CommandHandlerBase
    {
        private Recorder recorder;

        internal ExecuteRuleActionsCommandHandler(Recorder recorder)
        {
            this.recorder = recorder;
        }

        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            ExecuteRuleActionsCommand cmd = command as ExecuteRuleActionsCommand;
            if (cmd == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");

            if (responseSink == null)
                throw new ArgumentNullException("responseSink");

            // The correction is computed once, before the loop, so every event in the batch is
            // shifted by the same amount.
            TimeSpan timestampCorrectionTimeSpan = CalculateTimestampCorrectionTimeSpan(cmd);

            foreach (var executeRuleActionRequest in cmd.RuleActionExecutionRequests)
            {
                var triggerEvent = executeRuleActionRequest.TriggerEvent;
                // Each trigger event is marked as remote and has its time shifted before being
                // converted and handed to the rule engine.
                triggerEvent.IsRemoteEvent = true;
                triggerEvent.Time = triggerEvent.Time.Add(timestampCorrectionTimeSpan);
                recorder.RuleEngine.AddRuleActionExecutionRequest(VideoOS.Rules.Boundary.ToNew(executeRuleActionRequest));
            }

            responseSink.AddResponse(new SuccessResponse());
        }

        private TimeSpan CalculateTimestampCorrectionTimeSpan(ExecuteRuleActionsCommand cmd)
        {
            DateTime currTime = DateTime.UtcNow;
            TimeSpan commandDeliveryTime = currTime.Subtract(cmd.SenderUtcTime);

            TimeSpan timestampCorrectionTimeSpan = new TimeSpan(0);
            double tooLongDelayMs = RecorderConfig.Instance.Rules.MaxExecuteRuleActionsCommandDelay;
            // Delivery times inside the allowed window leave timestamps untouched. Suppose the
            // configured maximum were 2000 ms, the sender stamped 10:00:00 and the clock here
            // reads 10:00:05. The delay is then 5000 ms, so events move 5 s later. A negative
            // delay, with the sender's clock ahead, moves them earlier instead.
            if (commandDeliveryTime.TotalMilliseconds < 0 || commandDeliveryTime.TotalMilliseconds > tooLongDelayMs)
            {
                timestampCorrectionTimeSpan = new TimeSpan(commandDeliveryTime.Ticks);
            }

            return timestampCorrectionTimeSpan;
        }
    }
}
