using System.Collections.Generic;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataDeviceChanged contains data about a device that has been added, removed or changed.
    /// </summary>
    public class MessageDataDeviceChanged : MessageData
    {
        /// <summary>
        /// The config id of the changed device.
        /// </summary>
        public MessageDataItemConfigID ConfigID { get; private set; }

        /// <summary>
        /// The change (added, removed or changed).
        /// </summary>
        public MessageDataItemConfigChange ConfigChange { get; private set; }

        /// <summary>
        /// The type of the changed device.
        /// </summary>
        public MessageDataItemDeviceType DeviceType { get; private set; }

        internal MessageDataDeviceChanged(
            string messageTypeName) : base(
                messageTypeName)
        {
            // DeviceType starts as Camera, so read AllDataItemsTouched before treating it as the
            // real device type.
            ConfigID = new MessageDataItemConfigID();
            ConfigChange = new MessageDataItemConfigChange();
            DeviceType = new MessageDataItemDeviceType();
        }

        /// <summary>
        /// The MessageDataItems of the message.
        /// </summary>
        public override IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // The three items are listed once each, so a key can match only one item.
                yield return ConfigID as MessageDataItem;
                yield return ConfigChange;
                yield return DeviceType;
            }
        }
    }
}
