/*
 * Declares the WCF contract that CommunicationService implements and that both the HTTPS host and
 * the net.tcp host expose. Every operation takes the session token as its first argument. Receive
 * returns untyped objects, so the ServiceKnownType entries tell the serializer which concrete
 * types, such as Guid, ExternalMessage and CommunicationFilter, may appear in that collection.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Messaging.Internal;

namespace VideoOS.EventServer.Messages.SoapApi
{
    [ServiceContract]
    public interface ICommunicationService
    {
        [OperationContract]
        [FaultContract(typeof(NotAuthorizedDRARIVELException))]
        void RegisterCommunicationFilter(string token, CommunicationFilter communicationFilter);

        [OperationContract]
        [FaultContract(typeof(NotAuthorizedDRARIVELException))]
        void UnRegisterCommunicationFilter(string token, FQID clientEndPoint, Guid id);

        [OperationContract]
        [FaultContract(typeof(NotAuthorizedDRARIVELException))]
        void TransmitMessage(string token, FQID clientEndPoint, ExternalMessage message);

        [OperationContract]
        [FaultContract(typeof(MessageFilterNotRegisteredDRARIVELException))]
        [FaultContract(typeof(NotAuthorizedDRARIVELException))]
        [ServiceKnownType(typeof(Guid))]
        [ServiceKnownType(typeof(ExternalMessage))]
        [ServiceKnownType(typeof(CommunicationFilter))]
        Collection<object> Receive(string token, FQID clientEndPoint, int timeoutMilliSeconds);
    }
}
