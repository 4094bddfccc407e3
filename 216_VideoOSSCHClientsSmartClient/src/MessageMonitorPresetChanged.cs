using System;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// The message indicates that a monitor preset in the Video Wall configuration has changed, added or removed.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For an XML representation of <c>MessageData</c>, see <c>MessageDataVideoWallPartChanged</c>.
    /// </para><para>
    /// It is often combined with <c>ServerConnectionClosedException</c> which can be received.
    /// </para>
    /// </remarks>
    /// <seealso cref= "MessageDataVideoWallPartChanged" />
    public class MessageMonitorPresetChanged : Message
    {
        /// <summary>
        /// The name of the message when it is registered.
        /// </summary>
        public const string TypeName = "MonitorPresetChanged";

        /// <summary>
        /// This message reuses MessageDataVideoWallPartChanged; only the type name passed in is
        /// different.
        /// </summary>
        internal MessageMonitorPresetChanged(int id, DateTime created) :
            base(id, TypeName, created, new MessageDataVideoWallPartChanged(TypeName))
        {
        }

        /// <summary>
        /// Default constructor, which generates a message that can be sent.
        /// </summary>
        public MessageMonitorPresetChanged() :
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
                // This cast holds because the constructor always builds the shared video-wall-part
                // data.
                return (MessageDataVideoWallPartChanged)base.Data;
            }
        }
    }
}
