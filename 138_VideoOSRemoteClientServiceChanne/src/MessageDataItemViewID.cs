using System;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataItemViewID is used with MessageDataViewChanged to hold the id of the changed View.
    /// </summary>
    public class MessageDataItemViewID : MessageDataItemGuid
    {
        /// <summary>
        /// MessageDataItem key.
        /// </summary>
        public const string KeyName = "ViewID";

        /// <summary>
        /// Creates a new MessageDataItemViewID instance holding the value.
        /// </summary>
        /// <param name="value">The value to hold in the message data item.</param>
        public MessageDataItemViewID(
            Guid value) : base(
                KeyName,
                value)
        { }

        /// <summary>
        /// Creates a new MessageDataItemViewID instance holding the default value.
        /// </summary>
        public MessageDataItemViewID()
            : this(DefaultValue)
        { }
    }
}
