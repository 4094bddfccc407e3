/*
 * Pulls live video frames for one stream from an image server toolkit and hands them to the media
 * stream base, one frame per call. GetNextFrameInternal creates and connects the toolkit on demand
 * and waits with an exponential backoff between attempts. It then refreshes the access token and
 * polls for a newer media frame. Any recorded failure or stop request tears the toolkit down, so
 * the next call reconnects. ReleaseFrameThread sets the stop flag and signals the stop event,
 * which cuts short a backoff wait and ends the polling loop. The settings getters subscribe to
 * settings changes on first use, and StopFeed removes that subscription.
 */
using System;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Platform.Primitives;
using VideoOS.Toolkit;

namespace VideoOS.IO.Drivers
{
    public class NorsaTixMediaStream : MediaStreamBase
    {
        private readonly NorsaTixMediaDeviceDriverBase parentDevice;
        private readonly Guid streamId;
        /// <summary>
        /// Token the toolkit was last configured with. It is compared on each frame, so the toolkit
        /// is updated only when the hardware returns a different token.
        /// </summary>
        private string lastToken;
        /// <summary>
        /// Cleared at the start of every frame request and set to the first failure seen. A
        /// non-null value causes the toolkit to be torn down and is passed along with the
        /// Reconnecting state.
        /// </summary>
        private Exception exToLog;
        /// <summary>
        /// Signalled by ReleaseFrameThread so that a pending backoff wait returns early instead of
        /// running the full interval.
        /// </summary>
        private readonly System.Threading.ManualResetEvent stopFeedEvent = new ManualResetEvent(false);

        /// <summary>
        /// Volatile so that a set made by ReleaseFrameThread is observed by the waits and by the
        /// polling loop in GetMediaFromToolkit.
        /// </summary>
        volatile bool isStopping = false;
        private ILiveSourceToolkit liveToolkit;

        private readonly int reconnectIntervalMinMs = 250; //initial value
        private readonly int reconnectIntervalMaxMs = 10000; //10 second max time
        private readonly int reconnectMultiplier = 2;
        /// <summary>
        /// Current backoff delay; 0 means the next connect attempt runs without waiting. It grows
        /// across consecutive failures and goes back to 0 once a frame is delivered.
        /// </summary>
        private int reconnectIntervalMs = 0;
        /// <summary>
        /// Begin timestamp of the last delivered frame. It is not reset on reconnect, so a frame
        /// that is not strictly newer is discarded even after a new toolkit is created.
        /// </summary>
        private DateTime lastMediaTime = DateTime.MinValue;
        /// <summary>
        /// Lets the two getters attach the handler at most once, until StopFeed detaches it again.
        /// </summary>
        private bool _isSettingsSubscribed;

        public VideoOS.Platform.UserContext UserContext { get { return parentDevice.ParentHardware.UserContext; } }
        public override double KeyframeInterval
        {
            get
            {
                // The first read of either setting subscribes to changes, so later edits reach
                // RefreshSettings.
                if (!_isSettingsSubscribed)
                {
                    parentDevice.DriverSettingsInternal.SettingsChanged += DriverSettingsInternal_SettingsChanged;
                    _isSettingsSubscribed = true;
                }
                return base.GetKeyframeInterval(parentDevice.DeviceDefinitionInternal, parentDevice.DriverSettingsInternal);
            }
        }

        public override double SettingsFps
        {
            get
            {
                if (!_isSettingsSubscribed)
                {
                    parentDevice.DriverSettingsInternal.SettingsChanged += DriverSettingsInternal_SettingsChanged;
                    _isSettingsSubscribed = true;
                }
                return base.GetSettingsFps(parentDevice.DeviceDefinitionInternal, parentDevice.DriverSettingsInternal);
            }
        }

        private void DriverSettingsInternal_SettingsChanged(object sender, SettingsEventArgs e)
        {
            base.RefreshSettings(parentDevice.DeviceDefinitionInternal, parentDevice.DriverSettingsInternal);
        }

        public NorsaTixMediaStream(NorsaTixMediaDeviceDriverBase parent, StreamHwid streamHwid, string deviceName, string streamName, Guid streamId)
            : base(parent, streamHwid, deviceName, streamName)
        {
            parentDevice = parent;
            this.streamId = streamId;
        }

        public override void StartFeed()
        {
            base.StartFeed();
        }

        public override void StopFeed()
        {
            // Pairs with the subscription made in the getters; clearing the flag lets a later read
            // subscribe again.
            parentDevice.DriverSettingsInternal.SettingsChanged -= DriverSettingsInternal_SettingsChanged;
            _isSettingsSubscribed = false;
            base.StopFeed();
            SetState(StreamState.Stopped);
        }

        public override void ReleaseFrameThread()
        {
            isStopping = true;
            stopFeedEvent.Set();
        }

        public override void FlushStream(bool waitForData)
        {
        }

