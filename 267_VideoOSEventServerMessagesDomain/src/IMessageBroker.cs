using System;
using System.Collections.ObjectModel;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Messaging.Internal;

namespace VideoOS.EventServer.Messages.Domain
{
    /// <summary>
    /// Routes messages between the event server's message communication clients (their endpoints,
    /// filters and queues) and the messages posted inside the server.
    /// </summary>
    public interface IMessageBroker
    {
        void RegisterCommunicationFilter(CommunicationFilter communicationFilter);

        void UnRegisterCommunicationFilter(FQID clientEndPoint, Guid id);

        /// <summary>
        /// Queues a client's message for each endpoint whose filters match it; throws
        /// <see cref="TransmitMessageException"/> where the message is refused.
        /// </summary>
        void TransmitMessage(FQID destinationEndPoint, ExternalMessage message, string clientIp, VideoOS.Common.UserAuthentication.IUser user);

        /// <summary>
        /// The messages and filter changes queued for the endpoint, waiting up to the timeout for any.
        /// </summary>
        Collection<object> Receive(FQID clientEndPoint, int timeoutMilliSeconds, VideoOS.Common.UserAuthentication.IUser user);

        void FlushInactiveEndPoints();

        void InitializeCachedStatus(Item item, string newState);

        /// <summary>
        /// Hands a message posted inside the server on to the clients whose filters match it.
        /// </summary>
        void PostMessage(Message message, FQID dest, FQID source);
    }
}
