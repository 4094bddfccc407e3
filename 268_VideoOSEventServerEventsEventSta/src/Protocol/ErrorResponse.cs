/*
 * Error reply that adds an error object holding the message text to the command id and status.
 * JsonIgnore keeps FatalError out of the JSON, and only the four-argument constructor sets it.
 */
using System.Net;
using Newtonsoft.Json;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class ErrorResponse : ResponseBase
    {
        public ErrorResponse(ulong commandId, HttpStatusCode statusCode, string errorMessage, bool fatalError) : this(commandId, statusCode, errorMessage)
        {
            FatalError = fatalError;
        }

        public ErrorResponse(ulong commandId, HttpStatusCode statusCode, string errorMessage) : base(commandId, statusCode)
        {
            // With a null message Error stays null, and ResponseBase.ToJson writes it as error:
            // null.
            if (errorMessage != null)
            {
                Error = new Error(errorMessage);
            }
        }

        public Error Error { get; }

        [JsonIgnore]
        public bool FatalError { get; }
    }

    public class Error
    {
        public Error(string errortext)
        {
            ErrorText = errortext;
        }

        public string ErrorText { get; }
    }
}
