/*
 * Turns a playback toolkit from the image server into a cursor over one device's recorded media. A
 * caller connects with a set of requested data flags, moves by time or by sequence, and reads the
 * frames at the current position. Every move goes through CallToolkitMove, which connects if
 * needed and refreshes the token; on a toolkit error it disconnects, so the next move builds a new
 * toolkit. NorsaTixMediaEdgeStream drives such a browser for edge retrieval in this order:
 * OpenStream, then Retrieve to set the time window, then repeated GetNextFrame calls that hand out
 * one frame each and set RetrieveStatus, then CloseStream.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Common.Integration.Drivers;

using VideoOS.Platform.Primitives;
using VideoOS.Toolkit;

using VideoOS.Common.Integration;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Holds at most one toolkit instance, and a null toolkit means disconnected. The move methods
    /// reconnect on demand, but ReadMediaData only reads when a toolkit already exists.
    /// </summary>
    internal class NorsaTixMediaBrowser : IDriverMediaStorageReader, IDisposable
    {
        private NorsaTixMediaDeviceDriverBase parentDevice;
        /// <summary>
        /// Decides which optional property flags ConnectToolkit requests. ReadMediaData looks up
        /// the matching properties and falls back to null or a default when they are absent.
        /// </summary>
        private RequestMediaDataType[] mediaDataTypes;

        public bool IsConnected
        {
            // A failed connect leaves the toolkit null, because DisconnectToolkit clears it, so
            // this also reads false after an error.
            get { return toolkit != null; }
        }

        internal NorsaTixMediaBrowser (
            NorsaTixMediaDeviceDriverBase parentDevice,
            RequestMediaDataType[] mediaDataTypes)
        {
            this.parentDevice = parentDevice;
            this.mediaDataTypes = mediaDataTypes;
        }

        #region ToolKit Connection
        private IPlaybackSourceToolkit toolkit = null;
        /// <summary>
        /// Token used for the current toolkit, kept so CheckTokenUpdate sends a new one only when
        /// it differs.
        /// </summary>
        private string lastToken = null;

        /// <summary>
        /// Returns true only when this call creates and connects a toolkit. When one already exists
        /// it returns false without touching it, so callers that need the connection state check
        /// the toolkit itself.
        /// </summary>
        public bool ConnectToolkit()
        {
            parentDevice.Log.LogMethod(true);
            bool retval = false;
            try
            {
                if (toolkit == null)
                {
                    string token = parentDevice.ParentHardware.QueryToken();
                    lastToken = token;
                    string sourceType = parentDevice.DeviceType;
                    string sourceId = parentDevice.ICPDeviceId.ToString();
                    toolkit =
                        parentDevice.CreateImageServerToolkit<IPlaybackSourceToolkit>(sourceType, sourceId, token);

                    // Privacy mask and the next/previous begin times are always requested. With
                    // the edge stream's types {Data, Sequence} the set is Privacy_Mask,
                    // Next_Begin_Time, Prev_Begin_Time and Sequence_Number.
                    ISet<string> flags = new HashSet<string>();
                    flags.Add("Privacy_Mask");

                    flags.Add("Next_Begin_Time");
                    flags.Add("Prev_Begin_Time");

                    if (this.mediaDataTypes.Contains(RequestMediaDataType.Sequence))
                    {
                        flags.Add("Sequence_Number"); 
                    }
                    if (this.mediaDataTypes.Contains(RequestMediaDataType.Motion))
                    {
                        flags.Add("Has_Motion");
                    }
                    if (this.mediaDataTypes.Contains(RequestMediaDataType.Signatures))
                    {
                        flags.Add("Recorded_Signatures");
                    }

                    ISet<string> returnedFlags;
                    // Waits up to 30 seconds for the connection. The returned flag set is not
                    // read.
                    toolkit.Connect(flags, out returnedFlags, new TimeSpan(0, 0, 30));
                    retval = true;
                }
                return retval;
            }
            catch (ToolkitException ex) 
            {
                // A toolkit failure becomes a false result after the partly built toolkit is torn
                // down, so a later call starts again from null.
                parentDevice.Log.LogDebug(
                    "NorsaTixMediaBrowser.ConnectToolkit, Connect failure ex= " + ex.Message);
                DisconnectToolkit();
                return false;
            }
            catch (ICPDriverStoppedException ex)
            {
                // Driver shutdown is logged and rethrown without disconnecting, so callers see the
                // stop.
                parentDevice.Log.LogDebug(
                    "NorsaTixMediaBrowser.ConnectToolkit, Connect failure ex= " + ex.Message);
                throw;
            }
            finally
            {
                parentDevice.Log.LogMethod(false);
            }
        }

        /// <summary>
        /// Does nothing when no toolkit exists, so repeated calls (as CloseStream followed by
        /// Dispose) are harmless. The instance is deleted while holding a lock on the hardware's
        /// shared factory object.
        /// </summary>
        public void DisconnectToolkit()
        {
            parentDevice.Log.LogMethod(true);
            if (toolkit != null)
            {
                try
                {
                    toolkit.Disconnect();
                    
                    IToolkitFactory toolkitFactory = parentDevice.ParentHardware.ToolkitFactory;
                    lock(toolkitFactory)
                    {
                        toolkitFactory.DeleteInstance(toolkit);
                    }
                }
                catch (ToolkitException ex)
                {
                    parentDevice.Log.LogDebug ("NorsaTixMediaBrowser.DisconnectToolkit, ex=" + ex.ToString());
                }
                // Cleared even when Disconnect or DeleteInstance threw a ToolkitException, so the
                // browser ends in the disconnected state.
                toolkit = null;
            }
            parentDevice.Log.LogMethod(false);
        }

        /// <summary>
        /// Queries the hardware token on every call and sends it to the toolkit as "istoken" only
        /// when it changed. A toolkit failure is logged and leaves lastToken unchanged, so the
        /// update is retried on the next call. Expects a connected toolkit, which CallToolkitMove
        /// checks first.
        /// </summary>
        public void CheckTokenUpdate()
        {
            try
            {
                string newToken = parentDevice.ParentHardware.QueryToken();
                if (lastToken != newToken)
                {
                    ((ISourceToolkit)toolkit).UpdateConfiguration("istoken", newToken);
                    lastToken = newToken;
                }
            }
            catch (ToolkitException ex)
            {
                parentDevice.Log.LogDebug("NorsaTixMediaBrowser.CheckTokenUpdate, ex= " + ex.ToString());
            }
            catch (ICPDriverStoppedException ex)
            {
                parentDevice.Log.LogDebug("NorsaTixMediaBrowser.CheckTokenUpdate, ex= " + ex.ToString());
                throw;
            }

        }

        #endregion

        #region IDriverMediaStorageReader members

        /// <summary>
        /// Common path of all move methods: connect if needed, refresh the token, then run the
        /// move. The result is true only when the move returns MoveOk. If connecting fails the
        /// toolkit stays null and the move is never attempted. A ToolkitException from the token
        /// update or the move disconnects, so the next call reconnects.
        /// </summary>
        private bool CallToolkitMove(Func<IPlaybackSourceToolkit, IPlaybackSourceToolkit.MoveStatus> func2Call)
        {
            bool success = false;
            try
            {
                if (toolkit == null)
                    ConnectToolkit();
                if (toolkit != null)
                    CheckTokenUpdate();
                if (toolkit != null)
                    success = func2Call(toolkit) == IPlaybackSourceToolkit.MoveStatus.MoveOk;
            }
            catch (ToolkitException ex)
            {
                parentDevice.Log.LogDebug("NorsaTixMediaBrowser.CallToolkitMove(" + func2Call.Method.Name + "), ex=" + ex.ToString());
                DisconnectToolkit();
            }
            return success;
        }

        /// <summary>
        /// Each property helper treats a null from GetProperty as absent and casts anything else to
        /// the expected typed property. A property of another type raises InvalidCastException.
        /// </summary>
        private static DateTime FindDateTimeProperty(IMediaData mediaData, string propertyName, DateTime valueIfNull)
        {
            var prop = mediaData.GetProperty(propertyName);
            return (prop != null) ? ((IUTCTimeProperty) prop).Value : valueIfNull;
        }
	 
        private static Int64? FindLongProperty(IMediaData mediaData, string propertyName)
        {
            var prop = mediaData.GetProperty(propertyName);
            // Returns null rather than 0 when absent, so a missing sequence number can be told
            // apart from a real one.
            return (prop != null) ? new Nullable<Int64>(((IInt64Property)prop).Value): null;
        }

        private static bool? FindBoolProperty(IMediaData mediaData, string propertyName)
        {
            var prop = mediaData.GetProperty(propertyName);
            return (prop != null) ? new Nullable<bool>(((IBooleanProperty)prop).Value) : null;
        }

        private static byte[] FindByteArrayProperty(IMediaData mediaData, string propertyName)
        {
            var prop = mediaData.GetProperty(propertyName);
            return (prop != null) ? ((IByteArrayProperty)prop).Value : null;
        }

        /// <summary>
        /// Maps each search criterion one to one onto the toolkit's enum. An unknown value throws
        /// before any connection is attempted.
        /// </summary>
        public bool MoveTo(DateTime dt, RequestMediaSearchCriteria mediaSearchCriteria)
        {
            IPlaybackSourceToolkit.SearchCriteria toolkitSearchCriteria;
            switch (mediaSearchCriteria)
            {
                case RequestMediaSearchCriteria.Sequence: toolkitSearchCriteria = IPlaybackSourceToolkit.SearchCriteria.Sequence; break;
                case RequestMediaSearchCriteria.SequenceStart: toolkitSearchCriteria = IPlaybackSourceToolkit.SearchCriteria.SequenceStart; break;
                case RequestMediaSearchCriteria.SequenceEnd: toolkitSearchCriteria = IPlaybackSourceToolkit.SearchCriteria.SequenceEnd; break;
                case RequestMediaSearchCriteria.Close: toolkitSearchCriteria = IPlaybackSourceToolkit.SearchCriteria.Close; break;
                case RequestMediaSearchCriteria.Other: toolkitSearchCriteria = IPlaybackSourceToolkit.SearchCriteria.Other; break;
                default: throw new InvalidArgumentException("NorsaTixMediaBrowser.MoveTo - Unknown RequestMediaSearchCriteria");
            }

            return CallToolkitMove(
                pst => pst.MoveTo(dt, toolkitSearchCriteria));
        }

        /// <summary>
        /// MoveFirst, MoveLast, MoveNext, MovePrevious and the sequence moves differ only in the
        /// toolkit call they pass to CallToolkitMove.
        /// </summary>
        public bool MoveFirst()
        {
            return CallToolkitMove(
                pst => pst.MoveFirst());
        }

        public bool MoveLast()
        {
            return CallToolkitMove(
                pst => pst.MoveLast());
        }

        public bool MoveNext()
        {
            return CallToolkitMove(
                pst => pst.MoveNext());
        }

        public bool MovePrevious()
        {
            return CallToolkitMove(
                pst => pst.MovePrevious());
        }

        public bool MoveNextSequence()
        {
            return CallToolkitMove(
                pst => pst.MoveNextSequence());
        }

        public bool MovePreviousSequence()
        {
            return CallToolkitMove(
                pst => pst.MovePreviousSequence());
        }

        /// <summary>
        /// Reads the media at the current position without connecting. It returns null when
        /// disconnected, when GetData is not GetDataOk, when the data is not a media vector, or
        /// after a ToolkitException (which also disconnects). On success the caller owns every
        /// frame buffer and the signature buffer.
        /// </summary>
        public DriverBrowseMediaResponse ReadMediaData()
        {
            DriverBrowseMediaResponse response = null;
            ReadOnlySharedBuffer sequenceBuffer = null;
            DriverBrowseFrameResponse[] frameResponses = null;
            try
            {
                IData data;
                if (toolkit != null && toolkit.GetData(out data) == IPlaybackSourceToolkit.GetDataStatus.GetDataOk)
                {
                    IMediaDataVector mediaData = data as IMediaDataVector;
                    if (mediaData != null)
                    {
                        var vector = mediaData.GetVector();
                        // One frame response per vector element, each wrapping that element's
                        // native data together with its reported size.
                        frameResponses = new DriverBrowseFrameResponse[vector.Length];
                        for (int i = 0; i < vector.Length; i++)
                        {
                            ulong imageBufferSize;
                            var imageBuffer = vector[i].GetNativeData(out imageBufferSize);
                            var sharedBuffer = new ReadOnlySharedBuffer(imageBuffer, imageBufferSize);

                            frameResponses[i] = new DriverBrowseFrameResponse(
                                sharedBuffer,
                                vector[i].BeginTimeStamp,
                                FindBoolProperty(vector[i], "Has_Motion"));
                        }                        

                        // A sequence buffer is created only when a Recorded_Signatures property is
                        // present.
                        var signature = FindByteArrayProperty(mediaData, "Recorded_Signatures");
                        if (signature != null)
                        {
                            sequenceBuffer = new ReadOnlySharedBuffer(signature);
                        }

                        // If the previous or next begin time is missing, the first frame's time is
                        // used in its place.
                        response = new DriverBrowseMediaResponse(
                            frameResponses,
                            FindDateTimeProperty(mediaData, "Prev_Begin_Time", frameResponses[0].Time),
                            FindDateTimeProperty(mediaData, "Next_Begin_Time", frameResponses[0].Time),
                            FindLongProperty(mediaData, "Sequence_Number"),
                            sequenceBuffer);
                        // The vector elements and the data object are disposed once the response
                        // is built. The wrapped shared buffers are handed to the response.
                        foreach (var id in vector)
                        {
                            id.Dispose();
                        }
                    }
                    data.Dispose();
                }
            }
            catch (ToolkitException ex)
            {
                parentDevice.Log.LogDebug("NorsaTixMediaBrowser.ReadMedia, ex=" + ex.ToString());
                DisconnectToolkit();
            }
            finally
            {
                // With no response built (an exception or no usable data), any frame buffers
                // already created are released, skipping unfilled array slots, along with the
                // signature buffer, so a failure partway through the loop passes nothing to the
                // caller.
                if (response == null)
                {
                    if (frameResponses != null)
                    {
                        foreach (var frame in frameResponses)
                        {
                            if (frame != null)
                                frame.Data.Dispose();
                        }
                    }

                    if (sequenceBuffer != null)
                        sequenceBuffer.Dispose();
                }
            }

            return response;
        }

        public DriverSequenceEntry[] GetSequences(
            DriverRequestSequenceType requestSequenceType,
            DateTime dateTime,
            TimeSpan maxTimeBefore,
            Int32 maxCountBefore,
            TimeSpan maxTimeAfter,
            Int32 maxCountAfter)
        {
            // Sequence listing goes straight to the parent device and does not use this browser's
            // toolkit.
            return parentDevice.GetSequences(requestSequenceType,
                dateTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
        }


        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            DisconnectToolkit();
        }

        #endregion

    }

    /// <summary>
    /// Edge retrieval over one browser. Frames are returned one per GetNextFrame call, and any end
    /// or error is reported as NoDataException plus a RetrieveStatus.
    /// </summary>
    internal sealed class NorsaTixMediaEdgeStream : IEdgeMediaStream
    {
        readonly NorsaTixMediaDeviceDriverBase parentDevice;

        private NorsaTixMediaBrowser mediaBrowser;
        private DateTime startTime;
        private DateTime endTime;
        /// <summary>
        /// DateTime.MaxValue means no batch has been read yet. GetNextFrame uses it to choose where
        /// a reconnect probe moves to.
        /// </summary>
        private DateTime lastReadFrameTime;
        /// <summary>
        /// True until the first move, which seeks to the start time; every later move is MoveNext.
        /// </summary>
        private bool firstMove;
        /// <summary>
        /// Frames after the first one in a multi-frame batch. They are handed out before the
        /// browser moves again and are disposed in CloseStream.
        /// </summary>
        private readonly Queue<ReadOnlySharedBuffer> cachedFrames;

        /// <summary>
        /// Int64.MinValue means no sequence number has been seen yet. It is nullable because the
        /// read value may be absent.
        /// </summary>
        private Int64? recordingSeqNo;
        private RetrieveStatus retrieveStatus;

        public NorsaTixMediaEdgeStream(NorsaTixMediaDeviceDriverBase parentDevice)
        {
            this.parentDevice = parentDevice;
            this.cachedFrames = new Queue<ReadOnlySharedBuffer>();
        }

        /// <summary>
        /// Builds a new browser that requests Data and Sequence, resets the cursor state and
        /// connects. A driver stop during connect is logged and yields false.
        /// </summary>
        public bool OpenStream(int mediaType)
        {
            mediaBrowser = new NorsaTixMediaBrowser(parentDevice, 
                new RequestMediaDataType[] { RequestMediaDataType.Data, RequestMediaDataType.Sequence });
            firstMove = true;
            recordingSeqNo = Int64.MinValue;
            lastReadFrameTime = DateTime.MaxValue;
            bool ret = false;
            try
            {
                ret = mediaBrowser.ConnectToolkit();
            }
            catch (ICPDriverStoppedException)
            {
                parentDevice.Log.LogDebug("NorsaTixMediaEdgeStream.OpenStream(): ConnectToolkit() throwed ICPDriverStoppedException");
            }
            parentDevice.Log.LogDebug("NorsaTixMediaEdgeStream.OpenStream()= " + ret.ToString(
                System.Globalization.CultureInfo.InvariantCulture));
            return ret;
        }

        /// <summary>
        /// Requires a prior OpenStream, since it dereferences the browser. Any cached frames left
        /// unread are disposed here.
        /// </summary>
        public void CloseStream()
        {
            mediaBrowser.DisconnectToolkit();
            mediaBrowser.Dispose();
            mediaBrowser = null;
            while (cachedFrames.Count > 0)
            {
                cachedFrames.Dequeue().Dispose();
            }
            parentDevice.Log.LogDebug("NorsaTixMediaEdgeStream.CloseStream()");
        }

        /// <summary>
        /// Only records the time window. No toolkit call happens until GetNextFrame, and the result
        /// is always true.
        /// </summary>
        public bool Retrieve(DateTime utcStartTime, DateTime utcEndTime)
        {
            this.startTime = utcStartTime;
            this.endTime = utcEndTime;
            parentDevice.Log.LogDebug(String.Format(System.Globalization.CultureInfo.InvariantCulture,
                "NorsaTixMediaEdgeStream.Retrieve({0:o}, {1:o})", startTime, endTime));
            return true;
        }

        public RetrieveStatus RetrieveStatus
        {
            get
            {
                parentDevice.Log.LogDebug("NorsaTixMediaEdgeStream.RetrieveStatus()= " + retrieveStatus.ToString());
                return retrieveStatus;
            }
        }

        /// <summary>
        /// The interface method forwards to the property, so it logs in the same way.
        /// </summary>
        RetrieveStatus IEdgeMediaStream.RetrieveStatus() => RetrieveStatus;

        /// <summary>
        /// Resets the status to Invalid, then returns a cached frame if one exists, otherwise moves
        /// and reads a new batch. A batch past the end time yields All, and a change in sequence
        /// number yields Rotation. A failed read while connected yields All, while a disconnect
        /// triggers a probe. Every path without a frame throws NoDataException, and callers read
        /// RetrieveStatus to learn why.
        /// </summary>
        public ReadOnlySharedBuffer GetNextFrame()
        {
            retrieveStatus = RetrieveStatus.Invalid;
            if (cachedFrames.Count > 0)
            {
                // Cached frames are served without touching the toolkit, and the status stays
                // Invalid.
                return cachedFrames.Dequeue();
            }

            DriverBrowseMediaResponse driverBrowseMediaResult = null;
            ReadOnlySharedBuffer data = null;
            try
            {
                bool moveOk = false;
                if (firstMove)
                {
                    // Move to one ms before to make sure we get the wanted frame
                    moveOk = mediaBrowser.MoveTo(startTime - TimeSpan.FromMilliseconds(1), RequestMediaSearchCriteria.SequenceStart);
                    // Cleared whether or not the move succeeded, so the seek to the start time is
                    // attempted only once.
                    firstMove = false;
                }
                else
                {
                    moveOk = mediaBrowser.MoveNext();
                }

                if (moveOk)
                {
                    driverBrowseMediaResult = mediaBrowser.ReadMediaData();
                    if (driverBrowseMediaResult == null)
                    {
                        parentDevice.Log.LogDebug(
                            String.Format(System.Globalization.CultureInfo.InvariantCulture,
                            "NorsaTixMediaEdgeStream.GetNextFrame(): Move ok but no media data available from toolkit."));
                    }
                }

                if (driverBrowseMediaResult != null)
                {
                    // The last frame of the batch decides the end. For example, frames at
                    // 10:00:00.0 and 10:00:00.5 with an endTime of 10:00:00.3 give endTime <=
                    // lastReadFrameTime, so the status is All. No frame is returned, and the whole
                    // batch is disposed below.
                    lastReadFrameTime = driverBrowseMediaResult.FrameResponses.Last().Time;

                    // The first batch read fixes the sequence number that later batches are
                    // compared against.
                    if (recordingSeqNo == Int64.MinValue)
                    {
                        recordingSeqNo = driverBrowseMediaResult.RecordSeqNo;
                    }
                    if (endTime <= lastReadFrameTime)
                    {
                        retrieveStatus = RetrieveStatus.All;
                        parentDevice.Log.LogDebug(
                            String.Format(System.Globalization.CultureInfo.InvariantCulture,
                            "NorsaTixMediaEdgeStream.GetNextFrame(): RetrieveStatus set to 'All'. EndTime: '{0:o}'; NextMedia: '{1:o}'", endTime, lastReadFrameTime));
                    }
                    else if (recordingSeqNo != driverBrowseMediaResult.RecordSeqNo)
                    {
                        // The new number is adopted so the following batch is not also reported as
                        // a rotation. This batch's frames are dropped.
                        recordingSeqNo = driverBrowseMediaResult.RecordSeqNo;
                        retrieveStatus = RetrieveStatus.Rotation;
                    }
                    else
                    {
                        // The first frame is returned now and the rest are queued for the next
                        // calls.
                        foreach (var frameResponse in driverBrowseMediaResult.FrameResponses)
                        {
                            if (data == null)
                            {
                                data = frameResponse.Data;
                            }
                            else
                            {
                                cachedFrames.Enqueue(frameResponse.Data);
                            }
                        }
                    }
                }
                else
                {
                    // No batch while still connected means the move or read simply found nothing
                    // more, so the status is All. If a toolkit error disconnected the browser, a
                    // separate probe decides the status instead.
                    if (mediaBrowser.IsConnected)
                    {
                        retrieveStatus = RetrieveStatus.All;
                        parentDevice.Log.LogDebug(
                            String.Format(System.Globalization.CultureInfo.InvariantCulture,
                            "NorsaTixMediaEdgeStream.GetNextFrame(): RetrieveStatus set to 'All' (no more data).")
                        );
                    }
                    else
                    {
                        // A temporary browser, shadowing the field and disposed by using, moves to
                        // the start time (if nothing has been read) or to the last read frame
                        // time. If data can be read there, its frames are discarded and the status
                        // is Data, so the caller may try again. Otherwise the status is Invalid.
                        // If even the probe cannot connect, the status is Data.
                        using (var mediaBrowser = new NorsaTixMediaBrowser(parentDevice,
                             new RequestMediaDataType[] { RequestMediaDataType.Data, RequestMediaDataType.Sequence }))
                        {
                            if (mediaBrowser.ConnectToolkit())
                            {
                                bool retVal = false;
                                DriverBrowseMediaResponse dbmrb = null;
                                if (lastReadFrameTime == DateTime.MaxValue)
                                {
                                    retVal = mediaBrowser.MoveTo(startTime - TimeSpan.FromMilliseconds(1),
                                    RequestMediaSearchCriteria.SequenceStart);
                                }
                                else
                                {
                                    retVal = mediaBrowser.MoveTo(lastReadFrameTime,
                                    RequestMediaSearchCriteria.SequenceStart);
                                }
                                if (retVal)
                                {
                                    dbmrb = mediaBrowser.ReadMediaData();
                                }
                                if (dbmrb != null)
                                {
                                    foreach (var frameResponse in dbmrb.FrameResponses)
                                    {
                                        frameResponse.Data.Dispose();
                                    }
                                    retrieveStatus = RetrieveStatus.Data;
                                }
                                else
                                {
                                    retrieveStatus = RetrieveStatus.Invalid;
                                }
                                mediaBrowser.DisconnectToolkit();
                            }
                            else
                            {
                                retrieveStatus = RetrieveStatus.Data;
                            }
                        }
                    }
                }
            }
            catch (ICPDriverStoppedException)
            {
                // A driver stop reports Data with no frame, so it ends in NoDataException.
                data = null;
                retrieveStatus = RetrieveStatus.Data;
            }

            // Covers the All and Rotation outcomes: a batch that was read but not handed out is
            // released here. When a frame is returned, the queued frames stay alive.
            if (data == null && driverBrowseMediaResult != null)
            {
                foreach (var frameResponse in driverBrowseMediaResult.FrameResponses)
                {
                    frameResponse.Data.Dispose();
                }
            }

            if (data == null)
            {
                throw new NoDataException();
            }

            return data;
        }
    }
}
