using System;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This message indicates that an existing view in a ViewLayout within a designated ViewGroup has changed, added or removed.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For an XML representation of <c>MessageData</c>, see <c>MessageDataViewChanged</c>.
    /// </para><para>
    /// It is often combined with <c>ServerConnectionClosedException</c> which can be received.
    /// </para>
    /// </remarks>
    /// <seealso cref="MessageDataViewChanged" />
    public class MessageViewChanged : Message
    {
        /// <summary>
        /// The name of the message when it is registered.
        /// </summary>
        public const string TypeName = "ViewChanged";

        /// <summary>
        /// Received messages come in with their id and time; the data shape is view-specific.
        /// </summary>
        internal MessageViewChanged(int id, DateTime created) :
            base(id, TypeName, created, new MessageDataViewChanged(TypeName))
        {
        }

        /// <summary>
        /// Default constructor, which generates a message that can be sent.
        /// </summary>
        public MessageViewChanged() :
            this(-1, DateTime.UtcNow)
        {
        }

        /// <summary>
        /// Access to the <c>MessageDataViewChanged</c> associated with this message.
        /// </summary>
        /// <seealso cref="MessageDataViewChanged" />
        public MessageDataViewChanged Data
        {
            get
            {
                // The cast always succeeds because the constructor fixes the data type.
                return (MessageDataViewChanged)base.Data;
            }
        }
    }
}
