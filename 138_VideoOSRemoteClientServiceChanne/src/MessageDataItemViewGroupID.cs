using System;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataItemViewGroupID is used with MessageDataViewGroupChanged to hold the id of the changed ViewGroup.
    /// </summary>
    public class MessageDataItemViewGroupID : MessageDataItemGuid
    {
        /// <summary>
        /// MessageDataItem key.
        /// </summary>
        public const string KeyName = "ViewGroupID";
       
        /// <summary>
        /// Creates a new MessageDataItemViewGroupID instance holding the value.
        /// </summary>
        /// <param name="value">The value to hold in the message data item.</param>
        public MessageDataItemViewGroupID(
            Guid value) : base(
                KeyName,
                value)
        { }

        /// <summary>
        /// Creates a new MessageDataItemViewGroupID instance holding the default value.
        /// </summary>
        public MessageDataItemViewGroupID()
            : this(DefaultValue)
        { }
    }
}
