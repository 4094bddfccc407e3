using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Messaging.Internal;

namespace VideoOS.Event.Server.DRARIVEL.CommunicationService
{
    /// <summary>
    /// The ICommunicationService WCF service interface for the collection message service.
    /// </summary>
    [ServiceContract]
    public interface ICommunicationService
    {
        /// <summary>
        /// Register a communication filter in the manager to start transmitting and receiving data.
        /// </summary>
        [OperationContract]
        void RegisterCommunicationFilter(string token, CommunicationFilter communicationFilter);

        /// <summary>
        /// UnRegister a communication filter in the manager to start transmitting and receiving data.
        /// </summary>
        [OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "Un", Justification = "Cannot change public names in already released API")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "UnRegister", Justification = "Cannot change public names in already released API")]
        void UnRegisterCommunicationFilter(string token, FQID clientEndPoint, Guid id);
        /// <summary>
        /// Routes a message to the channel with name as specified in the received message.
        /// </summary>
        /// <param name="token">The token of the caller requesting the function call.</param>
        /// <param name="clientEndPoint">The FQID of the client end point </param>
        /// <param name="message">The message received from the server.</param>
        [OperationContract]
        void TransmitMessage(string token, FQID clientEndPoint, ExternalMessage message);
        /// <summary>
        /// Receives messages.
        /// </summary>
        /// <param name="token">The token of the client calling the function.</param>
        /// <param name="clientEndPoint">The FQID of the client endpoint.</param>
        /// <param name="timeoutMilliSeconds">Timeout in milliseconds.</param>
        /// <returns>The messages sent from the server to this client.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Milli", Justification = "Cannot change public names in already released API")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "MilliSeconds", Justification = "Cannot change public names in already released API")]
        [OperationContract,
         FaultContract(typeof(MessageFilterNotRegisteredDRARIVELException)),
         FaultContract(typeof(NotAuthorizedDRARIVELException)),
         ServiceKnownType(typeof(ExternalMessage)),
         ServiceKnownType(typeof(CommunicationFilter)),
         ServiceKnownType(typeof(Guid))]
        Collection<object> Receive(string token, FQID clientEndPoint, int timeoutMilliSeconds);
    }
}
