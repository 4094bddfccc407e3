using System;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This message indicates that an existing Video Wall Preset has changed, added or removed.
    /// </summary>
    /// <remarks>
    /// <para>
    /// It is often combined with <c>ServerConnectionClosedException</c> which can be received.
    /// </para>
    /// </remarks>
    /// <seealso cref="MessageDataVideoWallPartChanged" />
    public class MessageVideoWallPresetChanged : Message
    {
        /// <summary>
        /// The name of the message when it is registered.
        /// </summary>
        public const string TypeName = "VideoWallPresetChanged";

        /// <summary>
        /// The data uses the shared video-wall-part shape with this message's type name.
        /// </summary>
        internal MessageVideoWallPresetChanged(int id, DateTime created) :
            base(id, TypeName, created, new MessageDataVideoWallPartChanged(TypeName))
        {
        }

        /// <summary>
        /// Default constructor, which generates a message that can be sent.
        /// </summary>
        public MessageVideoWallPresetChanged() :
            this(-1, DateTime.UtcNow)
        {
        }

        /// <summary>
        /// Access to the <c>MessageDataVideoWallPartChanged</c> associated with this message.
        /// </summary>
        public MessageDataVideoWallPartChanged Data
        {
            get
            {
                // The constructor always supplies this data type, so the cast cannot fail.
                return (MessageDataVideoWallPartChanged)base.Data;
            }
        }
    }
}
