/*
 * Tests the timeline's sequence retrievers. The built-in dummy retriever answers a query with the
 * data its source would produce, and a SequenceRetrieverBase subclass shows how queued queries are
 * grouped into operations. Queries go in through GetSequences, and answers come back on the
 * SequencesRetrieved event. The tests drain that event into BlockingCollections with timeouts,
 * because retrieval runs apart from the caller. The bundling retriever records each bundle it is
 * given, so the test can check both the grouping order and which queries get results.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using VideoOS.UI.Common.WPF.Timeline;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using VideoOS.UI.Common.WPF.Timeline.TestData;
using Xunit;

namespace VideoOS.Tests.Timeline
{
	public class TimelineRetrieverTests
	{
		/// <summary>
		/// A fixed UTC origin keeps sequence times independent of the machine's clock and zone.
		/// </summary>
		private static readonly DateTime T0 = new DateTime(2024, 1, 31, 12, 0, 0, DateTimeKind.Utc);

		private static Sequence Minutes(int from, int to)
		{
			return new Sequence { BeginTime = T0.AddMinutes(from), EndTime = T0.AddMinutes(to) };
		}

		private static SourceQuery Query(ISequenceSource source, int fromMinute, int toMinute, long priority)
		{
			// The query's length is derived from the two minute offsets: for example, 60 and 120
			// give a one-hour query starting one hour after T0.
			return new SourceQuery(T0.AddMinutes(fromMinute), TimeSpan.FromMinutes(toMinute - fromMinute)) { Source = source, Priority = priority };
		}

		// The timeline's mock retriever answers a query of a source with the source's sequences in the query's interval.
		[Fact]
		public void RetrieverAnswersAQueryWithTheSequencesInItsInterval()
		{
			var source = new SequenceSource { SourceId = Guid.NewGuid(), Name = "Camera 1", VisualAppearance = VisualAppearance.FillTopLine, SourceGroup = new object() };
			// This is a two-hour window ending at local midnight today, matching the interval
			// later passed to SourceData.
			var from = DateTime.Today.AddHours(-2);
			var retriever = TimelineFactory.GetDummySequenceRetriever();
			source.SequenceRetriever = retriever;
			var results = new BlockingCollection<SourceQueryResult>();
			retriever.SequencesRetrieved += (sender, e) => { foreach (var r in e.Results) results.Add(r); };

			retriever.GetSequences(new[] { new SourceQuery(from, TimeSpan.FromHours(2)) { Source = source } });

			// Waits up to 20 seconds, because the answer arrives through the event rather than as
			// a return value.
			Assert.True(results.TryTake(out var result, TimeSpan.FromSeconds(20)));
			Assert.Same(source, result.Source);
			var expected = SourceData.GetSourceData(source).GetSequences(from, DateTime.Today).ToList();
			// Guards against a vacuous pass, since two empty lists would also compare equal.
			Assert.NotEmpty(expected);
			Assert.Equal(expected, result.Sequences.ToList());
			retriever.Dispose();
			// Dispose shuts the retriever down, which IsShutdown reports.
			Assert.True(retriever.IsShutdown);
		}

		private class BundlingRetriever : SequenceRetrieverBase
		{
			/// <summary>
			/// Each bundle is added in the order the base class asks for operations, so the test
			/// can take them one by one.
			/// </summary>
			public readonly BlockingCollection<List<SourceQuery>> Bundles = new BlockingCollection<List<SourceQuery>>();

			public BundlingRetriever()
				: base(Guid.Empty, "Bundling retriever", 1)
			{
			}

			protected override RetrieverOperation CreateRetrieverOperation(SourceQuery selectedQuery, IEnumerable<SourceQuery> availableQueryList, out IEnumerable<SourceQuery> selectedQueries)
			{
				// Groups queries of the selected query's source under a two-hour hint and passes
				// the same bundle back through selectedQueries, telling the base class which
				// queries this operation answers.
				var bundle = BundleQueriesSingleSource(selectedQuery, availableQueryList, TimeSpan.FromHours(2));
				selectedQueries = bundle;
				Bundles.Add(bundle.ToList());
				return new Operation(bundle);
			}

			private class Operation : RetrieverOperation
			{
				public Operation(ISortedEnumerable<SourceQuery> queries)
					: base(queries)
				{
				}

				protected override void OnExecute()
				{
					// Every operation reports one sequence from minute 50 to 70 and flushes it,
					// whatever its queries' intervals.
					AddSequence(Minutes(50, 70));
					FlushSequences(true);
				}
			}
		}

		// The most urgent query takes along its source's queries that join it without a gap within the time span
		// hint; ignored queries are dropped; the sequences found are reported for each query that they meet.
		[Fact]
		public void QueriesOfASourceAreBundledWithoutGapsWithinTheHint()
		{
			var camera = new SequenceSource { SourceId = Guid.NewGuid(), Name = "Camera" };
			var other = new SequenceSource { SourceId = Guid.NewGuid(), Name = "Other" };
			var retriever = new BundlingRetriever();
			var results = new BlockingCollection<SourceQueryResult>();
			retriever.SequencesRetrieved += (sender, e) => { foreach (var r in e.Results) results.Add(r); };
			var first = Query(camera, 0, 60, 1);
			var second = Query(camera, 60, 120, 2);
			var third = Query(camera, 120, 180, 3);
			var otherSource = Query(other, 0, 60, 4);
			var ignored = Query(camera, 180, 240, SourceQuery.PriorityIgnore);
			var afterGap = Query(camera, 300, 360, 5);

			// Queries are passed in reverse priority order, so the grouping cannot simply follow
			// the input order.
			retriever.GetSequences(new[] { afterGap, ignored, otherSource, third, second, first });

			// Priority 1 starts the first bundle and takes the adjoining 60–120 query, which fills
			// the two-hour hint. 120–180 then stands alone, because the ignored 180–240 query is
			// dropped and 300–360 leaves a gap. The other source and the gapped query follow as
			// their own bundles.
			foreach (var expected in new[] { new[] { first, second }, new[] { third }, new[] { otherSource }, new[] { afterGap } })
			{
				Assert.True(retriever.Bundles.TryTake(out var bundle, TimeSpan.FromSeconds(10)));
				Assert.Equal(expected, bundle);
			}
			// No fifth bundle appears, so the ignored query never gets an operation.
			Assert.False(retriever.Bundles.TryTake(out _, TimeSpan.FromMilliseconds(200)));

			var answered = new List<SourceQueryResult>();
			// Five answers are expected, one per non-ignored query; the loop also stops on
			// timeout.
			while (answered.Count < 5 && results.TryTake(out var result, TimeSpan.FromSeconds(10)))
			{
				answered.Add(result);
			}
			Func<SourceQuery, IEnumerable<SourceQueryResult>> resultsOf = q => answered.Where(r => r.Source == q.Source && r.Equals(q));
			// The 50–70 sequence meets both 0–60 and 60–120, so both queries receive it, while
			// 120–180 gets a result with no sequences.
			Assert.Equal(new[] { Minutes(50, 70) }, resultsOf(first).Single().Sequences);
			Assert.Equal(new[] { Minutes(50, 70) }, resultsOf(second).Single().Sequences);
			Assert.Empty(resultsOf(third).Single().Sequences);
			Assert.Empty(resultsOf(ignored));
			retriever.Dispose();
		}
	}
}
