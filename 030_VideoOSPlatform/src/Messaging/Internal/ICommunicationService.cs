/*
 * WCF contract that clients call with a token: they register and unregister message filters, send
 * messages, and poll Receive, which waits up to the given number of milliseconds. Receive returns
 * a mixed collection. The known types tell the serializer it may hold Guid, ExternalMessage and
 * CommunicationFilter items, and the fault contract lets the declared exception reach clients.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;

namespace VideoOS.Platform.Messaging.Internal
{
    using ServiceModel = System.ServiceModel;

    [ServiceModel.ServiceContract]
    public interface ICommunicationService
    {
        [ServiceModel.OperationContract]
        void RegisterCommunicationFilter(string token, CommunicationFilter communicationFilter);
        
        [ServiceModel.OperationContract]
        void UnRegisterCommunicationFilter(string token, FQID clientEndPoint, Guid id);
        
        [ServiceModel.OperationContract]
        void TransmitMessage(string token, FQID clientEndPoint, ExternalMessage message);
        
        [ServiceModel.OperationContract]
        [ServiceModel.FaultContract(typeof(MessageFilterNotRegisteredDRARIVELException))]
        [ServiceModel.ServiceKnownType(typeof(Guid))]
        [ServiceModel.ServiceKnownType(typeof(ExternalMessage))]
        [ServiceModel.ServiceKnownType(typeof(CommunicationFilter))]
        Collection<object> Receive(string token, FQID clientEndPoint, int timeoutMilliSeconds);
    }
}
