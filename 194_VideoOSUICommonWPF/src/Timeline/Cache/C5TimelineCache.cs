/*
 * Caches timeline sequences per sequence source, split into fixed-length time blocks, and keeps
 * them filled through an ISourceQueryDispatcher. Callers work through AccessHandle objects, each
 * holding a time interval and a set of sources. Changing either makes UpdateQueries, on a
 * background dispatcher thread, find the blocks around the handle's interval that are not yet
 * cached and request them, centre block first. Retrieved results arrive through the
 * SequencesRetrieved event, are queued, stored on the background thread under each SourceCache's
 * writer lock, and announced to every live handle on the dispatcher that was current when the
 * cache was built. A one-second timer, started by the first source change, runs
 * MaintenanceStrategy on the background thread to age out unused entries and sources and to
 * schedule refresh queries; InitConfig must come first, since UpdateQueries does nothing until
 * then.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Threading;

using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Timeline.QueryDispatcher;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.UI.Common.WPF.Timeline.Cache
{
    /// <summary>
    /// Shared store behind all access handles; its own SetCurrentTimeInterval, SetSequenceSources
    /// and NewSequencesAvailable subscription throw, so consumers must go through
    /// CreateAccessHandle.
    /// </summary>
    internal class C5TimelineCache : ITimelineSequenceCache
    {
        /// <summary>
        /// Fixed UTC origin for block alignment, so a given block length always yields the same
        /// block starts whichever interval asked for them.
        /// </summary>
        private static readonly DateTime _blockReferenceTime = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// One SourceCache per source; the dictionary only guards membership, while reads and
        /// writes of a SourceCache's entries take that SourceCache's own locks.
        /// </summary>
        private ConcurrentDictionary<ISequenceSource, SourceCache> _sourceCacheDictionary = new ConcurrentDictionary<ISequenceSource, SourceCache>();
        /// <summary>
        /// Carries results from whatever thread raises SequencesRetrieved to the background thread,
        /// which drains it in HandleAvailableSequences.
        /// </summary>
        private ConcurrentQueue<SourceQueryResult> _availableResultQueue = new ConcurrentQueue<SourceQueryResult>();
        /// <summary>
        /// Handles are held weakly, so a handle the consumer has let go of is pruned the next time
        /// EnsureAccessHandleRegistered or GetActiveHandles walks the list.
        /// </summary>
        private IList<WeakReference> _accessHandles = new List<WeakReference>();
        /// <summary>
        /// Queries issued by the last UpdateQueries run; the next run compares against them to
        /// reuse still-wanted queries and give dropped ones PriorityIgnore. Only UpdateQueries
        /// touches it, and only on the background thread.
        /// </summary>
        private IList<SourceQuery> _sourceQueryList = new List<SourceQuery>();
        protected ISourceQueryDispatcher _queryDispatcher;
        /// <summary>
        /// Dispatcher of the constructing thread; OnNewSequencesAvailable marshals to it so handle
        /// subscribers are called there.
        /// </summary>
        private Dispatcher _dispatcher;
        private Dispatcher _backgroundDispatcher;
        private DispatcherTimer _cleanupTimer;
        private CacheDebugObject _debugObject;
        private TimelineCacheSettings _timelineCacheSettings { get; set; }
        /// <summary>
        /// Source caches taken out of the dictionary but not yet disposed, because a reader may
        /// still hold one of their locks; MaintenanceStrategy disposes them once no lock activity
        /// remains.
        /// </summary>
        private List<SourceCache> _disposableSourceCacheList = new List<SourceCache>();
        /// <summary>
        /// False until InitConfig; UpdateQueries returns early while it is false.
        /// </summary>
        private bool _isInitialized;

        public C5TimelineCache(ISourceQueryDispatcher queryDispatcher)
        {
            if (queryDispatcher == null)
            {
                throw new ArgumentNullException(nameof(queryDispatcher), "An 'ISourceQueryDispatcher' instance must be specified.");
            }
            _queryDispatcher = queryDispatcher;
            // Subscribed for the cache's lifetime; the handler may run on any thread, so it only
            // enqueues and posts work.
            _queryDispatcher.SequencesRetrieved += _queryDispatcher_SequencesRetrievedEvent;

            _dispatcher = Dispatcher.CurrentDispatcher;
            // UpdateQueries, AddRefreshQueries, result storage and maintenance are all posted to
            // this dispatcher, so they run one at a time on its thread.
            _backgroundDispatcher = DispatcherExtension.Create("Timeline cache background thread.");

            // Created on the constructing thread's dispatcher and only configured here;
            // SequenceSourcesUpdated attaches the Tick handler and starts it.
            _cleanupTimer = new DispatcherTimer(DispatcherPriority.Background);
            _cleanupTimer.Interval = TimeSpan.FromMilliseconds(1000);
        }

        /// <summary>
        /// Factory method for new cache access handles.
        /// </summary>
        public ITimelineSequenceCache CreateAccessHandle()
        {
            AccessHandle accessHandle = new AccessHandle(this);
            // Registration is a weak reference, so the caller must keep the returned handle alive
            // for it to keep driving queries and receiving NewSequencesAvailable.
            EnsureAccessHandleRegistered(accessHandle);
            return accessHandle;
        }

        public string Name => "C5TimelineCache";

        public void InitConfig(TimelineCacheSettings timelineCacheSettings)
        {
            // Settings are stored before the flag is set, so the immediate TimeIntervalUpdated can
            // read block length and prefetch ratio; handles that set intervals earlier get their
            // queries issued now.
            _timelineCacheSettings = timelineCacheSettings;
            _isInitialized = true;
            TimeIntervalUpdated();
        }

        internal CacheDebugObject DebugObject
        {
            get
            {
                Trace.TraceError("C5TimelineCache.DebugObject should only be used in the unit tests.");
                // Created lazily once and then reused; the trace error above is logged on every
                // access.
                if (_debugObject == null)
                {
                    _debugObject = new CacheDebugObject(this);
                }
                return _debugObject;
            }
        }

        public bool SupportsMultithreading => true;

        /// <summary>
        /// Returns one slot per bucket: a slot holds the first source, in the given order, that has
        /// a sequence in that bucket, otherwise null. FetchDataFromCache only fills empty slots, so
        /// earlier sources win.
        /// </summary>
        public ISequenceSource[] GetTimelineData(IEnumerable<ISequenceSource> sequenceSources, DateTime beginTime, TimeSpan interval, int count)
        {
            ISequenceSource[] result = new ISequenceSource[count];
            foreach (ISequenceSource sequenceSource in sequenceSources)
            {
                FetchDataFromCache(sequenceSource, beginTime, interval, ref result);
            }
            return result;
        }

        private bool FetchDataFromCache(ISequenceSource source, DateTime beginTime, TimeSpan interval, ref ISequenceSource[] timelineData)
        {
            DateTime utcNow = DateTime.UtcNow;
            // A source with no SourceCache leaves all slots untouched.
            if (_sourceCacheDictionary.TryGetValue(source, out SourceCache sourceCache))
            {
                using (sourceCache.AcquireReaderLock())
                {
                    for (int i = 0; i < timelineData.Length; i++)
                    {
                        if (timelineData[i] == null)
                        {
                            // Bucket i is built from beginTime, interval and an offset of i
                            // intervals in milliseconds, e.g. slot 2 of a 30-second interval
                            // passes 60000, then it is intersected with everything up to now so
                            // future time never matches.
                            TimeInterval interval2 = new TimeInterval(beginTime, interval, interval.TotalMilliseconds * i).IntersectWith(new TimeInterval(DateTime.MinValue, utcNow));

                            // With a positive interval later buckets start later still, so once
                            // one starts after now the rest of this source's scan is skipped and
                            // those slots stay null.
                            if (interval2.BeginTime > utcNow)
                            {
                                return true;
                            }
                            // An overlapping entry is not enough: it must also contain a sequence
                            // overlapping the bucket, since an entry can cover a block with no
                            // sequences.
                            foreach (CacheEntry item in sourceCache.GetAllIntersecting(interval2))
                            {
                                if (item.Sequences.GetAllIntersecting(interval2).Any())
                                {
                                    timelineData[i] = source;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Lazy iterator: a source's reader lock is held while the caller consumes its sequences
        /// and is released when enumeration moves to the next source or the enumerator is disposed.
        /// Sources with no SourceCache are skipped.
        /// </summary>
        public IEnumerable<Sequence> GetSequences(IEnumerable<ISequenceSource> sequenceSources, DateTime beginTime, DateTime endTime)
        {
            foreach (ISequenceSource sequenceSource in sequenceSources)
            {
                if (!_sourceCacheDictionary.TryGetValue(sequenceSource, out SourceCache sourceCache))
                {
                    continue;
                }
                using (sourceCache.AcquireReaderLock())
                {
                    foreach (CacheEntry item in sourceCache.GetAllIntersecting(beginTime, endTime))
                    {
                        foreach (Sequence item2 in item.Sequences.GetAllIntersecting(beginTime, endTime))
                        {
                            yield return item2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 将cache中已缓存的数据标记为失效状态。间接的引起Database重新查询数据
        /// </summary>
        /// <param name="fromTime"></param>
        /// <param name="toTime"></param>
        public void InvalidateSequences(DateTime fromTime, DateTime toTime)
        {
            // Predicate accepts every cached source.
            InvalidateSequences((ISequenceSource s) => true, fromTime, toTime);
        }

        /// <summary>
        /// 将该source的时间失效化
        /// </summary>
        /// <param name="sequenceSources"></param>
        /// <param name="fromTime"></param>
        /// <param name="toTime"></param>
        public void InvalidateSequences(IEnumerable<ISequenceSource> sequenceSources, DateTime fromTime, DateTime toTime)
        {
            // Contains re-enumerates sequenceSources once for each cached source tested.
            InvalidateSequences((ISequenceSource s) => sequenceSources.Contains(s), fromTime, toTime);
        }

        public void InvalidateSequences(IEnumerable<Guid> sourceIds, DateTime fromTime, DateTime toTime)
        {
            // Matches by SourceId rather than by instance.
            InvalidateSequences((ISequenceSource s) => sourceIds.Contains(s.SourceId), fromTime, toTime);
        }

        /// <summary>
        /// 将cache中已缓存的数据标记为失效状态
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="fromTime"></param>
        /// <param name="toTime"></param>
        private void InvalidateSequences(Predicate<ISequenceSource> filter, DateTime fromTime, DateTime toTime)
        {
            // Collects each matching source even when none of its entries overlap the range, so
            // the refetch below still covers it.
            List<ISequenceSource> list = new List<ISequenceSource>();
            foreach (KeyValuePair<ISequenceSource, SourceCache> item in _sourceCacheDictionary)
            {
                ISequenceSource key = item.Key;

                // 遍历cache中的所有sequenceSource
                if (!filter(key))
                {
                    continue;
                }
                list.Add(key);

                // 获得当前sequenceSource下的sourceCache[实际的缓存数据]
                SourceCache value = item.Value;
                // Whole entries overlapping the range are removed, including any part outside it;
                // the range is refetched block by block below.
                using (value.AcquireWriterLock())
                {
                    // 删除范围内的缓存数据
                    foreach (CacheEntry item2 in value.GetAllIntersecting(fromTime, toTime))
                    {
                        value.Remove(item2);
                    }
                }
            }

            // Only handles showing one of the matched sources get refetch queries, and only for
            // the part of the invalidated range inside the handle's interval, cut into blocks with
            // no prefetch margin.
            foreach (AccessHandle item3 in GetActiveHandles())
            {
                IList<ISequenceSource> list2 = item3.SequenceSources.Intersect(list).ToList();
                if (list2.Count <= 0)
                {
                    continue;
                }
                TimeInterval interval = new TimeInterval(fromTime, toTime).IntersectWith(item3.Interval);
                IList<TimeInterval> loadBlocks = GetLoadBlocks(interval, _timelineCacheSettings.BlockLength, 0.0).ToList();
                // Each source gets one query per block, with the block's index in centre-out order
                // as priority, e.g. three blocks give 0 to the middle block and 1 and 2 to its
                // neighbours; the per-source lists are then flattened.
                IEnumerable<IEnumerable<SourceQuery>> queryGroups = list2.Convert((ISequenceSource source) => (from block in (IEnumerable<TimeInterval>)loadBlocks
                                                                              select new SourceQuery(block)
                                                                              {
                                                                                  Source = source,
                                                                                  Priority = loadBlocks.IndexOf(block)
                                                                              }).ToList());
                IEnumerable<SourceQuery> list3 = queryGroups.SelectMany((IEnumerable<SourceQuery> queries) => queries).ToList();

                // Sent from the background thread; unlike UpdateQueries, these queries are not
                // recorded in _sourceQueryList.
                _backgroundDispatcher.BeginInvoke(delegate (IEnumerable<SourceQuery> ql)
                {
                    _queryDispatcher.GetSequences(ql);
                }, list3);
            }
        }

        public event EventHandler<SequenceSourcesEventArgs> NewSequencesAvailable
        {
            add
            {
                throw new NotSupportedException("Event only present to satisfy the cache interface. Do not add handler.");
            }
            remove
            {
            }
        }

        public void SetCurrentTimeInterval(TimeInterval interval)
        {
            throw new NotSupportedException("Do not call SetCurrentTimeInterval directly. Use the access handles.");
        }

        /// <summary>
        /// Called by a handle after its interval changes; live handles are snapshotted on the
        /// calling thread and handed to UpdateQueries.
        /// </summary>
        protected void TimeIntervalUpdated()
        {
            UpdateQueries(GetActiveHandles().ToList());
        }

        public void SetSequenceSources(IEnumerable<ISequenceSource> sequenceSources)
        {
            throw new NotSupportedException("Do not call SetSequenceSources directly. Use the access handles.");
        }

        protected void SequenceSourcesUpdated()
        {
            // On the first call the Tick handler is attached and the timer started; nothing here
            // stops it, so IsEnabled stays true and no second handler is attached.
            if (!_cleanupTimer.IsEnabled)
            {
                _cleanupTimer.Tick += delegate
                {
                    // Each tick snapshots the live handles on the timer's thread and passes them
                    // to MaintenanceStrategy on the background thread.
                    _backgroundDispatcher.BeginInvoke(delegate (List<AccessHandle> activeHandles)
                    {
                        MaintenanceStrategy(activeHandles);
                    }, GetActiveHandles().ToList());
                };
                _cleanupTimer.Start();
            }
            UpdateQueries(GetActiveHandles().ToList());
        }

        protected virtual void OnNewSequencesAvailable(SequenceSourcesEventArgs e)
        {
            // Re-posts itself until it runs on the constructing dispatcher, so handles raise their
            // event only on that thread.
            if (Dispatcher.CurrentDispatcher != _dispatcher)
            {
                _dispatcher.BeginInvoke(delegate (SequenceSourcesEventArgs ev)
                {
                    OnNewSequencesAvailable(ev);
                }, e);
                return;
            }
            foreach (AccessHandle activeHandle in GetActiveHandles())
            {
                activeHandle.FireNewSequencesAvailable(e);
            }
        }

        /// <summary>
        /// It only enqueues and posts a drain, so results from several events may be stored in one
        /// HandleAvailableSequences run, and a later run then finds the queue empty and does
        /// nothing.
        /// </summary>
        private void _queryDispatcher_SequencesRetrievedEvent(object sender, SequencesEventArgs e)
        {
            foreach (SourceQueryResult result in e.Results)
            {
                _availableResultQueue.Enqueue(result);
            }
            _backgroundDispatcher.BeginInvoke(new Action(HandleAvailableSequences));
        }

        //每一个独立的SequenceSource都有一个对应的SourceCache
        //每一个存储在SourceCache中的元素都对应一段独立的时间轴长度
        private void StoreResult(SourceQueryResult result)
        {
            //锁
            IDisposable lockObject = null;
            try
            {
                // If GetOrAdd runs the factory, the new SourceCache's writer lock is taken before
                // the cache is returned, so a reader that finds it in the dictionary waits until
                // this result is stored; otherwise the existing cache's writer lock is taken after
                // lookup.
                SourceCache sourceCache = _sourceCacheDictionary.GetOrAdd(result.Source, delegate (ISequenceSource s)
                {
                    SourceCache sourceCache2 = new SourceCache();
                    lockObject = sourceCache2.AcquireWriterLock();
                    return sourceCache2;
                });
                if (lockObject == null)
                {
                    lockObject = sourceCache.AcquireWriterLock();
                }
                //成功创建一个或者获取一个SourceCache对象
                CacheEntry cacheEntry = new CacheEntry(result);
                // Contains and RemoveAllCopies use CacheEntry equality; every stored copy equal to
                // the new entry is removed first, so a refetched result replaces its old data
                // instead of sitting beside it.
                if (sourceCache.Contains(cacheEntry))
                {
                    //如果缓存结果已经包含，删除缓存结果，再次添加该缓存对象
                    sourceCache.RemoveAllCopies(cacheEntry);
                }
                sourceCache.Add(cacheEntry);
            }
            finally
            {
                lockObject.Dispose();
            }
        }

        //在保证是同一个实例的情况下，添加每一个timelin对应的AccessHandle对象
        private void EnsureAccessHandleRegistered(AccessHandle accessHandle)
        {
            // Single pass over the weak list, pruning dead references in place (stepping the index
            // back after each removal) and stopping at a match, so a handle is registered at most
            // once.
            bool flag = false;
            for (int i = 0; i < _accessHandles.Count; i++)
            {
                if (!_accessHandles[i].IsAlive)
                {
                    _accessHandles.RemoveAt(i);
                    i--;
                }
                else if (accessHandle == _accessHandles[i].Target)
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                _accessHandles.Add(new WeakReference(accessHandle));
            }
        }

        /// <summary>
        /// Lazy: dead references are pruned only as far as the caller enumerates, and the list must
        /// not change elsewhere during enumeration. Reading Target once into result keeps the
        /// handle alive while it is yielded.
        /// </summary>
        private IEnumerable<AccessHandle> GetActiveHandles()
        {
            for (int i = 0; i < _accessHandles.Count; i++)
            {
                if (!(_accessHandles[i].Target is AccessHandle result))
                {
                    _accessHandles.RemoveAt(i);
                    i--;
                }
                else
                {
                    yield return result;
                }
            }
        }

        //当读取了更改的数据范围时都会更新
        private void UpdateQueries(IList<AccessHandle> accessHandles)
        {
            // Without settings there is no block length, so nothing is requested; InitConfig calls
            // back here once they exist.
            if (!_isInitialized)
            {
                return;
            }
            // Re-posts itself to the background thread, which is where all reads and writes of
            // _sourceQueryList happen.
            if (Thread.CurrentThread != _backgroundDispatcher.Thread)
            {
                _backgroundDispatcher.BeginInvoke(delegate (IList<AccessHandle> ahs)
                {
                    UpdateQueries(ahs);
                }, accessHandles);
                return;
            }
            // list holds the last run's queries as candidates for reuse, list2 collects the
            // queries to send, and _sourceQueryList is rebuilt with every query wanted now, sent
            // or reused.
            List<SourceQuery> list = new List<SourceQuery>(_sourceQueryList);
            List<SourceQuery> list2 = new List<SourceQuery>();
            _sourceQueryList.Clear();
            foreach (AccessHandle accessHandle in accessHandles)
            {
                // num is the block's rank in centre-out order, shared by all sources of that block
                // and restarting at 0 for each handle.
                long num = 0L;
                foreach (TimeInterval loadBlock in GetLoadBlocks(accessHandle.Interval, _timelineCacheSettings.BlockLength, _timelineCacheSettings.PrefetchRatio))
                {
                    foreach (ISequenceSource sequenceSource in accessHandle.SequenceSources)
                    {
                        bool flag = false;
                        // A source counts as loaded for a block if any entry overlaps it, even an
                        // entry holding no sequences, and then gets no query.
                        if (_sourceCacheDictionary.TryGetValue(sequenceSource, out SourceCache value) && _sourceCacheDictionary.TryGetValue(sequenceSource, out value))
                        {
                            using (value.AcquireReaderLock())
                            {
                                if (value.GetAllIntersecting(loadBlock).FirstOrDefault() != null)
                                {
                                    flag = true;
                                }
                            }
                        }
                        if (flag)
                        {
                            continue;
                        }
                        // SourceQuery equality, used by Contains and IndexOf below, decides when
                        // two handles or two runs want the same query.
                        SourceQuery sourceQuery = new SourceQuery(loadBlock)
                        {
                            Source = sequenceSource,
                            Priority = num
                        };
                        // If another handle already queued an equal query, that copy is taken over
                        // with the lower of the two priorities and taken out of list2; it goes
                        // back in only if no reusable copy from the last run is found.
                        if (list2.Contains(sourceQuery))
                        {
                            sourceQuery = list2[list2.IndexOf(sourceQuery)];
                            if (num < sourceQuery.Priority)
                            {
                                sourceQuery.Priority = num;
                            }
                            list2.Remove(sourceQuery);
                        }
                        if (list.Contains(sourceQuery))
                        {
                            SourceQuery sourceQuery2 = list[list.IndexOf(sourceQuery)];
                            // A query handed to the dispatcher in an earlier run whose retriever
                            // is still running and which is not ignored is reused and only
                            // reprioritised; removing it from list keeps it from being marked
                            // ignored below.
                            if (!sourceQuery2.Source.SequenceRetriever.IsShutdown && sourceQuery2.Priority != SourceQuery.PriorityIgnore)
                            {
                                sourceQuery = sourceQuery2;
                                list.Remove(sourceQuery);
                                sourceQuery.Priority = num;
                            }
                            else
                            {
                                list2.Add(sourceQuery);
                            }
                        }
                        else
                        {
                            list2.Add(sourceQuery);
                        }
                        // Every wanted query, reused or new, is recorded so the next run can
                        // compare against it.
                        _sourceQueryList.Add(sourceQuery);
                    }
                    num++;
                }
            }
            // Queries from the last run that no handle wants now are not withdrawn from the
            // dispatcher; they are only given PriorityIgnore.
            foreach (SourceQuery item in list)
            {
                item.Priority = SourceQuery.PriorityIgnore;
            }

            if (list2.Count > 0)
            {
                // Only queries not already reused from the last run are sent.
                _queryDispatcher.GetSequences(list2);
            }
        }

        //查询更新的缓存数据。遍历所有的sourceQuery
        private void AddRefreshQueries(IEnumerable<SourceQuery> queries)
        {
            // Re-posts itself to the background thread, alongside UpdateQueries.
            if (Thread.CurrentThread != _backgroundDispatcher.Thread)
            {
                _backgroundDispatcher.BeginInvoke(delegate (IEnumerable<SourceQuery> ql)
                {
                    AddRefreshQueries(ql);
                }, queries);
                return;
            }
            // Merges equal queries, keeping the first instance with the lowest priority seen, e.g.
            // equal queries with priorities 5 and 2 become one with priority 2.
            List<SourceQuery> list = new List<SourceQuery>();
            foreach (SourceQuery query in queries)
            {
                SourceQuery sourceQuery = query;
                if (list.Contains(query))
                {
                    sourceQuery = list[list.IndexOf(query)];
                    if (query.Priority < sourceQuery.Priority)
                    {
                        sourceQuery.Priority = query.Priority;
                    }
                }
                else
                {
                    list.Add(sourceQuery);
                }
            }
            if (list.Count > 0)
            {
                _queryDispatcher.GetSequences(list);
            }
        }

        //当切换时间轴的范围的时候，先得到需要加载的数据块
        private static IEnumerable<TimeInterval> GetLoadBlocks(TimeInterval interval, TimeSpan blockLength, double prefetchRatio)
        {
            // A null or zero-length interval yields no blocks.
            if (interval == null || interval.TimeSpan.Ticks == 0L)
            {
                yield break;
            }
            // The block holding the interval's middle comes first, then left and right neighbours
            // merged nearest first. E.g. 1-hour blocks, interval 10:30 to 11:30, prefetchRatio
            // 1.0: the middle 11:00 gives block 11:00, then 10:00, 12:00 and 9:00.
            TimeInterval timeInterval = new TimeInterval(GetBlockTime(interval.MiddleTime, blockLength), blockLength);
            yield return new TimeInterval(timeInterval);
            IEnumerator<TimeInterval> leftEnumerator = GetLeftLoadBlocks(interval, blockLength, prefetchRatio).GetEnumerator();
            IEnumerator<TimeInterval> rightEnumerator = GetRightLoadBlocks(interval, blockLength, prefetchRatio).GetEnumerator();
            bool availableOnLeft = leftEnumerator.MoveNext();
            bool availableOnRight = rightEnumerator.MoveNext();
            while (availableOnLeft | availableOnRight)
            {
                if (!availableOnLeft & availableOnRight)
                {
                    yield return rightEnumerator.Current;
                    availableOnRight = rightEnumerator.MoveNext();
                    continue;
                }
                if (!availableOnRight & availableOnLeft)
                {
                    yield return leftEnumerator.Current;
                    availableOnLeft = leftEnumerator.MoveNext();
                    continue;
                }
                // Distances are measured between block middles and the interval middle; a strictly
                // nearer left block wins and ties go right.
                if (interval.MiddleTime - leftEnumerator.Current.MiddleTime < rightEnumerator.Current.MiddleTime - interval.MiddleTime)
                {
                    yield return leftEnumerator.Current;
                    availableOnLeft = leftEnumerator.MoveNext();
                }
                else
                {
                    yield return rightEnumerator.Current;
                    availableOnRight = rightEnumerator.MoveNext();
                }
            }
        }

        //当切换时间轴的范围的时候，向左查找需要加载的数据块
        private static IEnumerable<TimeInterval> GetLeftLoadBlocks(TimeInterval interval, TimeSpan blockLength, double prefetchRatio)
        {
            // Steps left from the middle block's start while that start is still after BeginTime
            // minus prefetchRatio times the interval length, so the last block yielded starts at
            // or before that bound and covers it.
            DateTime dateTime = GetBlockTime(interval.MiddleTime, blockLength);
            while (dateTime > interval.BeginTime - TimeSpan.FromTicks((long)((double)interval.TimeSpan.Ticks * prefetchRatio)))
            {
                dateTime -= blockLength;
                yield return new TimeInterval(dateTime, blockLength);
            }
        }

        //当切换时间轴的范围的时候，向右查找需要加载的数据块
        private static IEnumerable<TimeInterval> GetRightLoadBlocks(TimeInterval interval, TimeSpan blockLength, double prefetchRatio)
        {
            // Starts at the block after the middle one and yields each block starting before
            // EndTime plus the same prefetch margin.
            DateTime dateTime = GetBlockTime(interval.MiddleTime, blockLength) + blockLength;
            while (dateTime < interval.EndTime + TimeSpan.FromTicks((long)((double)interval.TimeSpan.Ticks * prefetchRatio)))
            {
                yield return new TimeInterval(dateTime, blockLength);
                dateTime += blockLength;
            }
        }

        //获得block的时间，根据blockLength获取block的数量
        private static DateTime GetBlockTime(DateTime time, TimeSpan blockLength)
        {
            // Floors time to a whole number of blockLength steps from the reference time, e.g.
            // 1-hour blocks map 10:45 to 10:00. Integer tick division truncates toward zero, so
            // times before the reference round up instead.
            return new DateTime(_blockReferenceTime.Ticks + blockLength.Ticks * ((time.Ticks - _blockReferenceTime.Ticks) / blockLength.Ticks), DateTimeKind.Utc);
        }

        private void HandleAvailableSequences()
        {
            // Drains everything queued so far, storing each result before announcing the whole
            // batch once.
            List<SourceQueryResult> results = new List<SourceQueryResult>();
            while (_availableResultQueue.TryDequeue(out SourceQueryResult result))
            {
                StoreResult(result);
                results.Add(result);
            }

            // An empty drain raises nothing.
            if (results.Count > 0)
            {
                //通过BeginInvoke访问在前面线程中创建的对象
                _dispatcher.BeginInvoke(delegate (SequenceSourcesEventArgs eventArgs)
                {
                    OnNewSequencesAvailable(eventArgs);
                }, new SequenceSourcesEventArgs(results));
            }
        }

        //删除或者更新缓存中的cacheEntry对象
        private void MaintenanceStrategy(IList<AccessHandle> accessHandles)
        {
            // Disposes source caches retired on earlier ticks once their locks are idle; any still
            // in use wait for a later tick.
            for (int i = 0; i < _disposableSourceCacheList.Count; i++)
            {
                SourceCache sourceCache = _disposableSourceCacheList[i];
                if (!sourceCache.AnyLockActivityExists)
                {
                    sourceCache.Dispose();
                    _disposableSourceCacheList.RemoveAt(i);
                    i--;
                }
            }

            // Keys of a ConcurrentDictionary can be enumerated while the loop below removes
            // entries.
            IEnumerator<ISequenceSource> enumerator = _sourceCacheDictionary.Keys.GetEnumerator();

            //转换AccessHandle对象集合，转换为sequenceSoure对象
            IList<ISequenceSource> activeSources = accessHandles.SelectMany((AccessHandle ah) => ah.SequenceSources).ToList();
            DateTime utcNow = DateTime.UtcNow;
            List<CacheEntry> list = new List<CacheEntry>();
            while (enumerator.MoveNext())
            {
                ISequenceSource current = enumerator.Current;
                // A key removed since enumeration began is skipped.
                if (!_sourceCacheDictionary.TryGetValue(current, out SourceCache sourceCache2))
                {
                    continue;
                }
                // Held across the whole source, including the writer lock taken for removals
                // below.
                using (sourceCache2.AcquireUpgradeableReadLock())
                {
                    // A source whose retriever has shut down is dropped at once and its cache
                    // queued for disposal.
                    if (current.SequenceRetriever.IsShutdown)
                    {
                        _sourceCacheDictionary.TryRemove(current, out sourceCache2);
                        _disposableSourceCacheList.Add(sourceCache2);
                        continue;
                    }
                    // A source no live handle shows is stamped only once, so its unused age keeps
                    // growing on later ticks.
                    if (!activeSources.Contains(current))
                    {
                        if (sourceCache2.OutOfUseTime == DateTime.MaxValue)
                        {
                            sourceCache2.OutOfUseTime = utcNow;
                        }
                    }
                    else
                    {
                        // A source in use is marked never out of use as a whole.
                        sourceCache2.OutOfUseTime = DateTime.MaxValue;
                        IList<CacheEntry> list2 = new List<CacheEntry>();
                        // flag marks that the first entry with any sequence, in the cache's
                        // enumeration order, has been found; only that entry per source is tested
                        // against DatabaseStartRefreshSpan.
                        bool flag = false;
                        foreach (CacheEntry item in sourceCache2)
                        {
                            bool flag2 = false;

                            //遍历list，当前有缓存数据, 当缓存时间和读取的数据一致时，不删除缓存数据
                            foreach (AccessHandle accessHandle in accessHandles)
                            {
                                if (accessHandle.SequenceSources.Contains(current))
                                {
                                    // Keep window is the handle's interval widened by KeepRatio of
                                    // its length on each side, e.g. a 1-hour interval with
                                    // KeepRatio 0.5 keeps entries overlapping from 30 minutes
                                    // before its start to 30 minutes after its end, 2 hours in
                                    // all.
                                    TimeInterval interval = new TimeInterval(accessHandle.Interval.BeginTime.Ticks - (long)((double)accessHandle.Interval.TimeSpan.Ticks * _timelineCacheSettings.KeepRatio), accessHandle.Interval.TimeSpan.TotalMilliseconds * (1.0 + 2.0 * _timelineCacheSettings.KeepRatio));
                                    if (item.IntersectsWith(interval))
                                    {
                                        //保留数据
                                        flag2 = true;
                                        break;
                                    }
                                }
                            }
                            // An entry outside every keep window is stamped once; an entry back
                            // inside one is reset to MaxValue.
                            if (!flag2)
                            {
                                if (item.OutOfUseTime == DateTime.MaxValue)
                                {
                                    item.OutOfUseTime = utcNow;
                                }
                            }
                            else
                            {
                                item.OutOfUseTime = DateTime.MaxValue;
                            }
                            // Entries unused for at least UnusedDataKeepSpan are collected for
                            // removal; a MaxValue stamp gives a negative age and never qualifies.
                            if (utcNow - item.OutOfUseTime >= _timelineCacheSettings.UnusedDataKeepSpan)
                            {
                                //添加不常使用的cacheEntry
                                list2.Add(item);
                            }
                            if (!flag && item.Sequences.FirstOrDefault() != null)
                            {
                                flag = true;

                                // Resetting FetchTime means the entry is not requested again until
                                // the span has passed once more.
                                if (utcNow - item.FetchTime > _timelineCacheSettings.DatabaseStartRefreshSpan)
                                {
                                    list.Add(item);
                                    item.FetchTime = utcNow;
                                }
                            }
                            // Entries reaching from one minute before their last fetch time onward
                            // are also refreshed every LiveViewsRefreshSpan.
                            if (item.IntersectsWith(new TimeInterval(item.FetchTime.AddMinutes(-1.0), DateTime.MaxValue)) && utcNow - item.FetchTime > _timelineCacheSettings.LiveViewsRefreshSpan)
                            {
                                list.Add(item);
                                item.FetchTime = utcNow;
                            }
                        }
                        if (list2.Count > 0)
                        {
                            // Removals happen only after the scan, so the entries are not changed
                            // while being enumerated.
                            using (sourceCache2.AcquireWriterLock())
                            {
                                foreach (CacheEntry item2 in list2)
                                {
                                    sourceCache2.Remove(item2);
                                }
                            }
                            // Reported only when the debug object has been created.
                            if (_debugObject != null)
                            {
                                _debugObject.FireCacheEntryRemoved();
                            }
                        }
                    }
                    // In-use sources carry a MaxValue stamp and never match; others are retired
                    // once unused for longer than UnusedDataKeepSpan.
                    if (utcNow - sourceCache2.OutOfUseTime > _timelineCacheSettings.UnusedDataKeepSpan)
                    {
                        _sourceCacheDictionary.TryRemove(current, out sourceCache2);
                        _disposableSourceCacheList.Add(sourceCache2);
                    }
                }
            }
            if (list.Count > 0)
            {
                // Refresh queries are built from the entries themselves and given PriorityLowest.
                AddRefreshQueries(list.Convert((CacheEntry t) => new SourceQuery(t)
                {
                    Priority = SourceQuery.PriorityLowest
                }));
            }
        }

        /// <summary>
        /// Test hook exposing the parent's query dispatcher and an event raised after maintenance
        /// removes entries.
        /// </summary>
        internal class CacheDebugObject
        {
            private C5TimelineCache _owner;

            public ISourceQueryDispatcher SourceQueryDispatcher => _owner._queryDispatcher;

            public event EventHandler CacheEntryRemoved;

            public CacheDebugObject(C5TimelineCache owner)
            {
                _owner = owner;
            }

            internal void FireCacheEntryRemoved()
            {
                this.CacheEntryRemoved?.Invoke(_owner, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Per-consumer view: holds its own interval and source list under a reader/writer lock,
        /// forwards reads and invalidation to the parent, and triggers the parent's query update
        /// when its interval or sources change.
        /// </summary>
        protected class AccessHandle : ITimelineSequenceCache, IDisposable
        {
            public event EventHandler<SequenceSourcesEventArgs> NewSequencesAvailable;

            public string Name => "C5TimelineCache.AccessHandle";

            public bool SupportsMultithreading => true;
            private C5TimelineCache _parentCache;
            private TimeInterval _interval = new TimeInterval();
            /// <summary>
            /// A new handle shows no sources, so it asks for nothing until SetSequenceSources.
            /// </summary>
            private IEnumerable<ISequenceSource> _sequenceSources = new ISequenceSource[0];
            private ReaderWriterLockSlim _readerWriterLock = new ReaderWriterLockSlim();
            public AccessHandle(C5TimelineCache parentCache)
            {
                _parentCache = parentCache;
            }

            public TimeInterval Interval
            {
                get
                {
                    try
                    {
                        _readerWriterLock.EnterReadLock();
                        return _interval;
                    }
                    finally
                    {
                        _readerWriterLock.ExitReadLock();
                    }
                }
                private set
                {
                    try
                    {
                        _readerWriterLock.EnterWriteLock();
                        _interval = value;
                    }
                    finally
                    {
                        _readerWriterLock.ExitWriteLock();
                    }
                }
            }

            public IEnumerable<ISequenceSource> SequenceSources
            {
                get
                {
                    try
                    {
                        _readerWriterLock.EnterReadLock();
                        // Returns a copy, so callers can enumerate without holding the lock.
                        return _sequenceSources.ToList();
                    }
                    finally
                    {
                        _readerWriterLock.ExitReadLock();
                    }
                }
                private set
                {
                    try
                    {
                        _readerWriterLock.EnterWriteLock();
                        _sequenceSources = value?.ToList();
                    }
                    finally
                    {
                        _readerWriterLock.ExitWriteLock();
                    }
                }
            }

            public void FireNewSequencesAvailable(SequenceSourcesEventArgs e)
            {
                this.NewSequencesAvailable?.Invoke(this, e);
            }

            public void SetCurrentTimeInterval(TimeInterval interval)
            {
                // Stored before notifying the parent, which snapshots the handles and reads this
                // interval later on the background thread.
                Interval = interval;
                _parentCache.TimeIntervalUpdated();
            }

            public ISequenceSource[] GetTimelineData(IEnumerable<ISequenceSource> sequenceSources, DateTime beginTime, TimeSpan interval, int count)
            {
                return _parentCache.GetTimelineData(sequenceSources, beginTime, interval, count);
            }

            public IEnumerable<Sequence> GetSequences(IEnumerable<ISequenceSource> sequenceSources, DateTime fromTime, DateTime toTime)
            {
                return _parentCache.GetSequences(sequenceSources, fromTime, toTime);
            }

            public void SetSequenceSources(IEnumerable<ISequenceSource> sequenceSources)
            {
                // The first call on any handle also starts the parent's maintenance timer.
                SequenceSources = sequenceSources.ToList();
                _parentCache.SequenceSourcesUpdated();
            }

            public void InvalidateSequences(IEnumerable<ISequenceSource> sequenceSources, DateTime fromTime, DateTime toTime)
            {
                _parentCache.InvalidateSequences(sequenceSources, fromTime, toTime);
            }

            public void Dispose()
            {
                // Only releases the lock; the handle stays in the parent's list until it is
                // garbage collected.
                _readerWriterLock.Dispose();
            }

            public void InitConfig(TimelineCacheSettings timelineCacheSettings)
            {
                // Settings are stored on the shared parent, so they apply to every handle.
                _parentCache.InitConfig(timelineCacheSettings);
            }

            public void InvalidateSequences(IEnumerable<Guid> sourceIds, DateTime fromTime, DateTime toTime)
            {
                _parentCache.InvalidateSequences(sourceIds, fromTime, toTime);
            }

            public void InvalidateSequences(DateTime fromTime, DateTime toTime)
            {
                _parentCache.InvalidateSequences(fromTime, toTime);
            }
        }
    }
}
