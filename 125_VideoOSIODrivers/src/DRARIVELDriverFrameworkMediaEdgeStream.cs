using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers.Data;
using VideoOS.IO.Drivers.DriverFrameworkShared;
using VideoOS.Platform.Primitives;
using DRARIVELPlatform = VideoOS.Common.Integration.Drivers;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// This class is kept simple in order to decrease its constructor time and 
    /// running overhead.
    /// </summary>
    internal class DRARIVELDriverFrameworkMediaEdgeStream : IEdgeMediaStream
    {
        /// <summary>
        /// State for one playback session. OpenStream resets it, Retrieve sets the time range, and
        /// GetNextFrame consumes it.
        /// </summary>
        DRARIVELDriverFrameworkMediaDeviceDriverBase parentDevice;
        DRARIVELDriverFrameworkMediaBrowser mediaBrowser;
        DateTime startTime, endTime;
        DateTime lastReadFrameTime;
        bool firstMove;
        Queue<ReadOnlySharedBuffer> cachedFrames;

        // Using Media Recording Sequence tag (harmless for devices which don't have it):
        // Before using this retrieval, Media Recording Sequence must has been broken up since last retrieval 
        // by factors of user clicked button, loss of connection, change time tiers, etc.
        long? recordingSeqNo;

        RetrieveStatus retrieveStatus;

        public DRARIVELDriverFrameworkMediaEdgeStream(DRARIVELDriverFrameworkMediaDeviceDriverBase parentDevice)
        {
            this.parentDevice = parentDevice;
            cachedFrames = new Queue<ReadOnlySharedBuffer>();
        }

        #region IEdgeMediaStream Members

        /// <summary>
        /// Opens a playback session on the device's edge storage.
        /// </summary>
        public bool OpenStream(int mediaType)
        {
            if (!parentDevice.EdgeStorageSupported())
                return false;

            mediaBrowser = parentDevice.GetMediaBrowser(null) as DRARIVELDriverFrameworkMediaBrowser;

            firstMove = true;
            // long.MinValue marks that no sequence number has been seen yet; the first data read
            // takes on its value.
            recordingSeqNo = long.MinValue;
            // Starts at DateTime.MaxValue so it is not taken for a real frame time before the
            // first read.
            lastReadFrameTime = DateTime.MaxValue;

            var retVal = mediaBrowser.TryCreatePlayback();
            parentDevice.Log.LogDebug("DRARIVELDriverFrameworkMediaEdgeStream.OpenStream()= " + retVal.ToString(CultureInfo.InvariantCulture));
            return retVal;
        }

        public void CloseStream()
        {
            // Queued frames are disposed here because they own shared buffers that were never
            // handed to a caller.
            mediaBrowser.Dispose();
            mediaBrowser = null;

            while (cachedFrames.Count > 0)
                cachedFrames.Dequeue().Dispose();

            parentDevice.Log.LogDebug("DRARIVELDriverFrameworkMediaEdgeStream.CloseStream()");
        }

        /// <summary>
        /// Determine start and end time. Frames caching would be performed inside subsequent GetNextFrame() 
        /// by reading more frames than the parent ToolKit layer would pass on to us.
        /// </summary>
        public bool Retrieve(DateTime utcStartTime, DateTime utcEndTime)
        {
            // Only stores the range; data is read lazily in GetNextFrame, so always returns true.
            startTime = utcStartTime;
            endTime = utcEndTime;

            parentDevice.Log.LogDebug(string.Format(CultureInfo.InvariantCulture, "DRARIVELDriverFrameworkMediaEdgeStream.Retrieve({0:o}, {1:o})", startTime, endTime));
            return true;
        }

        public RetrieveStatus RetrieveStatus()
        {
            parentDevice.Log.LogDebug("DRARIVELDriverFrameworkMediaEdgeStream.RetrieveStatus()= " + retrieveStatus.ToString());
            return retrieveStatus;
        }

        public ReadOnlySharedBuffer GetNextFrame()
        {
            // (RetrieveStatus)(-1) marks the status as not set. An early return from the cache
            // leaves it that way.
            retrieveStatus = (RetrieveStatus)(-1);

            // Frames left over from an earlier batch are served before the browser is touched
            // again.
            if (cachedFrames.Count > 0)
                return cachedFrames.Dequeue();

            DriverBrowseMediaResponse mediaData = null;
            ReadOnlySharedBuffer retFrame = null;

            try
            {
                bool moveSuccess = false;
                if (firstMove)
                {
                    // The first call seeks to startTime and takes the next media at or after it.
                    // Every later call steps forward one item.
                    moveSuccess = mediaBrowser.MoveTo(startTime, VideoOS.Common.Integration.RequestMediaSearchCriteria.AtOrAfter);
                    firstMove = false;
                }
                else
                {
                    moveSuccess = mediaBrowser.MoveNext();
                }

                if (moveSuccess)
                {
                    mediaData = mediaBrowser.ReadMediaData();
                    if (mediaData == null)
                    {
                        parentDevice.Log.LogDebug(string.Format(CultureInfo.InvariantCulture, "DRARIVELDriverFrameworkMediaEdgeStream.GetNextFrame(): Move ok but no media data available from toolkit."));
                    }
                }

                if (mediaData != null)
                {
                    // The time of the batch's last frame is compared with endTime. For example,
                    // with endTime 10:00:05 and a last frame at 10:00:05, that frame is discarded,
                    // because the end is exclusive; the status becomes All if no frame is earlier.
                    lastReadFrameTime = mediaData.FrameResponses.Last().Time;

                    if (recordingSeqNo == long.MinValue)
                        recordingSeqNo = mediaData.RecordSeqNo;

                    // The begin-time is inclusive. The end-time is exclusive!
                    if (endTime <= lastReadFrameTime && endTime <= mediaData.FrameResponses.First().Time)
                    {
                        retrieveStatus = DRARIVELPlatform.RetrieveStatus.All;
                        parentDevice.Log.LogDebug(string.Format(CultureInfo.InvariantCulture, "DRARIVELDriverFrameworkMediaEdgeStream.GetNextFrame(): RetrieveStatus set to 'All'. EndTime: '{0:o}'; NextMedia: '{1:o}'", endTime, lastReadFrameTime));
                    }
                    else if (recordingSeqNo != mediaData.RecordSeqNo)
                    {
                        //Break up current Recording sequence
                        recordingSeqNo = mediaData.RecordSeqNo;
                        retrieveStatus = DRARIVELPlatform.RetrieveStatus.Some;
                    }
                    else
                    {
                        // The first frame before endTime is returned now and the rest before
                        // endTime are queued for the next calls.
                        foreach (var resp in mediaData.FrameResponses)
                        {
                            if (endTime <= resp.Time)
                                resp.Data.Dispose();
                            else if (retFrame == null)
                                retFrame = resp.Data;
                            else
                                cachedFrames.Enqueue(resp.Data);
                        }
                    }
                }
                else
                {
                    // A failed move or an empty read both count as the end of the requested range.
                    retrieveStatus = DRARIVELPlatform.RetrieveStatus.All;
                    parentDevice.Log.LogDebug(string.Format(CultureInfo.InvariantCulture, "DRARIVELDriverFrameworkMediaEdgeStream.GetNextFrame(): RetrieveStatus set to 'All' (no more data)."));
                }
            }
            catch (ICPDriverStoppedException)
            {
                retFrame = null;
                retrieveStatus = DRARIVELPlatform.RetrieveStatus.None;
            }

            // Every path that returns no frame throws NoDataException; the caller reads
            // RetrieveStatus to learn why. The unreturned buffers of the batch are disposed first.
            if (retFrame == null)
            {
                if (mediaData != null)
                {
                    foreach (var resp in mediaData.FrameResponses)
                        resp.Data.Dispose();
                }
                throw new NoDataException();
            }
            return retFrame;
        }
        #endregion
    }
}
