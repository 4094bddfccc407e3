/*
 * Runs the generic-events plug-in from start to finish inside the test process. Two configuration
 * classes take the place of the event server's environment and the site's stored configuration.
 * The test stores one enabled data source and one rule in them, then loads the plug-in and starts
 * its service background plug-in. Records sent over TCP to the data source are each answered with
 * a statistics line, and the events they fire appear in the host's message queue.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Generic.Events;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using Xunit;

namespace VideoOS.Tests.GenericEvents
{
    /// <summary>A service host (the event server) that records the messages its plug-ins send.</summary>
    internal class RecordingServiceHost : EnvironmentManager
    {
        /// <summary>
        /// Concurrent because the background plug-in enqueues from its own threads while the test
        /// reads and drains the queue. Each entry keeps the message id, its destination and its
        /// data.
        /// </summary>
        public ConcurrentQueue<(string MessageId, FQID Destination, object Data)> Messages { get; } = new ConcurrentQueue<(string, FQID, object)>();

        /// <summary>
        /// The host presents itself as the event server: a service environment that is always
        /// logged on.
        /// </summary>
        public override EnvironmentType EnvironmentType => EnvironmentType.Service;
        public override bool ApplicationLoggedOn => true;
        public override List<string> MessageIdList => new List<string>();
        public override bool TraceFunctionCalls { get; set; }
        public override void Log(string nameOfClass, bool error, string where, string text, object[] args) { }
        public override void ExceptionHandler(string where, Exception exception) { }
        public override void ExceptionHandler(string nameOfClass, string where, Exception exception) { }
        public override void ExceptionDialog(string where, Exception exception) { }
        public override void ExceptionDialog(string nameOfClass, string where, Exception exception) { }
        /// <summary>
        /// Receivers get a fresh token and are never called, so nothing in the plug-in receives
        /// messages through this host.
        /// </summary>
        public override object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter) => new object();
        public override void UnRegisterReceiver(object registeredReceiver) { }

        /// <summary>
        /// Sending and posting both only record the message. No receiver answers, so the returned
        /// collection is always empty.
        /// </summary>
        public override Collection<object> SendMessage(Message message, FQID destination, FQID sender)
        {
            Messages.Enqueue((message.MessageId, destination, message.Data));
            return new Collection<object>();
        }

        public override void PostMessage(Message message, FQID destination, FQID sender) => Messages.Enqueue((message.MessageId, destination, message.Data));
    }

    /// <summary>The site's configuration: the options and plug-in items it stores, and its user-defined events.</summary>
    internal class StoredSiteConfiguration : VideoOS.Platform.Configuration
    {
        /// <summary>
        /// One site id is shared by the server FQID, the user-defined events folder and the rule,
        /// with a new Guid on each run.
        /// </summary>
        public static readonly ServerId Site = new ServerId("XPCO", "localhost", 80, Guid.NewGuid());

        /// <summary>
        /// Options are kept per dialog id only. The userPrivate flag is ignored on both read and
        /// save, so private and shared options are the same entry.
        /// </summary>
        public Dictionary<Guid, XmlNode> Options { get; } = new Dictionary<Guid, XmlNode>();
        public List<Item> PluginItems { get; } = new List<Item>();
        public ConfigItem UserDefinedEvents { get; } = new ConfigItem(Site, "User-defined events", FolderType.SystemDefined, Kind.TriggerEvent);

        public override FQID ServerFQID => new FQID(Site, FolderType.No, Kind.Server);
        public override string ServerName => "site";
        /// <summary>
        /// The top level holds just the user-defined events folder, so events added under it are
        /// reachable only by walking its children.
        /// </summary>
        public override List<Item> GetItems() => new List<Item> { UserDefinedEvents };
        /// <summary>
        /// Every direct lookup misses, whatever the id or kind.
        /// </summary>
        public override Item GetItem(FQID fqid) => null;
        public override Item GetItem(Guid objectId, Guid kind) => null;
        public override Item GetItem(ServerId serverId, Guid objectId, Guid kind) => null;
        public override List<Item> GetItemsByKind(Guid kind) => new List<Item>();
        public override XmlNode GetOptionsConfiguration(Guid optionsDialogId, bool userPrivate) => Options.TryGetValue(optionsDialogId, out XmlNode node) ? node : null;
        public override void SaveOptionsConfiguration(Guid optionsDialogId, bool userPrivate, XmlNode xmlNode) => Options[optionsDialogId] = xmlNode;
        /// <summary>
        /// Plug-in items are filtered by kind alone, ignoring the plug-in id and the parent item,
        /// so every stored rule of the requested kind is returned.
        /// </summary>
        public override List<Item> GetItemConfigurations(Guid pluginDefinitionId, Item parentItem, Guid itemKind) => PluginItems.FindAll(item => item.FQID.Kind == itemKind);
    }

    /// <summary>
    /// xUnit runs the tests of one collection one after another, so tests that replace
    /// EnvironmentManager.Instance and Configuration.Instance do not overlap.
    /// </summary>
    [Collection("EnvironmentManager.Instance")]
    public class GenericEventsTests
    {
        /// <summary>
        /// PluginId picks the plug-in definition out of those PluginManager loads. OptionsId is the
        /// key the data-source list is stored under, and EventKind is the item kind the rules
        /// carry.
        /// </summary>
        private static readonly Guid PluginId = new Guid("ff9de88e-45f2-4b1e-a551-30ad84e25102");
        private static readonly Guid OptionsId = new Guid("2DCC9D9D-688E-468D-AF6F-C2A9ACD623FE");
        private static readonly Guid EventKind = new Guid("d4d19c01-03f2-4ac6-9d2b-5356b5de62f1");

        /// <summary>
        /// Binding to port 0 lets the OS choose a free loopback port. The listener is stopped at
        /// once so the background plug-in can bind that port itself.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void ARuleMatchesATcpRecordOnItsDataSourceAndFiresItsEventWhileOtherRecordsFireNothing()
        {
            var host = new RecordingServiceHost();
            var site = new StoredSiteConfiguration();
            EnvironmentManager.Instance = host;
            VideoOS.Platform.Configuration.Instance = site;

            // The options dialog's data sources: the CR LF separated one, on a free port of this machine.
            int port = FreePort();
            // Starts from the factory entry and changes only the port and the enabled flag, so the
            // plug-in listens where the test connects.
            var dataSource = new DataSourceEntry(DataSourceEntries.FactoryInternationalDataSourceEntry) { Port = port, Enabled = true };
            var xml = new StringWriter();
            // The list is serialized with XmlSerializer and its root element is stored under
            // OptionsId, where GetOptionsConfiguration hands it to the plug-in.
            new XmlSerializer(typeof(List<DataSourceEntry>)).Serialize(xml, new List<DataSourceEntry> { dataSource });
            var document = new XmlDocument();
            document.LoadXml(xml.ToString());
            site.Options[OptionsId] = document.DocumentElement;

            // A rule as the admin page stores it, and the user-defined event of its name that it fires.
            var rule = new Item(new FQID(StoredSiteConfiguration.Site, Guid.Empty, Guid.NewGuid(), FolderType.No, EventKind), "Door forced") { Enabled = true };
            // The boolean query becomes the rule's stored expression: a record matches when it
            // contains "door" and also "forced" or "broken".
            rule.Properties["RegularExpression"] = GenericEventRules.BuildGenericEventRuleTree("\"door\" AND (\"forced\" OR \"broken\")").GetExpression(false);
            rule.Properties["Priority"] = "1";
            // The rule applies only to records arriving on the data source whose Guid it names,
            // which is the one configured above.
            rule.Properties["DataSource"] = DataSourceEntries.GuidInternational.ToString();
            site.PluginItems.Add(rule);
            // The event shares the rule's name, and the TriggerCommand is expected to target this
            // event's ObjectId, so the name links the rule to the event.
            ConfigItem userDefinedEvent = site.UserDefinedEvents.AddChild("Door forced", Kind.TriggerEvent, FolderType.No);

            // As the event server does: load the plug-ins, initialise them and start their service background plug-ins.
            PluginManager.Initialize(false);
            // Order matters here. PluginManager must load the definitions before one is looked up,
            // and the definition's Init runs before its background plug-ins are listed and
            // started.
            PluginDefinition plugin = PluginManager.GetPluginDefinition(PluginId);
            plugin.Init();
            var backgroundPlugins = plugin.BackgroundPlugins.Where(b => b.TargetEnvironments.Contains(EnvironmentType.Service)).ToList();
            // Exactly one background plug-in must target the service environment. Its Init starts
            // the TCP listener the test connects to.
            Assert.Single(backgroundPlugins);
            backgroundPlugins[0].Init();
            try
            {
                // The ReceiveTimeout set in Connect makes each ReadLine fail after ten seconds
                // instead of blocking the test.
                using (TcpClient client = Connect(port))
                using (var reader = new StreamReader(client.GetStream(), Encoding.UTF8))
                {
                    // "front door forced open" is 22 characters without the CR LF, so the echo
                    // ends ",22,1,Door forced": length 22, one match, event "Door forced".
                    Send(client, "front door forced open\r\n");
                    // The statistics echo: record number, length, matches and the names of the events fired.
                    Assert.EndsWith(",22,1,Door forced", reader.ReadLine());
                    // By the time the echo has been read, the trigger command for the user-defined
                    // event has already been sent.
                    Assert.Contains(host.Messages, m => m.MessageId == MessageId.Control.TriggerCommand && m.Destination.ObjectId == userDefinedEvent.FQID.ObjectId);
                    // The match is announced after the echo.
                    Assert.True(SpinWait.SpinUntil(() => host.Messages.Any(m => m.MessageId == GenericEventsDefinition.MatchIndication && (string)m.Data == "Door forced"), 5000));

                    // The queue is drained only after the match indication has arrived, so the
                    // next check sees nothing left over from the first record.
                    while (host.Messages.TryDequeue(out _)) { }
                    Send(client, "door closed\r\n");
                    // "door closed" is 11 characters and holds "door" but neither "forced" nor
                    // "broken", so the echo reports zero matches and names no event.
                    Assert.EndsWith(",11,0", reader.ReadLine());
                    Assert.DoesNotContain(host.Messages, m => m.MessageId == MessageId.Control.TriggerCommand);

                    // Two records in one write are two records.
                    Send(client, "door forced\r\ndoor closed\r\n");
                    // Each CR LF ends a record, so one write yields two echo lines: "door forced"
                    // (11 characters) matches and "door closed" does not.
                    Assert.EndsWith(",11,1,Door forced", reader.ReadLine());
                    Assert.EndsWith(",11,0", reader.ReadLine());
                }
            }
            finally
            {
                // Shutdown runs in reverse order of start. DefinedEvents is static, so it is
                // cleared to keep it from carrying into later tests.
                backgroundPlugins[0].Close();
                plugin.Close();
                GenericEventsDefinition.DefinedEvents = null;
            }
        }

        /// <summary>The background plug-in waits for the system to settle before it listens.</summary>
        private static TcpClient Connect(int port)
        {
            // Makes up to 101 attempts 100 ms apart, about ten seconds in all. The exception
            // filter lets the failure of the last attempt propagate.
            for (int attempt = 0; ; ++attempt)
            {
                try
                {
                    // A new client is made for each attempt, so a failed connect is never retried
                    // on the same object.
                    var client = new TcpClient();
                    client.Connect(IPAddress.Loopback, port);
                    client.ReceiveTimeout = 10000;
                    return client;
                }
                catch (SocketException) when (attempt < 100)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Writes the UTF-8 bytes straight to the network stream with no framing, so the record
        /// separators must be part of the text.
        /// </summary>
        private static void Send(TcpClient client, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            client.GetStream().Write(bytes, 0, bytes.Length);
        }
    }
}
