/*
 * Adapts a driver's media storage reader to IMediaStorageReader. Positioning calls go straight to
 * the driver, and Connected is read from a separately supplied connection status. Read results are
 * turned from driver frame lists into a reference-counted GOP with previous and next time slices
 * and optional per-frame motion flags. GetGop and FindEarliestMediaTime reuse that conversion, and
 * the latter calls MoveFirst before reading. GetSequences maps the request type and direction onto
 * a driver sequence query, then filters, sorts and trims the results to the requested count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Adapter wrapper to support DataCollector.IMediaStorageReader interface for video server components.
    /// </summary>
    public sealed class DriverMediaStorageReader : IMediaStorageReader, IDisposable
    {
        /// <summary>
        /// Cleared by Dispose. Every member except Connected, SetPreferredTrack and Dispose
        /// dereferences it, so those others must not be called after disposal.
        /// </summary>
        private VideoOS.Common.Integration.Drivers.IDriverMediaStorageReader driverMediaStorageReader;
        /// <summary>
        /// Connected reports only this object's state; the driver's own IsConnected is consulted
        /// solely by FindEarliestMediaTime.
        /// </summary>
        private IConnectionStatus connectionStatus;

        #region Class interface
        /// <summary>
        /// Construct a DriverMediaStorageReader.
        /// </summary>
        /// <param name="driverMediaStorageReader">Driver instance</param>
        /// <param name="connectionStatus">Connection status instance supplied by Service Layer infrastructure</param>
        public DriverMediaStorageReader(VideoOS.Common.Integration.Drivers.IDriverMediaStorageReader driverMediaStorageReader, IConnectionStatus connectionStatus)
        {
            this.driverMediaStorageReader = driverMediaStorageReader;
            this.connectionStatus = connectionStatus;
        }
        #endregion

        #region IMediaStorageReader
        bool IMediaStorageReader.Connected
        {
            get { return connectionStatus.Connected; }
        }

        /// <summary>
        /// Each Move method returns the driver's result unchanged; the wrapper keeps no position or
        /// cache of its own.
        /// </summary>
        bool IMediaStorageReader.MoveTo(DateTime dt, RequestMediaSearchCriteria mediaSearchCriteria)
        {
            return driverMediaStorageReader.MoveTo(dt, mediaSearchCriteria);
        }

        bool IMediaStorageReader.MoveFirst()
        {
            return driverMediaStorageReader.MoveFirst();
        }

        bool IMediaStorageReader.MoveLast()
        {
            return driverMediaStorageReader.MoveLast();
        }

        bool IMediaStorageReader.MoveNext()
        {
            return driverMediaStorageReader.MoveNext();
        }

        bool IMediaStorageReader.MovePrevious()
        {
            return driverMediaStorageReader.MovePrevious();
        }

        bool IMediaStorageReader.MoveNextSequence()
        {
            return driverMediaStorageReader.MoveNextSequence();
        }

        bool IMediaStorageReader.MovePreviousSequence()
        {
            return driverMediaStorageReader.MovePreviousSequence();
        }

        /// <summary>
        /// Returns null when the driver returns null. Otherwise the new Gop's reference count is
        /// incremented once here, and that reference travels with the response to whoever receives
        /// it.
        /// </summary>
        private MediaDrvResponse ReadMedia()
        {
            MediaDrvResponse mediaDrvResponse = null;
            DriverBrowseMediaResponse driverBrowseMediaResponse = driverMediaStorageReader.ReadMediaData();
            if (driverBrowseMediaResponse != null)
            {
                // Captures all frames in this GoP that has motion flag enabled
                bool[] motion = new bool[driverBrowseMediaResponse.FrameResponses.Length];

                List<GenericFrame> frames = new List<GenericFrame>(driverBrowseMediaResponse.FrameResponses.Length);
                for (int i = 0; i < driverBrowseMediaResponse.FrameResponses.Length; i++)
                {
                    DriverBrowseFrameResponse dataFrame = driverBrowseMediaResponse.FrameResponses[i];
                    frames.Add(new GenericFrame(dataFrame.Data, dataFrame.Time));
                    // A null Motion is stored as false.
                    motion[i] = (dataFrame.Motion != null && (bool)dataFrame.Motion == true);
                }
                mediaDrvResponse = new MediaDrvResponse();
                mediaDrvResponse.Gop = new GenericGop(frames.ToArray());
                mediaDrvResponse.Gop.IncrementReferenceCount();

                // The previous slice stays Invalid when DateTimePrevious equals the GOP's begin
                // time. For a multi-frame GOP it runs up to 1 ms before the GOP. For example,
                // previous 10:00:00.000 with a GOP starting at 10:00:02.000 gives 10:00:00.000 to
                // 10:00:01.999. A single-frame GOP gets a zero-length slice at DateTimePrevious.
                TimeSlice tsPrevious = TimeSlice.Invalid;
                if (driverBrowseMediaResponse.DateTimePrevious != mediaDrvResponse.Gop.BeginTimestamp)
                {
                    DateTime adjustedEndPrev = mediaDrvResponse.Gop.FrameCount == 1 ? driverBrowseMediaResponse.DateTimePrevious : mediaDrvResponse.Gop.BeginTimestamp.AddMilliseconds(-1);
                    tsPrevious = new TimeSlice(driverBrowseMediaResponse.DateTimePrevious, adjustedEndPrev);
                }
                mediaDrvResponse.DtPrev = tsPrevious;
                TimeSlice tsNext = TimeSlice.Invalid;
                // The next slice is also compared against the GOP's begin time. For a multi-frame
                // GOP it spans DateTimeNext to 1 ms later, e.g. 10:00:04.000 to 10:00:04.001. A
                // single-frame GOP gets a zero-length slice.
                if (driverBrowseMediaResponse.DateTimeNext != mediaDrvResponse.Gop.BeginTimestamp)
                {
                    DateTime adjustedEndNext = mediaDrvResponse.Gop.FrameCount == 1 ? driverBrowseMediaResponse.DateTimeNext : driverBrowseMediaResponse.DateTimeNext.AddMilliseconds(1);
                    tsNext = new TimeSlice(driverBrowseMediaResponse.DateTimeNext, adjustedEndNext);
                }
                mediaDrvResponse.DtNext = tsNext;
                mediaDrvResponse.RecordSeqNo = driverBrowseMediaResponse.RecordSeqNo;
                // Whether motion flags are attached at all is judged from the first frame alone.
                if (driverBrowseMediaResponse.FrameResponses[0].Motion != null)
                {
                    mediaDrvResponse.MotionPrFrame = motion;
                }
                if (driverBrowseMediaResponse.Signature != null)
                {
                    mediaDrvResponse.Signature = driverBrowseMediaResponse.Signature;
                }
            }
            return mediaDrvResponse;
        }

        IMediaResponse IMediaStorageReader.ReadMediaData()
        {
            return ReadMedia();
        }

        /// <summary>
        /// Moves the Gop out of the response and nulls the field before the using block ends, so
        /// the response no longer holds it when disposed. The caller receives the Gop together with
        /// the reference taken in ReadMedia.
        /// </summary>
        GenericGop IMediaStorageReader.GetGop()
        {
            GenericGop gop = null;
            MediaDrvResponse mediaDrvResponse = ReadMedia();
            if (mediaDrvResponse != null)
            {
                using (mediaDrvResponse)
                {
                    gop = mediaDrvResponse.Gop;
                    mediaDrvResponse.Gop = null;
                }
            }
            return gop;
        }

        /// <summary>
        /// Returns the begin time of the first GOP when MoveFirst succeeds and a GOP is read. It
        /// returns UtcNow when MoveFirst fails but the driver reports a connection, and
        /// DateTime.MinValue otherwise, including when MoveFirst succeeds but no GOP comes back.
        /// The driver is left positioned at its first data.
        /// </summary>
        public DateTime FindEarliestMediaTime()
        {
            DateTime earliestMediaTime = DateTime.MinValue;

            // Use the MoveFirst() and GetGop() methods from this class
            IMediaStorageReader media = this;

            if (media.MoveFirst())
            {
                // Only the timestamp is needed, so the GOP is disposed straight after it is read.
                using (GenericGop gop = media.GetGop())
                {
                    if (gop != null)
                    {
                        earliestMediaTime = gop.BeginTimestamp;
                    }
                }
            }
            else if (driverMediaStorageReader.IsConnected)
            {
                earliestMediaTime = DateTime.UtcNow;
            }

            return earliestMediaTime;
        }

        /// <summary>
        /// A device's own storage holds one track: there is none to prefer.
        /// </summary>
        void IMediaStorageReader.SetPreferredTrack(Guid trackDefinitionId)
        {
        }

        /// <summary>
        /// Any request type other than Motion is queried as Recording.
        /// </summary>
        List<SequenceEntry> IMediaStorageReader.GetSequences(RequestMediaDataType mediaDataType, RequestMediaSearchCriteria mediaSearchCriteria, DateTime minTime, DateTime maxTime, int maxCount)
        {
            DateTime searchTime;
            VideoOS.Common.Integration.Drivers.DriverRequestSequenceType driverRequestSequenceType = VideoOS.Common.Integration.Drivers.DriverRequestSequenceType.Recording;
            switch (mediaDataType)
            {
                case RequestMediaDataType.Recording:
                    driverRequestSequenceType = VideoOS.Common.Integration.Drivers.DriverRequestSequenceType.Recording;
                    break;
                case RequestMediaDataType.Motion:
                    driverRequestSequenceType = VideoOS.Common.Integration.Drivers.DriverRequestSequenceType.Motion;
                    break;
            }

            // Nearest leaves searchAfter false, so it is queried and trimmed like a backward
            // search.
            bool searchAfter = false;
            switch (mediaSearchCriteria)
            {
                case RequestMediaSearchCriteria.Before:
                case RequestMediaSearchCriteria.AtOrBefore:
                    searchAfter = false;
                    break;
                case RequestMediaSearchCriteria.After:
                case RequestMediaSearchCriteria.AtOrAfter:
                    searchAfter = true;
                    break;
                case RequestMediaSearchCriteria.Nearest:
                    break;
            }
            TimeSpan timeToSearch = maxTime - minTime;
            // Adds one to the requested count unless that would overflow; e.g. 5 becomes 6, while
            // int.MaxValue stays as it is.
            int tmpMaxCount = (maxCount < int.MaxValue) ? maxCount + 1 : maxCount;
            TimeSpan afterTimeToSearch;
            int afterMaxCount;
            TimeSpan beforeTimeToSearch;
            int beforeMaxCount;
            // For After and AtOrAfter the driver is queried at minTime, with the span and count
            // given as its before arguments and the after ones zeroed. Otherwise it is queried at
            // maxTime with the roles swapped.
            if (searchAfter)
            {
                searchTime = minTime;
                afterTimeToSearch = TimeSpan.Zero;
                afterMaxCount = 0;
                beforeTimeToSearch = timeToSearch;
                beforeMaxCount = tmpMaxCount;
            }
            else
            {
                searchTime = maxTime;
                afterTimeToSearch = timeToSearch;
                afterMaxCount = tmpMaxCount;
                beforeTimeToSearch = TimeSpan.Zero;
                beforeMaxCount = 0;
            }
            // Entries whose start lies after their end, or whose end is DateTime.MaxValue, are
            // dropped before any direction filter.
            List<VideoOS.Common.Integration.Drivers.DriverSequenceEntry> driverSequenceEntries = new List<VideoOS.Common.Integration.Drivers.DriverSequenceEntry>(from e in driverMediaStorageReader.GetSequences(driverRequestSequenceType, searchTime, afterTimeToSearch, afterMaxCount, beforeTimeToSearch, beforeMaxCount)
                                                                                                               where e.StartTime <= e.EndTime && e.EndTime < DateTime.MaxValue
                                                                                                               select e);
            List<VideoOS.Common.Integration.Drivers.DriverSequenceEntry> driverSequenceEntrySubList = null;
            // Before keeps entries ending strictly before searchTime, and AtOrBefore keeps those
            // starting before it. After keeps those starting after it, and AtOrAfter keeps those
            // ending after it. Nearest keeps every entry.
            switch (mediaSearchCriteria)
            {
                case RequestMediaSearchCriteria.Before:
                    driverSequenceEntrySubList = new List<VideoOS.Common.Integration.Drivers.DriverSequenceEntry>(from e in driverSequenceEntries
                                                                                                                  where e.EndTime < searchTime
                                                                                                                  select e);
                    break;
                case RequestMediaSearchCriteria.AtOrBefore:
                    driverSequenceEntrySubList = new List<VideoOS.Common.Integration.Drivers.DriverSequenceEntry>(from e in driverSequenceEntries
                                                                                                                  where e.StartTime < searchTime
                                                                                                                  select e);
                    break;
                case RequestMediaSearchCriteria.After:
                    driverSequenceEntrySubList = new List<VideoOS.Common.Integration.Drivers.DriverSequenceEntry>(from e in driverSequenceEntries
                                                                                                                  where searchTime < e.StartTime
                                                                                                                  select e);
                    break;
                case RequestMediaSearchCriteria.AtOrAfter:
                    driverSequenceEntrySubList = new List<VideoOS.Common.Integration.Drivers.DriverSequenceEntry>(from e in driverSequenceEntries
                                                                                                                  where searchTime < e.EndTime
                                                                                                                  select e);
                    break;
                case RequestMediaSearchCriteria.Nearest:
                    driverSequenceEntrySubList = new List<VideoOS.Common.Integration.Drivers.DriverSequenceEntry>(driverSequenceEntries);
                    break;
            }
            // Sorted with the driver's comparer so that trimming removes from a known end of that
            // order.
            driverSequenceEntrySubList.Sort(new VideoOS.Common.Integration.Drivers.DriverSequenceEntryComparer());
            // Forward searches drop from the end and others from the start. With maxCount 2 and
            // four sorted entries, a forward search keeps the first two and any other keeps the
            // last two.
            while (driverSequenceEntrySubList.Count > maxCount)
            {
                if (searchAfter)
                {
                    driverSequenceEntrySubList.RemoveAt(driverSequenceEntrySubList.Count - 1);
                }
                else
                {
                    driverSequenceEntrySubList.RemoveAt(0);
                }
            }         
            // Each surviving entry is copied into a SequenceEntry with the same start and end.
            return new List<SequenceEntry>(from s in driverSequenceEntrySubList select new SequenceEntry(s.StartTime, s.EndTime));
        }
        
        /// <summary>
        /// Safe to call repeatedly, since the field is cleared after the first call. The connection
        /// status object is not disposed here.
        /// </summary>
        public void Dispose()
        {
            if (driverMediaStorageReader != null)
            {
                driverMediaStorageReader.Dispose();
                driverMediaStorageReader = null;
            }
        }

        #endregion
    }
}
