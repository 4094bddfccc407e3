/*
 * Contract for a per-control-channel feed handler: look up feeds by id, mark and drain updated
 * feeds, expose wait handles and replace the feed set.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.Recorder.WebServer
{
    internal interface IFeedDataHandler
    {
        FeedData Guid2FeedData(Guid id);
        List<FeedData> GetUpdatedFeedsAndClear();
        EventWaitHandle[] EventHandles { get; }
        Guid FeedId { get; }
        void SetFeedAsUpdated(FeedData feed);
        void UpdateConfiguration(FeedData[] feeds);
    }
}
