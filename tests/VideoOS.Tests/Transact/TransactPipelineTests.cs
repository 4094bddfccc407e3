using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Transact.Services.DataContracts;
using VideoOS.Transact.Common.Configuration;
using VideoOS.Transact.Server.Session;
using VideoOS.Transact.Server.Sources;
using Xunit;

// The tests wait on the pipeline and on live session polls, one after another, as the server does.
#pragma warning disable xUnit1031

namespace VideoOS.Tests.Transact
{
    public class TransactPipelineTests
    {
        private static readonly ServerId EventServer = new ServerId("EventServer", "localhost", 22331, Guid.NewGuid());

        /// <summary>The end of a pipeline: collects the text of each finished line.</summary>
        private sealed class LineCollector : IFragmentSink
        {
            private readonly StringBuilder _line = new StringBuilder();
            public List<string> Lines { get; } = new List<string>();

            public Task TransformFragment(StringBuilder fragment, DateTime timestampUtc) { _line.Append(fragment); return Task.FromResult(0); }
            public Task TerminateLine(DateTime timestampUtc) { Lines.Add(_line.ToString()); _line.Clear(); return Task.FromResult(0); }
        }

        private static List<string> Run<T>(T transformer, params string[] fragments) where T : IFragmentSink, IFragmentSource
        {
            var collector = new LineCollector();
            transformer.SetSink(collector);
            foreach (var fragment in fragments)
            {
                transformer.TransformFragment(new StringBuilder(fragment), DateTime.UtcNow).Wait();
            }
            transformer.TerminateLine(DateTime.UtcNow).Wait();
            return collector.Lines;
        }

        [Fact]
        public void LineTerminatorSplitAcrossFragmentsEndsOneLineAndAPartialOneAtTheEndIsText()
        {
            Assert.Equal(new[] { "A", "B", "C\r" }, Run(new LineTerminatorTransformer("\r\n"), "A\r", "\nB\r\nC\r"));
        }

        [Fact]
        public void ReplaceFindsTextSplitAcrossFragmentsAndKeepsAnUnfinishedMatchAtLineEnd()
        {
            Assert.Equal(new[] { "1 € 2 EU" }, Run(new ReplaceTransformer("EUR", "€"), "1 EU", "R 2 EU"));
        }

        [Fact]
        public void FilterTextInHexEditFormIsDecodedAndFiltersSurviveTheirStoredForm()
        {
            Assert.Equal("{x}\r\n", new TransactFilter("\\{x}{0d}{0a}", FilterAction.NewLine, null).GetParsedFilterText(Encoding.ASCII));
            Assert.Equal("\\{x}{0d}{0a}", TransactFilter.FromHexEditString("{x}\r\n", Encoding.ASCII));

            var substitute = new TransactFilter("EUR", FilterAction.Substitute, "€");
            Assert.Equal(substitute, new TransactFilter(substitute.ToString()));
            // Only a substitution keeps its replacement text.
            Assert.Equal("", new TransactFilter(new TransactFilter("x", FilterAction.Omit, "y").ToString()).Substitution);
            Assert.Throws<ArgumentException>(() => new TransactFilter("x\nErase\n"));
        }

        [Fact]
        public void StartAndStopPatternsMatchByTheirMatchType()
        {
            var wildcards = new TransactionDelimiter(MatchType.Wildcards, "TOTAL*#", null);
            Assert.True(wildcards.LineIsTransactionStart("TOTAL EUR 5"));
            Assert.False(wildcards.LineIsTransactionStart("TOTAL EUR x"));
            Assert.False(wildcards.LineIsTransactionStop("TOTAL EUR 5"));

            var exact = new TransactionDelimiter(MatchType.ExactMatch, "1.5", "(end)");
            Assert.False(exact.LineIsTransactionStart("125"));
            Assert.True(exact.LineIsTransactionStop("receipt (end)"));

            Assert.True(new TransactionDelimiter(MatchType.RegularExpression, "^#\\d+$", null).LineIsTransactionStart("#42"));
            Assert.Throws<ArgumentException>(() => new TransactionDelimiter(MatchType.ExactMatch, "", null));
        }

