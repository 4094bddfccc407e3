namespace VideoOS.Platform.Common.EventsAndState.Protocol
{
    /// <summary>
    /// Response carrying the server's error text alongside command id and status.
    /// </summary>
    public class ErrorResponse : ResponseBase
    {
        public ErrorResponse(ulong commandId, int status, Error error) : base(commandId, status)
        {
            Error = error;
        }

        public Error Error { get; }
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
