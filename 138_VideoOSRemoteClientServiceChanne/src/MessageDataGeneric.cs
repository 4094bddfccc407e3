using System.Collections.Generic;
using System.Linq;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataGeneric contains data that is specific to the MessageGeneric message.
    /// </summary>
    public class MessageDataGeneric : MessageData
    {
        /// <summary>
        /// The MessageDataItemStrings of this MessageDataGeneric.
        /// </summary>
        public List<MessageDataItemString> Items { get; private set; }

        /// <summary>
        /// Creates a new MessageDataGeneric with a reference to the MessageTypeName of the parent message.
        /// </summary>
        /// <remarks>
        /// This overload is to inform the MessageData instance which message type it belongs to.
        /// </remarks>
        /// <param name="messageTypeName">The type of the message to which this message data belongs.</param>
        internal MessageDataGeneric(
            string messageTypeName) : base(
                messageTypeName)
        {
            // The list starts empty, so AllDataItemsTouched is true until an item created with its
            // constructor value is added.
            this.Items = new List<MessageDataItemString>();
        }

        /// <summary>
        /// The MessageDataItems of the message.
        /// </summary>
        public override IEnumerable<MessageDataItem> BaseItems { get { return this.Items.Cast<MessageDataItem>(); } }
    }
}
