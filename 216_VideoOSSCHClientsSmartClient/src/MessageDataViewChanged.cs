using System.Collections.Generic;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This class represents the message item data for View Changed
    /// </summary>
    public class MessageDataViewChanged : MessageData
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
        /// Access to the property <c>ViewGroupID</c> in this message.
        /// You can modify the contents of the property using this object.
        /// </summary>
        public MessageDataItemViewGroupID ViewGroupID { get; private set; }

        /// <summary>
        /// The items start at Guid.Empty and Updated, so all three keys exist before any data comes
        /// in.
        /// </summary>
        internal MessageDataViewChanged(string messageTypeName) :
            base(messageTypeName)
        {
            ConfigID = new MessageDataItemConfigID();
            ConfigChange = new MessageDataItemConfigChange();
            ViewGroupID = new MessageDataItemViewGroupID();
        }

        /// <summary>
        /// Collect all MessageDataItemXXX objects defined in this message
        /// </summary>
        public override IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // These are the same item instances the properties return, so changes made through
                // them show up here.
                yield return ConfigID;
                yield return ConfigChange;
                yield return ViewGroupID;
            }
        }
    }
}
