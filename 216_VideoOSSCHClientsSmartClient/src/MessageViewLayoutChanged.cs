using System;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This message indicates that an existing view layout has changed, added or removed.
    /// </summary>
    /// <remarks>
    /// <para>
    /// It is often combined with <c>ServerConnectionClosedException</c> which can be received.
    /// </para>
    /// </remarks>
    /// <seealso cref="MessageDataConfigItemChanged" />
    public class MessageViewLayoutChanged : Message
    {
        /// <summary>
        /// The name of the message when it is registered.
        /// </summary>
        public const string TypeName = "ViewLayoutChanged";

        /// <summary>
        /// The data shape is the same config-item-changed data used by the video wall and layout
        /// group messages.
        /// </summary>
        internal MessageViewLayoutChanged(int id, DateTime created) :
            base(id, TypeName, created, new MessageDataConfigItemChanged(TypeName))
        {
        }

        /// <summary>
        /// Default constructor, which generates a message that can be sent.
        /// </summary>
        public MessageViewLayoutChanged() :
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
                // The cast matches the constructor's data.
                return (MessageDataConfigItemChanged)base.Data;
            }
        }
    }
}
