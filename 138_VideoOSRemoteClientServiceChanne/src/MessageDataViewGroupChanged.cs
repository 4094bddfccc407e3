using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Message sent when a specific viewgroup has been modified.<br/>
    /// Use the <see cref="MessageDataViewGroupChanged"/> as the Data property of a <see cref="Message"/> to be sent or returned by <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/>
    /// </summary>
    public class MessageDataViewGroupChanged : MessageData
    {
        /// <summary>The guid of view group that has been modified is Hex64 formatted as a string</summary>
        public MessageDataItemConfigID ConfigID { get; private set; }
        /// <summary>Whether the view group itself has been changed or not</summary>
        public MessageDataItemConfigChange ConfigChange { get; private set; }
        /// <summary>The hierarchical ID for the view group that has been modified. HexToString(uint64)-concatinated with each parent views, starting with the direct parent, formatted as a string</summary>
        public MessageDataItemParentGroupID ParentGroupID { get; private set; }

        /// <summary>Initialize internal structure of the MessageData with type</summary>
        /// <param name="messageTypeName">An string defining the type this Message</param>
        internal MessageDataViewGroupChanged(string messageTypeName) : base(messageTypeName)
        {
            // The items are created eagerly and never become null. ParentGroupID holds the
            // concatenated chain of parent groups, starting with the direct parent, for the group
            // that changed.
            ConfigID = new MessageDataItemConfigID();
            ConfigChange = new MessageDataItemConfigChange();
            ParentGroupID = new MessageDataItemParentGroupID();
        }

        /// Iterates over all <see cref="MessageDataItem">MessageDataItems</see> that are members of MessageDataViewGroupChanged.
        public override System.Collections.Generic.IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // The items are yielded as ConfigID, ConfigChange, ParentGroupID, with the same
                // ordering pattern as view and view item data. A new item needs its own yield
                // return here.
                yield return ConfigID;
                yield return ConfigChange;
                yield return ParentGroupID;
            }
        }
    }
}
