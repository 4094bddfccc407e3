using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Message sent when manual recording state has changed on a recording server.<br/>
    /// Use the <see cref="MessageDataManualRecordingStateChanged"/> as the Data property of a <see cref="Message"/> to be sent or returned by <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/>
    /// </summary>
    public class MessageDataManualRecordingStateChanged : MessageData
    {
        /// <summary>The ID of the camera that was changed, as a hex string</summary>
        public MessageDataItemDeviceID DeviceId { get; private set; }
        /// <summary>The new manual recording state</summary>
        public MessageDataItemManualRecordingState ManualRecordingState { get; private set; }

        /// <summary>Initialize internal structure of the MessageData with type</summary>
        /// <param name="messageTypeName">An string defining the type this Message</param>
        internal MessageDataManualRecordingStateChanged(string messageTypeName) : base(messageTypeName)
        {
            // Every item is created here, so DeviceId and ManualRecordingState are never null once
            // the constructor returns. Their setters are private, so the instances stay the same
            // for the life of the message data.
            DeviceId = new MessageDataItemDeviceID();
            ManualRecordingState = new MessageDataItemManualRecordingState();
        }

        /// Iterates over all <see cref="MessageDataItem">MessageDataItems</see> that are members of MessageDataManualRecordingStateChanged.
        public override System.Collections.Generic.IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // BaseItems yields DeviceId first and then ManualRecordingState. A new property is
                // left out of BaseItems unless it gets its own yield return here.
                yield return DeviceId;
                yield return ManualRecordingState;
            }
        }
    }
}
