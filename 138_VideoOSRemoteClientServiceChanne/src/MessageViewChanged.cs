namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Message sent when a View has been changed.<br/>
    /// Use the <see cref="MessageViewChanged.TypeName"/> as the Type property of a <see cref="Message"/> to send or filter this Messagse. When polling via <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/>
    /// </summary>
    public class MessageViewChanged : Message
    {
        /// <summary>The Name registered for this Message, to be used as the Type property of the <see cref="Message"/> to send this Message or to filter a poll via <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/></summary>
        public const string TypeName = "ViewChanged";

        /// <summary>
        /// Data casts to MessageDataViewChanged, which is created here with TypeName. The
        /// parameterless constructor passes -1 and UtcNow, and the server replaces both values on
        /// send.
        /// </summary>
        internal MessageViewChanged(int id, System.DateTime created) : base(id, TypeName, created, new MessageDataViewChanged(TypeName)) { }

        /// <summary>
        /// Creates a basic Messages for sending from clients to servers.
        /// If sent through the <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.SendMessage"/>,
        /// the <see cref="Message.Id"/> and <see cref="Message.Created"/> will be set by the server.
        /// </summary>
        public MessageViewChanged() : this(-1, System.DateTime.UtcNow) { }

        /// <summary>Returns a more specific form of MessageData.<br/>
        /// When this message is only inspected, and there would be no need to forward it, using this property is a convenience.<br/>
        /// </summary>
        /// <seealso cref="Message.Data"/>
        public new MessageDataViewChanged Data { get { return (MessageDataViewChanged)base.Data; } }
    }
}
