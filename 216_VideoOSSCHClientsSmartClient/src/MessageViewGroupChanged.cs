using System;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This message indicates that an existing view in a ViewLayout and ViewLayoutGroup has changed.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For an XML representation of <c>MessageData</c>, see <c>MessageDataViewGroupChanged</c>.
    /// </para><para>
    /// It is often combined with <c>ServerConnectionClosedException</c> which can be received.
    /// </para>
    /// </remarks>
    /// <seealso cref="MessageDataViewGroupChanged" />
    public class MessageViewGroupChanged : Message
    {
        /// <summary>
        /// The name of the message when it is registered.
        /// </summary>
        public const string TypeName = "ViewGroupChanged";

        /// <summary>
        /// The data carries a ParentGroupID item next to ConfigID and ConfigChange.
        /// </summary>
        internal MessageViewGroupChanged(int id, DateTime created) :
            base(id, TypeName, created, new MessageDataViewGroupChanged(TypeName))
        {
        }

        /// <summary>
        /// Default constructor, which generates a message that can be sent.
        /// </summary>
        public MessageViewGroupChanged() :
            this(-1, DateTime.UtcNow)
        {
        }

        /// <summary>
        /// Access to the <c>MessageDataViewGroupChanged</c> associated with this message.
        /// </summary>
        /// <seealso cref="MessageDataViewGroupChanged" />
        public MessageDataViewGroupChanged Data
        {
            get
            {
                // This cast matches the data object the constructor built.
                return (MessageDataViewGroupChanged)base.Data;
            }
        }
    }
}
