/*
 * Generates and serves pseudo-random timeline sequences for each sequence source, for test use.
 * GetSourceData keeps one instance per source in a static dictionary under a lock. On the first
 * request for a source it starts a background task that fills the instance's sorted array from a
 * seed shared by every source in the same group, then sets an event. Each read method waits on
 * that event before querying the array, so callers block until generation is done.
 * BeginGetSequences runs the delayed query asynchronously through a delegate and hands the result
 * to a callback, moved onto a given Dispatcher if one was supplied.
 */
using System;
using System.Collections.Generic;
using C5;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.UI.Common.WPF.Timeline.TestData
{
    public class SourceData
    {
        /// <summary>
        /// Holds one instance per source, created on its first GetSourceData call and returned on
        /// every later call.
        /// </summary>
        private static Dictionary<ISequenceSource, SourceData> _sourceDataDictionary;
        /// <summary>
        /// Seeds keyed by SourceGroup: the nth distinct group gets 12345*n. Sources in the same
        /// group therefore draw the same random stream, and with the same visual appearance they
        /// get identical sequences.
        /// </summary>
        private static Dictionary<object, int> _groupSeeds;
        private static object lockObject;

        private SortedArray<Sequence> _data = new SortedArray<Sequence>();
        /// <summary>
        /// The fixed seed makes each instance's delay series repeat from run to run.
        /// </summary>
        private Random _randomDelayGenerator = new Random(12345);
        /// <summary>
        /// Stays unset until the background task has added every sequence; all readers wait on it.
        /// </summary>
        private readonly System.Threading.ManualResetEventSlim _dataGeneratedEvent = new System.Threading.ManualResetEventSlim(false);

        private ISequenceSource _source;
        /// <summary>
        /// Held as a delegate so BeginGetSequences can call BeginInvoke on it and the handler can
        /// call EndInvoke on the same delegate.
        /// </summary>
        private Func<SourceQuery, bool, IEnumerable<Sequence>> _getSequencesFunc;

        public static DateTime SceneBeginTime { get; set; }
        public static DateTime SceneEndTime { get; set; }
        public TimeSpan AverageDelay { get; set; }
        public TimeSpan MaxDelayDeviation { get; set; }

        static SourceData()
        {
            lockObject = new object();
            // Reset creates the dictionaries, so it must run before the first GetSourceData call;
            // the static constructor guarantees that.
            Reset();
        }

        public static void Reset()
        {
            _sourceDataDictionary = new Dictionary<ISequenceSource, SourceData>();
            _groupSeeds = new Dictionary<object, int>();
            // The default scene window spans two days, from yesterday's midnight to tomorrow's
            // midnight.
            SceneBeginTime = DateTime.Today.AddDays(-1D);
            SceneEndTime = DateTime.Today.AddDays(1D);
        }

        public static SourceData GetSourceData(ISequenceSource source)
        {
            lock (lockObject)
            {
                SourceData sourceData = null;
                if (!_sourceDataDictionary.TryGetValue(source, out sourceData))
                {
                    int seed;
                    if (!_groupSeeds.TryGetValue(source.SourceGroup, out seed))
                    {
                        // For example, the first group seen gets 12345 and the second gets 24690.
                        seed = 12345*(_groupSeeds.Count + 1);
                        _groupSeeds.Add(source.SourceGroup, seed);
                    }

                    sourceData = new SourceData(source);
                    _sourceDataDictionary.Add(source, sourceData);
                    // The instance is registered and returned before its data exist; generation
                    // runs on a task outside the lock, and readers rely on the event to wait for
                    // it.
                    Action gen = delegate
                    {
                        var sequences = GenerateRandomSequences(seed, source.VisualAppearance, SceneBeginTime, SceneEndTime);
                        foreach (Sequence sequence in sequences)
                        {
                            sourceData._data.Add(sequence);
                        }

                        // The event is set only after the loop ends, so waiters see the complete
                        // array.
                        sourceData.SetDataGeneratedEvent();
                        System.Diagnostics.Trace.WriteLine(string.Format("TestData.SourceData: Generated {0} sequences for {1}, group {2}.", sourceData._data.Count, source, source.SourceGroup.GetHashCode()));
                    };
                    System.Threading.Tasks.Task.Factory.StartNew(gen);
                }
                return sourceData;
            }
        }

        private SourceData(ISequenceSource source)
        {
            AverageDelay = TimeSpan.FromMilliseconds(100);
            MaxDelayDeviation = TimeSpan.FromMilliseconds(50);
            _source = source;
            _getSequencesFunc = GetSequences;
        }

        private void SetDataGeneratedEvent()
        {
            _dataGeneratedEvent.Set();
        }

        /// <summary>
        /// Walks forward from the scene start, building base sequences: each starts k^3 seconds
        /// after the previous end and lasts j^3 seconds, with k and j in 1..9, so gaps and
        /// durations range from 1 to 729 s. A base sequence is clipped to the scene end, and the
        /// loop stops once a start reaches it. Every random draw happens whatever the appearance,
        /// so for a given seed the base stream is the same; the appearance only selects which kind
        /// is yielded.
        /// </summary>
        private static IEnumerable<Sequence> GenerateRandomSequences(int seed, VisualAppearance visualAppearance, DateTime sceneBeginTime, DateTime sceneEndTime)
        {
            var rand = new Random(seed);
            var position = sceneBeginTime;
            while (true)
            {
                var sequence = new Sequence();
                // For example, a draw of 4 gives 4^3 = 64 seconds after the current position.
                sequence.BeginTime = position.AddSeconds(Math.Pow(rand.Next(1, 10), 3));
                if (sequence.BeginTime >= sceneEndTime)
                {
                    break;
                }

                sequence.EndTime = sequence.BeginTime.AddSeconds(Math.Pow(rand.Next(1, 10), 3));
                if (sequence.EndTime > sceneEndTime)
                {
                    sequence.EndTime = sceneEndTime;
                }

                position = sequence.EndTime;

                // Base sequences are yielded only for FillTopLine. Derived sequences below are
                // built as Utc ticks, while base sequences keep the Kind of SceneBeginTime.
                if (VisualAppearance.FillTopLine == visualAppearance)
                {
                    yield return sequence;
                }

                // There is a 70% chance of a nested sequence covering 20% to 80% of the base. For
                // example, a 100 s base yields 20 s to 80 s after its start.
                if (rand.Next(100) < 70)
                {
                    var seq = new Sequence
                    {
                        BeginTime = new DateTime(sequence.BeginTime.Ticks + (long)((sequence.EndTime.Ticks - sequence.BeginTime.Ticks) * 0.2), DateTimeKind.Utc),
                        EndTime = new DateTime(sequence.BeginTime.Ticks + (long)((sequence.EndTime.Ticks - sequence.BeginTime.Ticks) * 0.8), DateTimeKind.Utc)
                    };
                    if (VisualAppearance.FillTopLineHighZOrder == visualAppearance)
                    {
                        yield return seq;
                    }
                }

                // There is a 40% chance of a nested sequence covering 30% to 60% of the base.
                if (rand.Next(100) < 40)
                {
                    var seq = new Sequence
                    {
                        BeginTime = new DateTime(sequence.BeginTime.Ticks + (long)((sequence.EndTime.Ticks - sequence.BeginTime.Ticks) * 0.3), DateTimeKind.Utc),
                        EndTime = new DateTime(sequence.BeginTime.Ticks + (long)((sequence.EndTime.Ticks - sequence.BeginTime.Ticks) * 0.6), DateTimeKind.Utc)
                    };
                    if (VisualAppearance.FillBottomLineLowZOrder == visualAppearance)
                    {
                        yield return seq;
                    }
                }

                // There is a 40% chance of a nested sequence covering 40% to 70% of the base.
                if (rand.Next(100) < 40)
                {
                    var seq = new Sequence
                    {
                        BeginTime = new DateTime(sequence.BeginTime.Ticks + (long)((sequence.EndTime.Ticks - sequence.BeginTime.Ticks) * 0.4), DateTimeKind.Utc),
                        EndTime = new DateTime(sequence.BeginTime.Ticks + (long)((sequence.EndTime.Ticks - sequence.BeginTime.Ticks) * 0.7), DateTimeKind.Utc)
                    };
                    if (VisualAppearance.FillBottomLineHighZOrder == visualAppearance)
                    {
                        yield return seq;
                    }
                }
                // There is a 10% chance of a zero-length marker at a random whole percent from 1
                // to 98 of the base. The duration is divided by 100 before the multiply, so the
                // offset is truncated to whole hundredths.
                if (rand.Next(100) < 10)
                {
                    var seq = new Sequence
                    {
                        BeginTime = new DateTime(sequence.BeginTime.Ticks + ((sequence.EndTime.Ticks - sequence.BeginTime.Ticks) / 100 * rand.Next(1, 99)), DateTimeKind.Utc)
                    };
                    seq.EndTime = seq.BeginTime;
                    if (VisualAppearance.Marker == visualAppearance)
                    {
                        yield return seq;
                    }
                }
            }
        }

        public TimeSpan GetNextDelay()
        {
            // Next(100) with the default 50 ms deviation gives 0 to 99 ms; subtracting 50 and
            // adding the 100 ms average yields a delay of 50 to 149 ms.
            return AverageDelay.Add(TimeSpan.FromMilliseconds(_randomDelayGenerator.Next((int)MaxDelayDeviation.TotalMilliseconds * 2)) - MaxDelayDeviation);
        }

        public ISortedEnumerable<Sequence> GetSequences(SourceQuery query)
        {
            return GetSequences(query, false);
        }

        public ISortedEnumerable<Sequence> GetAllGenerated()
        {
            // Blocks until the background generation has added all sequences.
            _dataGeneratedEvent.Wait();

            return _data.ToSortedEnumerable();
        }

        public ISortedEnumerable<Sequence> GetSequences(DateTime from, DateTime to)
        {
            _dataGeneratedEvent.Wait();

            return _data.GetAllIntersecting(from, to);
        }

        /// <summary>
        /// Queries marked PriorityIgnore return an empty sorted result without sleeping or waiting.
        /// Priority is checked again after the sleep and the wait, so a query that reads as
        /// PriorityIgnore at that point also gets the empty result.
        /// </summary>
        public ISortedEnumerable<Sequence> GetSequences(SourceQuery query, bool delay)
        {
            if (query.Priority != SourceQuery.PriorityIgnore)
            {
                if (delay)
                {
                    System.Threading.Thread.Sleep((int)GetNextDelay().TotalMilliseconds);
                }

                _dataGeneratedEvent.Wait();

                if (query.Priority != SourceQuery.PriorityIgnore)
                {
                    return _data.GetAllIntersecting(query.BeginTime, query.EndTime);
                }
            }
            // The empty array is wrapped so callers always receive an ISortedEnumerable and never
            // null.
            return new Sequence[0].ToSortedEnumerable();
        }

        /// <summary>
        /// Runs GetSequences(query, true) on a pool thread through the delegate's BeginInvoke. The
        /// handler carries the query, callback, dispatcher and delegate, so the completion can call
        /// EndInvoke and report back.
        /// </summary>
        public IAsyncResult BeginGetSequences(SourceQuery query, Action<SourceQuery, IEnumerable<Sequence>> callbackAction, System.Windows.Threading.Dispatcher dispatcher = null)
        {
            var asyncHandler = new GetSequencesAsyncHandler
            {
                Query = query,
                CallbackAction = callbackAction,
                Dispatcher = dispatcher,
                GetSequencesFunc = _getSequencesFunc
            };
            return _getSequencesFunc.BeginInvoke(query, true, asyncHandler.GetSequencesCallback, asyncHandler);
        }

        private class GetSequencesAsyncHandler
        {
            public SourceQuery Query { get; set; }
            public System.Windows.Threading.Dispatcher Dispatcher { get; set; }
            public Action<SourceQuery, IEnumerable<Sequence>> CallbackAction { get; set; }
            public Func<SourceQuery, bool, IEnumerable<Sequence>> GetSequencesFunc { get; set; }

            // Created here to make it possible to transfer the execution to the correct thread.
            internal void GetSequencesCallback(IAsyncResult ar)
            {
                // When a dispatcher was supplied and this thread is not its thread, the method
                // re-posts itself there; on that second pass the else branch runs, so EndInvoke
                // and the callback execute on the dispatcher's thread.
                if (Dispatcher != null && Dispatcher != System.Windows.Threading.Dispatcher.CurrentDispatcher)
                {
                    Dispatcher.BeginInvoke<IAsyncResult>(GetSequencesCallback, ar);
                }
                else
                {
                    // EndInvoke returns the sequences, or rethrows any exception thrown by
                    // GetSequences.
                    CallbackAction.Invoke(Query, GetSequencesFunc.EndInvoke(ar));
                }
            }
        }
    }
}
