using System;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Base for internal and external messages.
    /// </summary>
    public abstract class Message
    {
        /// <summary>
        /// id of the message.
        /// If message is sent from the servicechannel it will be the id of the message, otherwise -1.
        /// </summary>
        public int ID { get; private set; }
        
        /// <summary>
        /// The Utc time the message was created. 
        /// Can be used to calculate logging delay if logging the delay makes sense.
        /// </summary>
        public DateTime Created { get; private set; }

        /// <summary>
        /// The message data.
        /// </summary>
        public MessageData Data { get; private set; }

        /// <summary>
        /// The type of this message.
        /// Can be used when dispatching or logging incoming events/messages.
        /// </summary>
        public string MessageTypeName { get; private set; }

        /// <summary>
        /// Creates a new Message instance.
        /// </summary>
        /// <param name="id">The id of the message.</param>
        /// <param name="messageTypeName">The MessageTypeName.</param>
        /// <param name="created">The Created time (Utc).</param>
        /// <param name="data">The MessageData of the message.</param>
        /// <exception cref="SCH.Base.ServiceChannelException">Thrown if a null or empty messageTypeName is passed as a parameter.</exception>
        protected Message(
            int id,
            string messageTypeName,
            DateTime created,
            MessageData data)            
        {
            // The type name is required because dispatch and logging key on it; an empty name is
            // rejected even though data may be null.
            if (string.IsNullOrEmpty(messageTypeName))
            {
                throw new SCH.Base.ServiceChannelException("A null or empty parameter is not allowed in a Message constructor.");
            }

            // All properties have private setters, so the message is fixed after construction
            // apart from the contents of Data.
            this.ID = id;
            this.MessageTypeName = messageTypeName;
            this.Created = created;
            this.Data = data;
        }
    }
}
