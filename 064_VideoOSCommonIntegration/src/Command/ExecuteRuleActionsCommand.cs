using System;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Command for executing rule actions
    /// </summary>
    [Serializable()]
    public class ExecuteRuleActionsCommand : CommonCommandBase
    {
        /// <summary>
        /// No information is available about this member.
        /// </summary>
        public ExecuteRuleActionsCommand(Guid sourceId, RuleActionExecutionRequest[] ruleActionExecutionRequests)
        {
            // The array is stored by reference with no copy or null check.
            this.sourceId = sourceId;
            this.ruleActionExecutionRequests = ruleActionExecutionRequests;
            // The public constructor stamps the send time in UTC at creation. If the command is
            // queued before sending, this reflects creation time, not transmission time.
            senderUtcTime = DateTime.UtcNow;
        }

        /// <summary>
        /// This constructor lets code in the same assembly supply the sender time, for example when
        /// rebuilding a received command, instead of taking the current time.
        /// </summary>
        internal ExecuteRuleActionsCommand(Guid sourceId, RuleActionExecutionRequest[] ruleActionExecutionRequests, DateTime senderTimeUtc)
        {
            this.sourceId = sourceId;
            this.ruleActionExecutionRequests = ruleActionExecutionRequests;
            senderUtcTime = senderTimeUtc;
        }

        /// <summary>
        /// Plain fields are used because this class relies on [Serializable] rather than a data
        /// contract, so the binary formatter serializes these fields directly.
        /// </summary>
        private Guid sourceId;
        private RuleActionExecutionRequest[] ruleActionExecutionRequests;
        /// <summary>
        /// Setting this through the property from local time would break the UTC meaning the name
        /// promises.
        /// </summary>
        private DateTime senderUtcTime;

        /// <summary>
        /// No information is available about this member.
        /// </summary>
        public Guid SourceId
        {
            // The accessors are marked DebuggerStepThrough so the debugger does not step into
            // these trivial property accessors.
            [System.Diagnostics.DebuggerStepThrough]
            get { return sourceId; }
            [System.Diagnostics.DebuggerStepThrough]
            set { sourceId = value; }
        }

        /// <summary>
        /// No information is available about this member.
        /// </summary>
        public RuleActionExecutionRequest[] RuleActionExecutionRequests
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return ruleActionExecutionRequests; }
            [System.Diagnostics.DebuggerStepThrough]
            set { ruleActionExecutionRequests = value; }
        }

        /// <summary>
        /// No information is available about this member.
        /// </summary>
        public DateTime SenderUtcTime
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return senderUtcTime; }
            [System.Diagnostics.DebuggerStepThrough]
            set { senderUtcTime = value; }
        }

        /// <summary>
        /// Orders a visitor to execute special functionality for a concrete command.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor throws. Otherwise dispatch goes to the rule-action handler.
            if (visitor == null)
                throw new System.ArgumentNullException(nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Orders a visitor to execute special functionality for a concrete message.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async System.Threading.Tasks.Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // Inside the async method a null visitor faults the returned task.
            if (visitor == null)
                throw new System.ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
    }
}
