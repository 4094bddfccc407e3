using System;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataItemEndTime is used with MessageDataMessageEdgeJobUpdated to hold the EndTime.
    /// </summary>
    public class MessageDataItemEndTime : MessageDataItemDateTime
    {
        /// <summary>
        /// MessageDataItem key.
        /// </summary>
        public const string KeyName = "EndTime";

        /// <summary>
        /// Creates a new MessageDataItemEndTime instance holding the value.
        /// </summary>
        /// <param name="value">The value to hold in the message data item.</param>
        public MessageDataItemEndTime(
            DateTime value)
            : base(
                KeyName,
                value)
        { }

        /// <summary>
        /// Creates a new MessageDataItemEndTime instance holding the default value.
        /// </summary>
        public MessageDataItemEndTime()
            : this(DefaultValue)
        { }
    }
}
