using System;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// This class represents a message item of type <c>Guid</c>.  The <c>Guid</c> represents
    /// a Configuration ID.
    /// </summary>
    public class MessageDataItemConfigID : MessageDataItemGuid
    {
        /// <summary>
        /// The constant "ConfigID", the registered name of this property in a message.
        /// This is a protocol type, not an Enum name in a particular client API.
        /// </summary>
        public const string KeyName = "ConfigID";

        /// <summary>
        /// Constructer with specific value to use.
        /// </summary>
        /// <param name="value"></param>
        public MessageDataItemConfigID(Guid value) :
            base(KeyName, value)
        {
        }

        /// <summary>
        /// Default constructor - initializes <c>Value</c> with <c>DefaultValue</c>
        /// </summary>
        public MessageDataItemConfigID() :
            this(DefaultValue)
        {
        }
    }
}
