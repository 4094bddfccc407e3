using System;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// The message indicates that an existing monitor in the Video Wall configuration has changed, added or removed.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For an XML representation of <c>MessageData</c>, see <c>MessageDataVideoWallPartChanged</c>.
    /// </para><para>
    /// It is often combined with <c>ServerConnectionClosedException</c> which can be received.
    /// </para>
    /// </remarks>
    /// <seealso cref= "MessageDataVideoWallPartChanged" />
    public class MessageMonitorChanged : Message
    {
        /// <summary>
        /// The name of the message when it is registered.
        /// </summary>
        public const string TypeName = "MonitorChanged";

        /// <summary>
        /// The data is the shared video-wall-part shape, created under this message's own type
        /// name.
        /// </summary>
        internal MessageMonitorChanged(int id, DateTime created) :
            base(id, TypeName, created, new MessageDataVideoWallPartChanged(TypeName))
        {
        }

        /// <summary>
        /// Default constructor, which generates a message that can be sent.
        /// </summary>
        public MessageMonitorChanged() :
            this(-1, DateTime.UtcNow)
        {
        }

        /// <summary>
        /// Access to the <c>MessageDataVideoWallPartChanged</c>.
        /// </summary>
        /// <seealso cref="MessageDataVideoWallPartChanged"/>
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
