using System;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageGeneric gives the ability to broadcast a generic signal.
    /// </summary>
    /// <remarks>Can be used in producer/consumer implementations.</remarks>
    public class MessageGeneric : Message
    {        
        /// <summary>
        /// Internal constructor used for construction in the servicechannel.
        /// </summary>
        /// <param name="messageTypeName">The message type name of this message.</param>
        /// <param name="id">The id of the message.</param>
        /// <param name="created">The Created time structured as UTC time of an external message.</param>
        internal MessageGeneric(
            string messageTypeName,
            int id,
            DateTime created)
            : base(
                id,
                messageTypeName,
                created,
                new MessageDataGeneric(messageTypeName))
        { }

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="messageTypeName">The message type name.</param>
        public MessageGeneric(
            string messageTypeName)
            : this(
                messageTypeName,
                -1,
                DateTime.UtcNow)
        { }

        /// <summary>
        /// The message data.
        /// </summary>
        public new MessageDataGeneric Data
        {
            get
            {
                // The cast holds because the base data is always created as a MessageDataGeneric.
                return (MessageDataGeneric)(base.Data);
            }
        }
    }
}
