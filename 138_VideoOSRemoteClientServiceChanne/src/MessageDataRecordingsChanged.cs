using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Message sent when new recordings have been added for a camera.<br/>
    /// Use the <see cref="MessageDataRecordingsChanged"/> as the Data property of a <see cref="Message"/> to be sent or returned by <see cref="VideoOS.RemoteClient.ServiceChannel.MessageService.ReceivePollMessages"/>
    /// </summary>
    public class MessageDataRecordingsChanged : MessageData
    {
        /// <summary>The Identification of the device involved (HEX value as string)</summary>
        public MessageDataItemDeviceID DeviceId { get; private set; }
        /// <summary>The start time of the changed recordings</summary>
        public MessageDataItemStartTime StartTime { get; private set; }
        /// <summary>The end time of the changed recordings</summary>
        public MessageDataItemEndTime EndTime { get; private set; }

        /// <summary>Initialize internal structure of the MessageData with type</summary>
        /// <param name="messageTypeName">An string defining the type this Message</param>
        internal MessageDataRecordingsChanged(string messageTypeName) : base(messageTypeName)
        {
            // All three items are created up front, so none of them is ever null. The StartTime
            // and EndTime items are independent objects, and nothing in this class checks that
            // start comes before end.
            DeviceId = new MessageDataItemDeviceID();
            StartTime = new MessageDataItemStartTime();
            EndTime = new MessageDataItemEndTime();
        }

        /// Iterates over all <see cref="MessageDataItem">MessageDataItems</see> that are members of MessageDataRecordingsChanged.
        public override System.Collections.Generic.IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // Items come out in the order DeviceId, StartTime, EndTime. Each BaseItems
                // enumeration runs this iterator again and returns the same instances.
                yield return DeviceId;
                yield return StartTime;
                yield return EndTime;
            }
        }
    }
}
