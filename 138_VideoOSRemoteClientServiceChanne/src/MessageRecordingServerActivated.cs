namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Message sent when a recording server has been activated
    /// </summary>
    public class MessageRecordingServerActivated : Message
    {
        /// <summary>The Name registered for this Message, to be used as the Type property of the <see cref="Message"/> to send this Message or to filter a poll via <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/></summary>
        public const string TypeName = "RecordingServerActivated";

        /// <summary>
        /// Data casts to MessageDataRecordingServerActivated, which is constructed here with the
        /// same TypeName. Changing one of the two without the other breaks the cast in Data.
        /// </summary>
        internal MessageRecordingServerActivated(int id, System.DateTime created) : base(id, TypeName, created, new MessageDataRecordingServerActivated(TypeName)) { }

        /// <summary>
        /// Creates a basic Messages for sending from clients to servers.
        /// If sent through the <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.SendMessage"/>,
        /// the <see cref="Message.Id"/> and <see cref="Message.Created"/> will be set by the server.
        /// </summary>
        public MessageRecordingServerActivated() : this(-1, System.DateTime.UtcNow) { }

        /// <summary>Returns a more specific form of MessageData.<br/>
        /// When this message is only inspected, and there would be no need to forward it, using this property is a convenience.<br/>
        /// </summary>
        /// <seealso cref="Message.Data"/>
        public new MessageDataRecordingServerActivated Data { get { return (MessageDataRecordingServerActivated)base.Data; } }
    }
}
