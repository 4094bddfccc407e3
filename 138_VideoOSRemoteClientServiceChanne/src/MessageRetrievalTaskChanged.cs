namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Message sent when an archive retrieval task has been changed.
    /// </summary>
    public class MessageRetrievalTaskChanged : Message
    {
        /// <summary>The Name registered for this Message, to be used as the Type property of the <see cref="Message"/> to send this Message or to filter a poll via <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/></summary>
        public const string TypeName = "RetrievalTaskChanged";

        /// <summary>
        /// Data casts to MessageDataRetrievalTaskChanged, which is built here with the shared
        /// TypeName. Passing -1 as the id marks a message the client built itself.
        /// </summary>
        internal MessageRetrievalTaskChanged(int id, System.DateTime created) : base(id, TypeName, created, new MessageDataRetrievalTaskChanged(TypeName)) { }

        /// <summary>
        /// Creates a basic Messages for sending from clients to servers.
        /// If sent through the <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.SendMessage"/>,
        /// the <see cref="Message.Id"/> and <see cref="Message.Created"/> will be set by the server.
        /// </summary>
        public MessageRetrievalTaskChanged() : this(-1, System.DateTime.UtcNow) { }

        /// <summary>Returns a more specific form of MessageData.<br/>
        /// When this message is only inspected, and there would be no need to forward it, using this property is a convenience.<br/>
        /// </summary>
        /// <seealso cref="Message.Data"/>
        public new MessageDataRetrievalTaskChanged Data { get { return (MessageDataRetrievalTaskChanged)base.Data; } }
    }
}
