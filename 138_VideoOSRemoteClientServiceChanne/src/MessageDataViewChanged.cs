using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Message sent when a specific view has been modified.<br/>
    /// It also belongs to a view group, so it indicates that the view group has been modified too.<br/>
    /// Use the <see cref="MessageDataViewChanged"/> as the Data property of a <see cref="Message"/> to be sent or returned by <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/>
    /// </summary>
    public class MessageDataViewChanged : MessageData
    {
        /// <summary>The entity for the view that has been modified is Hex64 formatted as a string</summary>
        public MessageDataItemConfigID ConfigID { get; private set; }
        /// <summary>Whether the view itself has been changed or not</summary>
        public MessageDataItemConfigChange ConfigChange { get; private set; }
        /// <summary>The hierarchical ID for the view group containing the view, that has been modified. HexToString(uint64)-concatinated with each parent views, starting with the direct parent, formatted as a string</summary>
        public MessageDataItemViewGroupID ViewGroupID { get; private set; }

        /// <summary>Initialize internal structure of the MessageData with type</summary>
        /// <param name="messageTypeName">An string defining the type this Message</param>
        internal MessageDataViewChanged(string messageTypeName) : base(messageTypeName)
        {
            // All three items are created here, so ConfigID, ConfigChange and ViewGroupID are
            // never null. ViewGroupID is a concatenated chain of group IDs that starts with the
            // direct parent, so it is a hierarchy and not a single ID.
            ConfigID = new MessageDataItemConfigID();
            ConfigChange = new MessageDataItemConfigChange();
            ViewGroupID = new MessageDataItemViewGroupID();
        }

        /// Iterates over all <see cref="MessageDataItem">MessageDataItems</see> that are members of MessageDataViewChanged.
        public override System.Collections.Generic.IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // The items are yielded as ConfigID, ConfigChange, ViewGroupID. The view group and
                // view item data yield their items in the same pattern, with the parent reference
                // last.
                yield return ConfigID;
                yield return ConfigChange;
                yield return ViewGroupID;
            }
        }
    }
}
