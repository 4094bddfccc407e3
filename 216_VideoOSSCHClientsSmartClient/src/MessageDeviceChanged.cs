using System;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// The message indicates that a device in the configuration has changed.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For an XML representation of <c>MessageData</c>, see <c>MessageDataDeviceChanged</c>.
    /// </para><para>
    /// It is often combined with <c>ServerConnectionClosedException</c> which can be received.
    /// </para>
    /// </remarks>
    /// <seealso cref="MessageDataDeviceChanged" />
    public class MessageDeviceChanged : Message
    {
        /// <summary>
        /// The name of the message when it is registered.
        /// </summary>
        public const string TypeName = "DeviceChanged";

        /// <summary>
        /// Received messages pass in their real id and creation time; the data object is tied to
        /// TypeName.
        /// </summary>
        internal MessageDeviceChanged(int id, DateTime created) :
            base(id, TypeName, created, new MessageDataDeviceChanged(TypeName))
        {
        }

        /// <summary>
        /// Default constructor, which generates a message that can be sent.
        /// </summary>
        public MessageDeviceChanged() :
            this(-1, DateTime.UtcNow)
        {
        }

        /// <summary>
        /// Access to the <c>MessageDataDeviceChanged</c> associated with this message.
        /// </summary>
        /// <seealso cref="MessageDataDeviceChanged" />
        public MessageDataDeviceChanged Data
        {
            get
            {
                // This cast cannot fail, because the constructor always puts this data type into
                // the base.
                return (MessageDataDeviceChanged)base.Data;
            }
        }
    }
}
