using System.Collections.Generic;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataVideoWallPartChanged contains infomation about the change (ConfigChange) and id (ConfigID) of a config item, as well as the id (VideoWallID) of the video wall the item is related to.
    /// </summary>
    public class MessageDataVideoWallPartChanged : MessageData
    {
        /// <summary>
        /// The config id of the changed config item.
        /// </summary>
        public MessageDataItemConfigID ConfigID { get; private set; }

        /// <summary>
        /// The VideoWallID of the Video Wall to which the config item is related.
        /// </summary>
        public MessageDataItemVideoWallID VideoWallID { get; private set; }

        /// <summary>
        /// The change (added, removed or changed).
        /// </summary>
        public MessageDataItemConfigChange ConfigChange { get; private set; }

        internal MessageDataVideoWallPartChanged(
            string messageTypeName) : base(
                messageTypeName)
        {
            // Each item starts at its default; VideoWallID starts at Guid.Empty until it is set.
            this.ConfigID = new MessageDataItemConfigID();
            this.VideoWallID = new MessageDataItemVideoWallID();
            this.ConfigChange = new MessageDataItemConfigChange();
        }

        /// <summary>
        /// The MessageDataItems of the message.
        /// </summary>
        public override IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // All three items are enumerated, so AllDataItemsTouched needs VideoWallID to be
                // set as well as the config fields.
                yield return this.ConfigID as MessageDataItem;
                yield return this.VideoWallID as MessageDataItem;
                yield return this.ConfigChange as MessageDataItem;
            }
        }
    }
}
