namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Message sent when a monitor has changed.<br/> This usually means that some(any) preset or live view has changed
    /// Use the <see cref="MessageMonitorViewChanged.TypeName"/> as the Type property of the <see cref="Message"/> to send this Message or to filter a poll via <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/>
    /// </summary>
    public class MessageMonitorViewChanged : Message
    {
        /// <summary>The Name registered for this Message, to be used as the Type property of the <see cref="Message"/> to send this Message or to filter a poll via <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/></summary>
        public const string TypeName = "MonitorViewChanged";

        /// <summary>
        /// This shares MessageDataVideoWallPartChanged with the other monitor messages. The id and
        /// created arguments come from the public constructor as -1 and UtcNow. For messages a
        /// client sends, the server replaces both values.
        /// </summary>
        internal MessageMonitorViewChanged(int id, System.DateTime created) : base(id, TypeName, created, new MessageDataVideoWallPartChanged(TypeName)) { }

        /// <summary>
        /// Creates a basic Messages for sending from clients to servers.
        /// If sent through the <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.SendMessage"/>,
        /// the <see cref="Message.Id"/> and <see cref="Message.Created"/> will be set by the server.
        /// </summary>
        public MessageMonitorViewChanged() : this(-1, System.DateTime.UtcNow) { }

        /// <summary>Returns a more specific form of MessageData.<br/>
        /// When this message is only inspected, and there would be no need to forward it, using this property is a convenience.<br/>
        /// </summary>
        /// <seealso cref="Message.Data"/>
        public new MessageDataVideoWallPartChanged Data { get { return (MessageDataVideoWallPartChanged)base.Data; } }
    }
}
