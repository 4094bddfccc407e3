/*
 * Declares one smart-search session: its id, its last request time, start, status, result and
 * disposal.
 */
using System;
using VideoOS.Platform.Primitives;

namespace VideoOS.Recorder
{
    interface ISearchHandler
    {
        Guid SearchHandleId { get; }
        DateTime LastRequestTime { get; }
        void StartSearch(bool ignoreInitialMotion);
        SmartSearchStatus GetStatus();
        SmartSearchResult GetResult();
        /// <summary>
        /// Declared directly instead of by extending IDisposable, so a using statement cannot
        /// dispose it.
        /// </summary>
        void Dispose();
    }
}
