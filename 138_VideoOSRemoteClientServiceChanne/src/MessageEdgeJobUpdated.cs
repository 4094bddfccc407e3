using System;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Sent by the servicechannel when an edge job is updated on a Recording Server.
    /// </summary>
    public class MessageEdgeJobUpdated : Message
    {
        /// <summary>
        /// The type of message.
        /// </summary>
        public const string TypeName = "EdgeJobUpdated";

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="id">The id of the message.</param>
        /// <param name="created">The Created time structured as Utc time of an external message.</param>
        internal MessageEdgeJobUpdated(
            int id,
            DateTime created)
            : base(
                id,
                TypeName,
                created,
                new MessageDataMessageEdgeJobUpdated(TypeName))
        { }

        /// <summary>
        /// Public constructor used for external messages for clients that subscribe to the message in the servicechannel.
        /// </summary>
        public MessageEdgeJobUpdated()
            : this(-1, DateTime.UtcNow)
        { }

        /// <summary>
        /// The message data.
        /// </summary>
        public new MessageDataMessageEdgeJobUpdated Data
        {
            get
            {
                // The cast holds because both constructors create a
                // MessageDataMessageEdgeJobUpdated.
                return (MessageDataMessageEdgeJobUpdated)(base.Data);
            }
        }
    }
}
