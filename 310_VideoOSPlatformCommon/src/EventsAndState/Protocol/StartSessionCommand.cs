namespace VideoOS.Platform.Common.EventsAndState.Protocol
{
    /// <summary>
    /// The "startSession" command; SessionId and EventId are set when resuming.
    /// </summary>
    public class StartSessionCommand : CommandBase
    {
        public StartSessionCommand() : base("startSession")
        {
        }

        public string SessionId { get; set; }

        /// <summary>
        /// Last received event id, used when resuming.
        /// </summary>
        public string EventId { get; set; }
    }
}
