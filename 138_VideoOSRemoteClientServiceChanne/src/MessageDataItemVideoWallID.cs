using System;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataItemVideoWallID is used with MessageDataVideoWallPartChanged to hold the id of the related video wall.
    /// </summary>
    public class MessageDataItemVideoWallID : MessageDataItemGuid
    {
        /// <summary>
        /// MessageDataItem key.
        /// </summary>
        public const string KeyName = "VideoWallID";

        /// <summary>
        /// Creates a new MessageDataItemVideoWallID instance holding the value.
        /// </summary>
        /// <param name="value">The value to hold in the message data item.</param>
        public MessageDataItemVideoWallID(
            Guid value) : base(
                KeyName,
                value)
        { }

        /// <summary>
        /// Creates a new MessageDataItemVideoWallID instance holding the default value.
        /// </summary>
        public MessageDataItemVideoWallID()
            : this(DefaultValue)
        { }
    }
}
