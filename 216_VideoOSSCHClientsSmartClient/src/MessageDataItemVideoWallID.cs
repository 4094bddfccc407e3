using System;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This class represents a message item of type <c>Guid</c>.  The <c>Guid</c> represents
    /// a Video Wall ID.
    /// </summary>
    public class MessageDataItemVideoWallID : MessageDataItemGuid
    {
        /// <summary>
        /// The constant "VideoWallID", the registered name of this property in a message.
        /// This is a protocol type, not an Enum name in a particular client API.
        /// </summary>
        public const string KeyName = "VideoWallID";

        /// <summary>
        /// Constructer with specific value to use.
        /// </summary>
        /// <param name="value"></param>
        public MessageDataItemVideoWallID(Guid value) :
            base(KeyName, value)
        {
        }

        /// <summary>
        /// Default constructor - initializes <c>Value</c> with <c>DefaultValue</c>
        /// </summary>
        public MessageDataItemVideoWallID() :
            this(DefaultValue)
        {
        }
    }
}
