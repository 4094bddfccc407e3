using System.Collections.Generic;

namespace VideoOS.SCH.Clients.SmartClient
{

    /// <summary>
    /// This class represents the message item data for View Group Changed
    /// </summary>
    /// This message is sent when a device view group in the configuration has changed (add, delete, change)
    public class MessageDataViewGroupChanged : MessageData
    {
        /// <summary>
        /// Access to the property <c>ConfigID</c> in this message.
        /// You can modify the contents of the property using this object.
        /// </summary>
        public MessageDataItemConfigID ConfigID { get; private set; }

        /// <summary>
        /// Access to the property <c>ConfigChange</c> in this message.
        /// You can modify the contents of the property using this object.
        /// </summary>
        public MessageDataItemConfigChange ConfigChange { get; private set; }

        /// <summary>
        /// Access to the property <c>ParentGroupID</c> in this message.
        /// You can modify the contents of the property using this object.
        /// </summary>
        public MessageDataItemParentGroupID ParentGroupID { get; private set; }

        /// <summary>
        /// ParentGroupID starts as Guid.Empty, as ConfigID does, until it is filled from a received
        /// message.
        /// </summary>
        internal MessageDataViewGroupChanged(string messageTypeName) : base(messageTypeName)
        {
            ConfigID = new MessageDataItemConfigID();
            ConfigChange = new MessageDataItemConfigChange();
            ParentGroupID = new MessageDataItemParentGroupID();
        }


        /// <summary>
        /// Collect all MessageDataItemXXX objects defined in this message
        /// </summary>
        public override IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // The lazy iterator returns the live item objects in this order each time it is
                // called.
                yield return ConfigID;
                yield return ConfigChange;
                yield return ParentGroupID;
            }
        }
    }
}