        [Fact]
        public async Task LinesAreStoredInTransactionsOpenedByStartAndClosedByStopLines()
        {
            var store = new InMemoryTransactionStore();
            var definition = new TransactDefinitionItem(EventServer, Guid.NewGuid(), "Receipts") { MatchType = MatchType.ExactMatch, StartPattern = "BEGIN", StopPattern = "END" };
            var source = new TransactSourceItem(EventServer, Guid.NewGuid(), "Till", Guid.Empty, null);
            var persistence = new PersistenceTransformer(source, definition, store, new RecordingLog(), CancellationToken.None);

            foreach (var line in new[] { "BEGIN 1", "a", "BEGIN 2", "END", "b", "BEGIN END" })
            {
                await persistence.TransformFragment(new StringBuilder(line), DateTime.UtcNow);
                await persistence.TerminateLine(DateTime.UtcNow);
            }

            // A start while a transaction is open opens the next one; a line outside any is dropped.
            Assert.Equal(new[] { "start", "line BEGIN 1", "line a", "start", "line BEGIN 2", "line END", "stop", "start", "line BEGIN END", "stop" }, store.Calls);
        }

        [Fact]
        public void DefinitionWithoutNewLineFilterIsRefusedAndNothingIsStored()
        {
            var log = new RecordingLog();
            var store = new InMemoryTransactionStore();
            var definition = new TransactDefinitionItem(EventServer, Guid.NewGuid(), "No lines")
            {
                StartPattern = "BEGIN",
                Filters = new[] { new TransactFilter("x", FilterAction.Omit, null) },
            };
            var source = new TransactSourceItem(EventServer, Guid.NewGuid(), "Till", Guid.Empty, null);
            var buffer = new RawDataBuffer();
            var consumer = new RawDataConsumer(source, store, log);

            consumer.Init(buffer, definition);
            buffer.Add(Encoding.ASCII.GetBytes("BEGIN\r\n"), DateTime.UtcNow);
            Thread.Sleep(300);
            consumer.Close();

            Assert.Contains(log.Lines, l => l.StartsWith("Error: The transaction definition No lines for source Till is invalid. It lacks a new line filter", StringComparison.Ordinal));
            Assert.Empty(store.Calls);
        }

        [Fact]
        public void LiveSessionBuffersItsSourcesLinesUntilPolledAndEndsAPendingPollOnClose()
        {
            var store = new InMemoryTransactionStore();
            var manager = new LiveSessionManager(store, new RecordingLog());
            Guid till = Guid.NewGuid();
            LiveSession session = manager.StartLiveSession(till);

            store.AddTransactionLine(till, "one", null, true, false);
            store.AddTransactionLine(Guid.NewGuid(), "other till", null, true, false);
            store.AddTransactionLine(till, "two", null, false, true);
            Assert.Equal(new[] { "one", "two" }, session.GetLinesAsync(TimeSpan.FromSeconds(5)).Result.Select(l => l.Content));

            Task<IEnumerable<TransactionLine>> pending = session.GetLinesAsync(TimeSpan.FromMinutes(5));
            session.Close();
            Assert.True(pending.Wait(TimeSpan.FromSeconds(5)));
            Assert.Empty(pending.Result);
            Assert.False(manager.TryGetLiveSession(session.SessionId, out _));
            // A poll on a closed session fails at once, before any task is made.
            Assert.IsType<ObjectDisposedException>(Record.Exception(() => (object)session.GetLinesAsync(TimeSpan.FromSeconds(1))));
        }

        [Fact]
        public void ASessionExpiringOnALineWhileTheManagerClosesDoesNotDeadlock()
        {
            var store = new InMemoryTransactionStore();
            var manager = new LiveSessionManager(store, new RecordingLog());
            Guid till = Guid.NewGuid();
            LiveSession session = manager.StartLiveSession(till);
            typeof(LiveSession).GetField("_timeout", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(session, DateTime.UtcNow.AddMinutes(-2));
            object sessionsLock = typeof(LiveSessionManager).GetField("_sessionsLock", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);

            // The manager's lock is taken first, as Close takes it, while the late line expires the session.
            Task shutdown = Task.Run(() =>
            {
                lock (sessionsLock)
                {
                    Task.Factory.StartNew(() => store.AddTransactionLine(till, "late", null, true, false), TaskCreationOptions.LongRunning);
                    Thread.Sleep(300);
                    manager.Close();
                }
            });
            Assert.True(shutdown.Wait(TimeSpan.FromSeconds(5)));
        }
    }
}
