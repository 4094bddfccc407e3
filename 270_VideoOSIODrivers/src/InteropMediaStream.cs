using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers.Interop;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// A media stream class that is used by stream consumer only.
    /// </summary>
    /// <remarks>
    /// All public methods, not inherited from abstract methods, are unique to producing drivers, i.e., not interfaced.
    /// These are only for internal use. None of the base class, non-public methods are interfaced either, and are for
    /// internal use from base class only.
    /// </remarks>
    public sealed class InteropMediaStream : MediaStreamBase, IDisposable
    {
        /// <summary>
        /// Reconnect back-off starts at 250 ms, doubles after each failed attempt and is capped at
        /// 10 s: 250, 500, 1000, 2000, 4000, 8000, then 10000 for every attempt after that.
        /// </summary>
        private readonly int reconnectIntervalMin = 250;
        private readonly int reconnectIntervalMax = 10 * 1000; // milliseconds
        private readonly double reconnectMultiplier = 2;
        private readonly InteropDevice interopDevice;
        private readonly InteropMediaDeviceDriverBase interopParent;
        private readonly object connectionSync = new object();
        /// <summary>
        /// When set, this wakes both the reconnect wait and the frame wait. The flags read after
        /// waking (isStopping, returnNullFrame, reconnectInterval) decide what the wake-up means.
        /// </summary>
        private readonly ManualResetEventSlim signalFeedEvent = new ManualResetEventSlim(false);

        private InteropDeviceMediaStream interopStream;
        private TransferBuffer transferBuffer;
        /// <summary>
        /// This is a named event, so the out-of-process driver can open it by
        /// dataAvailableEventName and signal it when a frame is in the transfer buffer.
        /// </summary>
        private readonly EventWaitHandle dataAvailableEvent;

        private readonly string dataAvailableEventName;
        private volatile bool isStopping;
        private volatile bool returnNullFrame;
        /// <summary>
        /// A value of 0 means the next connect attempt happens without waiting. It is volatile
        /// because ResetFeed and a successful frame write it from other threads than the frame
        /// loop.
        /// </summary>
        private volatile int reconnectInterval;
        /// <summary>
        /// This is the frame wait in milliseconds. It is set under connectionSync just before every
        /// open, so each new stream uses the current frame rate.
        /// </summary>
        private int waitTimeout;
        private bool isSettingsSubscribed;
        private bool disposed;

        private bool IsConnected { get { return interopStream != null; } }

        public override double SettingsFps
        {
            get
            {
                // The subscription is made lazily on the first read and dropped again in StopFeed.
                // The flag keeps repeated reads from adding the handler more than once.
                if (!isSettingsSubscribed)
                {
                    interopParent.InternalSettings.SettingsChanged += DriverSettingsInternal_SettingsChanged;
                    isSettingsSubscribed = true;
                }
                return GetSettingsFps(interopParent.InternalDefinition, interopParent.InternalSettings);
            }
        }

        public override double KeyframeInterval
        {
            get
            {
                if (!isSettingsSubscribed)
                {
                    interopParent.InternalSettings.SettingsChanged += DriverSettingsInternal_SettingsChanged;
                    isSettingsSubscribed = true;
                }
                return GetKeyframeInterval(interopParent.InternalDefinition, interopParent.InternalSettings);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InteropMediaStream"/> class.
        /// </summary>
        /// <param name="parent">The parent driver (producing driver) of the stream.</param>
        /// <param name="interopDevice">The interop device of the parent driver.</param>
        /// <param name="hwid">The hardware identity.</param>
        /// <param name="deviceName">Name of the parent device.</param>
        /// <param name="streamName">Name of the media stream.</param>
        public InteropMediaStream(
            InteropMediaDeviceDriverBase parent,
            InteropDevice interopDevice,
            StreamHwid hwid,
            string deviceName,
            string streamName)
            : base(parent, hwid, deviceName, streamName)
        {
            interopParent = parent;
            this.interopDevice = interopDevice;
            // The name holds the stream type, device index, stream index and parent id, so each
            // stream of each driver gets its own system-wide event.
            dataAvailableEventName = string.Format(CultureInfo.InvariantCulture, "StreamData_{0}_{1}_{2}_{3}", StreamHwid.Type, StreamHwid.DeviceIndex, StreamHwid.StreamIndex, interopParent.Id);
            dataAvailableEvent = new EventWaitHandle(false, EventResetMode.ManualReset, dataAvailableEventName);
        }

        private void DriverSettingsInternal_SettingsChanged(object sender, SettingsEventArgs e)
        {
            RefreshSettings(interopParent.InternalDefinition, interopParent.InternalSettings);
        }

        /// <summary>
        /// Stops calling the producing driver's GetNextFrame() method.
        /// </summary>
        public override void StopFeed()
        {
            // Closing under connectionSync keeps it from interleaving with a connect or a close
            // running in the frame loop.
            lock (connectionSync)
            {
                try
                {
                    CloseMediaStream();
                }
                catch (DriverProxyServerUnavailableException e)
                {
                    DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, e.ToDriverProxyEventArgs());
                }
            }

            // The handler is removed only after the stream is closed. Resetting the flag lets a
            // later SettingsFps or KeyframeInterval read subscribe again.
            interopParent.InternalSettings.SettingsChanged -= DriverSettingsInternal_SettingsChanged;
            isSettingsSubscribed = false;
            base.StopFeed();
            SetState(StreamState.Stopped);
        }

        /// <summary>
        /// This loops until it has a frame, a timeout or no-data result, a flush, or a stop. It
        /// returns null in every case except a delivered frame. Failed connects keep looping, paced
        /// by the back-off wait in TryConnect.
        /// </summary>
        protected override ReadOnlySharedBuffer GetNextFrameInternal()
        {
            ReadOnlySharedBuffer dataBlock = null;
            var loopControl = true;
            while (loopControl)
            {
                bool suppressError = false;
                bool mustCloseStream = false;
                Exception eventException = null;

                try
                {
                    // Connect and fetch are written as two separate checks, so a successful
                    // connect fetches a frame in the same pass.
                    if (!IsConnected)
                        if (!isStopping)
                            GetNextFrameInternal_TryConnect(out eventException);

                    if (IsConnected)
                        if (!isStopping)
                            dataBlock = GetNextFrameInternal_GetFrame(ref loopControl, ref mustCloseStream, ref suppressError, ref eventException);
                }
                catch (DriverProxyServerUnavailableException ex)
                {
                    eventException = ex;
                    mustCloseStream = true;
                    DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, ex.ToDriverProxyEventArgs());
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    eventException = e;
                    mustCloseStream = true;
                }

                // isStopping is copied once here, so the cleanup and the state chosen below agree
                // even if a stop request arrives in between.
                var currentIsStopping = isStopping;
                try
                {
                    if (currentIsStopping)
                    {
                        loopControl = false;
                        mustCloseStream = true;

                        // A frame that arrives while stopping is disposed and not returned, so the
                        // caller sees null and the shared buffer is released.
                        if (dataBlock != null)
                        {
                            dataBlock.Dispose();
                            dataBlock = null;
                        }
                    }

                    // Errors from the close are logged or swallowed, so the state is always
                    // updated and the loop continues.
                    lock (connectionSync)
                    {
                        if (mustCloseStream)
                        {
                            CloseMediaStream();
                        }
                    }
                }
                catch (DriverProxyServerUnavailableException e)
                {
                    DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, e.ToDriverProxyEventArgs());
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception)
                {
                    //Exception is unimportant as we do not want to throw further here
                }

                //Set state
                if (dataBlock != null) //If we got data, set state to healthy
                {
                    SetState(StreamState.Started);
                }
                else if (currentIsStopping) //If we are stopping, set state to stopped
                {
                    SetState(StreamState.Stopped);
                }
                else if (!suppressError) //if we should not suppress error, then set error state
                {
                    SetState(StreamState.Error, eventException);
                }
            }

            // This keeps the instance reachable until the blocking waits above have finished,
            // because the waits use handles it owns.
            GC.KeepAlive(this); // Prevents premature finalization

            return dataBlock;
        }

        private void GetNextFrameInternal_TryConnect(out Exception eventException)
        {
            eventException = null;

            // While active settings are pending, the wait is forced to the maximum and no stream
            // is opened. The loop keeps idling in 10 s steps until the pending flag clears.
            if (parent.ApplyActiveSettingsPending)
                reconnectInterval = reconnectIntervalMax;

            // A signal here only shortens the wait. Resetting it stops the same signal from being
            // mistaken in GetFrame for a flush or a reconnect request. isStopping is checked right
            // after.
            if (reconnectInterval > 0 && signalFeedEvent.Wait(reconnectInterval))
                signalFeedEvent.Reset(); //Suppress the signal, as this is not resultant in an immediate action 

            if (isStopping)
                return;

            // The interval is advanced before the attempt, so the next pass waits longer whether
            // or not this open succeeds. A frame later resets it to 0.
            reconnectInterval = GetNextReconnectInterval(reconnectInterval);

            if (!parent.ApplyActiveSettingsPending) //If we are applying settings we do not want to wait for data
            {
                lock (connectionSync)
                {
                    //We need to reset the timeout before opening, else we might timeout too quick
                    waitTimeout = CalculateExpectedFrameInterval();

                    //New ActiveSettings equal new frame rate and a possibly changed size/population of IO.
                    //The only way to renegotiate this is to close the stream and attempt to reopen it.
                    CloseMediaStream();
                    OpenMediaStream();

                    // A null stream returned from the driver is reported as an error. The back-off
                    // then schedules the next try.
                    if (!IsConnected)
                        eventException = new OpenMediaStreamException("Unable to open media stream");
                }
            }
        }

        private ReadOnlySharedBuffer GetNextFrameInternal_GetFrame(ref bool stayInLoop, ref bool mustCloseStream, ref bool supressError, ref Exception eventException)
        {
            ReadOnlySharedBuffer dataBlock = null;

            // Index 0 is the control signal and index 1 is data. WaitAny returns the lowest
            // signaled index, so a pending flush or stop wins over available data.
            var resultHandle = WaitHandle.WaitAny(new WaitHandle[] {signalFeedEvent.WaitHandle, dataAvailableEvent}, waitTimeout); //Wait for any data

            //Timeout occurred (this should not occur in normal situations)
            if (resultHandle == WaitHandle.WaitTimeout)
            {
                // For metadata, a timeout returns null without an error exception and keeps the
                // connection. Other stream types close and reconnect.
                if (parent.DeviceType == "Metadata")
                {
                    // Metadata does not guarantee output at regular intervals, so the stream is kept open
                    stayInLoop = false;
                    mustCloseStream = false;
                }
                else
                {
                    stayInLoop = false;
                    eventException = new WaitTimeoutException(string.Format(CultureInfo.InvariantCulture, "No event from driver was received within the specified time ({0} ms).", waitTimeout));
                    mustCloseStream = true;
                }
            }

            //signalFeedEvent was signaled, return null to recycle thread
            else if (resultHandle == 0)
            {
                signalFeedEvent.Reset();

                lock (connectionSync)
                {
                    // A flush returns a single null frame and keeps the stream open. Any other
                    // signal, such as ResetFeed or ReleaseFrameThread, closes the stream and loops
                    // so TryConnect can reconnect, or so the loop can exit on stop.
                    if (returnNullFrame)
                    {
                        stayInLoop = false;
                        mustCloseStream = false;
                        returnNullFrame = false;
                    }
                    else
                    {
                        stayInLoop = true;
                        mustCloseStream = true;
                    }
                }

                supressError = true;
            }

            //Data available
            else
            {
                dataBlock = GetMediaDataBlock();
                if (dataBlock != null)
                {
                    stayInLoop = false; //Exit infinite loop to return frame on success
                    // A delivered frame resets the back-off, so the next connect failure starts
                    // again at the minimum interval.
                    reconnectInterval = 0;
                }
                else //No data block but no error, we do not know why - close stream and try again
                {
                    stayInLoop = false;
                    eventException = new NoDataException("GetMediaDataBlock returned no data.");
                    mustCloseStream = true;
                }
            }

            return dataBlock;
        }

        /// <summary>
        /// Open the media stream and start receiving media stream data
        /// </summary>
        /// <returns>True for success, false for failure.</returns>
        private bool OpenMediaStream()
        {
            if (interopStream != null)
                throw new InvalidOperationException("Do not call open stream when a stream is already open.");

            // A size of 1 only makes sure some buffer exists. GetMediaDataBlock grows it when the
            // driver reports BufferTooSmallException.
            EnsureTransferBufferAllocated(1); // Start by ensuring we have a minimum size buffer allocated

            var logger = new InteropFunctionLogger("OpenMediaStream", interopParent.Logger, xw =>
                {
                    xw.WriteElementString("mediaType", ((int)StreamHwid.Type).ToString(CultureInfo.InvariantCulture));
                    xw.WriteElementString("deviceIndex", StreamHwid.DeviceIndex.ToString(CultureInfo.InvariantCulture));
                    xw.WriteElementString("streamIndex", StreamHwid.StreamIndex.ToString(CultureInfo.InvariantCulture));
                    xw.WriteElementString("dataHandleName", dataAvailableEventName.ToString(CultureInfo.InvariantCulture));
                });

            // Both events are cleared before opening, so signals left from the previous stream
            // cannot be read as data or as a control request on the new one.
            signalFeedEvent.Reset();
            dataAvailableEvent.Reset();

            try
            {
                var interopTransferBufferInfo = new TransferBufferInfo(transferBuffer.FileName, transferBuffer.PointerOffset, transferBuffer.Capacity, transferBuffer.LocalAddress);
                interopStream = interopDevice.OpenMediaStream((int)StreamHwid.Type, StreamHwid.DeviceIndex, StreamHwid.StreamIndex, dataAvailableEventName, interopTransferBufferInfo);
            }
            catch (Exception e)
            {
                logger.WriteTraceLog(e);
                throw;
            }

            logger.WriteTraceLog(xw => xw.WriteElementString("returnValue", interopStream != null ? "object" : "<null>"));

            return interopStream != null;
        }

        /// <summary>
        /// Closes the media stream again
        /// </summary>
        private void CloseMediaStream()
        {
            if (!IsConnected)
                return;

            var logger = new InteropFunctionLogger("CloseMediaStream (Dispose)", interopParent.Logger, xw => { });
            try
            {
                // The field is cleared before Dispose, so IsConnected is false even if Dispose
                // throws. The transfer buffer is freed only when Dispose succeeds.
                var streamToDispose = interopStream; //This keeps the variable scope local for following two lines
                interopStream = null;
                streamToDispose.Dispose();
            }
            catch (Exception e)
            {
                logger.WriteTraceLog(e);
                throw;
            }

            logger.WriteTraceLog();

            FreeTransferBuffer();
        }

        private ReadOnlySharedBuffer GetMediaDataBlock()
        {
            // This makes at most two fetch attempts. After the first BufferTooSmallException the
            // buffer is grown and passed to the driver. A second failure of that kind also grows
            // and updates the buffer, then returns null, which the caller reports as
            // NoDataException.
            var retries = 1; //Might need to realloc transfer buffer - only retry once though
            ReadOnlySharedBuffer dataBlock = null;

            do
            {
                try
                {
                    dataBlock = interopStream.GetMediaDataBlock();
                    return dataBlock;
                }
                catch (BufferTooSmallException e)
                {
                    EnsureTransferBufferAllocated(e.BufferSizeNeeded);
                }

                // At this point buffer must be larger, provide updated transfer buffer to driver
                var interopTransferBufferInfo = new TransferBufferInfo(transferBuffer.FileName, transferBuffer.PointerOffset, transferBuffer.Capacity, transferBuffer.LocalAddress);
                interopStream.UpdateMediaStreamBuffer(interopTransferBufferInfo);
                retries--;
            }
            while (retries >= 0);

            return dataBlock;
        }

        private void EnsureTransferBufferAllocated(long size)
        {
            // A buffer that is too small is freed and a new one is allocated, because the size is
            // fixed once allocated. A buffer that is large enough is kept.
            if (transferBuffer != null)
                if (size > transferBuffer.Capacity)
                    FreeTransferBuffer();

            if (transferBuffer == null)
                transferBuffer = InteropTransferBufferManager.Instance.Allocate(size);
        }

        private void FreeTransferBuffer()
        {
            if (transferBuffer != null)
            {
                InteropTransferBufferManager.Instance.Free(transferBuffer);
                transferBuffer = null;
            }
        }

        private int CalculateExpectedFrameInterval()
        {
            // 0.00028 fps is about one frame per hour, so the wait comes to roughly 3,571,428 ms
            // plus DefaultNoDataTimeout.
            double fps = 0.00028; // 1FPS/hour is the default - In case we do not receive any fps from camera we count as if 1FPS/hour

            switch (parent.DeviceType)
            {
                case "Camera":
                    try
                    {
                        fps = SettingsFps;
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch
                    {
                        Trace.WriteLine("Failed to get FPS for camera device. Using default (0.00028)");
                    }

                    break;
                case "AudioInput":
                    fps = 10;
                    break;
                case "Metadata":
                    Trace.WriteLine(FormattableString.Invariant($"Timeout set to: {(int)DefaultNoDataTimeout.TotalMilliseconds}"));

                    return (int) DefaultNoDataTimeout.TotalMilliseconds;

                case "AudioOutput":
                case "Input":
                case "Output":
                    Trace.WriteLine("Timeout calculated. timeout: INFINITE");

                    return Timeout.Infinite;
                default:
                    return Timeout.Infinite;
            }

            // The lower bound caps 1000/fps at 100,000,000 ms, which still fits in an int once the
            // no-data timeout is added. A camera with 0 fps therefore waits about 27.8 hours plus
            // the timeout.
            fps = Math.Max(fps, (1.0 / 100000.0)); // Make sure we never have FPS below 0.00001 to avoid overflows or divide-by-zero

            // At 10 fps this gives 100 ms plus DefaultNoDataTimeout, so the timeout grows as the
            // frame rate drops.
            var waitTime = (int) (1000.0 / fps) + (int) DefaultNoDataTimeout.TotalMilliseconds;

            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Timeout calculated. fps: {0}; timeout: {1}", fps, waitTime));

            return waitTime;
        }

        /// <summary>
        /// Gets interval to use for the next reconnect based on currentReconnectInterval and limits for 
        /// the next reconnect interval.
        /// </summary>
        /// <param name="currentReconnectInterval">The current reconnect interval.</param>
        /// <returns>The next reconnect interval.</returns>
        private int GetNextReconnectInterval(int currentReconnectInterval)
        {
            if (currentReconnectInterval == 0) // No interval = start at minimum value
                return reconnectIntervalMin;

            // The doubled value is capped before it is converted to int. For example, 8000 doubles
            // to 16000, which is returned as 10000.
            var newInterval = reconnectMultiplier * Convert.ToDouble(currentReconnectInterval);

            if (newInterval > reconnectIntervalMax) // Limit max value as well
                return reconnectIntervalMax;

            return Convert.ToInt32(newInterval);
        }

        ////
        //// Producing driver API Methods
        ////

        /// <summary>
        /// Releases the assumed blocking thread.
        /// </summary>
        public override void ReleaseFrameThread()
        {
            lock (connectionSync)
            {
                // Setting isStopping under the lock orders it before the signal, so a woken loop
                // always sees the stop.
                isStopping = true;
                signalFeedEvent.Set();
            }
        }

        /// <summary>
        /// Releases the assumed blocking thread.
        /// </summary>
        /// <param name="waitForData">Set to true to wait for data, otherwise delivers empty frame.</param>
        public override void FlushStream(bool waitForData)
        {
            // The 250 ms sleep gives data already on its way a chance to arrive before the null
            // frame is forced.
            if (waitForData)
                Thread.Sleep(250);

            lock (connectionSync)
            {
                returnNullFrame = true;
                signalFeedEvent.Set();
            }
        }

        public void ResetFeed()
        {
            lock (connectionSync)
            {
                // A back-off of 0 skips the wait in TryConnect. The signal wakes the frame wait,
                // and with returnNullFrame unset it closes the stream so it reopens at once.
                reconnectInterval = 0; // Force a direct reconnect without timeout
                signalFeedEvent.Set();
            }
        }

        public void Dispose()
        {
            // The disposed flag is set only after the lock, so two concurrent calls can both get
            // past this check.
            if (disposed)
                return;

            lock (connectionSync)
            {
                try
                {
                    CloseMediaStream();
                }
                catch (DriverProxyServerUnavailableException e)
                {
                    DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, e.ToDriverProxyEventArgs());
                }

                FreeTransferBuffer();
                dataAvailableEvent.Dispose();
                signalFeedEvent.Dispose();
            }

            disposed = true;
        }
    }
}
