namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Message sent when a monitor's current preset has changed. This includes switching to another preset or replacing the contents of the current preset.
    /// Use the <see cref="MessageMonitorPresetChanged.TypeName"/> as the Type property of the <see cref="Message"/> to send this Message or to filter a poll via <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/>
    /// </summary>
    public class MessageMonitorPresetChanged : Message
    {
        /// <summary>The Name registered for this Message, to be used as the Type property of the <see cref="Message"/> to send this Message or to filter a poll via <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/></summary>
        public const string TypeName = "MonitorPresetChanged";

        /// <summary>
        /// This builds the same data shape as MonitorChanged and MonitorViewChanged, and only
        /// TypeName tells them apart. The Data override casts to MessageDataVideoWallPartChanged,
        /// so the object passed to base here must stay of that type or the cast throws.
        /// </summary>
        internal MessageMonitorPresetChanged(int id, System.DateTime created) : base(id, TypeName, created, new MessageDataVideoWallPartChanged(TypeName)) { }

        /// <summary>
        /// Creates a basic Messages for sending from clients to servers.
        /// If sent through the <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.SendMessage"/>,
        /// the <see cref="Message.Id"/> and <see cref="Message.Created"/> will be set by the server.
        /// </summary>
        public MessageMonitorPresetChanged() : this(-1, System.DateTime.UtcNow) { }

        /// <summary>Returns a more specific form of MessageData.<br/>
        /// When this message is only inspected, and there would be no need to forward it, using this property is a convenience.<br/>
        /// </summary>
        /// <seealso cref="Message.Data"/>
        public new MessageDataVideoWallPartChanged Data { get { return (MessageDataVideoWallPartChanged)base.Data; } }
    }
}
