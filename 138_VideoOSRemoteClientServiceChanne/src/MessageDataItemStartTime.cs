using System;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataItemStartTime is used with MessageDataMessageEdgeJobUpdated to hold the StartTime.
    /// </summary>
    public class MessageDataItemStartTime : MessageDataItemDateTime
    {
        /// <summary>
        /// MessageDataItem key.
        /// </summary>
        public const string KeyName = "StartTime";

        /// <summary>
        /// Creates a new MessageDataItemStartTime instance holding the value.
        /// </summary>
        /// <param name="value">The value to hold in the message data item.</param>
        public MessageDataItemStartTime(
            DateTime value) : base(
                KeyName,
                value)
        { }

        /// <summary>
        /// Creates a new MessageDataItemStartTime instance holding the default value.
        /// </summary>
        public MessageDataItemStartTime()
            : this(DefaultValue)
        { }
    }
}
