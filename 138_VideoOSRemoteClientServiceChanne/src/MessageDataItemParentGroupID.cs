using System;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataItemParentGroupID is used in device messages to hold the id of the parent hw device.
    /// </summary>
    public class MessageDataItemParentGroupID : MessageDataItemGuid
    {
        /// <summary>
        /// MessageDataItem key.
        /// </summary>
        public const string KeyName = "ParentGroupID";

        /// <summary>
        /// Creates a new MessageDataItemParentGroupID instance holding the value.
        /// </summary>
        /// <param name="value">The value to hold in the message data item.</param>
        public MessageDataItemParentGroupID(
            Guid value)
            : base(
                KeyName,
                value)
        { }

        /// <summary>
        /// Creates a new MessageDataItemParentGroupID instance holding the default value.
        /// </summary>
        public MessageDataItemParentGroupID()
            : this(DefaultValue)
        { }
    }
}
