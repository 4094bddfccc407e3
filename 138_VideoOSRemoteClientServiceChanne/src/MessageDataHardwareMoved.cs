using System.Collections.Generic;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataHardwareMoved contains data about the hardwares, recording servers id's and the config change all relevant to consider for this message.
    /// </summary>
    public class MessageDataHardwareMoved : MessageData
    {
        /// <summary>
        /// The hardware id of the hardware which has moved.
        /// </summary>
        public MessageDataItemConfigID HardwareId { get; private set; }

        /// <summary>
        /// The config change of this message. Can be either added or changed.
        /// </summary>
        public MessageDataItemConfigChange ConfigChange { get; private set; }

        /// <summary>
        /// The recording server id of the recording server from which the device has been moved.
        /// </summary>
        public MessageDataItemFromRecordingServerID SourceRecordingServerId { get; private set; }

        /// <summary>
        /// The recording server id of the recording server to which the device has been moved.
        /// </summary>
        public MessageDataItemToRecordingServerID DestinationRecordingServerId { get; private set; }

        internal MessageDataHardwareMoved(
            string messageTypeName) : base(
                messageTypeName)
        {
            // HardwareId is a config id item, so its key is the config id key and not a
            // hardware-specific one.
            HardwareId = new MessageDataItemConfigID();
            ConfigChange = new MessageDataItemConfigChange();
            // Both server ids start as Guid.Empty and count as unset until they are assigned.
            SourceRecordingServerId = new MessageDataItemFromRecordingServerID();
            DestinationRecordingServerId = new MessageDataItemToRecordingServerID();
        }

        /// <summary>
        /// The MessageDataItems of the message.
        /// </summary>
        public override IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // This order is used when a key is matched; all four items must be set for
                // AllDataItemsTouched to be true.
                yield return HardwareId;
                yield return ConfigChange;
                yield return SourceRecordingServerId;
                yield return DestinationRecordingServerId;
            }
        }
    }
}