        protected override ReadOnlySharedBuffer GetNextFrameInternal()
        {
            ReadOnlySharedBuffer readOnlySharedBuffer = null;
            exToLog = null;
            try
            {
                // Backoff runs only when no toolkit exists. Trace: the first attempt has interval
                // 0, so it does not wait and the interval becomes 250; after a failure, the next
                // call waits 250 ms and raises the interval to 500.
                if (liveToolkit is null && !isStopping)
                {
                    if (reconnectIntervalMs > 0)
                    {
                        stopFeedEvent.WaitOne(reconnectIntervalMs);
                    }
                    if (!isStopping)
                    {
                        reconnectIntervalMs = GetNextReconnectInterval(reconnectIntervalMs);
                    }
                }

                // Checked again because the wait may have ended on a stop request.
                if (liveToolkit is null && !isStopping)
                {
                    CreateToolkit();
                }
            }
            catch (ToolkitException ex)
            {
                // Only toolkit and driver-stopped exceptions become a recorded error; any other
                // exception type propagates to the caller.
                exToLog = new ICPUnableToConnectException("Unable to connect", ex);
            }
            catch (ICPDriverStoppedException ex)
            {
                exToLog = new ICPUnableToConnectException("Unable to connect", ex);
            }

            try
            {
                // Skipped after a failed connect, so that case goes straight to teardown and the
                // Reconnecting state.
                if (!(liveToolkit is null) && exToLog is null && !isStopping)
                {
                    // Queried on every frame so that a changed token is applied to the running
                    // toolkit without reconnecting.
                    var newToken = parentDevice.ParentHardware.QueryToken();
                    if (lastToken != newToken)
                    {
                        liveToolkit.UpdateConfiguration("istoken", newToken);
                        lastToken = newToken;
                    }

                    readOnlySharedBuffer = GetMediaFromToolkit();
                    // Null means the timeout elapsed or a stop was requested. When stopping, this
                    // error is still recorded but the state below becomes Stopped.
                    if (readOnlySharedBuffer is null)
                        exToLog = new ICPNoDataException("No data received within the specified time frame");
                }
            }
            catch (ToolkitException ex)
            {
                exToLog = new ICPUnableToGetLiveDataException("Unable to retrieve live data", ex);
            }
            catch (ICPDriverStoppedException ex)
            {
                exToLog = new ICPUnableToGetLiveDataException("Unable to retrieve live data", ex);
            }

            // Any error or stop discards the toolkit entirely; the next call finds no toolkit and
            // goes back through the backoff path.
            if (exToLog is object || isStopping == true)
            {
                if (!(liveToolkit is null))
                {
                    try
                    {
                        liveToolkit.Disconnect();
                        VideoOS.Toolkit.IToolkitFactory parent = parentDevice.ParentHardware.ToolkitFactory;
                        // Calls to DeleteInstance on the hardware's factory are serialized by
                        // locking the factory object itself.
                        lock (parent)
                        {
                            parent.DeleteInstance(liveToolkit);
                        }
                    }
                    catch (ToolkitException ex)
                    {
                        // A teardown failure never replaces the error that caused the teardown.
                        if (exToLog is null)
                        {
                            exToLog = new ICPUnableToDisconnectException("Unable to disconnect", ex);
                        }
                    }
                    // Cleared even when teardown threw, so the next request builds a fresh
                    // toolkit.
                    liveToolkit = null;
                }
            }

            if (readOnlySharedBuffer != null)
            {
                SetState(StreamState.Running);
                // Delivering a frame resets the backoff, so the next failure starts again from the
                // minimum delay.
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
                    SetState(StreamState.Reconnecting, exToLog);
                }
            }

            return readOnlySharedBuffer;
        }

        /// <summary>
        /// Polls GetLiveData in one-second slices until one of three things happens: a media frame
        /// newer than lastMediaTime arrives, DefaultNoDataTimeout passes since the call began, or a
        /// stop is requested. The last two return null. Each received data item is disposed,
        /// including the one wrapped into the returned buffer.
        /// </summary>
        private ReadOnlySharedBuffer GetMediaFromToolkit()
        {
            ReadOnlySharedBuffer readOnlySharedBuffer = null;
            IData data = null;

            TimeSpan timeout = DefaultNoDataTimeout;

            var start = DateTime.UtcNow;

            while (readOnlySharedBuffer is null && (DateTime.UtcNow - start) < timeout && isStopping == false)
            {
                // Statuses other than Success are ignored and polling continues until the timeout.
                if (liveToolkit.GetLiveData(out data, TimeSpan.FromSeconds(1)) == ILiveSourceToolkit.GetLiveStatus.Success)
                {
                    if (data is IMediaData mediaData)
                    {
                        if (mediaData.BeginTimeStamp > lastMediaTime)
                        {
                            lastMediaTime = mediaData.BeginTimeStamp;
                            readOnlySharedBuffer = new ReadOnlySharedBuffer(mediaData.GetNativeData(out ulong nativeDataLength), nativeDataLength);
                            data.Dispose();
                            break;
                        }
                        else
                        {
                            data.Dispose();
                        }
                    }
                    else
                    {
                        data.Dispose();
                    }
                }
            }

            return readOnlySharedBuffer;
        }

        /// <summary>
        /// Records the current token in lastToken so the first frame does not push the same token
        /// again. If Connect or StartLiveStream throws, liveToolkit is already assigned, so the
        /// caller's teardown still disconnects and deletes it.
        /// </summary>
        private void CreateToolkit()
        {
            var tokenString = this.parentDevice.ParentHardware.QueryToken();
            lastToken = tokenString;
            var deviceType = parentDevice.DeviceType;
            var deviceId = parentDevice.ICPDeviceId.ToString();

            liveToolkit = parentDevice.CreateImageServerToolkit<ILiveSourceToolkit>(deviceType, deviceId, streamId, tokenString);

            var masks = new System.Collections.Generic.HashSet<string>
            {"Privacy_Mask"};

            liveToolkit.Connect(masks, out _, new TimeSpan(0, 0, 30));
            liveToolkit.StartLiveStream();
        }
        /// <summary>
        /// Example trace of successive values: 0, 250, 500, 1000, 2000, 4000, 8000, then 10000 from
        /// there on, because 16000 exceeds the cap.
        /// </summary>
        private int GetNextReconnectInterval(int currentReconnectInterval)
        {
            if (currentReconnectInterval == 0)
                return reconnectIntervalMinMs;

            var temp = reconnectMultiplier * currentReconnectInterval;

            if (temp > reconnectIntervalMaxMs)
                return reconnectIntervalMaxMs;
            return temp;

        }
    }
}
