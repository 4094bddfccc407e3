/*
 * Builds timeline sequence caches for a chosen mock level; the parameterless overload uses the
 * static MockLevel, RealData. The real-data, server-mock and source-mock levels all use a
 * SourceQueryDispatcher, and the dispatcher-mock level uses a DummyQueryDispatcher. These four
 * share one C5TimelineCache per dispatcher type, created on first use, and every call returns a
 * new access handle on it. The cache-mock levels return a new dummy cache object on every call.
 */
using System;
using System.Collections.Generic;
using VideoOS.UI.Common.WPF.Timeline.Cache;
using VideoOS.UI.Common.WPF.Timeline.QueryDispatcher;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;

namespace VideoOS.UI.Common.WPF.Timeline
{
    public static class TimelineFactory
    {
        public static readonly TimelineMockLevel MockLevel = TimelineMockLevel.RealData;

        public static ITimelineSequenceCache BuildCache()
        {
            return BuildCache(MockLevel);
        }

        /// <summary>
        /// Keyed by dispatcher type, not instance, so all dispatchers of one type share a single
        /// cache.
        /// </summary>
        private static Dictionary<Type, C5TimelineCache> _theCacheInstances = new Dictionary<Type, C5TimelineCache>();

        public static ITimelineSequenceCache BuildCache(TimelineMockLevel mockLevel)
        {
            switch (mockLevel)
            {
                case TimelineMockLevel.RealData:
                    return BuildRealDataCache();
                // MockServerData and MockSequenceSources build the same dispatcher type as
                // RealData, so all three end up on the same shared cache.
                case TimelineMockLevel.MockServerData:
                    return BuildMockServerDataCache();
                case TimelineMockLevel.MockSequenceSources:
                    return BuildMockServerDataCache();
                case TimelineMockLevel.MockSourceQueryDispatcher:
                    return BuildMockRetrieverCache();
                case TimelineMockLevel.MockCache:
                    return BuildMockCache();
                case TimelineMockLevel.MockSimpleCache:
                    return BuildMockSimpleCache();
                default:
                    throw new Exception(string.Format("Enumeration value not supported: {0}", MockLevel));
            }
        }

        /// <summary>
        /// A new retriever is created on each call; it serves SourceData test sequences.
        /// </summary>
        public static ISequenceRetriever GetDummySequenceRetriever()
        {
            return new DummySequenceRetriever();
        }

        private static ITimelineSequenceCache BuildRealDataCache()
        {
            return GetRealCache(new SourceQueryDispatcher());
        }

        private static ITimelineSequenceCache BuildMockServerDataCache()
        {
            return GetRealCache(new SourceQueryDispatcher());
        }

        private static ITimelineSequenceCache BuildMockRetrieverCache()
        {
            return GetRealCache(new DummyQueryDispatcher());
        }

        private static ITimelineSequenceCache GetRealCache(ISourceQueryDispatcher queryDispatcher)
        {
            C5TimelineCache cacheInstance;
            // On a hit, the freshly built dispatcher is discarded and the cache keeps the
            // dispatcher it was created with.
            if (!_theCacheInstances.TryGetValue(queryDispatcher.GetType(), out cacheInstance))
            {
                cacheInstance = new C5TimelineCache(queryDispatcher);
                _theCacheInstances.Add(queryDispatcher.GetType(), cacheInstance);
            }

            return cacheInstance.CreateAccessHandle();
        }

        private static ITimelineSequenceCache BuildMockCache()
        {
            return new DummyC5TimelineSequenceCache();
        }

        private static ITimelineSequenceCache BuildMockSimpleCache()
        {
            return new DummySimpleTimelineSequenceCache();
        }
    }
}
