namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Message sent when a ViewGroup has been changed.<br/>
    /// Use the <see cref="MessageViewGroupChanged.TypeName"/> as the Type property of a <see cref="Message"/> to send or filter this Message. When polling via <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/>
    /// </summary>
    public class MessageViewGroupChanged : Message
    {
        /// <summary>The Name registered for this Message, to be used as the Type property of the <see cref="Message"/> to send this Message or to filter a poll via <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/></summary>
        public const string TypeName = "ViewGroupChanged";

        /// <summary>
        /// Data casts to MessageDataViewGroupChanged, which is built here with the same TypeName.
        /// The id of -1 and the UtcNow timestamp come from the public constructor.
        /// </summary>
        internal MessageViewGroupChanged(int id, System.DateTime created) : base(id, TypeName, created, new MessageDataViewGroupChanged(TypeName)) { }

        /// <summary>
        /// Creates a basic Messages for sending from clients to servers.
        /// If sent through the <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.SendMessage"/>,
        /// the <see cref="Message.Id"/> and <see cref="Message.Created"/> will be set by the server.
        /// </summary>
        public MessageViewGroupChanged() : this(-1, System.DateTime.UtcNow) { }

        /// <summary>Returns a more specific form of MessageData.<br/>
        /// When this message is only inspected, and there would be no need to forward it, using this property is a convenience.<br/>
        /// </summary>
        /// <seealso cref="Message.Data"/>
        public new MessageDataViewGroupChanged Data { get { return (MessageDataViewGroupChanged)base.Data; } }
    }
}
