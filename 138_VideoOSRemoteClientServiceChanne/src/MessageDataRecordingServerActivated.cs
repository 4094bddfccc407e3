using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Message sent when a recording server is activated.<br/>
    /// Use the <see cref="MessageDataRecordingServerActivated"/> as the Data property of a <see cref="Message"/> to be sent
    /// </summary>
    public class MessageDataRecordingServerActivated : MessageData
    {
        /// <summary>The new config version of the recording server</summary>
        public MessageDataItemConfigID ConfigId { get; private set; }
        /// <summary>Whether the recording server config has been changed or not</summary>
        public MessageDataItemConfigChange ConfigChange { get; private set; }

        /// <summary>Initialize internal structure of the MessageData with type</summary>
        /// <param name="messageTypeName">An string defining the type this Message</param>
        internal MessageDataRecordingServerActivated(string messageTypeName) : base(messageTypeName)
        {
            // Both items exist from construction onward, so ConfigId and ConfigChange can be read
            // or set straight away without a null check.
            ConfigId = new MessageDataItemConfigID();
            ConfigChange = new MessageDataItemConfigChange();
        }

        /// Iterates over all <see cref="MessageDataItem">MessageDataItems</see> that are members of MessageDataRecordingServerActivated.
        public override System.Collections.Generic.IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // ConfigId is yielded first and ConfigChange second. Any new item has to be added
                // here as well as a property to be included in BaseItems.
                yield return ConfigId;
                yield return ConfigChange;
            }
        }
    }
}
