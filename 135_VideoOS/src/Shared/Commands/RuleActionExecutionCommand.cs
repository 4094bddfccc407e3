using System;

using VideoOS.Shared.CommandHandling;
using VideoOS.Shared.Rule;

namespace VideoOS.Shared.Commands
{
    /// <summary>
    /// Send an execute rule action command to XpPolicies processor rules.
    /// </summary>
    [Serializable]
    public class RuleActionExecutionCommand : Command
    {
        private Guid sourceId;
        private RuleActionExecutionRequest[] ruleActionExecutionRequests;
        private DateTime senderUtcTime;

        /// <summary>
        /// Sets up the command to be sent to the Rule Processor Master.
        /// </summary>
        /// <param name="sourceId"> The source id of the rule. </param>
        /// <param name="ruleActionExecutionRequests"> An object containing the asynchronous request information. </param>
        public RuleActionExecutionCommand(Guid sourceId, RuleActionExecutionRequest[] ruleActionExecutionRequests)
        {
            this.sourceId = sourceId;
            // The caller's array is kept by reference, not copied, so later changes to its
            // elements show in this command. Null is not rejected.
            this.ruleActionExecutionRequests = ruleActionExecutionRequests;
            // Stamped when the command is constructed, not when it is sent, and in UTC so
            // receivers in other time zones can compare it directly. The setter can overwrite it.
            senderUtcTime = DateTime.UtcNow;
        }

        /// <summary>
        /// The source id of the rule.
        /// </summary>
        public Guid SourceId
        {
            get { return sourceId; }
            set { sourceId = value; }
        }

        /// <summary>
        /// An array of objects will the information about asynchronous requests.
        /// </summary>
        public RuleActionExecutionRequest[] RuleActionExecutionRequests
        {
            get { return ruleActionExecutionRequests; }
            set { ruleActionExecutionRequests = value; }
        }

        /// <summary>
        /// The senders UTC time.
        /// </summary>
        public DateTime SenderUtcTime
        {
            get { return senderUtcTime; }
            set { senderUtcTime = value; }
        }

        /// <summary>
        /// Transform the responce to a RuleActionExecutionResponce.
        /// </summary>
        /// <param name="response"> The response to be transformed to RuleActionExecutionResponce</param>
        /// <returns> The new RuleActionExecutionResponce based on the response passed in. </returns>
        public override Response ResponseMapper(Response response)
        {
            // Always wraps the reply without inspecting it. Callers read the original reply
            // through the wrapper's Response property.
            return new RuleActionExecutionResponse(response);
        }
    }

}
