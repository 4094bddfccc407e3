using System;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This message is sent when a View change on a Monitor occurs
    /// </summary>
    /// <remarks>
    /// <para>
    /// It is often combined with <c>ServerConnectionClosedException</c> which can be received.
    /// </para>
    /// </remarks>
    /// <seealso cref="MessageDataVideoWallPartChanged" />
    public class MessageMonitorViewChanged : Message
    {
        /// <summary>
        /// The name of the message when it is registered.
        /// </summary>
        public const string TypeName = "MonitorViewChanged";

        /// <summary>
        /// The data uses the video-wall-part shape, keyed by the MonitorViewChanged type name.
        /// </summary>
        internal MessageMonitorViewChanged(int id, DateTime created) :
            base(id, TypeName, created, new MessageDataVideoWallPartChanged(TypeName))
        {
        }

        /// <summary>
        /// Default constructor, which generates a message that can be sent.
        /// </summary>
        public MessageMonitorViewChanged() :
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
                // The constructor always fixes the data type, so the cast always holds.
                return (MessageDataVideoWallPartChanged)base.Data;
            }
        }
    }
}
