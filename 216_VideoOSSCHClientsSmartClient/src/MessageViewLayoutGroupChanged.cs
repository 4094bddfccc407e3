using System;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This message indicates that an existing view layout group has changed, added or removed.
    /// </summary>
    /// <remarks>
    /// <para>
    /// It is often combined with <c>ServerConnectionClosedException</c> which can be received.
    /// </para>
    /// </remarks>
    /// <seealso cref="MessageDataConfigItemChanged" />
    public class MessageViewLayoutGroupChanged : Message
    {
        /// <summary>
        /// The name of the message when it is registered.
        /// </summary>
        public const string TypeName = "ViewLayoutGroupChanged";

        /// <summary>
        /// The data is the shared config-item-changed shape, with this class's type name.
        /// </summary>
        internal MessageViewLayoutGroupChanged(int id, DateTime created) :
            base(id, TypeName, created, new MessageDataConfigItemChanged(TypeName))
        {
        }

        /// <summary>
        /// Default constructor, which generates a message that can be sent.
        /// </summary>
        public MessageViewLayoutGroupChanged() :
            this(-1, DateTime.UtcNow)
        {
        }


        /// <summary>
        /// Access to the <c>MessageDataConfigItemChanged</c> associated with this message.
        /// </summary>
        public MessageDataConfigItemChanged Data
        {
            get
            {
                // This cast matches the data object the constructor built.
                return (MessageDataConfigItemChanged)base.Data;
            }
        }
    }
}
