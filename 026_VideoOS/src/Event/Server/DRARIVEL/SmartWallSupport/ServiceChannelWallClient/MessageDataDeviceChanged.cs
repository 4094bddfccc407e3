using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.SCH.Base;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// Class handling configuration change notification for devices.
    /// See also <see cref="MessageDataDeviceType"/>.
    /// </summary>
    public class MessageDataDeviceChanged : MessageData
    {
        /// <summary>
        /// Get config ID.
        /// </summary>
        public MessageDataItemConfigID ConfigID { get; private set; }
        /// <summary>
        /// Get config change descriptor.
        /// </summary>
        public MessageDataItemConfigChange ConfigChange { get; private set; }
        /// <summary>
        /// Get device type.
        /// </summary>
        public MessageDataItemDeviceType DeviceType { get; private set; }

        /// <summary>
        /// Items are created empty here and filled later through TrySetDataItem; each one must also
        /// be yielded by BaseItems, or it is never sent, copied or checked.
        /// </summary>
        internal MessageDataDeviceChanged(string messageTypeName) : base(messageTypeName)
        {
            ConfigID = new MessageDataItemConfigID();
            ConfigChange = new MessageDataItemConfigChange();
            DeviceType = new MessageDataItemDeviceType();
        }

        /// <summary>
        /// Get all message data items associated with the class.
        /// </summary>
        public override IEnumerable<MessageDataItem> BaseItems
        {
            get 
            {
                // The order of yields is the order in which items are added to an outgoing generic
                // message.
                yield return ConfigID;
                yield return ConfigChange;
                yield return DeviceType;
            }
        }
    }
}
