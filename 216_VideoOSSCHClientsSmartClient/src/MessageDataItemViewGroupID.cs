using System;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This class represents a message item of type <c>Guid</c>.  The <c>Guid</c> represents
    /// a View Group ID.
    /// </summary>
    public class MessageDataItemViewGroupID : MessageDataItemGuid
    {
        /// <summary>
        /// The constant "ViewGroupID", the registered name of this property in a message.
        /// This is a protocol type, not an Enum name in a particular client API.
        /// </summary>
        public const string KeyName = "ViewGroupID";

        /// <summary>
        /// Constructer with specific value to use.
        /// </summary>
        /// <param name="value"></param>
        public MessageDataItemViewGroupID(Guid value) :
            base(KeyName, value)
        {
        }

        /// <summary>
        /// Default constructor - initializes <c>Value</c> with <c>DefaultValue</c>
        /// </summary>
        public MessageDataItemViewGroupID() :
            this(DefaultValue)
        {
        }
    }
}
