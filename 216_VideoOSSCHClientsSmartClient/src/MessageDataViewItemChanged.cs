using System.Collections.Generic;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This class represents the message item data for View Item Changed
    /// </summary>
    /// This message is sent when a view item in the configuration has changed (add, delete, change)
    public class MessageDataViewItemChanged : MessageData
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
        /// Access to the property <c>ViewID</c> in this message.
        /// You can modify the contents of the property using this object.
        /// </summary>
        public MessageDataItemViewID ViewID { get; private set; }

        /// <summary>
        /// ViewID starts as Guid.Empty and ConfigChange starts as Updated.
        /// </summary>
        internal MessageDataViewItemChanged(string messageTypeName) :
            base(messageTypeName)
        {
            ConfigID = new MessageDataItemConfigID();
            ConfigChange = new MessageDataItemConfigChange();
            ViewID = new MessageDataItemViewID();
        }

        /// <summary>
        /// Collect all MessageDataItemXXX objects defined in this message
        /// </summary>
        public override IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // The order is fixed and the same instances as the typed properties are yielded.
                yield return ConfigID;
                yield return ConfigChange;
                yield return ViewID;
            }
        }
    }
}
