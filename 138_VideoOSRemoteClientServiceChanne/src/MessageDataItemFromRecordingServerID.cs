using System;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataItemFromRecordingServerID is used with HardwareMoved messages to hold the id of the recording server from which the device was moved.
    /// </summary>
    public class MessageDataItemFromRecordingServerID : MessageDataItemGuid
    {
        /// <summary>
        /// MessageDataItem key.
        /// </summary>
        public const string KeyName = "FromRecordingServerId";

        /// <summary>
        /// Creates a new MessageDataItemFromRecordingServerID instance holding the value.
        /// </summary>
        /// <param name="value">The value to hold in the message data item.</param>
        public MessageDataItemFromRecordingServerID(
            Guid value) : base(
                KeyName,
                value)
        { }

        /// <summary>
        /// Creates a new MessageDataItemFromRecordingServerID instance holding the default value.
        /// </summary>
        public MessageDataItemFromRecordingServerID()
            : this(DefaultValue)
        { }
    }
}
