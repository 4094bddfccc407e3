/*
 * Hands the recorder the stored frames of a time range one at a time through an ICPMediaBrowser
 * that requests data and timestamps. OpenStream creates and connects the browser, Retrieve only
 * stores the range, and each GetNextFrame either returns a queued frame or moves the browser and
 * reads a whole block, returning its first usable frame and queueing the rest. When no frame can
 * be returned, GetNextFrame throws NoDataException, and the status it set tells the caller through
 * RetrieveStatus whether the range is finished, a new segment began, or it should retry.
 * CloseStream disconnects the browser and frees any frames still queued.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// EdgeMediaStream for media transferring from ICP to the recorder.
    /// </summary>
    internal sealed class ICPMediaEdgeStream : IEdgeMediaStream
    {
        private readonly ICPMediaDeviceDriverBase parentDevice;
        private ICPMediaBrowser mediaBrowser;
        /// <summary>
        /// lastReadFrameTime stays DateTime.MaxValue until a block is read, which makes the
        /// reconnect probe start from the range start.
        /// </summary>
        private DateTime startTime, endTime, lastReadFrameTime;
        /// <summary>
        /// While true, the next read moves to the range start; afterwards reads only step forward.
        /// </summary>
        private bool firstMove;
        private readonly Queue<ReadOnlySharedBuffer> cachedFrames;  // queue due to length of toolkit move/read operations
        /// <summary>
        /// long.MinValue means no block read yet; the first block's number becomes the baseline,
        /// and a later change marks a new segment.
        /// </summary>
        private long? recordingSeqNo;
        private RetrieveStatus retrieveStatus;

        public ICPMediaEdgeStream(ICPMediaDeviceDriverBase parentDevice)
        {
            this.parentDevice = parentDevice;
            this.cachedFrames = new Queue<ReadOnlySharedBuffer>();
        }

        public bool OpenStream(int mediaType) //Gets called at start of event retrieval
        {
            // A new browser per stream, so each retrieval starts with a fresh connection and
            // state.
            mediaBrowser = new ICPMediaBrowser(this.parentDevice, new RequestMediaDataType[] { RequestMediaDataType.Data, RequestMediaDataType.TimeStamp });
            firstMove = true;
            recordingSeqNo = long.MinValue;
            lastReadFrameTime = DateTime.MaxValue;
            bool res = false;
            try
            {
                res = mediaBrowser.ConnectToolkit();
            }
            catch (ICPDriverStoppedException)
            {
                this.parentDevice.Log.LogDebug($"ICPMediaEdgeStream.OpenStream(): ConnectToolkit() throwed ICPDriverStoppedException");
            }
            this.parentDevice.Log.LogDebug($"ICPMediaEdgeStream.OpenStream()= {res.ToString(CultureInfo.InvariantCulture)}");
            return res;
        }

        public void CloseStream() //Gets called at end of event retrieval
        {
            // Needs a prior OpenStream, since the browser is used without a null check; the later
            // Dispose disconnects again, which is a no-op.
            mediaBrowser.DisconnectToolkit();
            mediaBrowser.Dispose();
            mediaBrowser = null;
            // Queued frames are owned by this stream until returned, so they are freed here.
            while (cachedFrames.Count > 0)
                cachedFrames.Dequeue().Dispose();
            this.parentDevice.Log.LogDebug($"ICPMediaEdgeStream.CloseStream()");
        }

        /// <summary>
        /// Only stores the range; frames at or after endTime are later discarded, so endTime is
        /// exclusive.
        /// </summary>
        public bool Retrieve(DateTime utcStartTime, DateTime utcEndTime)
        {
            startTime = utcStartTime;
            endTime = utcEndTime;
            this.parentDevice.Log.LogDebug(string.Format(CultureInfo.InvariantCulture, "ICPMediaEdgeStream.Retrieve({0:o}, {1:o})", startTime, endTime));
            return true;
        }

        public RetrieveStatus RetrieveStatus()
        {
            this.parentDevice.Log.LogDebug($"ICPMediaEdgeStream.RetrieveStatus()= {retrieveStatus.ToString()}");
            return retrieveStatus;
        }

        public ReadOnlySharedBuffer GetNextFrame()
        {
            retrieveStatus = VideoOS.Common.Integration.Drivers.RetrieveStatus.CheckBackForMore;  //reset to default
            // Queued frames are served first without touching the toolkit.
            if (cachedFrames.Count > 0)
                return cachedFrames.Dequeue();

            DriverBrowseMediaResponse driverBrowseMediaResponse = null;
            ReadOnlySharedBuffer rosb_signaturesBuffer = null;
            try
            {
                bool success = false;
                if (firstMove)
                {
                    // Targets 1 ms before startTime with the Sequence criterion; firstMove is
                    // cleared even if the move fails, so later calls only use MoveNext.
                    success = mediaBrowser.MoveTo(startTime - TimeSpan.FromMilliseconds(1), RequestMediaSearchCriteria.Sequence);
                    firstMove = false;
                }
                else
                    success = mediaBrowser.MoveNext();  //Moves to next available media data after Move..() or Read..()

                if (success)
                {
                    driverBrowseMediaResponse = mediaBrowser.ReadMediaData();
                    if (driverBrowseMediaResponse == null)
                    {
                        this.parentDevice.Log.LogDebug(string.Format(CultureInfo.InvariantCulture, $"ICPMediaEdgeStream.GetNextFrame(): Move ok but no media data available from toolkit."));
                    }
                }

                if (driverBrowseMediaResponse != null)
                {
                    lastReadFrameTime = driverBrowseMediaResponse.FrameResponses.Last().Time;
                    // if first retrieved segment store sequencenumber
                    if (recordingSeqNo == long.MinValue)
                        recordingSeqNo = driverBrowseMediaResponse.RecordSeqNo;

                    // Frames at or past endTime are released, not returned; once the first frame
                    // read reaches endTime, the range is complete.
                    if (endTime <= lastReadFrameTime && endTime <= driverBrowseMediaResponse.FrameResponses.First().Time)
                    {
                        // Example: endTime 10:00:05 and a block whose first frame is 10:00:05 sets
                        // All, and the finally block frees the whole block.
                        retrieveStatus = VideoOS.Common.Integration.Drivers.RetrieveStatus.All;
                        this.parentDevice.Log.LogDebug(string.Format(CultureInfo.InvariantCulture, $"ICPMediaEdgeStream.GetNextFrame(): RetrieveStatus set to 'All'. EndTime: '{endTime:o}'; NextMedia: '{lastReadFrameTime:o}'"));
                    }
                    else if (recordingSeqNo != driverBrowseMediaResponse.RecordSeqNo)
                    {
                        recordingSeqNo = driverBrowseMediaResponse.RecordSeqNo;
                        retrieveStatus = VideoOS.Common.Integration.Drivers.RetrieveStatus.SegmentStart;
                    }
                    else
                    {
                        // The first frame before endTime is returned now and the rest before
                        // endTime are queued in order.
                        foreach (var driverBrowseFrameResponse in driverBrowseMediaResponse.FrameResponses)
                            if (endTime <= driverBrowseFrameResponse.Time)
                                driverBrowseFrameResponse.Data.Dispose();
                            else if (rosb_signaturesBuffer == null)
                                rosb_signaturesBuffer = driverBrowseFrameResponse.Data;
                            else
                                cachedFrames.Enqueue(driverBrowseFrameResponse.Data);
                    }
                }
                else if (mediaBrowser.IsConnected)
                {
                    retrieveStatus = VideoOS.Common.Integration.Drivers.RetrieveStatus.All;
                    this.parentDevice.Log.LogDebug(string.Format(CultureInfo.InvariantCulture, $"ICPMediaEdgeStream.GetNextFrame(): RetrieveStatus set to 'All' (no more data)."));
                }
                else
                {
                    // The main browser lost its toolkit, so a temporary browser probes from the
                    // last read frame, or the range start if none was read. Found data means
                    // Pending and is discarded, no data means CheckBackForMore, and a failed
                    // connect means Pending; the next MoveNext reconnects the main browser.
                    using (var media = new ICPMediaBrowser(this.parentDevice, new RequestMediaDataType[] { RequestMediaDataType.Data, RequestMediaDataType.TimeStamp }))
                    {
                        if (media.ConnectToolkit())
                        {
                            bool moved = false;
                            DriverBrowseMediaResponse media2 = null;
                            if (lastReadFrameTime == DateTime.MaxValue)
                                moved = media.MoveTo(startTime - TimeSpan.FromMilliseconds(1), RequestMediaSearchCriteria.Sequence);
                            else
                                moved = media.MoveTo(lastReadFrameTime, RequestMediaSearchCriteria.Sequence);
                            if (moved)
                                media2 = media.ReadMediaData();

                            if (media2 != null)
                            {
                                foreach (var driverReadFrameResponse in media2.FrameResponses)
                                    driverReadFrameResponse.Data.Dispose();
                                retrieveStatus = VideoOS.Common.Integration.Drivers.RetrieveStatus.Pending;
                            }
                            else
                                retrieveStatus = VideoOS.Common.Integration.Drivers.RetrieveStatus.CheckBackForMore;
                            media.DisconnectToolkit();
                        }
                        else
                            retrieveStatus = VideoOS.Common.Integration.Drivers.RetrieveStatus.Pending;
                    }
                }
            }
            catch (ICPDriverStoppedException)
            {
                // Clearing the chosen frame makes the finally block free every frame of the block.
                rosb_signaturesBuffer = null;
                retrieveStatus = VideoOS.Common.Integration.Drivers.RetrieveStatus.Pending;
            }
            finally
            {
                // With no frame to return, every frame of the block is freed; otherwise the
                // returned frame now belongs to the caller and the rest were queued or freed in
                // the loop.
                if (rosb_signaturesBuffer == null)
                {
                    if (driverBrowseMediaResponse != null)
                        foreach (var fd in driverBrowseMediaResponse.FrameResponses)
                            fd.Data.Dispose();

                }
            }

            // No frame is signalled by exception; the caller reads the status set above to learn
            // why.
            if (rosb_signaturesBuffer == null)
                throw new NoDataException();

            return rosb_signaturesBuffer;
        }
    }
}
