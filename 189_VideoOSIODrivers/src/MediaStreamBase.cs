using System;
using VideoOS.Common.Integration;
using VideoOS.Vms.Utilities.Diagnostics;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Definition;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// This is the base implementation of the IMediaStream interface used for all
    /// standard IO protocols. This implementation manages step timeout and performance counters.
    /// </summary>
    public abstract class MediaStreamBase : IMediaStream
    {
        /// <summary>
        /// Step timeout time
        /// </summary>
        protected TimeSpan DefaultNoDataTimeout { get; } = TimeSpan.FromSeconds(10);
        /// <summary>
        /// The mediadevice that this stream is part of
        /// </summary>
        protected MediaDeviceBase parent;

        /// <summary>
        /// These start as plain helper instances so GetNextFrame and StopFeed can call them even
        /// when StartFeed never ran or failed partway.
        /// </summary>
        private PerformanceCounterHelper _pcFPSDevice = new PerformanceCounterHelper();
        private PerformanceCounterHelper _pcFPSStream = new PerformanceCounterHelper();
        private PerformanceCounterHelper _pcFPSPercentDevice = new PerformanceCounterHelper();
        PerformanceCounterHelper _pcFPSTotal = new PerformanceCounterHelper();
        private PerformanceCounterHelper _pcKbpsDevice = new PerformanceCounterHelper();
        private PerformanceCounterHelper _pcKbpsStream = new PerformanceCounterHelper();
        PerformanceCounterHelper _pcKbpsTotal = new PerformanceCounterHelper();

        private string deviceName;
        private string streamName;
        /// <summary>
        /// Constructor for the media stream base
        /// </summary>
        /// <param name="parent">The device the stream is part of</param>
        /// <param name="hwid">The unique identifier of the stream</param>
        /// <param name="deviceName">The display name of the device</param>
        /// <param name="streamName">The display name of the stream</param>
        public MediaStreamBase(MediaDeviceBase parent, StreamHwid hwid, string deviceName, string streamName)
        {
            this.parent = parent;
            this.deviceName = deviceName;
            this.streamName = streamName;
            this.State = StreamState.Stopped;
            this.StreamHwid = hwid;
        }

        /// <summary>
        /// The hardware id of the stream
        /// </summary>
        public StreamHwid StreamHwid { get; private set; }

        /// <summary>
        /// The settings fps overrides the camera fps and therefore is derived from the settings rather than the received stream
        /// </summary>
        public abstract double SettingsFps { get; }

        /// <summary>
        /// Derived from SettingsFps and Gop
        /// </summary>
        public abstract double KeyframeInterval { get; }

        /// <summary>
        /// The current state of the stream for performance optimization
        /// </summary>
        public StreamState State { get; private set; }

        private double _settingsFps = 0;
        private double _keyframeInterval = 0;

        /// <summary>
        /// If you override this method remember to call the base method
        /// This method starts performance counters
        /// </summary>
        public virtual void StartFeed()
        {
            try
            {
                _pcFPSTotal = DriverPerformance.CreateFpsCounterTotal();
                _pcKbpsTotal = DriverPerformance.CreateBpsCounterTotal();
                _pcFPSDevice = DriverPerformance.CreateFpsCounter(this.deviceName, parent.Id);
                _pcFPSPercentDevice = DriverPerformance.CreateFpsPercentCounter(this.deviceName, parent.Id);
                _pcKbpsDevice = DriverPerformance.CreateBpsCounter(this.deviceName, parent.Id);

                // Without a stream name the per-stream counters keep their initial instances and
                // are never created for this stream.
                if (!string.IsNullOrEmpty(streamName))
                {
                    _pcFPSStream = DriverPerformance.CreateFpsCounter(this.deviceName, streamName, parent.Id);
                    _pcKbpsStream = DriverPerformance.CreateBpsCounter(this.deviceName, streamName, parent.Id);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                //Avoid crash on uninitialized performance counters - That may also be why values below does not always make sense
            }
        }

        /// <summary>
        /// This method must be called when the feed stops
        /// </summary>
        public virtual void StopFeed()
        {
            try
            {
            // Only the per-stream counters remove their instance; the device and total counters
            // are just disposed.
            _pcFPSStream.RemoveInstanceAndDispose();
            _pcKbpsStream.RemoveInstanceAndDispose();
            _pcFPSPercentDevice.Dispose();
            _pcFPSDevice.Dispose();
            _pcFPSTotal.Dispose();
            _pcKbpsDevice.Dispose();
            _pcKbpsTotal.Dispose();
        }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                //Avoid crash on uninitialized performance counters - That may also be why values below does not always make sense
            }
            }

        /// <summary>
        /// Implements the IMediaStream interface
        /// </summary>
        public event EventHandler<StreamEventArgs> StreamStateEvent;
        /// <summary>
        /// Implements the IMediaStream interface
        /// </summary>
        public event EventHandler<DriverEventArgs> DeviceDriverEvent;

        /// <summary>
        /// This method updates the performance counters and return the data from the GetNextFrameInternal method.
        /// </summary>
        /// <returns>A data buffer for a frame holding bytes, the length, timestamp etc.</returns>
        public ReadOnlySharedBuffer GetNextFrame()
        {
            ReadOnlySharedBuffer frame = null;
            frame = GetNextFrameInternal();
            if (frame != null)
            {
                long bytes = (long)frame.Length;

                _pcFPSDevice.Increment();
                _pcFPSStream.Increment();
                // Each frame adds its share of the configured rate in percent, so a stream running
                // at exactly SettingsFps adds 100 per second. Example: at 25 fps each frame adds
                // (int)(100/25) = 4. The int cast truncates, so at 30 fps each frame adds 3 and a
                // full second sums to 90.
                if (parent.StableMediaFeedExpected)
                    _pcFPSPercentDevice.IncrementBy((int)(1.0 / SettingsFps * 100));
                _pcFPSTotal.Increment();

                _pcKbpsDevice.IncrementBy(bytes);
                _pcKbpsStream.IncrementBy(bytes);
                _pcKbpsTotal.IncrementBy(bytes);
            }
            return frame;
        }

        /// <summary>
        /// Set the state of the stream
        /// </summary>
        /// <param name="state">The new state</param>
        protected void SetState(StreamState state)
        {
            SetState(state, null);
        }

        /// <summary>
        /// Set the state of the stream
        /// </summary>
        /// <param name="state">The new state</param>
        /// <param name="ex">An optional exception</param>
        protected void SetState(StreamState state, Exception ex)
        {
            // The event fires only on a real change; setting the same state again raises nothing.
            if (this.State != state)
            {
                this.State = state;
                OnStreamStateEvent(state, ex);
            }
        }

        /// <summary>
        /// Update the event callback
        /// </summary>
        /// <param name="state">The new state</param>
        /// <param name="ex">An optional exception</param>
        protected virtual void OnStreamStateEvent(StreamState state, Exception ex)
        {
            // Exceptions from subscribers are swallowed, except out of memory, so a failing
            // handler cannot break the stream's state change.
            try
            {
                StreamStateEvent?.Invoke(this, new StreamEventArgs(this.StreamHwid, state, ex));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Allow the driver to send driver events
        /// </summary>
        /// <param name="eventType">Defined by the device delivering the event</param>
        /// <param name="data">Defined by the device delivering the event</param>
        protected virtual void OnDeviceDriverEvent(Guid eventType, object data) // Not part of IMediaStream base
        {
            try
            {
                DeviceDriverEvent?.Invoke(this, new DriverEventArgs(this.parent.Id, eventType, false, data));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Get the Settings Frames per Second (FPS) from settings or the parent if not defined
        /// </summary>
        /// <param name="deviceDefinitionInternal">DeviceDefinition to look for the FPS setting</param>
        /// <param name="driverSettingsInternal">Settings for device</param>
        /// <returns>The fps - The minimum value = 0.00028 which is 1/3600</returns>
        protected double GetSettingsFps(DeviceDefinition deviceDefinitionInternal, DriverSettings driverSettingsInternal)
        {
            // Zero means not loaded yet. The floor of 0.00028 (about 1/3600) is stored before the
            // lookup, so it remains when there is no fps capability and the lookup is not
            // repeated.
            if (_settingsFps.Equals(0))
            {
                _settingsFps = 0.00028;
                SetFps(deviceDefinitionInternal, driverSettingsInternal);
            }

            return _settingsFps;
        }

        /// <summary>
        /// RefreshSettings calls this directly, so the floor is not reapplied and a missing
        /// capability keeps the previous value.
        /// </summary>
        private void SetFps(DeviceDefinition deviceDefinitionInternal, DriverSettings driverSettingsInternal)
        {
            var fpsCapabilityDefinition = FindCapabilityById(deviceDefinitionInternal, TypeReferenceIds.Fps);
            if (fpsCapabilityDefinition != null)
            {
                var strFps = driverSettingsInternal.Get(fpsCapabilityDefinition.Hwid.Text, fpsCapabilityDefinition.Name);
                // If the setting holds "0", zero is stored again and the next call repeats the
                // lookup. A value that does not parse throws, leaving the floor value in place.
                _settingsFps = Convert.ToDouble(strFps, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Get the keyframe interval Setting - Settings and fps priority
        /// </summary>
        /// <param name="deviceDefinition">DeviceDefinition to look for the capability</param>
        /// <param name="driverSettings">Settings for device</param>
        /// <returns>The keyframe interval</returns>
        public double GetKeyframeInterval(DeviceDefinition deviceDefinition, DriverSettings driverSettings)
        {
            // Zero means not resolved yet; a resolved value of zero is looked up again on every
            // call.
            if (_keyframeInterval.Equals(0))
            {
                SetKeyFramesInterval(deviceDefinition, driverSettings);
            }

            return _keyframeInterval;
        }

        /// <summary>
        /// Update object with values from settings
        /// </summary>
        /// <param name="deviceDefinition">DeviceDefinition to look for the capability</param>
        /// <param name="driverSettings">Settings for device</param>
        public void RefreshSettings(DeviceDefinition deviceDefinition, DriverSettings driverSettings)
        {
            SetFps(deviceDefinition, driverSettings);
            SetKeyFramesInterval(deviceDefinition, driverSettings);
        }

        private void SetKeyFramesInterval(DeviceDefinition deviceDefinition, DriverSettings driverSettings)
        {
            _keyframeInterval = ResolveKeyFrameInterval(deviceDefinition, driverSettings);
        }

        private double ResolveKeyFrameInterval(DeviceDefinition deviceDefinition, DriverSettings driverSettings)
        {
            var maxGopCapabilityDefinition = FindCapabilityById(deviceDefinition, TypeReferenceIds.MaxGopMode);
            // A GOP-based interval is used only when the max-GOP mode setting is present and is
            // not "default", compared without regard to case.
            if (maxGopCapabilityDefinition != null && !driverSettings.Get(maxGopCapabilityDefinition.Hwid.Text, maxGopCapabilityDefinition.Name).Equals("default", StringComparison.OrdinalIgnoreCase))
            {
                var maxGopCapability = FindCapabilityById(deviceDefinition, TypeReferenceIds.MaxGopSize);
                if (maxGopCapability != null)
                {
                    double gop = Convert.ToDouble(driverSettings.Get(maxGopCapability.Hwid.Text, maxGopCapability.Name), System.Globalization.CultureInfo.InvariantCulture);
                    double fps = GetSettingsFps(deviceDefinition, driverSettings);
                    // Interval in seconds is the GOP length divided by frames per second. Example:
                    // a GOP of 50 at 25 fps gives 2.0.
                    double keyFrameIntervalSetting = gop / fps;

                    return keyFrameIntervalSetting;
                }
            }

            // Without a usable GOP setting the keyframe interval falls back to one.
            var intEps = 1;
            return intEps;
        }

        void IMediaStream.ReleaseFrameThread()
        {
            ReleaseFrameThread();
        }

        /// <summary>
        /// Optimize performance
        /// </summary>
        /// <returns>A shared data buffer containing encoded image or null</returns>
        protected abstract ReadOnlySharedBuffer GetNextFrameInternal();

        /// <summary>
        /// Signal the Device frame timer that it can be reused i.e. performance optimization
        /// </summary>
        public abstract void ReleaseFrameThread();

        private CapabilityDefinition FindCapabilityById(DeviceDefinition deviceDefinition, Guid id)
        {
            StreamDefinition stream;
            // A capability defined on this stream takes precedence over one with the same id on
            // the whole device.
            if (deviceDefinition.Streams.TryGetValue(StreamHwid, out stream))
            {
                CapabilityDefinition capability = stream.Capabilities.FindByTypeReferenceId(id);
                if (capability != null)
                    return capability;
            }

            return deviceDefinition.Capabilities.FindByTypeReferenceId(id);
        }

        /// <summary>
        /// This method should only be implemented if no frames are available, but the stream is still running
        /// Use the SetState method to set the stream state to ErrorTimeout or ErrorConnectionBroken
        /// </summary>
        public abstract void FlushStream(bool waitForData);
    }
}
