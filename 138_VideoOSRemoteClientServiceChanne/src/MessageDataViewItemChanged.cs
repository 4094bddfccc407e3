using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Message sent when a specific viewitem has been modified.<br/>
    /// It also belongs to a view and a viewgroup, so it indicates that those have been modified too.<br/>
    /// Use the <see cref="MessageDataViewItemChanged"/> as the Data property of a <see cref="Message"/> to be sent or returned by <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/>
    /// </summary>
    public class MessageDataViewItemChanged : MessageData
    {
        /// <summary>The entity for the viewitem that has been modified is Hex64 formatted as a string</summary>
        public MessageDataItemConfigID ConfigID { get; private set; }
        /// <summary>Whether the view item itself has been changed or not</summary>
        public MessageDataItemConfigChange ConfigChange { get; private set; }
        /// <summary>The id of the parent view. HexToString(uint64)-concatinated with each parent views, starting with the direct parent, formatted as a string</summary>
        public MessageDataItemViewID ViewID { get; private set; }

        /// <summary>Initialize internal structure of the MessageData with type</summary>
        /// <param name="messageTypeName">An string defining the type this Message</param>
        internal MessageDataViewItemChanged(string messageTypeName) : base(messageTypeName)
        {
            // All three items exist from construction. ViewID carries the concatenated chain of
            // parent IDs, starting with the direct parent view, and not just the single parent
            // view's ID.
            ConfigID = new MessageDataItemConfigID();
            ConfigChange = new MessageDataItemConfigChange();
            ViewID = new MessageDataItemViewID();
        }

        /// Iterates over all <see cref="MessageDataItem">MessageDataItems</see> that are members of MessageDataViewItemChanged.
        public override System.Collections.Generic.IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // The items are yielded as ConfigID, ConfigChange, ViewID. Anything that walks
                // BaseItems sees them in this order on every enumeration.
                yield return ConfigID;
                yield return ConfigChange;
                yield return ViewID;
            }
        }
    }
}
