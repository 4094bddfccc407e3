using System.Collections.Generic;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataConfigItemChanged contains infomation about the change (ConfigChange) and id (ConfigID) of a config item.
    /// </summary>
    public class MessageDataConfigItemChanged : MessageData
    {
        /// <summary>
        /// The config id of the changed config item.
        /// </summary>
        public MessageDataItemConfigID ConfigID { get; private set; }

        /// <summary>
        /// The change (added, removed or changed).
        /// </summary>
        public MessageDataItemConfigChange ConfigChange { get; private set; }

        internal MessageDataConfigItemChanged(
            string messageTypeName) : base(
                messageTypeName)
        {
            // Both items start with their defaults and are marked as constructor values until the
            // service channel sets them.
            this.ConfigID = new MessageDataItemConfigID();
            this.ConfigChange = new MessageDataItemConfigChange();
        }

        /// <summary>
        /// The MessageDataItems of the message.
        /// </summary>
        public override IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // The items are yielded in this fixed order on every enumeration, and
                // TrySetDataItem and AllDataItemsTouched both depend on it.
                yield return this.ConfigID as MessageDataItem;
                yield return this.ConfigChange as MessageDataItem;
            }
        }
    }
}
