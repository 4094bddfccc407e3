using System;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Sent by the servicechannel when a hardware device has moved from one Recording Server to another.
    /// </summary>
    public class MessageHardwareMoved : Message
    {
        /// <summary>
        /// The type of message.
        /// </summary>
        public const string TypeName = "HardwareMoved";

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="id">The id of the message.</param>
        /// <param name="created">The Created time structured as Utc time of an external message.</param>
        internal MessageHardwareMoved(
            int id,
            DateTime created)
            : base(
                id,
                TypeName,
                created,
                new MessageDataHardwareMoved(TypeName))
        { }

        /// <summary>
        /// Public constructor used for external messages for clients that subscribe to the message in the servicechannel.
        /// </summary>
        public MessageHardwareMoved()
            : this(-1, DateTime.UtcNow)
        { }

        /// <summary>
        /// The message data.
        /// </summary>
        public new MessageDataHardwareMoved Data
        {
            get
            {
                // The cast holds because both constructors create a MessageDataHardwareMoved.
                return (MessageDataHardwareMoved)(base.Data);
            }
        }
    }
}
