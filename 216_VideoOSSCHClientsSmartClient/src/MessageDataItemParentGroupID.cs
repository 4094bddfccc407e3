using System;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This class represents a message item of type <c>Guid</c>.  The <c>Guid</c> represents
    /// a Parent Group ID.
    /// </summary>
    public class MessageDataItemParentGroupID : MessageDataItemGuid
    {
        /// <summary>
        /// The constant "ParentGroupID", the registered name of this property in a message.
        /// This is a protocol type, not an Enum name in a particular client API.
        /// </summary>
        public const string KeyName = "ParentGroupID";

        /// <summary>
        /// Constructer with specific value to use.
        /// </summary>
        /// <param name="value"></param>
        public MessageDataItemParentGroupID(Guid value) :
            base(KeyName, value)
        {

        }

        /// <summary>
        /// Default constructor - initializes <c>Value</c> with <c>DefaultValue</c>
        /// </summary>
        public MessageDataItemParentGroupID() :
            this(DefaultValue)
        {

        }
    }
}
