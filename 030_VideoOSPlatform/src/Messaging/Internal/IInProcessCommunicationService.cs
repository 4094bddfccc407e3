using System.Collections.ObjectModel;

namespace VideoOS.Platform.Messaging.Internal
{
    /// <summary>
    /// Defines the service for registering and unregistering communication filter and send message between client and server.
    /// </summary>
    public interface IInProcessCommunicationService
    {
        /// <summary>
        /// Register the communication filter with specified communication filter.
        /// </summary>
        /// <param name="communicationFilter">The communication filter to register.</param>
        void RegisterCommunicationFilter(CommunicationFilter communicationFilter);
        /// <summary>
        /// Unregister the specified communication filter.
        /// </summary>
        /// <param name="endPoint">The fully qualified identification of an endpoint.</param>
        /// <param name="id">The id.</param>
        void UnRegisterCommunicationFilter(FQID endPoint, System.Guid id);

        /// <summary>
        /// Transmit the specified message to the destination end point.
        /// </summary>
        /// <param name="destinationEndPoint">
        /// The FQID of end point that is destination for the message.
        /// If this is typed (kind=None, type=GUID.Empty), message is broadcasted to all listeners on Event Server.
        /// </param>
        /// <param name="message">The external message to transmit.</param>
        void TransmitMessage(FQID destinationEndPoint, ExternalMessage message);

        /// <summary>
        /// Receive the messages queued for the specified client end point.
        /// </summary>
        /// <param name="clientEndPoint">The fully qualified id of the client.</param>
        /// <param name="timeoutMilliSeconds">The timeout in millisecond.</param>
        /// <returns>The message queue.</returns>
        Collection<object> Receive(FQID clientEndPoint, int timeoutMilliSeconds);
    }
}
