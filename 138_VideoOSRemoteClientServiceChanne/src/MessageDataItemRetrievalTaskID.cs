namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataItemRetrievalTaskID is used with MessageDataSendRequestCompleted to hold the id of the retrieval task.
    /// </summary>
    public class MessageDataItemRetrievalTaskID : MessageDataItemLong
    {
        /// <summary>
        /// MessageDataItem key.
        /// </summary>
        public const string KeyName = "RetrievalTaskID";

        /// <summary>
        /// Creates a new MessageDataItemRetrievalTaskID instance holding the value.
        /// </summary>
        /// <param name="value">The value to hold in the message data item.</param>
        public MessageDataItemRetrievalTaskID(
            long value) : base(
                KeyName,
                value)
        { }

        /// <summary>
        /// Creates a new MessageDataItemRetrievalTaskID instance holding the default value.
        /// </summary>
        public MessageDataItemRetrievalTaskID()
            : this(MessageDataItemRetrievalTaskID.DefaultValue)
        { }
    }
}
