using System.Collections.Generic;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Data for the MessageEdgeJobUpdated.
    /// </summary>
    public class MessageDataMessageEdgeJobUpdated : MessageData
    {
        /// <summary>
        /// Gets the device ID of the device.
        /// </summary>
        public MessageDataItemDeviceID DeviceId { get; }

        /// <summary>
        /// Gets the start time of the export/delete/set job.
        /// </summary>
        public MessageDataItemStartTime StartTime { get; }

        /// <summary>
        /// Gets the end time of the export/delete job.
        /// </summary>
        public MessageDataItemEndTime EndTime { get; }

        internal MessageDataMessageEdgeJobUpdated(
            string messageTypeName) : base(
                messageTypeName)
        {
            // The start and end times start at the DateTime item default until the channel sets
            // them.
            DeviceId = new MessageDataItemDeviceID();
            StartTime = new MessageDataItemStartTime();
            EndTime = new MessageDataItemEndTime();
        }

        /// <summary>
        /// The MessageDataItems of the message.
        /// </summary>
        public override IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // All three items must be set before AllDataItemsTouched reports true.
                yield return DeviceId;
                yield return StartTime;
                yield return EndTime;
            }
        }
    }
}
