using System.Collections.Generic;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This class represents the message item data for Device Changed
    /// </summary>
    /// This message is sent when a device in the configuration has changed.
    public class MessageDataDeviceChanged : MessageData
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
        /// Access to the property <c>DeviceType</c> in this message.
        /// You can modify the contents of the property using this object.
        /// </summary>
        public MessageDataItemDeviceType DeviceType { get; private set; }

        /// <summary>
        /// The items start at their defaults, Guid.Empty, Updated and Camera, so every key is
        /// present from the start.
        /// </summary>
        internal MessageDataDeviceChanged(string messageTypeName) :
            base(messageTypeName)
        {
            ConfigID = new MessageDataItemConfigID();
            ConfigChange = new MessageDataItemConfigChange();
            DeviceType = new MessageDataItemDeviceType();
        }

        /// <summary>
        /// Collect all MessageDataItemXXX objects defined in this message
        /// </summary>
        public override IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // The items are produced lazily in this fixed order each time the property is
                // enumerated.
                yield return ConfigID;
                yield return ConfigChange;
                yield return DeviceType;
            }
        }
    }
}
