using System;
using System.Diagnostics;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers.DriverFrameworkShared;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers
{
    [Serializable]
    public class ICPUnableToConnectException : Exception
    {
        public ICPUnableToConnectException()
        {
        }

        public ICPUnableToConnectException(string message)
            : base(message)
        {
        }

        public ICPUnableToConnectException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ICPUnableToConnectException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class ICPUnableToDisconnectException : Exception
    {
        public ICPUnableToDisconnectException()
        {
        }

        public ICPUnableToDisconnectException(string message)
            : base(message)
        {
        }

        public ICPUnableToDisconnectException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ICPUnableToDisconnectException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class ICPUnableToGetLiveDataException : Exception
    {
        public ICPUnableToGetLiveDataException()
        {
        }

        public ICPUnableToGetLiveDataException(string message)
            : base(message)
        {
        }

        public ICPUnableToGetLiveDataException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ICPUnableToGetLiveDataException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class ICPNoDataException : Exception
    {
        public ICPNoDataException()
        {
        }

        public ICPNoDataException(string message)
            : base(message)
        {
        }

        public ICPNoDataException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ICPNoDataException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Handling Media Streams.
    /// 
    /// If the stream fails, then this implementation will attempt to create a new stream.
    /// The reconnect logic will execute while the device is started and the stream hasn't been stopped, but calls
    /// to the DriverFramework are only made while this implementation is not stopped.
    /// </summary>
    public class DRARIVELDriverFrameworkMediaStream : MediaStreamBase
    {
        /// <summary>
        /// The stream state runs Stopped -&gt; Started or Failed, and back to Stopped on StopFeed
        /// or release.
        /// </summary>
        private DRARIVELDriverFrameworkMediaDeviceDriverBase parentDevice;
        private readonly Guid streamId;
        private Exception exToLog = null;
        /// <summary>
        /// Volatile because ReleaseFrameThread sets it from another thread while
        /// GetNextFrameInternal is looping.
        /// </summary>
        private volatile bool isStopping = false;
        /// <summary>
        /// Guid.Empty means no stream is open on the driver side; a new one is created on the next
        /// frame request.
        /// </summary>
        private Guid _streamInstance = Guid.Empty;

        /// <summary>
        /// Set to minimum interval for a start.
        /// </summary>
        private int reconnectIntervalMs = 0;

        /// <summary>
        /// reconnectIntervalMinMs - The minimum interval for reconnect attempts
        /// </summary>
        private readonly int reconnectIntervalMinMs = 250;

        /// <summary>
        /// reconnectIntervalMaxMs - The maximum interval for reconnect attempts
        /// </summary>
        private readonly int reconnectIntervalMaxMs = 10 * 1000;

        /// <summary>
        /// reconnectMultiplier - The multiplier for adjusting the interval for reconnect attempts
        /// </summary>
        private readonly int reconnectMultiplier = 2;

        /// <summary>
        /// ManualResetEvent used to stop waiting when new frames are available.
        /// </summary>
        private readonly System.Threading.ManualResetEvent stopFeedEvent = new System.Threading.ManualResetEvent(false);

        /// <summary>
        /// Set by the KeyframeInterval or SettingsFps getters and cleared by StopFeed, so the
        /// settings handler is attached only once per feed.
        /// </summary>
        private bool _isSettingsSubscribed;

        /// <summary>
        /// Create a stream for the device.
        /// </summary>
        /// <param name="parent">The device. The stream is created once per stream returned in the DeviceDefinition.</param>
        /// <param name="streamHwid">The stream id.</param>
        /// <param name="deviceName">The name of the device that this streams belongs to.</param>
        /// <param name="streamName">The stream name.</param>
        /// <param name="streamId">Used for when DataReceived is called.</param>
        public DRARIVELDriverFrameworkMediaStream(DRARIVELDriverFrameworkMediaDeviceDriverBase parent, StreamHwid streamHwid, string deviceName, string streamName, Guid streamId)
            : base(parent, streamHwid, deviceName, streamName)
        {
            parentDevice = parent;
            this.streamId = streamId;
        }

        /// <summary>
        /// GetNextFrame will be called from another thread
        /// </summary>
        public override void StartFeed()
        {
            base.StartFeed();
        }

        /// <summary>
        /// Stop DRARIVELDriverFrameworkMediaStream feed
        /// </summary>
        public override void StopFeed()
        {
            ((SectionSettings)parentDevice.DriverSettingsInternal).SettingsChanged -= DriverSettingsInternal_SettingsChanged;
            // Cleared so that a later feed subscribes again through the getters.
            _isSettingsSubscribed = false;
            
            base.StopFeed();
            SetState(VideoOS.Common.Integration.Drivers.StreamState.Stopped);
        }

        /// <summary>
        /// ReleaseFrameThread prepares framework to terminate threads.
        /// New content can not be retrived after this call.
        /// </summary>
        public override void ReleaseFrameThread()
        {
            isStopping = true;
            // Wakes up any reconnect wait at once, so a stop does not have to sit out the backoff
            // of up to 10 s.
            stopFeedEvent.Set();
        }

        /// <summary>
        /// Forget about data from the past
        /// </summary>
        /// <param name="waitForData">The wait for data.</param>
        public override void FlushStream(bool waitForData)
        {
            // do not worry about old stuff
        }

        /// <summary>
        /// Retrieve the next frame from the driver framework.
        /// If this fails, then retry the connection before getting the next frame.
        /// </summary>
        /// <returns>If data is available the frame, null otherwise.</returns>
        protected override ReadOnlySharedBuffer GetNextFrameInternal()
        {
            ReadOnlySharedBuffer readOnlySharedBuffer = null;
            // Cleared on every call, so the state set at the end only reflects this attempt.
            exToLog = null;

            // create streamInstance with waiting between attempts
            // Reconnection
            try
            {
                if (_streamInstance == Guid.Empty && !isStopping)
                {
                    // do not wait the first time, so if there is no reconnectInterval
                    if (reconnectIntervalMs > 0)
                    {
                        // The wait is cut short when stopFeedEvent is set. The event is never
                        // reset, so after a release every later wait returns at once.
                        stopFeedEvent.WaitOne(reconnectIntervalMs, false);
                    }

                    // The backoff does not grow while stopping.
                    if (!isStopping)
                    {
                        reconnectIntervalMs = GetNextReconnectInterval(reconnectIntervalMs);
                    }
                }

                // isStopping is checked again because a release may have come in during the wait
                // above.
                if (_streamInstance == Guid.Empty && !isStopping)
                {
                    CreateStreamInstance();
                }
            }
            catch (ICPDriverException e)
            {
                exToLog = new ICPUnableToConnectException("Unable to create stream connect", e);
            }
            catch (DriverProxyException e)
            {
                exToLog = new ICPUnableToConnectException("Unable to create stream connect", e);
            }
            catch (ICPDriverStoppedException e)
            {
                exToLog = new ICPUnableToConnectException("Unable to create stream connect", e);
            }
            
            // Get data from the driver framework, if the stream instance is active
            try
            {
                // No fetch is done if the connect just failed; the failure is reported as the
                // state.
                if (_streamInstance != Guid.Empty
                    && exToLog == null
                    && !isStopping)
                {
                    readOnlySharedBuffer = GetMediaFromProxyLoop();
                    
                    // Metadata streams may stay quiet, so for them an empty timeout is not treated
                    // as a failure.
                    if (readOnlySharedBuffer == null && parent.DeviceType != "Metadata")
                    {
                        exToLog = new ICPNoDataException("No data received within the specified time frame");
                    }
                }
            }
            catch (ICPDriverStoppedException e)
            {
                exToLog = new ICPUnableToGetLiveDataException("Unable to retrieve live data", e);
            }
            catch (ICPDriverException e)
            {
                exToLog = new ICPUnableToConnectException("Unable to retrieve live data", e);
            }

            // after an exception destroy the stream instance - do this because does not seem to be possible
            // to re-use existing stream instance
            if (exToLog != null || isStopping)
            {
                if (_streamInstance != Guid.Empty)
                {
                    try
                    {
                        if (driverFrameworkProxy != null)
                        {
                            driverFrameworkProxy.DestroyStream(parentDevice.SessionId, _streamInstance);
                        }
                    }
                    catch (ICPDriverStoppedException)
                    {
                    }
                    catch (ICPDriverException e)
                    {
                        // The first error wins; a disconnect error only shows when nothing failed
                        // before it.
                        if (exToLog == null)
                        {
                            exToLog = new ICPUnableToDisconnectException("Unable to disconnect", e);
                        }
                    }

                    // Cleared even when the destroy failed, so the next call always tries a new
                    // stream.
                    _streamInstance = Guid.Empty;
                }
            }

            if (readOnlySharedBuffer != null)
            {
                base.SetState(VideoOS.Common.Integration.Drivers.StreamState.Started);
                // A delivered frame resets the backoff, so the next failure reconnects at once.
                reconnectIntervalMs = 0;
            }
            else if (isStopping)
            {
                SetState(VideoOS.Common.Integration.Drivers.StreamState.Stopped);
            }
            else if (exToLog != null || parent.DeviceType != "Metadata")
            {
                // Failure is reported each time no frame comes back, including a timeout with no
                // data, but not for metadata streams as noted above.
                base.SetState(VideoOS.Common.Integration.Drivers.StreamState.Failed, exToLog);
            }

            return readOnlySharedBuffer;
        }

        /// <summary>
        /// Retrieves media from the DriverFramework using a loop, if no immediate data is available
        /// </summary>
        /// <returns>Stream buffer. Null of no data is available</returns>
        private ReadOnlySharedBuffer GetMediaFromProxyLoop()
        {
            ReadOnlySharedBuffer readOnlySharedBuffer = null;

            if (driverFrameworkProxy == null || driverFrameworkProxy.IsDisposed)
            {
                return null;
            }

            ReadOnlySharedBuffer buffer = null;
            // Polls in one-second slices until a frame arrives, the default no-data timeout runs
            // out, or a stop is asked for; a status other than Ok just means try again.
            var timeout = DefaultNoDataTimeout;
            var startTime = DateTime.UtcNow;
            while (readOnlySharedBuffer == null && DateTime.UtcNow - startTime < timeout && !isStopping)
            {
                var status = driverFrameworkProxy.GetLiveFrame(
                    parentDevice.SessionId,
                    _streamInstance,
                    TimeSpan.FromSeconds(1.0),
                    out buffer);

                if (status == StreamLiveStatus.Frame)
                {
                    readOnlySharedBuffer = buffer;
                }
            }

            return readOnlySharedBuffer;
        }

        private void CreateStreamInstance()
        {
            // A missing or disposed proxy is only traced; the call below then throws, and that
            // exception is not among the ones caught by the caller.
            if (driverFrameworkProxy == null || driverFrameworkProxy.IsDisposed)
            {
                Trace.WriteLine("----> CreateInstane -- no proxy??");
            }
            _streamInstance = driverFrameworkProxy.CreateStream(parentDevice.SessionId, parentDevice.ICPDeviceId,
                streamId);
        }

        /// <summary>
        /// Doubles the wait and caps it at the maximum, e.g. 5000 -&gt; 10000 and 10000 -&gt;
        /// 10000; zero starts at the minimum.
        /// </summary>
        private int GetNextReconnectInterval(int currentReconnectInterval)
        {
            if (currentReconnectInterval == 0)
            {
                return reconnectIntervalMinMs;
            }

            var rc = reconnectMultiplier * currentReconnectInterval;
            return rc <= reconnectIntervalMaxMs
                ? rc
                : reconnectIntervalMaxMs;
        }

        /// <summary>
        /// Read anew on each use, so a proxy that the hardware driver replaces is picked up.
        /// </summary>
        private IDriverFrameworkProxy driverFrameworkProxy => ((parent) as DRARIVELDriverFrameworkMediaDeviceDriverBase).DriverFrameworkProxy;

        /// <summary>
        /// Gets the keyframe interval.
        /// Subscribes to device settings changes on first use.
        /// </summary>
        /// <value>The keyframe interval.</value>
        public override double KeyframeInterval
        {
            get
            {
                if (!_isSettingsSubscribed)
                {
                    ((SectionSettings)parentDevice.DriverSettingsInternal).SettingsChanged += DriverSettingsInternal_SettingsChanged;
                    _isSettingsSubscribed = true;
                }

                return GetKeyframeInterval(parentDevice.DeviceDefinitionInternal, parentDevice.DriverSettingsInternal);
            }
        }

        /// <summary>
        /// Gets the settings FPS.
        /// Subscribes to device settings changes on first use.
        /// </summary>
        /// <value>The settings FPS.</value>
        public override double SettingsFps
        {
            get
            {
                if (!_isSettingsSubscribed)
                {
                    ((SectionSettings)parentDevice.DriverSettingsInternal).SettingsChanged += DriverSettingsInternal_SettingsChanged;
                    _isSettingsSubscribed = true;
                }

                return GetSettingsFps(parentDevice.DeviceDefinitionInternal, parentDevice.DriverSettingsInternal);
            }
        }

        /// <summary>
        /// Recomputes the settings-derived values such as fps and keyframe interval after a user
        /// change.
        /// </summary>
        private void DriverSettingsInternal_SettingsChanged(object sender, SettingsEventArgs e)
        {
            base.RefreshSettings(parentDevice.DeviceDefinitionInternal, parentDevice.DriverSettingsInternal);
        }
    }
}
