/*
 * Defines two exception types that record why live video could not be fetched, and a media stream
 * that pulls frames from a live source toolkit obtained through the parent device. Each call to
 * GetNextFrameInternal creates and connects the toolkit if none exists, waiting with a doubling
 * back-off between attempts. It then pushes a changed token to the toolkit and polls for a frame
 * newer than the last one delivered. After a caught failure, or when stopping, it disconnects and
 * deletes the toolkit so the next call reconnects, and it maps the outcome onto the stream state.
 * ReleaseFrameThread sets a volatile flag and an event that end waits and polling early, and
 * StartFeed clears both.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Platform.Primitives;
using VideoOS.Toolkit;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Wraps a ToolkitException raised while fetching live data; GetNextFrameInternal does not
    /// throw it but passes it to SetState as the cause of the Error state.
    /// </summary>
    [Serializable]
    public class ICPUnableToGetLiveDataException : Exception
    {
        public ICPUnableToGetLiveDataException() : base()
        {
        }

        public ICPUnableToGetLiveDataException(string message) : base(message)
        {
        }

        public ICPUnableToGetLiveDataException(string message, Exception inner) : base(message, inner)
        {
        }

        // Constructor needed for serialization 
        // when exception propagates from a remoting server to the client.
        protected ICPUnableToGetLiveDataException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// This exception is thrown when a given amount of time passed without receiving expected data.
    /// </summary>
    [Serializable]
    public class ICPNoDataException : Exception
    {
        public ICPNoDataException() : base()
        {
        }

        public ICPNoDataException(string message) : base(message)
        {
        }

        public ICPNoDataException(string message, Exception inner) : base(message, inner)
        {
        }

        // Constructor needed for serialization 
        // when exception propagates from a remoting server to the client.
        protected ICPNoDataException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Media stream for ICP Syvenex, used to get the video stream from the device using the Media Feed SDK.
    /// </summary>
    public class ICPSyvenexMediaStream : MediaStreamBase
    {
        /// <summary>
        /// Back-off bounds: after a failed connect the waits run 250, 500, 1000, 2000, 4000, 8000
        /// ms, then stay at 10000 ms.
        /// </summary>
        private readonly int reconnectIntervalMinMs = 250;
        private readonly int reconnectIntervalMaxMs = 10000;
        private readonly int reconnectMultiplier = 2;

        private ICPSyvenexMediaDeviceDriverBase parentDevice;
        /// <summary>
        /// Set by ReleaseFrameThread so a pending reconnect wait ends at once; StartFeed resets it
        /// so a previous stop does not skip the waits of a new feed.
        /// </summary>
        private System.Threading.ManualResetEvent stopFeedEvent = new System.Threading.ManualResetEvent(false);
        /// <summary>
        /// Only frames whose begin timestamp is strictly later than this are returned; starting at
        /// DateTime.MinValue lets the first frame through.
        /// </summary>
        private DateTime lastMediaTime = DateTime.MinValue;
        /// <summary>
        /// The token last handed to the toolkit, compared on every frame request to detect a
        /// renewed token.
        /// </summary>
        private string lastToken;
        /// <summary>
        /// Cleared at the start of each GetNextFrameInternal call; it holds the first error of that
        /// call, which decides the Error state.
        /// </summary>
        private Exception exToLog;
        /// <summary>
        /// Volatile because ReleaseFrameThread writes it while the frame thread reads it inside
        /// wait and polling loops.
        /// </summary>
        private volatile bool isStopping;

        /// <summary>
        /// Null means not connected; the next GetNextFrameInternal call then creates and connects a
        /// new instance.
        /// </summary>
        private VideoOS.Toolkit.ILiveSourceToolkit liveToolkit;
        /// <summary>
        /// The amount of time (in ms) to wait before reconnecting to the device.
		/// Reconnection can happen, when there is no response from the device
        /// when frames are requested or when toolkit is not created at all.
        /// </summary>
        private int reconnectIntervalMs;

        /// <summary>
        /// Remember if SettingsChanged has been subscribed to, only once per MediaStream instance
        /// </summary>
        private bool _isSettingsSubscribed = false;

        #region Properties

        /// <summary>
        /// The first read subscribes to SettingsChanged so later setting edits refresh the cached
        /// values; StopFeed unsubscribes and clears the flag, so the next read subscribes again.
        /// </summary>
        public override double SettingsFps
        {
            get
            {
                if (!_isSettingsSubscribed)
                {
                    parentDevice.DriverSettingsInternal.SettingsChanged += DriverSettingsInternal_SettingsChanged;
                    _isSettingsSubscribed = true;
                }
                return GetSettingsFps(parentDevice.DeviceDefinitionInternal, parentDevice.DriverSettingsInternal);
            }
        }

        public override double KeyframeInterval
        {
            get
            {
                if (!_isSettingsSubscribed)
                {
                    parentDevice.DriverSettingsInternal.SettingsChanged += DriverSettingsInternal_SettingsChanged;
                    _isSettingsSubscribed = true;
                }
                return GetKeyframeInterval(parentDevice.DeviceDefinitionInternal, parentDevice.DriverSettingsInternal);
            }
        }

        private void DriverSettingsInternal_SettingsChanged(object sender, SettingsEventArgs e)
        {
            RefreshSettings(parentDevice.DeviceDefinitionInternal, parentDevice.DriverSettingsInternal);
        }

        #endregion

        #region StreamBase funcationalitites

        public ICPSyvenexMediaStream(ICPSyvenexMediaDeviceDriverBase parent, StreamHwid streamHwid, string deviceName, string streamName)
            : base(parent, streamHwid, deviceName, streamName)
        {
            parentDevice = parent;
        }

        /// <summary>
        /// Clears the stop signals before the base starts the feed, otherwise a prior
        /// ReleaseFrameThread would end the new feed's first wait and poll immediately.
        /// </summary>
        public override void StartFeed()
        {
            stopFeedEvent.Reset();
            isStopping = false;
            base.StartFeed();
        }

        public override void StopFeed()
        {
            parentDevice.DriverSettingsInternal.SettingsChanged -= DriverSettingsInternal_SettingsChanged;
            _isSettingsSubscribed = false;
            base.StopFeed();
            SetState(StreamState.Stopped);
        }

        /// <summary>
        /// Does not disconnect here; the frame thread sees isStopping, tears the toolkit down in
        /// GetNextFrameInternal and sets the Stopped state.
        /// </summary>
        public override void ReleaseFrameThread()
        {
            isStopping = true;
            stopFeedEvent.Set();
        }
        public override void FlushStream(bool waitForData)
        {
            //  Not needed
        }
        #endregion

        #region StreamBase - PRIBEZO specifics

        /// <summary>
        /// Returns one frame or null; a null result leaves the state Stopped when stopping, else
        /// Error with the recorded exception.
        /// </summary>
        protected override ReadOnlySharedBuffer GetNextFrameInternal()
        {
            ReadOnlySharedBuffer ret = null;
            exToLog = null;

            try
            {
                if (liveToolkit == null && !isStopping)
                {
                    //  Delay before retrying
                    if (reconnectIntervalMs > 0)
                    {
                        // With reconnectIntervalMs at 0, as after construction or a delivered
                        // frame, the connect happens without delay; WaitOne returns early if
                        // ReleaseFrameThread sets the event.
                        this.stopFeedEvent.WaitOne(reconnectIntervalMs);
                    }

                    if (!isStopping)
                    { 
                        // Grown before connecting, so if this attempt fails the next call waits
                        // longer; 0 becomes 250, then 500, and so on.
                        reconnectIntervalMs = GetNextReconnectInterval(reconnectIntervalMs);
                    }
                }

                // Checked again because ReleaseFrameThread may have run during the wait.
                if (liveToolkit == null && !isStopping)
                {
                    CreateToolkit();
                }
            }
            catch (ToolkitException ex)
            {
                // liveToolkit is assigned before Connect runs, so a failing Connect or
                // StartLiveStream leaves it non-null and the teardown block below disconnects and
                // deletes it.
                exToLog = new ICPUnableToConnectException("Unable to connect", ex);
            }
            catch (ICPDriverStoppedException ex)
            {
                exToLog = new ICPUnableToConnectException("Unable to connect", ex);
            }

            try
            {
                // Skips fetching when the connect failed in this call or a stop was requested.
                if (this.liveToolkit != null && exToLog == null && !isStopping)
                {
                    // The token is queried on every frame; the toolkit is updated only when it
                    // differs from the one last sent.
                    string token = parentDevice.ParentHardware.QueryToken();
                    if (this.lastToken != token)
                    {
                        //  If this is a re-connect, the token could have been renewed, 
                        //  so we should update the Live Source Toolkit with the latest token.
                        liveToolkit.UpdateConfiguration("istoken", token);
                        this.lastToken = token;
                    }

                    ret = GetMediaFromToolkit();
                    if (ret == null)
                    {
                        // Null here means the timeout elapsed or polling ended because of a stop;
                        // in the stop case the state becomes Stopped, not Error.
                        exToLog = new ICPNoDataException("No data received within the specified time frame");
                    }
                }
            }
            catch (ToolkitException ex)
            {
                exToLog = new ICPUnableToGetLiveDataException("Unable to retrieve live data", ex);
            }

            // Teardown runs after an error or a stop request; with no toolkit there is nothing to
            // release.
            if ((exToLog != null || isStopping) && (this.liveToolkit != null))
            {
                try
                {
                    try
                    {
                        liveToolkit.Disconnect();
                    }
                    catch (ToolkitException disconnectEx)
                    {
                        // A disconnect failure is recorded only when no earlier error exists, so
                        // the original cause is kept.
                        if (exToLog == null)
                        {
                            exToLog = new ICPUnableToDisconnectException("Unable to disconnect", disconnectEx);
                        }
                    }

                    IToolkitFactory toolkitFactory = this.parentDevice.ParentHardware.ToolkitFactory;
                    // Serializes DeleteInstance with any other code that locks the same factory
                    // object.
                    lock (toolkitFactory)
                    {
                        toolkitFactory.DeleteInstance(this.liveToolkit);
                    }
                }
                catch (ToolkitException ex)
                {
                    if (exToLog == null)
                    {
                        exToLog = new ICPUnableToDisconnectException("Unable to disconnect", ex);
                    }
                }

                // Cleared even if deletion threw, so the next call always builds a fresh toolkit.
                this.liveToolkit = null;
            }

            if (ret != null)
            {
                SetState(StreamState.Started);
                // A delivered frame resets the back-off, so a later drop reconnects immediately.
                reconnectIntervalMs = 0;
            }
            else
            {
                if (isStopping)
                {
                    SetState(StreamState.Stopped);
                }
                else
                {
                    SetState(StreamState.Error, exToLog);
                }
            }

            return ret;
        }
		
        /// <summary>
        /// Get the media output from the Media Feed SDK
        /// </summary>
        /// <returns>The video frames</returns>
        private ReadOnlySharedBuffer GetMediaFromToolkit()
        {
            // Polls in one-second slices until a frame arrives, DefaultNoDataTimeout elapses or a
            // stop is requested; statuses other than Ok simply continue the loop.
            ReadOnlySharedBuffer ret = null;

            IData IData = null;

            var timeout = DefaultNoDataTimeout;
            DateTime startTime = DateTime.UtcNow;
            while (ret == null && DateTime.UtcNow - startTime < timeout && !isStopping)
            {
                var status = this.liveToolkit.GetLiveData(out IData, TimeSpan.FromSeconds(1));
                if (status == ILiveSourceToolkit.GetLiveStatus.Ok)
                {
                    if (IData is IMediaData mediaData)
                    {
                        // A frame whose begin timestamp equals or precedes the last delivered one
                        // is disposed and skipped, so duplicates and out-of-order frames are
                        // dropped.
                        if (mediaData.BeginTimeStamp > lastMediaTime)
                        {
                            lastMediaTime = mediaData.BeginTimeStamp;
                            // The buffer is built from the native data before IData is disposed on
                            // the next line.
                            ret = new ReadOnlySharedBuffer(mediaData.GetNativeData(out var len), len);
                            IData.Dispose();
                        }
                        else
                        {
                            IData.Dispose();
                        }
                    }
                    else
                    {
                        IData.Dispose();
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// A factory function, calls CreateImageServerToolkit from the base device.
        /// </summary>
        private void CreateToolkit()
        {
            string host = parentDevice.ParentHardware.Uri.ToString();
            string deviceId = parentDevice.ICPDeviceId.ToString();
            string deviceType = parentDevice.DeviceType;
            string token = parentDevice.ParentHardware.QueryToken();
            this.lastToken = token;

            liveToolkit = parentDevice.CreateImageServerToolkit<ILiveSourceToolkit>(deviceType, host, deviceId, token);

            ISet<string> requestedDataStreams = new HashSet<string>();
            requestedDataStreams.Add("Privacy_Mask");

            ISet<string> unsupportedDataStreams;
            liveToolkit.Connect(requestedDataStreams, out unsupportedDataStreams, new TimeSpan(0, 0, 30));
            liveToolkit.StartLiveStream();
        }

        /// <summary>
        /// Example: 0 returns 250; 4000 returns 8000; 8000 doubles to 16000, which is capped to
        /// 10000.
        /// </summary>
        private int GetNextReconnectInterval(int currentReconnectInterval)
        {
            if (currentReconnectInterval == 0)
            {
                return this.reconnectIntervalMinMs;
            }

            int ret = this.reconnectMultiplier * currentReconnectInterval;
            if (ret > this.reconnectIntervalMaxMs)
            {
                return this.reconnectIntervalMaxMs;
            }
            return ret;
        }
        #endregion
    }
}
