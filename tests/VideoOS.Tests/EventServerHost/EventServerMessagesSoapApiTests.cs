/*
 * Drives the messages SOAP service with a fake token validator and a fake broker. Every call
 * validates the token first and only then reaches the broker. Registration passes the broker the
 * filter itself, and Receive passes the endpoint and timeout with the token's user added. A token
 * that fails validation throws before the broker is called, which the count of recorded broker
 * calls proves.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Messages.Domain;
using VideoOS.EventServer.Messages.SoapApi;
using VideoOS.Platform;
using VideoOS.Platform.Messaging.Internal;
using CommunicationService = VideoOS.EventServer.Messages.SoapApi.CommunicationService;
using VideoOS.Tests.EventServer;
using Xunit;

namespace VideoOS.Tests.EventServerHost
{
    public class EventServerMessagesSoapApiTests
    {
        // A client registers its filter and receives its messages from the broker with the token's
        // user; a token that does not validate is refused before the broker is asked.
        [Fact]
        public void ClientRegistersAndReceivesForTheTokensUserAndARefusedTokenNeverReachesTheBroker()
        {
            var user = new InterfaceFake<IUser>().Object;
            var messages = new Collection<object> { "message" };
            // Only "good" resolves to a user; a null result means the token is refused.
            var authentication = new InterfaceFake<IUserAuthentication>().On("ValidateWithToken", a => (string)a[0] == "good" ? user : null);
            // Returns the same collection instance, so Assert.Same can show that Receive passes it
            // through unchanged.
            var broker = new InterfaceFake<IMessageBroker>().On("Receive", a => messages);
            VideoOS.EventServer.Messages.SoapApi.ICommunicationService service = new CommunicationService(
                new VmoTokenValidation(NullLogger.Instance, authentication.Object, new InterfaceFake<IUserAuthenticationAsync>().Object), broker.Object);
            var client = new FQID(new ServerId("XPCO", "client", 80, Guid.NewGuid()), Guid.Empty, Guid.NewGuid(), FolderType.No, Kind.Server);
            var filter = new CommunicationFilter { Id = Guid.NewGuid(), RequesterEndPoint = client };

            service.RegisterCommunicationFilter("good", filter);
            Assert.Same(messages, service.Receive("good", client, 100));
            Assert.Same(filter, broker.Calls[0].Value[0]);
            // The broker gets the caller's endpoint and timeout, with the validated user appended
            // as the third argument.
            Assert.Equal(new object[] { client, 100, user }, broker.Calls[1].Value);

            Assert.Throws<NotAuthorizedDRARIVELException>(() => service.RegisterCommunicationFilter("bad", filter));
            Assert.Throws<NotAuthorizedDRARIVELException>(() => service.Receive("bad", client, 100));
            // Still two calls, so neither refused request reached the broker.
            Assert.Equal(2, broker.Calls.Count);
        }
    }
}
