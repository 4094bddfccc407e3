/*
 * Runs one background thread per device that pulls media from an image-server live toolkit, turns
 * it into decodable frames through a frame collector, and raises LiveData with each frame, or with
 * a null frame once a reconnect is imminent. The constructor builds the thread and attaches to
 * window-state updates, StartFeed starts it, and StopFeedAndDispose only sets a volatile flag and
 * signals an event so the thread winds down on its own. Each loop pass connects lazily with a
 * growing backoff, refreshes the token, waits up to ten seconds for media, and drops the toolkit
 * on any failure so the next pass reconnects. While the window is minimized the loop blocks on a
 * monitor until StateChanged pulses it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Media;
using VideoOS.Platform.Primitives;
using VideoOS.Toolkit;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Observes window state so the live loop can pause while the application is minimized.
    /// </summary>
    internal class LiveDeviceDriver : IWindowStateObserver
    {
        private readonly ILiveRecorder liveRecorder;
        private readonly string deviceType;
        private readonly Guid deviceId;
        private readonly Guid streamId;
        private readonly bool fullFps;
        /// <summary>
        /// Backoff bounds and growth factor used by GetNextReconnectInterval; see the worked
        /// sequence there.
        /// </summary>
        private readonly int reconnectIntervalMinMs = 250;
        private readonly int reconnectIntervalMaxMs = 2000;
        private readonly int reconnectMultiplier = 2;
        /// <summary>
        /// Token last pushed into the toolkit, so CheckAndUpdateToken only sends a change.
        /// </summary>
        private string lastToken;
        /// <summary>
        /// Holds the first failure of the current GetNextFrameInternal call; it is reset at the
        /// start of each call and decides whether the toolkit is torn down.
        /// </summary>
        private Exception exToLog;
        Microsoft.Extensions.Logging.ILogger logger;
        /// <summary>
        /// Written by StopFeedAndDispose on the caller's thread and read by the live thread, hence
        /// volatile.
        /// </summary>
        private volatile bool isStopping;

        /// <summary>
        /// One factory shared by every driver instance; all CreateInstance and DeleteInstance calls
        /// lock on it.
        /// </summary>
        private static ToolkitFactory toolkitFactory = new ToolkitFactory();
        private ILiveSourceToolkit liveToolkit;
        /// <summary>
        /// Zero means no wait before the next connect attempt; it is reset to zero whenever a frame
        /// arrives.
        /// </summary>
        private int reconnectIntervalMs;
        /// <summary>
        /// Lets StopFeedAndDispose cut a backoff wait short.
        /// </summary>
        private ManualResetEvent stopFeedEvent = new ManualResetEvent(false);
        private IFrameCollector frameCollector;
        /// <summary>
        /// Output lists reused on every AddFrame call and cleared after each frame.
        /// </summary>
        private List<GenericFrame> decodableFrames;
        private List<GenericGop> completedFrameGroups;
        /// <summary>
        /// Only media whose BeginTimeStamp is strictly later than this is accepted, so repeated or
        /// older data is skipped.
        /// </summary>
        private DateTime lastMediaTime = DateTime.MinValue;
        /// <summary>
        /// True when the latest GetMediaFromToolkit call saw a status item; it keeps a quiet but
        /// reachable stream from being treated as failed.
        /// </summary>
        bool statusReceived;
        /// <summary>
        /// Last out-of-band camera connection state; it is cleared before each new connection.
        /// </summary>
        bool cameraConnectionLost;

        /// <summary>
        /// Contains the current state of the driver which generally reflects the state of the video.
        /// </summary>
        public StreamState State { get; private set; }

        public event EventHandler<LiveDataEventArgs> LiveData;

        private Thread liveThread;

        /// <summary>
        /// The constructor initializes the driver; the feed is started by StartFeed in a new thread.
        /// </summary>
        /// <param name="deviceType">Defines the device type such as Camera</param>
        /// <param name="deviceId">Contains the target device id</param>
        /// <param name="fullFps">Is true if the stream is unlimited in frame rate.</param>
        public LiveDeviceDriver(ILiveRecorder liveRecorder, string deviceType, Guid deviceId, Guid streamId, bool fullFps)
        {
            this.deviceType = deviceType;
            this.liveRecorder = liveRecorder;
            this.deviceId = deviceId;
            this.streamId = streamId;
            this.fullFps = fullFps;
            logger = liveRecorder.Logger;
            // The first flag is true only for recording device types other than cameras; the
            // limits come from AdminConfig.
            frameCollector = MediaProcessingFactory.Instance.CreateFrameCollector(
                RegisteredDeviceType.IsRecordingDeviceType(deviceType) && !RegisteredDeviceType.IsCamera(deviceType), AdminConfig.GetGopByteCountLimit,
                AdminConfig.GetGopFrameCountLimit, AdminConfig.GetGopTimeSpanLimit, TimeSpan.Zero);
            decodableFrames = new List<GenericFrame>();
            completedFrameGroups = new List<GenericGop>();
            // Background thread with a 256 KB stack, so it does not keep the process alive on
            // exit.
            liveThread = new Thread(LiveThread, 256 * 1024); //256KB
            liveThread.Name = "Livestream for device " + this.deviceId;
            liveThread.Priority = ThreadPriority.BelowNormal;
            liveThread.IsBackground = true;
            // Detached again in Dispose(bool).
            StaticApp.App.WindowStateUpdateProxy.Attach(this);
        }

        protected void SetState(StreamState state)
        {
            State = state;
        }

        /// <summary>
        /// Thread.Start may be called only once per thread, so a stopped driver cannot be restarted
        /// and a new instance is needed.
        /// </summary>
        public void StartFeed()
        {
            liveThread.Start();
        }


        /// <summary>
        /// Returns at once; the live thread sees the flag, makes a final GetNextFrame call to
        /// disconnect, then disposes the driver.
        /// </summary>
        public void StopFeedAndDispose()
        {
            isStopping = true;
            stopFeedEvent.Set();
        }

        /// <summary>
        /// Loop body: pause while minimized, fetch one frame, and raise LiveData for a frame or for
        /// the reconnect-imminent state.
        /// </summary>
        private void LiveThread()
        {
            while (!isStopping)
            {
                lock (_eventThreadLocker)
                {
                    // Loops on the flag because a pulse may arrive while it is still false.
                    while (!_eventThreadEntryPointRun)
                    {
                        Monitor.Wait(_eventThreadLocker);
                    }
                }
                var frame = GetNextFrame();
                // A null frame is forwarded only in the ReconnectImminent state, so listeners can
                // show the loss of video.
                if (frame != null || State == StreamState.ReconnectImminent)
                {
                    LiveData?.Invoke(this, new LiveDataEventArgs(deviceId, frame));                    
                }
            }
            if (liveToolkit != null)
            {
                // With isStopping set, GetNextFrameInternal skips reading, disconnects and deletes
                // the toolkit instance, and sets the state to Stopped.
                GetNextFrame(); //tell Driver again to stop
            }
            Dispose();
        }

        /// <summary>
        /// Feeds one raw buffer into the frame collector and returns only the last decodable frame
        /// produced, with an extra reference the receiver owns; if AddFrame yields three decodable
        /// frames, the first two are dropped.
        /// </summary>
        public GenericFrame GetNextFrame()
        {
            GenericFrame decodableFrame = null;
            ReadOnlySharedBuffer frame = GetNextFrameInternal();
            if (frame != null)
            {
                // The raw buffer is disposed once the collector has consumed it.
                using (frame)
                {
                    frameCollector.AddFrame(frame, decodableFrames, completedFrameGroups);
                }

                if (decodableFrames.Count > 0)
                {
                    decodableFrame = decodableFrames.Last();
                    decodableFrame.IncrementReferenceCount();
                }

                // Releases the collector's references to completed groups before the lists are
                // reused.
                completedFrameGroups.ForEach(gop => gop.DecrementReferenceCount());
                decodableFrames.Clear();
                completedFrameGroups.Clear();
            }

            return decodableFrame;
        }


        /// <summary>
        /// Retrieves the next frame from the driver, connecting or reconnecting as needed
        /// </summary>
        public ReadOnlySharedBuffer GetNextFrameInternal()
        {
            ReadOnlySharedBuffer frame = null;
            exToLog = null;
            try
            {
                // Backoff wait happens only when no toolkit exists; the first attempt waits zero
                // ms, and the event ends the wait early on stop.
                if (liveToolkit == null && !isStopping)
                {
                    if (reconnectIntervalMs > 0)
                        stopFeedEvent.WaitOne(reconnectIntervalMs);
                    if (!isStopping)
                        reconnectIntervalMs = GetNextReconnectInterval(reconnectIntervalMs);
                }
                if (liveToolkit == null && !isStopping)
                {
                    cameraConnectionLost = false;
                    CreateToolkit();
                }
            }
            catch (ToolkitException ex)
            {
                logger.LogDebug("LiveDeviceDriver id:{0} GetNextFrameInternal, Connect failure ex = {1}", this.deviceId, ex.Message);
                exToLog = new UnableToConnectException("Unable to connect", ex);
            }
            try
            {
                // Reading is skipped when the connect attempt above failed or stop was requested.
                if (liveToolkit != null && exToLog == null && !isStopping)
                {
                    CheckAndUpdateToken();

                    frame = GetMediaFromToolkit();

                    // Ten seconds with neither media nor status counts as a failure.
                    if (frame == null && !statusReceived)
                    {
                        exToLog = new NoDataException("No data received within the specified time frame");
                    }
                }
            }
            catch (ToolkitException ex)
            {
                logger.LogDebug("LiveDeviceDriver id:{0} GetNextFrameInternal, GetLiveData failure ex = {1}", this.deviceId, ex.Message);
                exToLog = new UnableToGetLiveDataException("Unable to retrieve live data", ex);
            }
            // On any failure or on stop the toolkit is disconnected and deleted, so the next call
            // starts a fresh connection.
            if (exToLog != null || isStopping)
            {
                if (liveToolkit != null)
                {
                    try
                    {
                        liveToolkit.Disconnect();
                        lock (toolkitFactory)
                            toolkitFactory.DeleteInstance(liveToolkit);
                    }
                    catch (ToolkitException ex)
                    {
                        logger.LogDebug("LiveDeviceDriver id:{0} GetNextFrameInternal, Disconnect failure ex = {1}", this.deviceId, ex.Message);
                        //remember only first
                        if (exToLog == null)
                            exToLog = new UnableToDisconnectException("Unable to disconnect", ex);
                    }
                    // Cleared even if Disconnect threw, so a broken instance is never reused.
                    liveToolkit = null;
                }
            }

            // Frame gives Normal and resets the backoff; stopping gives Stopped; no status or a
            // lost camera gives ReconnectImminent; a status with no media and the camera connected
            // leaves State as it was.
            if (frame != null)
            {
                SetState(StreamState.Normal);
                reconnectIntervalMs = 0;
            }
            else if (isStopping)
            {
                SetState(StreamState.Stopped);
            }
            else if (!statusReceived || cameraConnectionLost)
            {
                if (exToLog != null)
                    logger.LogWarning("LiveDeviceDriver id:{0} GetNextFrameInternal, exToLog = {1}", this.deviceId, exToLog.Message);
                SetState(StreamState.ReconnectImminent);
            }
            return frame;
        }

        /// <summary>
        /// Pushes a changed token through the "istoken" key, which matches the update_key on the
        /// token element in the toolkit configuration.
        /// </summary>
        private void CheckAndUpdateToken()
        {
            string token = ConnectionManager.Instance.Token.IsNull ? string.Empty : ConnectionManager.Instance.Token.Value;
            if (lastToken != token)
            {
                liveToolkit.UpdateConfiguration("istoken", token);
                lastToken = token;
            }
        }

        /// <summary>
        /// Polls GetLiveData in one-second slices for up to ten seconds, returning the first media
        /// item newer than lastMediaTime; status items only update the flags and the loop keeps
        /// waiting for media.
        /// </summary>
        private ReadOnlySharedBuffer GetMediaFromToolkit()
        {
            statusReceived = false;
            ReadOnlySharedBuffer frame = null;
            IData data = null;
            TimeSpan getDataTimeout = TimeSpan.FromSeconds(10.0);
            DateTime getDataStart = DateTime.UtcNow;
            while (frame == null && (DateTime.UtcNow - getDataStart < getDataTimeout) && !isStopping)
            {
                ILiveSourceToolkit.GetLiveStatus status = liveToolkit.GetLiveData(out data, TimeSpan.FromSeconds(1.0));

                // Each data item is disposed after the frame buffer has been built from it.
                using (data)
                {
                    if (status == ILiveSourceToolkit.GetLiveStatus.Success)
                    {
                        if (data is IMediaData mediaData)
                        {
                            if (mediaData.BeginTimeStamp > lastMediaTime)
                            {
                                lastMediaTime = mediaData.BeginTimeStamp;
                                frame = new ReadOnlySharedBuffer(mediaData.GetNativeData(out ulong totalLength), totalLength);
                            }
                            // else ignore data (most probably old and already consumed data)
                        }
                        else if (data is ILiveStatusData liveStatusData)
                        {
                            statusReceived = true;
                            ILiveStatusData.StatusValue connectionLost = liveStatusData.GetCameraConnectionLost();
                            // NotAvailable leaves the previous cameraConnectionLost value in
                            // place.
                            if (connectionLost != ILiveStatusData.StatusValue.NotAvailable) //is out of band
                                cameraConnectionLost = connectionLost == ILiveStatusData.StatusValue.True;
                        }
                    }
                }
            }
            return frame;
        }

        /// <summary>
        /// Internal method to attempt to create the toolkit for the image server driver and connect to it.
        /// Any exceptions thrown must be caught by the caller.
        /// </summary>
        private void CreateToolkit()
        {
            string token = ConnectionManager.Instance.Token.IsNull ? string.Empty : ConnectionManager.Instance.Token.Value;
            // Recorded here so CheckAndUpdateToken does not resend the token the toolkit was just
            // built with.
            lastToken = token;
            liveToolkit = CreateImageServerToolkit(liveRecorder, deviceType, deviceId, streamId, token, fullFps);
            ISet<string> subtype = new HashSet<string>();
            subtype.Add("Privacy_Mask");
            // Connects with a 30-second timeout, asking for the "Privacy_Mask" subtype, before
            // live streaming starts.
            liveToolkit.Connect(subtype, out ISet<string> attributeRequest, new TimeSpan(0,0,30));
            liveToolkit.StartLiveStream();
        }

        /// <summary>
        /// Builds the toolkit XML configuration: "Camera" maps to VIDEO, "Metadata" to METADATA and
        /// any other type to AUDIO; the stream_id attribute is left out for an empty stream id, and
        /// a one-frame absolute rate is added unless fullFps is true.
        /// </summary>
        internal static ILiveSourceToolkit CreateImageServerToolkit(ILiveRecorder liveRecorder, string deviceType, Guid deviceId, Guid streamId, string token, bool fullFps)
        {
            string driverUri = liveRecorder.GetLiveStreamDriverUri().ToString();
            string streamidString = (streamId == Guid.Empty) ? "" : " stream_id='" + streamId + "'";

            string frameRateSetting = fullFps ? string.Empty :
                "    <video_stream_attributes>" +
                "       <framerateabsolute>1</framerateabsolute>" +
                "    </video_stream_attributes>";
            string mediaType = deviceType == "Camera" ? "VIDEO" : deviceType == "Metadata" ? "METADATA" : "AUDIO";
            string config = string.Format(CultureInfo.InvariantCulture,
                // input - mediatype, driveruri, device id, stream id, token, fps...
                "<?xml version='1.0' encoding='utf-16'?><toolkit type='source'>  <provider>is</provider>  <config>    <media_type>{0}</media_type>    <server_uri>{1}</server_uri>    <device_id{3}>{2}</device_id>    <authorization method='token'>       <token update_key='istoken'>{4}</token>    </authorization>    " + 
                "<sendinitialimage>no</sendinitialimage>{5}  </config></toolkit>",
                mediaType, driverUri, deviceId, streamidString, token, frameRateSetting);
            ILiveSourceToolkit toolkit;
            lock (toolkitFactory)
                toolkit = (ILiveSourceToolkit)toolkitFactory.CreateInstance(config);
            return toolkit;
        }

        /// <summary>
        /// Return the next reconnect interval to use.
        /// </summary>
        /// <param name="currentReconnectInterval">The current reconnect interval</param>
        /// <returns>The new reconnect interval</returns>
        private int GetNextReconnectInterval(int currentReconnectInterval)
        {
            if (currentReconnectInterval == 0)
                return reconnectIntervalMinMs;
            int newInterval = reconnectMultiplier * currentReconnectInterval;
            return (newInterval > reconnectIntervalMaxMs) ? reconnectIntervalMaxMs : newInterval;
        }

        #region WindowState - observer

        private readonly object _eventThreadLocker = new object();
        /// <summary>
        /// Starts true so the live loop runs until the first minimize notification.
        /// </summary>
        private bool _eventThreadEntryPointRun = true;
        public void StateChanged(bool isMinimized)
        {
            lock (_eventThreadLocker)
            {
                if (isMinimized)
                {
                    _eventThreadEntryPointRun = false;
                }
                else
                {
                    _eventThreadEntryPointRun = true;
                }
                // Wakes the live thread if it is waiting so it rechecks the flag.
                Monitor.Pulse(_eventThreadLocker);
            }
        }

        #endregion

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Flushes pending groups out of the collector and releases them before disposing it;
        /// detaching happens even when disposing is false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    stopFeedEvent.Dispose();
                    frameCollector.Flush(completedFrameGroups);
                    decodableFrames.Clear();
                    completedFrameGroups.ForEach(g => g.DecrementReferenceCount());
                    completedFrameGroups.Clear();
                    frameCollector.Dispose();
                }
                StaticApp.App?.WindowStateUpdateProxy.Detach(this);
                disposedValue = true;
            }
        }

        /// <summary>
        /// Called from the live thread once its loop ends.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
