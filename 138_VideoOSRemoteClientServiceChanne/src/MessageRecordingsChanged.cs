namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Message sent when new recordings have been added for a camera.<br/>
    /// Use the <see cref="MessageRecordingsChanged.TypeName"/> as the Type property of the <see cref="Message"/> to send this Message or to filter a poll via <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/>
    /// </summary>
    public class MessageRecordingsChanged : Message
    {
        /// <summary>The Name registered for this Message, to be used as the Type property of the <see cref="Message"/> to send this Message or to filter a poll via <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/></summary>
        public const string TypeName = "RecordingsChanged";

        /// <summary>
        /// Data casts base.Data to MessageDataRecordingsChanged, so the object built here must
        /// match that type. TypeName is handed to the data object as well, so the message and its
        /// data carry the same type name.
        /// </summary>
        internal MessageRecordingsChanged(int id, System.DateTime created) : base(id, TypeName, created, new MessageDataRecordingsChanged(TypeName)) { }

        /// <summary>
        /// Creates a basic Messages for sending from clients to servers.
        /// If sent through the <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.SendMessage"/>,
        /// the <see cref="Message.Id"/> and <see cref="Message.Created"/> will be set by the server.
        /// </summary>
        public MessageRecordingsChanged() : this(-1, System.DateTime.UtcNow) { }

        /// <summary>Returns a more specific form of MessageData.<br/>
        /// When this message is only inspected, and there would be no need to forward it, using this property is a convenience.<br/>
        /// </summary>
        /// <seealso cref="Message.Data"/>
        public new MessageDataRecordingsChanged Data { get { return (MessageDataRecordingsChanged)base.Data; } }
    }
}
