using System;

using VideoOS.Shared.CommandHandling;

namespace VideoOS.Shared.Commands
{
    /// <summary>
    /// Used by the command system when sending a Rule Action Execution command.
    /// </summary>
    [Serializable]
    public class RuleActionExecutionResponse : Response
    {
        /// <summary>
        /// This class is [Serializable], so the wrapped reply's runtime type must be serializable
        /// too, or serialization of the whole response fails.
        /// </summary>
        private Response _response;

        /// <summary>
        /// Creates a new instance of RuleActionExecutionResponse class.
        /// </summary>
        /// <param name="reponse"> The response to be wrapped in a RuleActionExecutionResponse object. </param>
        public RuleActionExecutionResponse(Response reponse)
        {
            // Stored as given. Null is accepted and later returned by Response.
            _response = reponse;
        }

        /// <summary>
        /// The command response.
        /// </summary>
        public Response Response
        {
            get { return _response; }
        }
    }
}
