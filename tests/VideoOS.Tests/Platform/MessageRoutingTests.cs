/*
 * Sets up an in-process message route for one site and checks that a transmitted message reaches
 * the receiver of the filter whose id it carries, and no other receiver. TestServiceEnvironment
 * replaces EnvironmentManager.Instance, so the messaging code runs as a service logged on to that
 * site and logs into a list. The test starts MessageCommunicationManager for the site, registers
 * two filters and waits until both are registered. It then transmits once and stops the manager in
 * finally. EnvironmentManager.Instance is static, so the class is put in a collection with that
 * name and xUnit does not run it in parallel with other tests in that collection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Messaging.Internal;
using Xunit;

namespace VideoOS.Tests.Platform
{
    /// <summary>A service process logged on to one site; it posts nothing and logs to a list.</summary>
    internal class TestServiceEnvironment : EnvironmentManager
    {
        private readonly FQID _site;

        public TestServiceEnvironment(FQID site)
        {
            _site = site;
        }

        /// <summary>
        /// Log appends to this list under a lock on the list itself; each line is the where text
        /// and the message joined by a colon.
        /// </summary>
        public List<string> LogLines { get; } = new List<string>();

        public override EnvironmentType EnvironmentType => EnvironmentType.Service;
        public override bool ApplicationLoggedOn => true;
        public override FQID CurrentSite => _site;
        public override List<string> MessageIdList => new List<string>();
        public override bool TraceFunctionCalls { get; set; }
        public override void Log(string nameOfClass, bool error, string where, string text, object[] args) { lock (LogLines) LogLines.Add(where + ": " + text); }
        public override void ExceptionHandler(string where, Exception exception) => Log(null, true, where, exception.ToString(), null);
        public override void ExceptionHandler(string nameOfClass, string where, Exception exception) => Log(null, true, where, exception.ToString(), null);
        public override void ExceptionDialog(string where, Exception exception) => Log(null, true, where, exception.ToString(), null);
        public override void ExceptionDialog(string nameOfClass, string where, Exception exception) => Log(null, true, where, exception.ToString(), null);
        /// <summary>
        /// Registering a receiver stores nothing, sending returns an empty collection and posting
        /// drops the message.
        /// </summary>
        public override object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter) => new object();
        public override void UnRegisterReceiver(object registeredReceiver) { }
        public override Collection<object> SendMessage(Message message, FQID destination, FQID sender) => new Collection<object>();
        public override void PostMessage(Message message, FQID destination, FQID sender) { }
    }

    [Collection("EnvironmentManager.Instance")]
    public class MessageRoutingTests
    {
        [Fact]
        public void MessageSentToARegisteredFilterReachesItsReceiverAndNoOther()
        {
            FQID site = new FQID(new ServerId("XPCO", "localhost", 80, Guid.NewGuid()), FolderType.No, Kind.Server);
            // Replaced before Start, so MessageCommunicationManager sees a logged-on service for
            // this site.
            EnvironmentManager.Instance = new TestServiceEnvironment(site);
            // What a service process hands in: its own communication hub as the in-process route.
            InProcessCommunicationService.Instance = new CommunicationService();

            // Start comes before Get for the same server id, and the Stop in finally matches it.
            MessageCommunicationManager.Start(site.ServerId);
            try
            {
                MessageCommunication communication = MessageCommunicationManager.Get(site.ServerId);
                var opened = new BlockingCollection<object>();
                var closed = new BlockingCollection<object>();
                var openedFilter = new CommunicationIdFilter("Test.DoorOpenedIndication");
                var closedFilter = new CommunicationIdFilter("Test.DoorClosedIndication");
                // Each handler queues the message data into its own collection and returns null.
                communication.RegisterCommunicationFilter((message, destination, sender) => { opened.Add(message.Data); return null; }, openedFilter);
                communication.RegisterCommunicationFilter((message, destination, sender) => { closed.Add(message.Data); return null; }, closedFilter);
                // Each filter gets up to 10 seconds to finish registering, so the message is not
                // sent before both filters are in place.
                communication.WaitForCommunicationFilterRegistration(openedFilter, TimeSpan.FromSeconds(10));
                communication.WaitForCommunicationFilterRegistration(closedFilter, TimeSpan.FromSeconds(10));

                // The destination, the sender and the last argument are all null.
                communication.TransmitMessage(new Message("Test.DoorOpenedIndication", "door 1"), null, null, null);

                // Delivery is awaited for up to 15 seconds. The other filter then gets half a
                // second to show it received nothing, and the first must have exactly one
                // delivery.
                Assert.True(opened.TryTake(out object data, TimeSpan.FromSeconds(15)));
                Assert.Equal("door 1", data);
                Assert.False(closed.TryTake(out _, TimeSpan.FromMilliseconds(500)));
                Assert.Equal(0, opened.Count);
            }
            finally
            {
                MessageCommunicationManager.Stop(site.ServerId);
            }
        }
    }
}
