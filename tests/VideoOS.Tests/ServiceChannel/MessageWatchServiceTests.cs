/*
 * Runs the generic Service Channel client against an in-process WCF message watch service that
 * records every call and holds its sessions, watch items and queued messages in concurrent
 * collections. Each test adds watches to the client and starts its message check, then polls the
 * service's state until the client's background work shows up there. The service can be told to
 * lose its sessions once, which exercises the client's error report and its new session. It can
 * also queue messages, which the next check hands out. A fresh host on a free loopback port and a
 * fresh client are built for every test and torn down afterwards.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;
using VideoOS.SCH.Clients.Generic;
using Xunit;

namespace VideoOS.Tests.ServiceChannel
{
    /// <summary>
    /// The generic client's message watch against a small local message watch service that speaks
    /// the Service Channel contract (its names and namespaces), over the BasicHttp binding that the
    /// client's OAuth-over-HTTP sign-in chooses.
    /// </summary>
    public class MessageWatchServiceTests : IDisposable
    {
        /// <summary>
        /// These contract namespaces, together with the data contract names below, must match what
        /// the client serialises; otherwise the service would not bind the messages.
        /// </summary>
        private const string Common = "urn:videoos:contracts:servicechannel:main:common:1";
        private const string Watch = "urn:videoos:contracts:servicechannel:main:messagewatch:1";

        [DataContract(Name = "SCHmessageDataItem", Namespace = Common)]
        public class DataItem { [DataMember] public string Key; [DataMember] public string Value; }

        [DataContract(Name = "SCHmessage", Namespace = Common)]
        public class SchMessage
        {
            [DataMember] public int MessageID { get; set; }
            [DataMember] public string MsgTypeName;
            [DataMember] public DateTime Created { get; set; }
            [DataMember] public DataItem[] DataItems;
        }

        [DataContract(Name = "ErrorItem", Namespace = Common)]
        public class ErrorItem { [DataMember] public int ErrorNumber { get; set; } [DataMember] public string ErrorDescription { get; set; } }

        [DataContract(Name = "OperationStatusEnum", Namespace = Common)]
        public enum StatusEnum { [EnumMember] NotStarted, [EnumMember] Enqueued, [EnumMember] InProcess, [EnumMember] Completed, [EnumMember] Failed }

        [DataContract(Name = "OperationStatus", Namespace = Common)]
        public class OpStatus
        {
            /// <summary>
            /// A new status defaults to Completed with no errors, so returning a plain new OpStatus
            /// means success.
            /// </summary>
            [DataMember] public StatusEnum Status { get; set; } = StatusEnum.Completed;
            [DataMember] public ErrorItem[] Errors { get; set; } = new ErrorItem[0];
        }

        [DataContract(Name = "BeginSessionMsgOut", Namespace = Watch)]
        public class BeginSessionOut { [DataMember] public OpStatus CurrentStatus { get; set; } [DataMember] public string SessionID { get; set; } [DataMember] public int RecommendedMsgChkIntervalInMs { get; set; } }

        [DataContract(Name = "AddMatchExpressionsMsgOut", Namespace = Watch)]
        public class AddOut { [DataMember] public OpStatus CurrentStatus { get; set; } [DataMember] public int NoofExpressionsCreated { get; set; } }

        [DataContract(Name = "SCHmatchExpression", Namespace = Watch)]
        public class MatchExpr { [DataMember] public DataItem Data; [DataMember] public string OperatorName; }

        [DataContract(Name = "SCHwatchItem", Namespace = Watch)]
        public class WatchItem { [DataMember] public string SessionID; [DataMember] public string MsgTypeName; [DataMember] public MatchExpr[] MatchExpressions; }

        [DataContract(Name = "CheckForMessagesMsgOut", Namespace = Watch)]
        public class CheckOut { [DataMember] public OpStatus CurrentStatus { get; set; } [DataMember] public SchMessage[] Messages { get; set; } }

        [ServiceContract(Name = "ISCHMessageWatchManager", Namespace = Watch)]
        public interface IMessageWatchService
        {
            [OperationContract] BeginSessionOut BeginSession(string clientName, string identityToken);
            [OperationContract] OpStatus EndSession(string sessionID, string identityToken);
            [OperationContract] OpStatus AddMessageWatch(string sessionID, string messageTypeName, string identityToken);
            [OperationContract] OpStatus RemoveMessageWatch(string sessionID, string messageTypeName, string identityToken);
            [OperationContract] AddOut AddMatchExpressions(WatchItem[] watchItems, string identityToken);
            [OperationContract] OpStatus RemoveMatchExpressions(WatchItem[] watchItems, string identityToken);
            [OperationContract] OpStatus ClearMessageWatchers(string sessionID, string identityToken);
            [OperationContract] CheckOut CheckForMessages(string sessionID, int millisecsToWaitForMsgs, string identityToken);
        }

        /// <summary>Keeps the sessions and their watch items; hands out queued messages once.</summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
        public class MessageWatchService : IMessageWatchService
        {
            /// <summary>
            /// Records calls in arrival order so tests can check which calls were made and in what
            /// order; only some operations log themselves.
            /// </summary>
            public readonly ConcurrentQueue<string> Calls = new ConcurrentQueue<string>();
            /// <summary>
            /// Maps each open session ID to its watch items. A session exists only while its key is
            /// present, and the lists are locked when changed because calls can run in parallel.
            /// </summary>
            public readonly ConcurrentDictionary<string, List<WatchItem>> Watches = new ConcurrentDictionary<string, List<WatchItem>>();
            /// <summary>
            /// Messages wait here until a session's next check drains them, so each message is
            /// handed out only once.
            /// </summary>
            public readonly ConcurrentQueue<SchMessage> Pending = new ConcurrentQueue<SchMessage>();
            /// <summary>
            /// When set, the next call that checks a session fails with session-not-found, and the
            /// flag is cleared again.
            /// </summary>
            public volatile bool LoseSessions;

            public BeginSessionOut BeginSession(string clientName, string identityToken)
            {
                // Each new session gets a fresh GUID and an empty watch list, so a lost session's
                // watches are never carried over.
                string id = Guid.NewGuid().ToString();
                Watches[id] = new List<WatchItem>();
                Calls.Enqueue("BeginSession " + clientName);
                return new BeginSessionOut { CurrentStatus = new OpStatus(), SessionID = id };
            }

            /// <summary>
            /// Every session-bound operation goes through here. A missing session, or one hit while
            /// LoseSessions is set, is removed, resets the flag and fails with the client's own
            /// session-not-found error number. The client must then start a new session to recover.
            /// </summary>
            private OpStatus Known(string sessionID)
            {
                if (LoseSessions || !Watches.ContainsKey(sessionID))
                {
                    Watches.TryRemove(sessionID, out _);
                    LoseSessions = false;
                    return new OpStatus { Status = StatusEnum.Failed, Errors = new[] { new ErrorItem { ErrorNumber = GenericClient.ErrorSessionNotFound, ErrorDescription = "Session not found" } } };
                }
                return new OpStatus();
            }

            /// <summary>
            /// Ending a session always succeeds, even for an unknown ID, and drops its watch list.
            /// </summary>
            public OpStatus EndSession(string sessionID, string identityToken) { Calls.Enqueue("EndSession"); Watches.TryRemove(sessionID, out _); return new OpStatus(); }
            public OpStatus AddMessageWatch(string sessionID, string messageTypeName, string identityToken) => Known(sessionID);
            public OpStatus RemoveMessageWatch(string sessionID, string messageTypeName, string identityToken)
            {
                Calls.Enqueue("RemoveMessageWatch " + messageTypeName);
                OpStatus status = Known(sessionID);
                // Only watch items of the named message type are removed, and only when the
                // session is still known.
                if (status.Status == StatusEnum.Completed) lock (Watches[sessionID]) Watches[sessionID].RemoveAll(w => w.MsgTypeName == messageTypeName);
                return status;
            }

            public AddOut AddMatchExpressions(WatchItem[] watchItems, string identityToken)
            {
                Calls.Enqueue("AddMatchExpressions " + string.Join(",", watchItems.Select(w => w.MsgTypeName)));
                // Only the first item's session is checked and updated, so a batch is assumed to
                // belong to one session; an empty array would throw here.
                OpStatus status = Known(watchItems[0].SessionID);
                if (status.Status == StatusEnum.Completed) lock (Watches[watchItems[0].SessionID]) Watches[watchItems[0].SessionID].AddRange(watchItems);
                // The count is the total number of match expressions in the batch, whether or not
                // they were stored. For example, two items with one and zero expressions give 1.
                return new AddOut { CurrentStatus = status, NoofExpressionsCreated = watchItems.Sum(w => w.MatchExpressions.Length) };
            }

            public OpStatus RemoveMatchExpressions(WatchItem[] watchItems, string identityToken) => Known(watchItems[0].SessionID);
            public OpStatus ClearMessageWatchers(string sessionID, string identityToken) { Calls.Enqueue("ClearMessageWatchers"); return Known(sessionID); }

            /// <summary>
            /// The wait time is ignored and every pending message is returned at once, without
            /// being filtered by the session's watches. A failed session gets an empty array with
            /// its error status.
            /// </summary>
            public CheckOut CheckForMessages(string sessionID, int millisecsToWaitForMsgs, string identityToken)
            {
                OpStatus status = Known(sessionID);
                var messages = new List<SchMessage>();
                if (status.Status == StatusEnum.Completed)
                {
                    while (Pending.TryDequeue(out SchMessage message)) messages.Add(message);
                }
                return new CheckOut { CurrentStatus = status, Messages = messages.ToArray() };
            }
        }

        private readonly MessageWatchService _service = new MessageWatchService();
        private readonly System.ServiceModel.ServiceHost _host;
        private readonly IGenericClient _client;

        public MessageWatchServiceTests()
        {
            // Binding to port 0 lets the OS choose a free port, which is read and released for the
            // WCF host. Another process could take it in between.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string baseUrl = "http://127.0.0.1:" + port + "/ManagementServer/";
            _host = new System.ServiceModel.ServiceHost(_service);
            // The endpoint path is where the client looks for the message watch service under its
            // base URL when it signs in over HTTP with OAuth.
            _host.AddServiceEndpoint(typeof(IMessageWatchService), new BasicHttpBinding(), baseUrl + "SCHMessageWatchManagerOAuth.1.svc");
            _host.Open();
            // A 100 ms check interval keeps the polling loops short; the client name appears in
            // the BeginSession call log.
            _client = new GenericClient(new GenericClientTests.TokenCache(), false) { ServiceChannelBaseUrl = baseUrl, MsgChkRunningInterval = 100, ClientName = "tests" };
        }

        public void Dispose()
        {
            // The client's message check is stopped before the host is aborted, so the client no
            // longer calls a host that is gone.
            _client.ForceStopMessageCheck(true);
            _host.Abort();
        }

        /// <summary>
        /// Polls every 50 ms for up to 30 seconds, then asserts once more so that a timeout fails
        /// the test instead of passing silently.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            var until = DateTime.UtcNow.AddSeconds(30);
            while (!condition() && DateTime.UtcNow < until) Thread.Sleep(50);
            Assert.True(condition());
        }

        [Fact]
        public void WatchesReachTheSessionAndMatchingMessagesComeBackWithTheirData()
        {
            var received = new ConcurrentQueue<Message>();
            _client.MessageReceived += (sender, e) => e.MessagesReceived.ForEach(received.Enqueue);
            _client.MessageWatchers.Add("ViewChanged", "ViewID", "Equal", "7");
            _client.StartMessageCheck();

            // Watches are sent in a separate step after the session begins, so the test waits
            // until the list is no longer empty.
            WaitFor(() => _service.Watches.Values.Any(w => w.Count > 0));
            var session = _service.Watches.Single();
            var watch = Assert.Single(session.Value);
            Assert.Equal(session.Key, watch.SessionID);
            Assert.Equal("ViewChanged", watch.MsgTypeName);
            // Each match expression arrives as the key, operator and value given to Add, in that
            // order.
            Assert.Equal(new[] { "ViewID Equal 7" }, watch.MatchExpressions.Select(m => m.Data.Key + " " + m.OperatorName + " " + m.Data.Value));
            Assert.Equal("BeginSession tests", _service.Calls.First());

            // The queued message is picked up by the client's next check and raised through
            // MessageReceived.
            _service.Pending.Enqueue(new SchMessage { MessageID = 3, MsgTypeName = "ViewChanged", Created = DateTime.UtcNow, DataItems = new[] { new DataItem { Key = "ViewID", Value = "7" } } });
            WaitFor(() => received.Count == 1);
            Message message = received.Single();
            Assert.Equal(3, message.ID);
            Assert.Equal("ViewChanged", message.MessageTypeName);
            // A successful round keeps the client running.
            Assert.Equal(MsgChkStateEnum.Running, _client.MsgChkState);
        }

        [Fact]
        public void ALostSessionIsReportedThenANewSessionGetsEveryWatchAgain()
        {
            var errors = new ConcurrentQueue<ServerErrorEventArgs>();
            _client.ServerError += (sender, e) => errors.Enqueue(e);
            _client.MessageWatchers.Add("ViewChanged");
            _client.MessageWatchers.Add("DeviceChanged", "DeviceType", "Equal", "Camera");
            _client.StartMessageCheck();
            WaitFor(() => _service.Watches.Values.Any(w => w.Count == 2));

            // The next session-bound call fails once, which the client must report and then
            // recover from.
            _service.LoseSessions = true;
            // The test waits both for the error event and for a new session holding both watches
            // again.
            WaitFor(() => errors.Count > 0 && _service.Watches.Values.Any(w => w.Count == 2));
            ServerErrorEventArgs error = errors.First();
            Assert.True(error.SessionNotFoundErrorOccurred);
            Assert.Equal(GenericClient.ErrorSessionNotFound, Assert.Single(error.Errors).ErrorNumber);
            // Exactly one new session follows the loss, for two BeginSession calls in all.
            Assert.Equal(2, _service.Calls.Count(c => c.StartsWith("BeginSession")));
            // Only the new session remains, since Known removed the lost one, and it holds both
            // watch types again.
            Assert.Equal(new[] { "DeviceChanged", "ViewChanged" }, _service.Watches.Single().Value.Select(w => w.MsgTypeName).OrderBy(n => n));
        }

        [Fact]
        public void ARemovedWatchIsTakenOffTheSessionAndStoppingEndsIt()
        {
            _client.MessageWatchers.Add("ViewChanged");
            _client.MessageWatchers.Add("MonitorChanged");
            _client.StartMessageCheck();
            WaitFor(() => _service.Watches.Values.Any(w => w.Count == 2));

            // Removing a watch from the client's list must lead to a RemoveMessageWatch call for
            // that type on the running session.
            Assert.True(_client.MessageWatchers.Remove("ViewChanged"));
            WaitFor(() => _service.Watches.Values.Any(w => w.Count == 1));
            Assert.Equal("MonitorChanged", _service.Watches.Single().Value.Single().MsgTypeName);

            _client.StopMessageCheck();
            WaitFor(() => _client.MsgChkState == MsgChkStateEnum.Stopped);
            Assert.Empty(_service.Watches);
            // On stopping, the client clears its watchers and then ends the session, in that
            // order, and the service drops the session.
            Assert.Equal(new[] { "ClearMessageWatchers", "EndSession" }, _service.Calls.Skip(_service.Calls.Count - 2));
        }
    }
}
