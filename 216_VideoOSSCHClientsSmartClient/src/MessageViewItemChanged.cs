using System;

namespace VideoOS.SCH.Clients.SmartClient
{

    /// <summary>
    /// This message indicates that an existing view item in a view group within a designated view layout has changed, added or removed.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For an XML representation of <c>MessageData</c>, see <c>MessageDataViewItemChanged</c>.
    /// </para><para>
    /// It is often combined with <c>ServerConnectionClosedException</c> which can be received.
    /// </para>
    /// </remarks>
    /// <seealso cref="MessageDataViewItemChanged" />
    public class MessageViewItemChanged : Message
    {
        /// <summary>
        /// The name of the message when it is registered.
        /// </summary>
        public const string TypeName = "ViewItemChanged";

        /// <summary>
        /// The data carries a ViewID next to the common ConfigID and ConfigChange.
        /// </summary>
        internal MessageViewItemChanged(int id, DateTime created) :
            base(id, TypeName, created, new MessageDataViewItemChanged(TypeName))
        {
        }

        /// <summary>
        /// Default constructor, which generates a message that can be sent.
        /// </summary>
        public MessageViewItemChanged() :
            this(-1, DateTime.UtcNow)
        {
        }

        /// <summary>
        /// Access to the <c>MessageDataViewItemChanged</c> associated with this message.
        /// </summary>
        /// <seealso cref="MessageDataViewItemChanged" />
        public MessageDataViewItemChanged Data
        {
            get
            {
                // The constructor always supplies this data type, so the cast always holds.
                return (MessageDataViewItemChanged)base.Data;
            }
        }
    }
}
