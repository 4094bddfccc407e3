using System;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataItemDeviceID holds the id of the device that a recordings, manual recording or edge job message is about.
    /// </summary>
    public class MessageDataItemDeviceID : MessageDataItemGuid
    {
        /// <summary>
        /// MessageDataItem key.
        /// </summary>
        public const string KeyName = "DeviceID";

        /// <summary>
        /// Creates a new MessageDataItemDeviceID instance holding the value.
        /// </summary>
        /// <param name="value">The value to hold in the message data item.</param>
        public MessageDataItemDeviceID(
            Guid value) : base(
                KeyName,
                value)
        { }

        /// <summary>
        /// Creates a new MessageDataItemDeviceID instance holding the default value.
        /// </summary>
        public MessageDataItemDeviceID()
            : this(DefaultValue)
        { }
    }
}
