using System;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Rule Action Execution Command class
	/// </summary>
	[Serializable]

	public class RuleActionExecutionCommand : CommandBase
	{
		private Guid sourceId;
		private Rule.RuleActionExecutionRequest[] ruleActionExecutionRequests;
		private DateTime senderUtcTime;

		/// <summary>
		/// This Command genrates events with the given rule IDs for the given Recorders.
		/// </summary>
		/// <param name="sourceId">This is the ID of the source of the action execution request, i.e. the input event ID (or the user ID, if requested via client).</param>
		/// <param name="ruleActionExecutionRequests"> of RuleActionExecutionRequests, i.e. RuleIDs and corresponding ArrayLists of Recorder-GUIDs </param>
		public RuleActionExecutionCommand(Guid sourceId, Rule.RuleActionExecutionRequest[] ruleActionExecutionRequests)
		{
			this.sourceId = sourceId;
			this.ruleActionExecutionRequests = ruleActionExecutionRequests;
			// Stamped at construction in UTC, so the receiver can compare it with its own clock.
			this.senderUtcTime = DateTime.UtcNow;
		}
        /// <summary>
        /// Source of the request: an input event ID, or a user ID when the request comes from a
        /// client.
        /// </summary>
        public Guid SourceId
        {
            [System.Diagnostics.DebuggerStepThrough]
            get{return sourceId;}
            [System.Diagnostics.DebuggerStepThrough]
            set{sourceId = value;}
        }

        /// <summary>
        /// Each request pairs a rule ID with the recorders it applies to.
        /// </summary>
        public Rule.RuleActionExecutionRequest[] RuleActionExecutionRequests
        {
            [System.Diagnostics.DebuggerStepThrough]
            get{return ruleActionExecutionRequests;}
            [System.Diagnostics.DebuggerStepThrough]
            set{ruleActionExecutionRequests = value;}
        }

        public DateTime SenderUtcTime
        {
            [System.Diagnostics.DebuggerStepThrough]
            get{return senderUtcTime;}
            [System.Diagnostics.DebuggerStepThrough]
            set{senderUtcTime = value;}
        }

		/// <summary>
		/// Create response.
		/// </summary>
		/// <param name="response"></param>
		/// <returns></returns>
		public override ResponseBase ResponseMapper(ResponseBase response)
		{
			return new RuleActionExecutionResponse(response);
		}
	}

	/// <summary>
	/// One-way response to <see cref="RuleActionExecutionCommand"/>.
	/// </summary>
	[Serializable]
	public class RuleActionExecutionResponse : ResponseBase
	{
		private ResponseBase _response;

		/// <summary>
		/// Create RuleActionExecutionResponse
		/// </summary>
		/// <param name="reponse"></param>
		public RuleActionExecutionResponse(ResponseBase reponse)
		{
			this._response = reponse;
		}

        /// <summary>
        /// Nested ResponseBase
        /// </summary>
        public ResponseBase Response
        {
            [System.Diagnostics.DebuggerStepThrough]
            get{return _response;}
        }
        /// <summary>
        /// General information about this ResponseBase-object
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string result = GetType().Name;
            // A null nested response gives only the type name.
            if (_response != null)
            {
                result += " -> " + _response.ToString();
            }
            return result;
        }
	}
}
