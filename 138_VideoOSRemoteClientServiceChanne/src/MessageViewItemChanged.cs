namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Message sent when a ViewItem has been changed.<br/>
    /// Use the <see cref="MessageViewItemChanged.TypeName"/> as the Type property of a <see cref="Message"/> to send or filter this Messagse. When polling via <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/>
    /// </summary>
    public class MessageViewItemChanged : Message
    {
        /// <summary>The Name registered for this Message, to be used as the Type property of the <see cref="Message"/> to send this Message or to filter a poll via <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/></summary>
        public const string TypeName = "ViewItemChanged";

        /// <summary>
        /// Data casts to MessageDataViewItemChanged, which is created here with TypeName. Keep the
        /// two in step or the Data property throws an InvalidCastException.
        /// </summary>
        internal MessageViewItemChanged(int id, System.DateTime created) : base(id, TypeName, created, new MessageDataViewItemChanged(TypeName)) { }

        /// <summary>
        /// Creates a basic Messages for sending from clients to servers.
        /// If sent through the <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.SendMessage"/>,
        /// the <see cref="Message.Id"/> and <see cref="Message.Created"/> will be set by the server.
        /// </summary>
        public MessageViewItemChanged() : this(-1, System.DateTime.UtcNow) { }

        /// <summary>Returns a more specific form of MessageData.<br/>
        /// When this message is only inspected, and there would be no need to forward it, using this property is a convenience.<br/>
        /// </summary>
        /// <seealso cref="Message.Data"/>
        public new MessageDataViewItemChanged Data { get { return (MessageDataViewItemChanged)base.Data; } }
    }
}
