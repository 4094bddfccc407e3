using System;
using VideoOS.SCH.Base;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// Specifies the structure of messages used for communication on the service channel
    /// </summary>
    public abstract class Message
    {
        /// <summary>
        /// Specifies the message ID of the message
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// Specifies when the message was created
        /// </summary>
        public DateTime Created { get; private set; }

        /// <summary>
        /// Specifies the data of the message described by the MessageTypeName
        /// </summary>
        public MessageData Data { get; private set; }

        /// <summary>
        /// Specifies the Message Type Name - this is the identifier (like a message type) used in subscription and for communication
        /// </summary>
        public string MessageTypeName { get; private set; }

        /// <summary>
        /// Base constructor for message class
        /// </summary>
        /// <param name="id">the id (number) of the message</param>
        /// <param name="messageTypeName">the message type name of the message</param>
        /// <param name="created">the date/time of message creation</param>
        /// <param name="data">the data part of the message</param>
        protected Message(int id, string messageTypeName, DateTime created, MessageData data)
        {
            // The type name identifies the message in subscriptions, so null or "" is rejected
            // before any property is set.
            if (string.IsNullOrEmpty(messageTypeName))
            {
                // The check runs first, so a failed construction leaves no partly initialised
                // message.
                throw new ServiceChannelException("A null or empty parameter is not allowed in a Message constructor.");
            }

            // ID, creation time and data are taken as given; data may be null, since only the type
            // name is checked.
            ID = id;
            MessageTypeName = messageTypeName;
            Created = created;
            Data = data;
        }
    }
}
