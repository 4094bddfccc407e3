/*
 * Steps through stored media on a device with a playback source toolkit and reads the frames at
 * the current position, with their timestamps, motion flags, sequence number and signatures.
 * ConnectToolkit creates and connects the toolkit only when none exists, and asks only for the
 * frame properties that match the requested media data types. Each Move method goes through
 * CallToolkitMove, which connects on demand and pushes a changed token before moving.
 * ReadMediaData then turns the data at the current position into response objects. A
 * ToolkitException during connect, move or read tears the toolkit down, so the next move
 * reconnects; speaker devices never get a toolkit and always count as connected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Rule;
using VideoOS.Platform.Primitives;
using VideoOS.Toolkit;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Holds at most one toolkit instance; a null toolkit means disconnected, and DisconnectToolkit
    /// is the only place that clears it and returns it to the hardware's factory.
    /// </summary>
    internal class ICPMediaBrowser : IDriverMediaStorageReader, IDisposable
    {
        /// <summary>
        /// Supplies the log, the hardware (URI, token, toolkit factory), the device identity and
        /// the speaker flag used throughout.
        /// </summary>
        private readonly ICPMediaDeviceDriverBase parentDevice;
        /// <summary>
        /// Fixed at construction and read only in ConnectToolkit, so it decides which optional
        /// properties every later read can return.
        /// </summary>
        private readonly VideoOS.Common.Integration.RequestMediaDataType[] mediaDataTypes;
        private VideoOS.Toolkit.IPlaybackSourceToolkit toolkit;
        /// <summary>
        /// Token last handed to the toolkit; CheckTokenUpdate compares it with the hardware's
        /// current token so an update is sent only on change.
        /// </summary>
        private string lastToken;

        /// <summary>
        /// Speakers report connected with no toolkit, matching ConnectToolkit returning true for
        /// them.
        /// </summary>
        public bool IsConnected => this.toolkit != null || this.parentDevice.IsSpeaker;


        internal ICPMediaBrowser(ICPMediaDeviceDriverBase parentDevice, VideoOS.Common.Integration.RequestMediaDataType[] mediaDataTypes)
        {
            this.parentDevice = parentDevice;
            this.mediaDataTypes = mediaDataTypes;
        }

        /// <summary>
        /// Returns true only when this call created and connected a new toolkit, or for a speaker;
        /// if a toolkit already exists it returns false and leaves it alone.
        /// </summary>
        public bool ConnectToolkit()
        {
            this.parentDevice.Log.LogMethod(true);
            bool result = false;
            try
            {
                if (!parentDevice.IsSpeaker)
                {
                    if (toolkit == null)
                    {
                        var serverUri = parentDevice.ParentHardware.Uri.ToString();
                        var token = parentDevice.ParentHardware.QueryToken();
                        // Recorded before connecting so CheckTokenUpdate later pushes only a token
                        // that differs from the one the toolkit was created with.
                        lastToken = token;
                        var deviceType = parentDevice.DeviceType;
                        var icpUri = parentDevice.ICPDeviceId.ToString();
                        toolkit = parentDevice.CreateImageServerToolkit<VideoOS.Toolkit.IPlaybackSourceToolkit>(deviceType, serverUri, icpUri, token);
                        // These three are always requested; ReadMediaData reads the two begin
                        // times. With the types {Data, TimeStamp}, the set becomes these three
                        // plus Sequence_Number.
                        var requestProperties = new HashSet<string>
                        {
                            "Privacy_Mask",
                            "Next_Begin_Time",
                            "Prev_Begin_Time",
                        };
                        if (this.mediaDataTypes.Contains(VideoOS.Common.Integration.RequestMediaDataType.TimeStamp))
                            requestProperties.Add("Sequence_Number");
                        if (this.mediaDataTypes.Contains(VideoOS.Common.Integration.RequestMediaDataType.Motion))
                            requestProperties.Add("Has_Motion");
                        if (this.mediaDataTypes.Contains(VideoOS.Common.Integration.RequestMediaDataType.Signature))
                            requestProperties.Add("Recorded_Signatures");
                        ISet<string> _;
                        // Waits up to 30 seconds; the set returned through the out parameter is
                        // not used.
                        toolkit.Connect(requestProperties, out _, new TimeSpan(0, 0, 30));

                        result = true;
                    }
                }
                else
                {
                    result = true; // In caso di speaker, ritorna sempre true come se fosse in streaming.
                }
            }
            catch (ToolkitException exception)
            {
                this.parentDevice.Log.LogDebug("ICPMediaBrowser.ConnectToolkit, Connect failure ex= " + exception.Message);
                // Releases the partly created toolkit so the field is null again, the method
                // returns false and the next move retries the connect.
                this.DisconnectToolkit();
            }
            catch (ICPDriverStoppedException exception)
            {
                this.parentDevice.Log.LogDebug("ICPMediaBrowser.ConnectToolkit, Connect failure ex= " + exception.Message);
                // Logged and rethrown so the caller handles a stopped driver; the toolkit field is
                // left as it was.
                throw;
            }
            finally
            {
                this.parentDevice.Log.LogMethod(false);
            }

            return result;
        }

        /// <summary>
        /// Does nothing but log when no toolkit exists, so repeated calls after the first are
        /// harmless no-ops.
        /// </summary>
        public void DisconnectToolkit()
        {
            this.parentDevice.Log.LogMethod(true);
            if (this.toolkit != null)
            {
                try
                {
                    try
                    {
                        toolkit.Disconnect();
                    }
                    catch (ToolkitException disconnectEx)
                    {
                        // A failed disconnect is only logged so the instance is still deleted from
                        // the factory below.
                        this.parentDevice.Log.LogDebug("ICPMediaBrowser.DisconnectToolkit, ex=" + disconnectEx.ToString());
                    }
                    var toolkitFactory = this.parentDevice.ParentHardware.ToolkitFactory;
                    // Serializes deletion with any other code that locks on the same factory
                    // object.
                    lock (toolkitFactory)
                    {
                        toolkitFactory.DeleteInstance(this.toolkit);
                    }
                }
                catch (ToolkitException ex)
                {
                    this.parentDevice.Log.LogDebug("ICPMediaBrowser.DisconnectToolkit, ex=" + ex.ToString());
                }

                // Cleared even when deletion failed, so IsConnected and the lazy reconnect in
                // CallToolkitMove treat the toolkit as gone.
                this.toolkit = null;
            }

            this.parentDevice.Log.LogMethod(false);
        }

        /// <summary>
        /// Requires a connected toolkit; CallToolkitMove calls it only when the toolkit is
        /// non-null. On a ToolkitException lastToken stays unchanged, so the next call retries the
        /// update, and the toolkit is kept.
        /// </summary>
        public void CheckTokenUpdate()
        {
            try
            {
                var currentToken = this.parentDevice.ParentHardware.QueryToken();
                if (lastToken != currentToken)
                {
                    this.toolkit.UpdateConfiguration("istoken", currentToken);
                    lastToken = currentToken;
                }
            }
            catch (ToolkitException exception)
            {
                this.parentDevice.Log.LogDebug("ICPMediaBrowser.CheckTokenUpdate, ex= " + exception.ToString());
            }
            catch (ICPDriverStoppedException exception)
            {
                this.parentDevice.Log.LogDebug("ICPMediaBrowser.CheckTokenUpdate, ex= " + exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Connects if needed, refreshes the token, then runs the move, checking the toolkit before
        /// each step because a failed connect leaves it null. Only MovedOk yields true.
        /// ICPDriverStoppedException from connect or token refresh is not caught here and reaches
        /// the caller.
        /// </summary>
        private bool CallToolkitMove(Func<VideoOS.Toolkit.IPlaybackSourceToolkit, VideoOS.Toolkit.IPlaybackSourceToolkit.MoveStatus> func2Call)
        {
            bool success = false;
            try
            {
                if (toolkit == null) this.ConnectToolkit();
                if (toolkit != null) this.CheckTokenUpdate();
                if (toolkit != null)
                    success = (func2Call(toolkit) == VideoOS.Toolkit.IPlaybackSourceToolkit.MoveStatus.MovedOk);
            }
            catch (ToolkitException e)
            {
                parentDevice.Log.LogDebug("ICPMediaBrowser.CallToolkitMove(" + func2Call.Method.Name + "), ex=" + e.ToString());
                this.DisconnectToolkit();
            }
            return success;
        }

        /// <summary>
        /// A missing property yields the fallback; a present one is cast to the expected property
        /// interface.
        /// </summary>
        private static DateTime FindDateTimeProperty(IMediaData mediaData, string propertyName, DateTime valueIfNull)
        {
            var property = mediaData.GetProperty(propertyName);
            return property != null ? ((IUTCTimeProperty)property).Value : valueIfNull;
        }

        private static long? FindLongProperty(IMediaData mediaData, string propertyName)
        {
            var property = mediaData.GetProperty(propertyName);
            return property != null ? ((IInt64Property)property).Value : (long?)null;
        }

        private static bool? FindBoolProperty(IMediaData mediaData, string propertyName)
        {
            var property = mediaData.GetProperty(propertyName);
            return property != null ? ((IBooleanProperty)property).Value : (bool?)null;
        }

        private static byte[] FindByteArrayProperty(IMediaData mediaData, string propertyName)
        {
            var property = mediaData.GetProperty(propertyName);
            return property != null ? ((IByteArrayProperty)property).Value : null;
        }

        /// <summary>
        /// Maps each integration criterion one to one onto the toolkit's; an unmapped value throws
        /// before any connect is attempted.
        /// </summary>
        public bool MoveTo(DateTime dt, RequestMediaSearchCriteria mediaSearchCriteria)
        {
            VideoOS.Toolkit.IPlaybackSourceToolkit.SearchCriteria toolkitSearchCriteria;
            switch (mediaSearchCriteria)
            {
                case RequestMediaSearchCriteria.DateTimeFallForward:
                    toolkitSearchCriteria = VideoOS.Toolkit.IPlaybackSourceToolkit.SearchCriteria.DateTimeFallForward;
                    break;
                case RequestMediaSearchCriteria.DateTimeFallBackwards:
                    toolkitSearchCriteria = VideoOS.Toolkit.IPlaybackSourceToolkit.SearchCriteria.DateTimeFallBackwards;
                    break;
                case RequestMediaSearchCriteria.BackupMark:
                    toolkitSearchCriteria = VideoOS.Toolkit.IPlaybackSourceToolkit.SearchCriteria.BackupMark;
                    break;
                case RequestMediaSearchCriteria.Sequence:
                    toolkitSearchCriteria = VideoOS.Toolkit.IPlaybackSourceToolkit.SearchCriteria.Sequence;
                    break;
                case RequestMediaSearchCriteria.EventMark:
                    toolkitSearchCriteria = VideoOS.Toolkit.IPlaybackSourceToolkit.SearchCriteria.EventMark;
                    break;

                default:
                    throw new VideoOS.Toolkit.InvalidArgumentException("ICPMediaBrowser.MoveTo - Unknown RequestMediaSearchCriteria");
            }

            // The lambda's method name is what CallToolkitMove writes to the log on failure.
            return CallToolkitMove(pst => pst.MoveTo(dt, toolkitSearchCriteria));
        }

        public bool MoveFirst()
        {
            return CallToolkitMove(pst => pst.MoveFirst());
        }

        public bool MoveLast()
        {
            return CallToolkitMove(pst => pst.MoveLast());
        }

        public bool MoveNext()
        {
            return CallToolkitMove(pst => pst.MoveNext());
        }

        public bool MovePrevious()
        {
            return CallToolkitMove(pst => pst.MovePrevious());
        }

        public bool MoveNextSequence()
        {
            return CallToolkitMove(pst => pst.MoveNextSequence());
        }

        public bool MovePreviousSequence()
        {
            return CallToolkitMove(pst => pst.MovePreviousSequence());
        }

        /// <summary>
        /// Reads without connecting, so it returns null when there is no toolkit, when GetData
        /// reports no data, when the data is not a media vector, or after a ToolkitException. On
        /// success the frame and signature buffers belong to the returned response and the caller
        /// must dispose them.
        /// </summary>
        public VideoOS.Common.Integration.Drivers.DriverBrowseMediaResponse ReadMediaData()
        {
            DriverBrowseMediaResponse driverBrowseMediaResponse = null;
            ReadOnlySharedBuffer rosb_signaturesBuffer = null;
            DriverBrowseFrameResponse[] dbframes = null;
            try
            {
                IData dataPointer;
                if (this.toolkit != null)
                    if (this.toolkit.GetData(out dataPointer) == VideoOS.Toolkit.IPlaybackSourceToolkit.GetDataStatus.DataRetrieved)
                    {
                        var mediaDataVector = dataPointer as IMediaDataVector;
                        if (mediaDataVector != null)
                        {
                            var mediaData = mediaDataVector.GetVector();
                            dbframes = new DriverBrowseFrameResponse[mediaData.Length];
                            for (int i = 0; i < mediaData.Length; ++i)
                            {
                                ulong nativeDatalength;
                                var dataBuffer = mediaData[i].GetNativeData(out nativeDatalength);
                                dbframes[i] = new DriverBrowseFrameResponse(
                                    new ReadOnlySharedBuffer(dataBuffer, nativeDatalength),
                                    mediaData[i].BeginTimeStamp,
                                    FindBoolProperty(mediaData[i], "Has_Motion"));
                            }

                            // Signatures come from the vector as a whole, not from each frame.
                            var rosb_signatures = FindByteArrayProperty(mediaDataVector, "Recorded_Signatures");
                            if (rosb_signatures != null)
                                rosb_signaturesBuffer = new ReadOnlySharedBuffer(rosb_signatures);

                            // When the vector lacks a begin-time property, the first frame's time
                            // is used instead; a block starting at 10:00:03 with no
                            // Prev_Begin_Time reports 10:00:03 as the previous time.
                            driverBrowseMediaResponse = new DriverBrowseMediaResponse(dbframes,
                                FindDateTimeProperty(mediaDataVector, "Prev_Begin_Time", dbframes.ElementAt(0).Time),
                                FindDateTimeProperty(mediaDataVector, "Next_Begin_Time", dbframes.ElementAt(0).Time),
                                FindLongProperty(mediaDataVector, "Sequence_Number"),
                                rosb_signaturesBuffer
                            );
                            // The toolkit's media items are disposed only after the response has
                            // been built from them.
                            foreach (var media in mediaData)
                                media.Dispose();
                        }
                        dataPointer.Dispose();
                    }
            }
            catch (ToolkitException ex)
            {
                this.parentDevice.Log.LogDebug("ICPMediaBrowser.ReadMedia, ex=" + ex.ToString());
                this.DisconnectToolkit();
            }
            finally
            {
                // Runs when no response was built; frames created before a failure are freed, and
                // null entries are skipped because an exception at frame 2 of 4 leaves entries 2
                // and 3 null.
                if (driverBrowseMediaResponse == null)
                {
                    if (dbframes != null)
                        foreach (var fd in dbframes)
                            if (fd != null)
                                fd.Data.Dispose();
                    if (rosb_signaturesBuffer != null)
                        rosb_signaturesBuffer.Dispose();
                }
            }

            return driverBrowseMediaResponse;
        }

        /// <summary>
        /// Answered by the parent device; no toolkit connection is needed.
        /// </summary>
        public VideoOS.Common.Integration.Drivers.DriverSequenceEntry[] GetSequences(VideoOS.Common.Integration.Drivers.DriverRequestSequenceType requestSequenceType, System.DateTime dateTime, System.TimeSpan maxTimeBefore, int maxCountBefore, System.TimeSpan maxTimeAfter, int maxCountAfter)
        {
            return this.parentDevice.GetSequences(requestSequenceType, dateTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
        }

        /// <summary>
        /// Disposal only disconnects, which returns the toolkit to the factory.
        /// </summary>
        public void Dispose()
        {
            this.DisconnectToolkit();
        }
    }
}
