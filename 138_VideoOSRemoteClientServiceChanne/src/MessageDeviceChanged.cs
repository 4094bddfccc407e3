using System;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDeviceChanged is sent by the servicechannel when a device has been added, removed or changed.
    /// </summary>
    public class MessageDeviceChanged : Message
    {
        /// <summary>
        /// The type of message.
        /// Can be used when dispatching or logging incoming events/messages.
        /// </summary>
        public const string TypeName = "DeviceChanged";


        /// <summary>
        /// Internal constructor used for construction in the servicechannel.
        /// </summary>
        /// <param name="id">The id of the message.</param>
        /// <param name="created">The Created time structured as Utc time of an external message.</param>
        internal MessageDeviceChanged(
            int id,
            DateTime created)
            : base(
                id,
                TypeName,
                created,
                new MessageDataDeviceChanged(TypeName))
        { }

        /// <summary>
        /// Public constructor used for external messages for clients that subscribe to events in the servicechannel.
        /// </summary>
        public MessageDeviceChanged()
            : this(-1, DateTime.UtcNow)
        { }

        /// <summary>
        /// The message data.
        /// </summary>
        public new MessageDataDeviceChanged Data
        {
            get
            {
                // The cast succeeds because both constructors pass a MessageDataDeviceChanged to
                // the base class.
                return (MessageDataDeviceChanged)(base.Data);
            }
        }
    }
}
