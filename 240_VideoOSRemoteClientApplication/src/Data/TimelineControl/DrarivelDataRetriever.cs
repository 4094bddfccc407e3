/*
 * Adapts a platform TimelineSequenceSource to the timeline's ISequenceRetriever interface.
 * GetSequences forwards query intervals to the source, which reports back later through its
 * SequencesRetrieved event. The handler converts each result into UTC timeline sequences tagged
 * with their origin and raises this retriever's own event. Dispose detaches from the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Client;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using PlatformTimeInterval = VideoOS.Platform.Util.TimeInterval;

namespace VideoOS.RemoteClient.Application.Data.TimelineControl
{
    /// <summary>
    /// For DRARIVEL Class, so the client can know which ISequenceRetriever the data is from
    /// </summary>
    internal class DrarivelDataInfo
    {
        public DrarivelDataInfo(TimelineSequenceSource source, object markerId)
        {
            Source = source;
            MarkerId = markerId;
        }

        public TimelineSequenceSource Source { get; private set; }
        public object MarkerId { get; private set; }
    }

    /// <summary>
    /// My Timeline Data Retriever
    /// </summary>
    internal class DrarivelDataRetriever : ISequenceRetriever
    {
        private TimelineSequenceSource _platformSource;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="platformSource">drarivel data source</param>
        public DrarivelDataRetriever(TimelineSequenceSource platformSource)
        {
            _platformSource = platformSource;
            // This subscription lasts until Dispose; without it no results would reach
            // SequencesRetrieved.
            _platformSource.SequencesRetrieved += new EventHandler<TimelineSequencesEventArgs>(_source_SequencesRetrieved);
        }

        //Convert the drarivel sequence into the RF sequence, note that there is a time difference
        private void _source_SequencesRetrieved(object sender, TimelineSequencesEventArgs e)
        {
            // Copying the event to a local avoids a race where the last subscriber detaches
            // between the null check and the call.
            var handler = SequencesRetrieved;
            if (handler != null)
            {
                // Each result interval keeps its duration but has its start moved to UTC, while
                // each sequence's start and end are converted separately. Source is stamped from
                // the property the owner sets, so it stays null if that was never set.
                handler(this, new SequencesEventArgs(e.Results.Select(r =>
                    new SourceQueryResult(new TimeInterval(r.TimeInterval.ToUniversalTime().StartTime, r.TimeInterval.Duration))
                    {
                        Sequences = r.Sequences.Select(s => new Sequence
                        {
                            BeginTime = s.Interval.ToUniversalTime().StartTime,
                            EndTime = s.Interval.ToUniversalTime().EndTime,
                            Tag = new DrarivelDataInfo(_platformSource, s.Id),
                        }).ToSortedEnumerable(),
                        Source = Source
                    })));
            }
        }

        #region ISequenceRetriever impl.

        public bool IsShutdown
        {
            get
            {
                // Reports false at all times, even after Dispose.
                return false;
            }
        }

        /// <inheritdoc />
        public event EventHandler<SequencesEventArgs> SequencesRetrieved;

        /// <inheritdoc />
        public ISequenceSource Source { private get; set; }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void GetSequences(IEnumerable<SourceQuery> queries)
        {
            // Only the begin and end of each query are passed on; the results arrive later through
            // the event, not from this call.
            _platformSource.StartGetSequences(queries.Select(q => new PlatformTimeInterval(q.BeginTime, q.EndTime)));
        }

        #endregion ISequenceRetriever impl.

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_platformSource != null)
                {
                    // A new delegate for the same method and instance compares equal, so this
                    // removes the constructor's subscription. Clearing the field makes a second
                    // Dispose do nothing.
                    _platformSource.SequencesRetrieved -= new EventHandler<TimelineSequencesEventArgs>(_source_SequencesRetrieved);
                    _platformSource = null;
                }
            }
        }
    }
}
