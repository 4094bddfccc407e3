using System;
using VideoOS.Event.Server.Communication;

namespace VideoOS.Event.Server.Communication.Data
{
    /// <summary>
    /// Class that represents a message, to be setn into a queue.
    /// </summary>
    public class Msg
    {
        /// <summary>
        /// The id of the server whose status update generated the message.
        /// </summary>
        public Guid ServerId { get; set; }

        /// <summary>
        /// The network address of the event server whose status update generated the message.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// The id of the message.
        /// </summary>
        public MessageType MessageId { get; set; }

        /// <summary>
        /// The message itself.
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// The XQueue that should be the recipient of any reply to the message.
        /// </summary>
        public XQueue ReturnQueue { get; set; }

        /// <summary>
        /// Message parameter
        /// </summary>
        public object Parameter { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="senderQueue">The queue the message was orginated from.</param>
        /// <param name="id">The id of the originated queue.</param>
        /// <param name="server">The network address the message was originated from.</param>
        /// <param name="messageId">The message id of the message.</param>
        /// <param name="data">The actual message.</param>
        /// <param name="parameter">Temporarily message parameter.</param>
        public Msg(XQueue senderQueue, Guid id, string server, MessageType messageId, string data, object parameter)
        {
            // The id argument becomes ServerId and the sender queue becomes ReturnQueue, so
            // replies go back to the originating XQueue.
            ServerId = id;
            Address = server;
            ReturnQueue = senderQueue;
            MessageId = messageId;
            Data = data;
            Parameter = parameter;
        }
    }
}
