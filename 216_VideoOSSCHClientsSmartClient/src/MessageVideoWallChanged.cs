using System;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This message indicates that an existing Video Wall has changed, added or removed.
    /// </summary>
    /// <remarks>
    /// <para>
    /// It is often combined with <c>ServerConnectionClosedException</c> which can be received.
    /// </para>
    /// </remarks>
    /// <seealso cref="MessageDataConfigItemChanged" />
    public class MessageVideoWallChanged : Message
    {
        /// <summary>
        /// The name of the message when it is registered.
        /// </summary>
        public const string TypeName = "VideoWallChanged";

        /// <summary>
        /// The data type used here is MessageDataConfigItemChanged, not the video-wall-part shape
        /// that the preset message uses.
        /// </summary>
        internal MessageVideoWallChanged(int id, DateTime created) :
            base(id, TypeName, created, new MessageDataConfigItemChanged(TypeName))
        {
        }

        /// <summary>
        /// Default constructor, which generates a message that can be sent.
        /// </summary>
        public MessageVideoWallChanged() :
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
                // This cast matches the data the constructor built.
                return (MessageDataConfigItemChanged)base.Data;
            }
        }
    }
}
