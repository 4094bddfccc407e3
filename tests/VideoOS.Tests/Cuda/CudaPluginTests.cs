/*
 * Runs the CUDA plug-in inside this process. An EnvironmentManager routes messages to registered
 * receivers, and a site configuration switches the dashboard on. An in-memory message store and a
 * local HTTP listener complete the setup. The tests cover loading the plug-in from a folder
 * without a licence, storing a recorder event as a dashboard message, the client's key request,
 * and building a notification form. Every test assigns the process-wide
 * EnvironmentManager.Instance, so the class joins a named collection, and xUnit never runs tests
 * of one collection in parallel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reactive.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.State;
using VideoOS.CUDAPlugin;
using VideoOS.CUDAPlugin.CUDAComm;
using VideoOS.CUDAPlugin.Database;
using VideoOS.CUDAPlugin.MessageHandlers;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Data;
using VideoOS.Platform.License;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using Xunit;

namespace VideoOS.Tests.Cuda
{
    /// <summary>The event server as the CUDA plug-in sees it: it hands messages to the receivers registered for them.</summary>
    internal class CudaHostEnvironment : EnvironmentManager
    {
        /// <summary>
        /// Each registration pairs a receiver with its filter. The tuple itself is the handle
        /// returned to the caller and later passed back for removal.
        /// </summary>
        private readonly List<Tuple<MessageReceiver, MessageFilter>> _receivers = new List<Tuple<MessageReceiver, MessageFilter>>();

        public CudaHostEnvironment()
        {
            // No management server here, so the licence holds no features and no CUDA key.
            LicenseManager = new LicenseManager(new UserContext());
        }

        /// <summary>
        /// Log and every exception method append here under a lock, so a test can look for expected
        /// lines after background work has run.
        /// </summary>
        public List<string> LogLines { get; } = new List<string>();

        /// <summary>
        /// The background plug-in targets this Service environment type, as the first test asserts.
        /// </summary>
        public override EnvironmentType EnvironmentType => EnvironmentType.Service;
        public override FQID MasterSite => new FQID(new ServerId("localhost", "80", 1, new Guid("5D0B8C44-7E1A-4C57-9F0E-2B6A1C3D4E5F")));
        public override bool ApplicationLoggedOn => true;
        public override List<string> MessageIdList => new List<string>();
        public override bool TraceFunctionCalls { get; set; }
        public override void Log(string nameOfClass, bool error, string where, string text, object[] args) { lock (LogLines) LogLines.Add(where + ": " + text); }
        public override void ExceptionHandler(string where, Exception exception) => Log(null, true, where, exception.ToString(), null);
        public override void ExceptionHandler(string nameOfClass, string where, Exception exception) => Log(null, true, where, exception.ToString(), null);
        public override void ExceptionDialog(string where, Exception exception) => Log(null, true, where, exception.ToString(), null);
        public override void ExceptionDialog(string nameOfClass, string where, Exception exception) => Log(null, true, where, exception.ToString(), null);

        public override object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter)
        {
            var registration = Tuple.Create(messageReceiver, messageFilter);
            lock (_receivers) _receivers.Add(registration);
            return registration;
        }

        public override void UnRegisterReceiver(object registeredReceiver) { lock (_receivers) _receivers.Remove((Tuple<MessageReceiver, MessageFilter>)registeredReceiver); }

        public override Collection<object> SendMessage(Message message, FQID destination, FQID sender)
        {
            List<Tuple<MessageReceiver, MessageFilter>> receivers;
            // The matching receivers are copied under the lock and called outside it, so a
            // receiver can register or unregister during a call without deadlocking. Their return
            // values are collected in receiver order.
            lock (_receivers) receivers = _receivers.Where(r => r.Item2.Match(message, destination, sender)).ToList();
            return new Collection<object>(receivers.Select(r => r.Item1(message, destination, sender)).ToList());
        }

        /// <summary>
        /// Posting is delivered synchronously through SendMessage, so a posted message is handled
        /// before the call returns.
        /// </summary>
        public override void PostMessage(Message message, FQID destination, FQID sender) => SendMessage(message, destination, sender);
    }

    /// <summary>The site's configuration, where the administrator has switched the customer dashboard on.</summary>
    internal class CudaSite : VideoOS.Platform.Configuration
    {
        /// <summary>
        /// Reads EnvironmentManager.Instance at each call, so it follows whichever host the current
        /// test installed.
        /// </summary>
        public override FQID ServerFQID => EnvironmentManager.Instance.MasterSite;
        public override string ServerName => "site";
        public override List<Item> GetItems() => new List<Item>();
        public override Item GetItem(FQID fqid) => null;
        public override Item GetItem(Guid objectId, Guid kind) => null;
        public override Item GetItem(ServerId serverId, Guid objectId, Guid kind) => null;
        public override List<Item> GetItemsByKind(Guid kind) => new List<Item>();

        /// <summary>
        /// Only the plug-in's options dialog id gets an answer, an Enabled element holding True;
        /// every other id gets null.
        /// </summary>
        public override System.Xml.XmlNode GetOptionsConfiguration(Guid optionsDialogId, bool userPrivate)
        {
            var options = new System.Xml.XmlDocument();
            options.LoadXml("<Enabled>True</Enabled>");
            return optionsDialogId == CUDAPluginDefinition.PluginOptionsId ? options.DocumentElement : null;
        }
    }

    /// <summary>The plug-in's message store without SQL Server (not here): it keeps what AddMessages stores.</summary>
    internal class MessageStore : ICUDADatabaseManager
    {
        /// <summary>
        /// Every method locks Stored. Added is released once per AddMessages call, so a test can
        /// wait for the first stored batch.
        /// </summary>
        public List<IMessageWrapper> Stored { get; } = new List<IMessageWrapper>();
        public SemaphoreSlim Added { get; } = new SemaphoreSlim(0);

        public Task AddMessages(IEnumerable<IMessageWrapper> messages, CancellationToken cancellationToken)
        {
            lock (Stored) Stored.AddRange(messages);
            Added.Release();
            return Task.CompletedTask;
        }

        public Task DeleteAllMessages(CancellationToken cancellationToken) { lock (Stored) Stored.Clear(); return Task.CompletedTask; }
        public Task<IEnumerable<IMessageWrapper>> GetMessages(CancellationToken cancellationToken) { lock (Stored) return Task.FromResult<IEnumerable<IMessageWrapper>>(Stored.ToList()); }
        public Task UpdateInterval(int intervalSecs, CancellationToken cancellationToken) => Task.CompletedTask;
        public Task InitAsync(CancellationToken cancellationToken) => Task.CompletedTask;
        public Task InitAsync(CancellationToken cancellationToken, Task customInit) => Task.CompletedTask;
    }

    /// <summary>The event server's items: the recording server that raises the events.</summary>
    internal class RecordingServerItems : IItemProvider
    {
        /// <summary>
        /// One recording server with ids that are new on each run. GetItem recognises only this
        /// FQID and returns null for any other.
        /// </summary>
        public static readonly FQID RecordingServer = new FQID(new ServerId("localhost", "80", 1, Guid.NewGuid()), Guid.Empty, Guid.NewGuid(), FolderType.No, Kind.Server);

        public Item GetItem(FQID fqid) => fqid == RecordingServer ? new Item(RecordingServer, "Recorder 1") : null;
        public Item GetParent(FQID fqid) => null;
        public Item GetParent(Item source) => null;
        public Item GetSource(IState state) => null;
        public FQID GetFqid(IState state) => null;
        /// <summary>
        /// An event with no source, or a source without an FQID, gives null; otherwise the source
        /// is looked up through GetItem.
        /// </summary>
        public Item GetSource(BaseEvent bEvent) => bEvent.EventHeader.Source?.FQID == null ? null : GetItem(bEvent.EventHeader.Source.FQID);
    }

    /// <summary>Where the client finds the dashboard: this machine's receiver, with the site and key of the licence.</summary>
    internal class LocalReceiverEnvironment : IEnvironmentProvider
    {
        /// <summary>
        /// Everything except the base URI comes from an EnvironmentProvider, so SLC, site id and
        /// public key are whatever this machine's licence gives.
        /// </summary>
        private readonly EnvironmentProvider _licensed = new EnvironmentProvider(new Logger());

        public LocalReceiverEnvironment(string baseUri) { CUDABaseUri = baseUri; }

        public string SLC => _licensed.SLC;
        public string SiteId => _licensed.SiteId;
        public string CUDABaseUri { get; }
        public byte[] CUDAPublicKey => _licensed.CUDAPublicKey;
        public bool CudaTestFileExists(out string path) => _licensed.CudaTestFileExists(out path);
        public bool CudaTestFileExists() => _licensed.CudaTestFileExists();
    }

    [Collection("EnvironmentManager.Instance")]
    public class CudaPluginTests
    {
        /// <summary>
        /// Builds an event from the recording server. Its MessageId picks how the plug-in maps the
        /// event, and the tests pass ids from CUDAMessageMap.
        /// </summary>
        private static BaseEvent RecorderEvent(Guid messageId) => new BaseEvent
        {
            EventHeader = new EventHeader
            {
                ID = Guid.NewGuid(), MessageId = messageId, Name = "Archive", Message = "Archive not finished",
                Source = new EventSource { FQID = RecordingServerItems.RecordingServer, Name = "Recorder 1" }
            }
        };

        [Fact]
        public void ThePluginLoadsFromItsFolderAndItsBackgroundPluginForwardsNothingWithoutTheLicence()
        {
            var host = new CudaHostEnvironment();
            // Both process-wide instances are set before the plug-in initializes, so its Init and
            // its background plug-in find this host and this site.
            EnvironmentManager.Instance = host;
            VideoOS.Platform.Configuration.Instance = new CudaSite();
            string folder = Path.Combine(Path.GetTempPath(), "CUDAPlugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The plug-in DLL and its definition file are copied into a fresh folder, so
            // InitializeMore finds only this plug-in. Both files must be present in the test
            // output folder.
            foreach (string file in new[] { "VideoOS.CUDAPlugin.dll", "plugin.def" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(folder, file));

            PluginManager.InitializeMore(folder);
            PluginDefinition plugin = PluginManager.GetPluginDefinition(CUDAPluginDefinition.PluginDefinitionId);
            plugin.Init();

            Assert.Equal("VideoOS.CUDAPlugin.CUDAPluginDefinition", plugin.GetType().FullName);
            BackgroundPlugin background = Assert.Single(plugin.BackgroundPlugins);
            Assert.Equal(EnvironmentType.Service, Assert.Single(background.TargetEnvironments));
            Assert.Equal("Customer dashboard", Assert.Single(plugin.ToolsOptionsDialogPlugins).Name);
            Assert.Empty(plugin.ActionManager.GetActionDefinitions());

            // The event server tells the plug-in its configuration changed: it asks the licence for
            // the customer dashboard feature, which this site's licence never reports; Close ends the wait.
            Task change = Task.Run(() => host.SendMessage(new Message("Server.ConfigurationChangedIndication", new FQID { Kind = CUDAPluginDefinition.PluginDefinitionId }), null, null));
            // The sleep gives the handler time to start waiting before Close is called. After
            // Close, the task must finish within five seconds.
            Thread.Sleep(1500);
            background.Close();
            Assert.True(change.Wait(5000));
            Assert.Contains(host.LogLines, l => l.Contains("Feature is not licensed."));

            // Unlicensed, nothing listens to the event server's events, so an event goes nowhere.
            Assert.Empty(host.SendMessage(new Message("Server.NewEventsIndication", new List<BaseEvent> { RecorderEvent(CUDAMessageMap.ArchiveNotFinished) }), null, null));
        }

        [Fact]
        public void AMappedEventIsStoredAsItsDashboardAlarmAndAnUnmappedOneIsNot()
        {
            var host = new CudaHostEnvironment();
            EnvironmentManager.Instance = host;
            var store = new MessageStore();
            var logger = new Logger();
            var listener = new EventListener();
            // CudaData writes to the in-memory store, so the test can inspect what gets stored.
            // The receiver gets its sources from RecordingServerItems.
            var receiver = new CUDADataReceiver(new RecordingServerItems(), logger, new CudaData(logger, store, new CUDASourceMessageFactory()), new CUDASourceMessageFactory());
            listener.Start();
            // Only the event stream is live. The state stream and the third stream never emit, so
            // only events drive this test.
            receiver.Start(Observable.Never<IState>(), listener.EventObservable, Observable.Never<BaseEvent>());

            // One message carries two events: a mapped id, and ExternalEvent, which the test
            // expects to be dropped. Exactly one stored message is therefore expected.
            host.SendMessage(new Message("Server.NewEventsIndication", new List<BaseEvent> { RecorderEvent(CUDAMessageMap.ArchiveNotFinished), RecorderEvent(CUDAMessageMap.ExternalEvent) }), null, null);

            // Events are buffered for ten seconds before they are stored.
            Assert.True(store.Added.Wait(20000));
            IMessageWrapper stored = Assert.Single(store.Stored);
            // The code, type, error flag and text are expected to follow from the mapped message
            // id and from the source's name, which RecordingServerItems resolves.
            Assert.Equal(CudaMessageIds.ArchiveNotFinished, stored.CudaInfo.Code);
            Assert.Equal(CUDAType.System, stored.CudaInfo.Type);
            Assert.True(stored.CudaInfo.Error);
            Assert.Equal("'Recorder 1' (Recording/Failover server)", stored.CudaInfo.Message);
            // Stopping the receiver and listener ends their subscriptions before another test
            // installs a different environment.
            receiver.Stop();
            listener.Stop();
        }

        [Fact]
        public async Task TheClientAsksTheReceiverForItsKeyWithTheSiteAndSendsNoNotificationWithoutTheLicencesKey()
        {
            EnvironmentManager.Instance = new CudaHostEnvironment();
            // FreePort from another test class supplies an unused local port for the listener.
            int port = VideoOS.Tests.GenericEvents.GenericEventsTests.FreePort();
            var requests = new List<Tuple<string, string>>();
            using (var http = new HttpListener())
            {
                http.Prefixes.Add($"http://127.0.0.1:{port}/cuda/1.0/");
                http.Start();
                // Records the method, path and body of each request and answers each one with a
                // Base64 text of KeyLength bytes.
                Task serve = Task.Run(async () =>
                {
                    while (true)
                    {
                        HttpListenerContext context = await http.GetContextAsync();
                        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        lock (requests) requests.Add(Tuple.Create(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath, body));
                        byte[] answer = Encoding.ASCII.GetBytes(Convert.ToBase64String(new byte[CUDAClient.KeyLength]));
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        context.Response.Close();
                    }
                });

                var logger = new Logger();
                var environment = new LocalReceiverEnvironment($"http://127.0.0.1:{port}");
                using (var client = new CUDAClient(new HttpCommunication(), new NotificationBuilder(environment, logger), new HTTPErrorHandler(logger), environment, logger))
                {
                    // SendAlarmsAsync first asks the receiver for a key. Without the licence's key
                    // the client sends no notification afterwards, so only one request reaches the
                    // listener.
                    Tuple<bool, TimeSpan> result = await client.SendAlarmsAsync(new List<CUDAAlarm> { new CUDAAlarm { Type = 1, Code = "1511", Value = "x" } });

                    // Without a reply to the notification the default heartbeat stays.
                    Assert.Equal(TimeSpan.FromSeconds(CUDAClient.DefaultHeartBeatIntervalSeconds), result.Item2);
                }

                Tuple<string, string> keyRequest = Assert.Single(requests);
                Assert.Equal("POST /cuda/1.0/key", keyRequest.Item1);
                // The form body carries the licence's slc field and a siteid field, which is the
                // host's master site object id.
                Assert.Equal("slc=&siteid=" + EnvironmentManager.Instance.MasterSite.ObjectId, keyRequest.Item2);
            }
        }

        [Fact]
        public void ANotificationOfTwoAlarmsMatchesItsSchemaWhenPreparedForSending()
        {
            // The client prepares a notification only with the licence's key, which this site lacks, so the builder is
            // called here as CUDAClient calls it: the notification of the alarms, then PrepareForSend with its checksum.
            var host = new CudaHostEnvironment();
            EnvironmentManager.Instance = host;
            var logger = new Logger();
            var builder = new NotificationBuilder(new EnvironmentProvider(logger), logger);
            var alarms = new List<CUDAAlarm>
            {
                CUDAAlarmFactory.CreateCUDAAlarm(new CUDAInfo(CudaMessageIds.ArchiveNotFinished, CUDAType.System, true) { Message = "'Recorder 1' (Recording/Failover server)" }),
                CUDAAlarmFactory.CreateCUDAAlarm(new CUDAInfo(CudaMessageIds.CameraLiveFps, CUDAType.Camera, false))
            };

            // PrepareForSend takes the built notification and a checksum text and returns form
            // fields. These must be exactly the notification and then the checksum, in that order.
            List<KeyValuePair<string, string>> form = builder.PrepareForSend(builder.BuildNotification(alarms), "checksum");

            Assert.Equal(new[] { NotificationBuilder.Notification, NotificationBuilder.CheckSum }, form.Select(f => f.Key));
            // The builder reports schema validation failures through the log. If no "XML
            // validation error" line appears, the notification of both alarms passed validation.
            Assert.DoesNotContain(host.LogLines, l => l.Contains("XML validation error"));
        }
    }
}
