using System;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataItemToRecordingServerID is used with HardwareMoved messages to hold the id of the recording server to which the device was moved.
    /// </summary>
    public class MessageDataItemToRecordingServerID : MessageDataItemGuid
    {
        /// <summary>
        /// MessageDataItem key.
        /// </summary>
        public const string KeyName = "ToRecordingServerId";

        /// <summary>
        /// Creates a new MessageDataItemToRecordingServerID instance holding the value.
        /// </summary>
        /// <param name="value">The value to hold in the message data item.</param>
        public MessageDataItemToRecordingServerID(
            Guid value) : base(
                KeyName,
                value)
        { }

        /// <summary>
        /// Creates a new MessageDataItemToRecordingServerID instance holding the default value.
        /// </summary>
        public MessageDataItemToRecordingServerID()
            : this(DefaultValue)
        { }
    }
}
