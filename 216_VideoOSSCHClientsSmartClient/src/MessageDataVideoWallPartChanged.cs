using System.Collections.Generic;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    ///  This class represents the message item data for Video Wall Part Updated
    /// </summary>
    public class MessageDataVideoWallPartChanged : MessageData
    {
        /// <summary>
        /// Access to the property <c>ConfigID</c> in this message.
        /// You can modify the contents of the property using this object.
        /// </summary>
        public MessageDataItemConfigID ConfigID { get; private set; }

        /// <summary>
        /// Access to the property <c>VideoWalllID</c> in this message.
        /// You can modify the contents of the property using this object.
        /// </summary>
        public MessageDataItemVideoWallID VideoWallID { get; private set; }

        /// <summary>
        /// Access to the property <c>ConfigChange</c> in this message.
        /// You can modify the contents of the property using this object.
        /// </summary>
        public MessageDataItemConfigChange ConfigChange { get; private set; }
       
        /// <summary>
        /// The type name is passed in because several message classes share this data shape under
        /// different names.
        /// </summary>
        internal MessageDataVideoWallPartChanged(string messageTypeName) :
            base(messageTypeName)
        {
            // Each item starts at its default, Guid.Empty or Updated, so a new message always
            // carries all three keys.
            ConfigID = new MessageDataItemConfigID();
            VideoWallID = new MessageDataItemVideoWallID();
            ConfigChange = new MessageDataItemConfigChange();
        }

        /// <summary>
        /// Collect all MessageDataItemXXX objects defined in this message
        /// </summary>
        public override IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // The yield order here fixes the order in which the items are listed to generic
                // code.
                yield return ConfigID;
                yield return VideoWallID;
                yield return ConfigChange;
            }
        }
    }
}
