using System;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This is a message that is not recognized by the Smart Client API <c>SmartClient</c>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Messages that are not explicitly defined in the <c>SmartClient</c> API are returned as <c>MessageGeneric</c>.
    /// This class contains data that is output in form of <c>MessageDataItemString</c> items.
    /// These own message item type is used instead of one of the other more strongly typed message items since it is 
    /// not known specifically what kind of data this message contains.
    /// </para>
    /// <para>
    /// This message represents a generalized form of a message and the user code has to perform type checking on each
    /// element in the message.  If the msg data is of a specific known type, use the corresponding API message.
    /// </para><para>
    /// For an XML representation of a <c>MessageData</c>, see <c>MessageDataGeneric</c>.
    /// </para><para>
    /// It is often combined with <c>ServerConnectionClosedException</c> which can be received.
    /// </para>
    /// </remarks>
    /// <seealso cref="MessageDataGeneric" />
    public class MessageGeneric : Message
    {
        /// <summary>
        /// The type name is not known ahead of time here, so it is passed both to the message and
        /// to its data.
        /// </summary>
        internal MessageGeneric(string messageTypeName, int id, DateTime created) :
            base(id, messageTypeName, created, new MessageDataGeneric(messageTypeName))
        {
        }

        /// <summary>
        /// Default constructor - generates a valid message
        /// </summary>
        /// <param name="messageTypeName">Used when sending a message.</param>
        public MessageGeneric(string messageTypeName) :
            this(messageTypeName, -1, DateTime.UtcNow)
        {
        }

        /// <summary>
        /// Access to the <c>MessageDataGeneric</c> associated with this message.
        /// </summary>
        /// <seealso cref="MessageDataGeneric" />
        public MessageDataGeneric Data
        {
            get
            {
                // The constructor always supplies MessageDataGeneric, so this cast always holds.
                return (MessageDataGeneric)base.Data;
            }
        }
    }
}
