/*
 * Wires a message broker and its handler as the event server does, over a fake environment
 * installed as the global EnvironmentManager. The tests check that the handler calls ordered and
 * filtered receivers in sequence, that clients get messages through polling with their registered
 * filters, and which messages TransmitMessage refuses. The environment instance is set before the
 * broker and handler are built, and the broker is initialized only after the handler exists.
 * Because these tests replace process-wide state, including MessageCommunicationManager.Security,
 * they run in the shared collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Messages.Domain;
using VideoOS.EventServer.Messages.Domain.AuthorizationFilters;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Messaging.Internal;
using Xunit;

namespace VideoOS.Tests.EventServerMessages
{
    /// <summary>The event server's environment as the broker and the handler use it: it logs to a list.</summary>
    internal class EventServerEnvironment : EnvironmentManager
    {
        /// <summary>
        /// Lets a test read what the broker or handler logged.
        /// </summary>
        public List<string> LogLines { get; } = new List<string>();

        public override EnvironmentType EnvironmentType => EnvironmentType.Service;
        public override bool ApplicationLoggedOn => true;
        public override FQID CurrentSite => new FQID(new ServerId("XPCO", "localhost", 22331, Guid.NewGuid()), FolderType.No, Kind.Server);
        public override List<string> MessageIdList => new List<string>();
        public override bool TraceFunctionCalls { get; set; }
        /// <summary>
        /// Records only the location and the text. The lock keeps concurrent log calls from
        /// corrupting the list.
        /// </summary>
        public override void Log(string nameOfClass, bool error, string where, string text, object[] args) { lock (LogLines) LogLines.Add(where + ": " + text); }
        public override void ExceptionHandler(string where, Exception exception) => Log(null, true, where, exception.ToString(), null);
        public override void ExceptionHandler(string nameOfClass, string where, Exception exception) => Log(null, true, where, exception.ToString(), null);
        public override void ExceptionDialog(string where, Exception exception) => Log(null, true, where, exception.ToString(), null);
        public override void ExceptionDialog(string nameOfClass, string where, Exception exception) => Log(null, true, where, exception.ToString(), null);
        /// <summary>
        /// The environment itself registers and delivers nothing, so only the broker and the
        /// handler under test produce answers.
        /// </summary>
        public override object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter) => new object();
        public override void UnRegisterReceiver(object registeredReceiver) { }
        public override Collection<object> SendMessage(Message message, FQID destination, FQID sender) => new Collection<object>();
        public override void PostMessage(Message message, FQID destination, FQID sender) { }
    }

    /// <summary>
    /// Stands for the event server's authorization filter (which the program hands in): a user may
    /// see the messages whose ids start with one of its prefixes.
    /// </summary>
    internal class PrefixAuthorizationFilter : IMessageAuthorizationFilter
    {
        private readonly string[] _prefixes;

        /// <summary>
        /// With no prefixes passed, no message is ever authorized.
        /// </summary>
        public PrefixAuthorizationFilter(params string[] prefixes)
        {
            _prefixes = prefixes;
        }

        public bool IsAuthorized(ExternalMessage message, IUser user, out ExternalMessage filteredMessage)
        {
            filteredMessage = message;
            // The match is ordinal, so prefixes are case-sensitive; "Test." does not match
            // "test.".
            return _prefixes.Any(p => message.MessageId.StartsWith(p, StringComparison.Ordinal));
        }
    }

    [Collection("EnvironmentManager.Instance")]
    public class MessageBrokerTests
    {
        private const string DoorOpened = "Test.DoorOpenedIndication";

        private static (MessageBroker broker, DrarivelMessageHandler handler) CreateAsTheEventServerDoes(IMessageAuthorizationFilter filter)
        {
            var environment = new EventServerEnvironment();
            // The instance is set before anything is constructed, so the broker and handler use
            // this environment.
            EnvironmentManager.Instance = environment;
            var broker = new MessageBroker(filter);
            var handler = new DrarivelMessageHandler(broker);
            broker.Initialize(environment);
            return (broker, handler);
        }

        private static FQID NewClientEndPoint() => new FQID(new ServerId("XPCO", "client", 80, Guid.NewGuid()), Guid.Empty, Guid.NewGuid(), FolderType.No, Kind.Server);

        /// <summary>
        /// Each filter matches one message id and gets a new Id, which is the one
        /// UnRegisterCommunicationFilter takes.
        /// </summary>
        private static CommunicationFilter ClientFilter(FQID client, string messageId) =>
            new CommunicationFilter { CommunicationIdFilter = new CommunicationIdFilter(messageId), Id = Guid.NewGuid(), RequesterEndPoint = client };

        [Fact]
        public void SentMessageReachesItsHandlersInOrderAndTheClientsThatAskForIt()
        {
            var (broker, handler) = CreateAsTheEventServerDoes(new PrefixAuthorizationFilter("Test."));
            var calls = new List<string>();
            // The receiver registered with 2000 runs after the filtered handlers, and the one with
            // 0 runs before them, as the asserted call order shows.
            handler.RegisterOrderedReceiver((message, destination, sender) => { calls.Add("after items"); return "after"; }, DoorOpened, 2000);
            // It returns null, and null does not appear among the answers.
            handler.RegisterOrderedReceiver((message, destination, sender) => { calls.Add("before items"); return null; }, DoorOpened, 0);
            handler.RegisterReceiver((message, destination, sender) => { calls.Add("handler " + message.Data); return "handled"; }, new MessageIdFilter(DoorOpened));
            handler.RegisterReceiver((message, destination, sender) => { calls.Add("closed"); return null; }, new MessageIdFilter("Test.DoorClosedIndication"));
            FQID client = NewClientEndPoint();
            FQID otherClient = NewClientEndPoint();
            broker.RegisterCommunicationFilter(ClientFilter(client, DoorOpened));
            // Both clients poll once with timeout 0 before the send, but only the first has a
            // filter for DoorOpened.
            broker.Receive(client, 0, null);
            broker.Receive(otherClient, 0, null);

            // The answers hold the non-null returns in call order: "handled", then "after".
            Collection<object> answers = handler.SendMessage(new Message(DoorOpened, "door 1"), null, null);

            Assert.Equal(new[] { "before items", "handler door 1", "after items" }, calls);
            Assert.Equal(new object[] { "handled", "after" }, answers);
            // The 1000 timeout gives the poll time to pick up the queued message.
            ExternalMessage received = broker.Receive(client, 1000, null).OfType<ExternalMessage>().Single();
            Assert.Equal(DoorOpened, received.MessageId);
            Assert.Equal("door 1", received.Data);
            // The other client, with no filter, receives nothing.
            Assert.Empty(broker.Receive(otherClient, 0, null));
        }

        [Fact]
        public void AClientWithoutFiltersStillPollsAfterAMessageCommunicationFilterIsUnregistered()
        {
            var (broker, _) = CreateAsTheEventServerDoes(new PrefixAuthorizationFilter("Test."));
            FQID client = NewClientEndPoint();
            broker.Receive(client, 0, null);
            // The ping filter belongs to a different endpoint than the polling client.
            CommunicationFilter ping = ClientFilter(NewClientEndPoint(), "MessageCommunication.PingRequest");
            broker.RegisterCommunicationFilter(ping);

            broker.UnRegisterCommunicationFilter(null, ping.Id);

            // The client that polled without filters receives the removed filter's Id, not a
            // message.
            Assert.Equal(new object[] { ping.Id }, broker.Receive(client, 1000, null));
        }

        [Fact]
        public void TransmitRefusesRestrictedNamespacesWrongDataClassesAndUnauthorizedUsers()
        {
            var (broker, _) = CreateAsTheEventServerDoes(new PrefixAuthorizationFilter("Control.", "Test."));
            FQID client = NewClientEndPoint();
            broker.RegisterCommunicationFilter(ClientFilter(client, "Test.OpenCommand"));
            broker.RegisterCommunicationFilter(ClientFilter(client, "Control.StartRecordingCommand"));
            // Security is static; it is saved here and restored in finally so that other tests see
            // their own setting.
            var security = MessageCommunicationManager.Security;
            try
            {
                MessageCommunicationManager.Security = MessageCommunicationManager.SecurityLevel.Normal;
                var command = new ExternalMessage("Control.StartRecordingCommand") { SourceEndPoint = client, Data = "camera 1" };
                // Under Normal, the Control command is refused even though the prefix filter
                // authorizes it.
                Assert.Throws<TransmitMessageException>(() => broker.TransmitMessage(null, command, "127.0.0.1", null));
                // A message in the Message. namespace is refused as well.
                Assert.Throws<TransmitMessageException>(() => broker.TransmitMessage(null, new ExternalMessage("Message.AccessControl.DoorIndication"), "127.0.0.1", null));
                // A Test. command passes under Normal and is queued for the client.
                broker.TransmitMessage(null, new ExternalMessage("Test.OpenCommand") { SourceEndPoint = client, Data = "door 1" }, "127.0.0.1", null);

                MessageCommunicationManager.Security = MessageCommunicationManager.SecurityLevel.AllowTransmit;
                // AllowTransmit lets the same Control command through.
                broker.TransmitMessage(null, command, "127.0.0.1", null);

                var ping = new ExternalMessage("MessageCommunication.PingResult") { Data = "not a time" };
                // PingResult with data that is not a time is refused for its data class.
                Assert.Contains("prohibited data class", Assert.Throws<TransmitMessageException>(() => broker.TransmitMessage(null, ping, "127.0.0.1", null)).Message);
                // "Server." matches none of the prefixes, so the refusal names an unauthorized
                // user.
                Assert.Equal("User not authorized", Assert.Throws<TransmitMessageException>(() => broker.TransmitMessage(null, new ExternalMessage("Server.SecretIndication") { Data = "secret" }, "127.0.0.1", null)).Message);
            }
            finally
            {
                MessageCommunicationManager.Security = security;
            }
            // The client receives only the two messages that were accepted, in the order they were
            // transmitted.
            Assert.Equal(new[] { "Test.OpenCommand", "Control.StartRecordingCommand" }, broker.Receive(client, 1000, null).OfType<ExternalMessage>().Select(m => m.MessageId));
        }
    }
}
