/*
 * Exposes the event server's message broker to remote callers as a WCF service, where every
 * operation takes a session token. Each call validates the token through VmoTokenValidation before
 * touching IMessageBroker, so a null validation result always ends the call with a fault and the
 * broker is not reached. Filters are registered and removed per endpoint, messages are transmitted
 * with the caller's remote address attached, and Receive pulls pending items for an endpoint on
 * behalf of the validated user.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Messages.Domain;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Messaging.Internal;

namespace VideoOS.EventServer.Messages.SoapApi
{
    /// <summary>
    /// The known types let the data contract serializer resolve these concrete types when they
    /// travel as object or base-class values, such as inside the collection Receive returns.
    /// </summary>
    [DataContract(Name="CommunicationService", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy")]
    [KnownType(typeof(Alarm))]
    [KnownType(typeof(EventHeader))]
    [KnownType(typeof(EventSource))]
    [KnownType(typeof(FQID))]
    [KnownType(typeof(ServerId))]
    [KnownType(typeof(FolderType))]
    public class CommunicationService : ICommunicationService
    {
        private readonly VmoTokenValidation _tokenValidation;
        private readonly IMessageBroker _messageBroker;

        /// <summary>
        /// CommunicationWebService creates one per service host, passing its validator and broker;
        /// the host then shares this single object across all calls.
        /// </summary>
        internal CommunicationService(VmoTokenValidation tokenValidation, IMessageBroker messageBroker)
        {
            _tokenValidation = tokenValidation;
            _messageBroker = messageBroker;
        }

        [FaultContract(typeof (NotAuthorizedDRARIVELException))]
        void ICommunicationService.RegisterCommunicationFilter(string token, CommunicationFilter communicationFilter)
        {
            // A null filter is rejected before the token is checked, so this argument error
            // surfaces even when the token is invalid.
            if (communicationFilter == null)
            {
                throw new ArgumentNullException(nameof(communicationFilter));
            }
#pragma warning disable 618
            var user = _tokenValidation.Validate(token);
#pragma warning restore 618
            if (user == null)
            {
                throw new NotAuthorizedDRARIVELException("Invalid token");
            }
            _messageBroker.RegisterCommunicationFilter(communicationFilter);
        }

        [FaultContract(typeof(NotAuthorizedDRARIVELException))]
        void ICommunicationService.UnRegisterCommunicationFilter(string token, FQID endPoint, Guid id)
        {
#pragma warning disable 618
            var user = _tokenValidation.Validate(token);
#pragma warning restore 618
            if (user == null)
            {
                throw new NotAuthorizedDRARIVELException("Invalid token");
            }
            _messageBroker.UnRegisterCommunicationFilter(endPoint, id);
        }

        [FaultContract(typeof (NotAuthorizedDRARIVELException))]
        void ICommunicationService.TransmitMessage(string token, FQID destinationEndPoint, ExternalMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }
#pragma warning disable 618
            var userValidation = _tokenValidation.Validate(token);
#pragma warning restore 618
            if (userValidation == null)
            {
                // Unlike the other operations, an invalid token here produces a plain
                // FaultException carrying the text rather than NotAuthorizedDRARIVELException.
                throw new FaultException("Invalid token");
            }
            try
            {
                // The sender's remote address is read from the current WCF request, and the
                // validated user goes along with the message.
                _messageBroker.TransmitMessage(destinationEndPoint, message, FindAddress(), userValidation);
            }
            catch (TransmitMessageException ex)
            {
                // Only the message text of a broker failure reaches the client, as a fault.
                throw new FaultException(ex.Message);
            }
        }

        [FaultContract(typeof(MessageFilterNotRegisteredDRARIVELException))]
        [FaultContract(typeof(NotAuthorizedDRARIVELException))]
        Collection<object> ICommunicationService.Receive(string token, FQID endPoint, int timeoutMilliSeconds)
        {
            if (endPoint == null)
            {
                throw new ArgumentNullException(nameof(endPoint));
            }
            IUser user = null;
            // Here validation errors are caught instead of propagating: the caller's address is
            // logged with the reason when known, and user stays null so the check below rejects
            // the call.
            try
            {
                user = _tokenValidation.Validate(token);
            }
            catch (UserValidationException ex)
            {
                string address = ((RemoteEndpointMessageProperty)OperationContext.Current?.IncomingMessageProperties[RemoteEndpointMessageProperty.Name])?.Address;
                if (address != null)
                {
                    EnvironmentManager.Instance.Log(false, "CommunicationService.Receive", "Called from: " + address + ", " + ex.Message);
                }
            }
            if (user == null)
            {
                throw new NotAuthorizedDRARIVELException("Invalid token");
            }
            return _messageBroker.Receive(endPoint, timeoutMilliSeconds, user);
        }

        private static string FindAddress()
        {
            // OperationContext.Current exists only on a thread that is handling a WCF call, so
            // this helper is usable only inside a service operation.
            RemoteEndpointMessageProperty remoteEndpoint = (RemoteEndpointMessageProperty)OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name];
            return remoteEndpoint.Address;
        }
    }
}
