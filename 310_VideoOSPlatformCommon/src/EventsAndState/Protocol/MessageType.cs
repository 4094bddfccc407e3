namespace VideoOS.Platform.Common.EventsAndState.Protocol
{
    /// <summary>
    /// Type of message received by the gateway.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// An unknown or unrecognized type of messages.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// A response message type.
        /// </summary>
        Response,

        /// <summary>
        /// An event message type.
        /// </summary>
        Event
    }
}
