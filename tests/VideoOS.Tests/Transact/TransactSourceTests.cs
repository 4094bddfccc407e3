/*
 * Tests a transaction source end to end over loopback TCP. A local listener plays the till, and
 * the source connects to it through the TCP client connector. The bytes written to it in two
 * chunks must come out of a live session as filtered receipt lines, and must reach the store as
 * one start call, one line call per receipt line and one stop call. A second test gives a bare
 * connector instance a port with nothing listening and waits for its connection error in the log.
 * Both tests poll against deadlines, because the connector delivers data and errors in its own
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Transact.Connector.Property;
using VideoOS.Transact.Common.Configuration;
using VideoOS.Transact.Server.Connectors;
using VideoOS.Transact.Server.Session;
using VideoOS.Transact.Server.Sources;
using Xunit;

// The test waits on the source's connection and on the live session's polls, one after another, as the query
// service's client polls.
#pragma warning disable xUnit1031

namespace VideoOS.Tests.Transact
{
    public class TransactSourceTests
    {
        /// <summary>
        /// One server id shared by every definition and source item the tests build; its Guid is
        /// new on each run.
        /// </summary>
        private static readonly ServerId EventServer = new ServerId("EventServer", "localhost", 22331, Guid.NewGuid());

        /// <summary>A receipt printer's definition: one line a CR LF, "BEGIN" starts and "TOTAL" ends a receipt.</summary>
        private static TransactDefinitionItem ReceiptDefinition()
        {
            // The expected lines in the first test show the filters at work: CR LF ends a line,
            // the escape byte is dropped and "EUR" becomes "€", while BEGIN and TOTAL bound the
            // stored receipt.
            return new TransactDefinitionItem(EventServer, Guid.NewGuid(), "Receipts")
            {
                Encoding = Encoding.ASCII,
                MatchType = MatchType.ExactMatch,
                StartPattern = "BEGIN",
                StopPattern = "TOTAL",
                Filters = new[]
                {
                    new TransactFilter("{0d}{0a}", FilterAction.NewLine, null),
                    new TransactFilter("{1b}", FilterAction.Omit, null),
                    new TransactFilter("EUR", FilterAction.Substitute, "€"),
                },
            };
        }

        /// <summary>
        /// The source item points at the definition through its object id, and host and port are
        /// written as the connector properties the TCP client connector reads.
        /// </summary>
        private static TransactSourceItem TcpSource(TransactDefinitionItem definition, int port)
        {
            var source = new TransactSourceItem(EventServer, Guid.NewGuid(), "Till 1", Guid.Empty, null) { TransactDefinitionId = definition.FQID.ObjectId };
            source.WriteConnectorProperty(new ConnectorStringProperty(TcpClientConnector.HostPropertyKey, "127.0.0.1"), null);
            source.WriteConnectorProperty(new ConnectorIntegerProperty(TcpClientConnector.PortPropertyKey, port), null);
            return source;
        }

        /// <summary>
        /// Port 0 lets the system pick a free port, which is read back and released at once, so a
        /// later connect to it normally finds nothing listening.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void LinesSentToTcpSourceComeOutOfLiveSessionAsTransactionLines()
        {
            // The listener is bound before the source item is built, so its real port can go into
            // the connector properties.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var log = new RecordingLog();
            var store = new InMemoryTransactionStore();
            var definition = ReceiptDefinition();
            var sourceItem = TcpSource(definition, ((IPEndPoint)listener.LocalEndpoint).Port);
            // The live session exists before the source is started, so lines the source produces
            // are already routed to it.
            var liveSession = new LiveSessionManager(store, log).StartLiveSession(sourceItem.FQID.ObjectId);

            // As the source manager starts a configured source on the TCP client connector.
            var source = new TransactionSource(sourceItem, new TcpClientConnector(log), new DefinitionLookup(definition), store, log);
            source.Init();
            try
            {
                // The accept is bounded to 10 seconds, so a source that never connects fails the
                // test with a message instead of hanging it.
                var connect = listener.AcceptTcpClientAsync();
                Assert.True(connect.Wait(TimeSpan.FromSeconds(10)), "The source did not connect.");
                using (var till = connect.Result)
                {
                    // "noise" CR LF is 7 bytes and "BEG" a further 3, so the first write of 10
                    // bytes cuts "BEGIN" in two and the source has to join reads before matching
                    // lines.
                    byte[] data = Encoding.ASCII.GetBytes("noise\r\nBEGIN 17\r\n\u001bMILK 1.20 EUR\r\nTOTAL 1.20 EUR\r\n");
                    till.GetStream().Write(data, 0, 10);
                    till.GetStream().Write(data, 10, data.Length - 10);

                    var lines = new List<string>();
                    var deadline = DateTime.UtcNow.AddSeconds(20);
                    // Each poll waits up to 2 seconds for lines; the loop ends after three lines
                    // or at the 20 second deadline, which the wait for the stop call reuses.
                    while (lines.Count < 3 && DateTime.UtcNow < deadline)
                    {
                        lines.AddRange(liveSession.GetLinesAsync(TimeSpan.FromSeconds(2)).Result.Select(l => l.Content));
                    }

                    Assert.Equal(new[] { "BEGIN 17", "MILK 1.20 €", "TOTAL 1.20 €" }, lines);
                    // The stop call can land in the store after the lines reached the live
                    // session, so the test waits for it before comparing.
                    while (!store.Calls.Contains("stop") && DateTime.UtcNow < deadline)
                    {
                        Thread.Sleep(50);
                    }

                    // The line before the first start belongs to no receipt and is not stored.
                    Assert.Equal(new[] { "start", "line BEGIN 17", "line MILK 1.20 €", "line TOTAL 1.20 €", "stop" }, store.Calls.Where(c => !c.StartsWith("source", StringComparison.Ordinal)));
                }
            }
            finally
            {
                // Closed in finally, so the source's connection is released even when an assertion
                // fails.
                source.Close();
                listener.Stop();
            }
        }

        [Fact]
        public void TcpSourceOnPortWithNoListenerReportsFailedConnection()
        {
            var log = new RecordingLog();
            int port = FreePort();
            // The connector instance is started without a TransactionSource, with a receiver that
            // throws on any data.
            var instance = new TcpClientConnector(log).CreateConnectorInstance();
            instance.Init(new NoDataReceiver(), new ConnectorProperty[]
            {
                new ConnectorStringProperty(TcpClientConnector.HostPropertyKey, "127.0.0.1"),
                new ConnectorIntegerProperty(TcpClientConnector.PortPropertyKey, port),
            });
            try
            {
                // The log line must start with this text for the chosen port and must also contain
                // "SocketException".
                string expected = "Error: TCP Client connector connection failed to 127.0.0.1:" + port;
                var deadline = DateTime.UtcNow.AddSeconds(10);
                // The check repeats every 50 ms for up to 10 seconds, because the failure is
                // logged after Init returns.
                while (!log.Lines.Any(l => l.StartsWith(expected, StringComparison.Ordinal)) && DateTime.UtcNow < deadline)
                {
                    Thread.Sleep(50);
                }

                Assert.Contains(log.Lines, l => l.StartsWith(expected, StringComparison.Ordinal) && l.Contains("SocketException"));
            }
            finally
            {
                instance.Close();
            }
        }

        /// <summary>A receiver that takes no data (none arrives on a closed port).</summary>
        private sealed class NoDataReceiver : VideoOS.Platform.Transact.Connector.ITransactionDataReceiver
        {
            /// <summary>
            /// Both overloads throw, so any data that reaches this receiver surfaces as an
            /// exception instead of passing unnoticed.
            /// </summary>
            public void WriteRawData(byte[] rawData) => throw new InvalidOperationException("no data expected");
            public void WriteRawData(byte[] rawData, DateTime timestamp) => throw new InvalidOperationException("no data expected");
            public DateTime MinimalAcceptedTimestamp => DateTime.MinValue;
        }
    }
}
