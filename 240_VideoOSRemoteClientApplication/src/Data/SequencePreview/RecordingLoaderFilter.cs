/*
 * Holds the time window that RecordingSequenceLoader converts to UTC and uses to clamp the center
 * time and both search spans.
 */
using System;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.RemoteClient.Application.Data.SequencePreview
{
    public class RecordingLoaderFilter : ISequenceLoaderFilter
    {
        public DateTime MinTime { get; private set; }
        public DateTime MaxTime { get; private set; }

        public RecordingLoaderFilter(DateTime minTime, DateTime maxTime)
        {
            MinTime = minTime;
            MaxTime = maxTime;
        }
    }
}
