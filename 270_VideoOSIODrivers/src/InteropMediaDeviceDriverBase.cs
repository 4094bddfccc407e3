using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Xml;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Primitives;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.Integration.Definition;
using VideoOS.IO.Drivers.Interop;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Base class for media device drivers. Inherit from this class if you implement a device driver for a device that streams video.
    /// </summary>
    public abstract class InteropMediaDeviceDriverBase :
        MediaDeviceBase, Common.Integration.Drivers.IEventDataProcessor, IInteropDeviceDriver
    {
        /// <summary>
        /// The hw driver hosting all devices
        /// </summary>
        protected InteropHardwareDriver interopParent;

        /// <summary>
        /// Gives stream and edge helpers access to the parent's logger.
        /// </summary>
        internal InteropLogger Logger
        {
            get { return this.interopParent.Logger; }
        }

        private Dictionary<StreamHwid, InteropMediaStream> streamList;

        /// <summary>
        /// Create an InteropMediaDeviceDriverBase.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="parent"></param>
        /// <param name="deviceDefinition"></param>
        /// <param name="settingsXml"></param>
        /// <param name="tag"></param>
        protected InteropMediaDeviceDriverBase(Guid deviceId, HardwareDriverBase parent, VideoOS.Common.Integration.Definition.DeviceDefinition deviceDefinition, string settingsXml, string tag)
            : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            // The cast is unchecked, so any other parent type throws at construction.
            this.interopParent = (InteropHardwareDriver)parent;

            // Stream states are combined from this map. Every access below locks on the map
            // itself.
            this.streamList = new Dictionary<StreamHwid, InteropMediaStream>();
        }

        /// <summary>
        /// Method that is called when the VmsReceiver needs to know the combined stream state.
        /// If resetFeed is supported and idle streams are stopped during idle, it is important to
        /// report the active state as long as there is anyone listening.
        /// </summary>
        /// <returns></returns>
        public override StreamState GetCombinedStreamState()
        {
            // An empty stream list reports Idle.
            StreamState combinedStreamState = StreamState.Stopped;

            lock (this.streamList)
            {
                if (this.streamList.Count > 0)
                {
                    StreamState currentStreamState = StreamState.Stopped;

                    foreach (InteropMediaStream mediaStream in this.streamList.Values)
                    {
                        StreamState state = mediaStream.State;

                        // Precedence is Active over Standby over Idle. While the result is Idle
                        // the next stream's state is taken as is, Standby moves up only to Active,
                        // and Active is final. For example, Idle, Standby, Active gives Active.
                        switch (currentStreamState)
                        {
                            case StreamState.Stopped:
                                currentStreamState = state;
                                break;

                            case StreamState.Ready:
                                if (state == StreamState.Started)
                                {
                                    currentStreamState = state;
                                }
                                break;

                            case StreamState.Started:
                                break;
                        }

                        combinedStreamState = currentStreamState;
                    }
                }
            }

            return combinedStreamState;
        }

        /// <summary>
        /// Communicate with driver using send and receive function
        /// </summary>
        /// <param name="command">Input command sent to driver</param>
        /// <param name="parameter">Input parameter sent to driver</param>
        /// <returns>The response returned by the driver</returns>
        public override string CustomCommandWithResponse(string command, string parameter)
        {
            return this.interopParent.CustomCommandWithResponse(this.Hwid, command, parameter);
        }

        /// <summary>
        /// Report whether the device supports edge storage (does not require bounded playback).
        /// </summary>
        public override bool EdgeStorageSupported()
        {
            InteropFunctionLogger nfl = new InteropFunctionLogger(
                    "EdgeStorageSupported", this.interopParent.Logger, delegate(System.Xml.XmlWriter arg)
                    {
                    }
                    );

            try
            {
                // The query goes to the shared interop device, not to a device-specific endpoint.
                bool result = this.interopParent.InteropDevice.EdgeStorageSupported();

                nfl.WriteTraceLog(delegate(System.Xml.XmlWriter arg)
                {
                    arg.WriteElementString("returnValue", result.ToString());
                }
                    );

                return result;
            }
            catch (DriverProxyServerUnavailableException dpsExc)
            {
                // If the proxy server is unavailable, the failure is logged and reported, and the
                // device is treated as having no edge storage, without throwing.
                nfl.WriteTraceLog(dpsExc);

                //report failure to the driver framework
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, ProxyConvert.ToDriverProxyEventArgs(dpsExc));

                return false;
            }
        }

        /// <summary>
        /// Override base function to allow specific implementation of edge stream required per provider
        /// </summary>
        /// <param name="deviceIndex">Unique device index</param>
        /// <param name="streamIndex">Index into device's media streams as exposed in definition</param>
        /// <returns>A valid IEdgeMediaStream instance that iterates device recordings either from device or cache</returns>
        public override IEdgeMediaStream CreateEdgeStream(int deviceIndex, int streamIndex)
        {
            // Each call returns a new edge stream bound to the shared interop device.
            return new InteropEdgeMediaStream(this, this.interopParent.InteropDevice, deviceIndex, streamIndex);
        }

        /// <summary>
        /// Creates the media stream of one of the device's streams and keeps it for the combined
        /// stream state and feed resets.
        /// </summary>
        public override IMediaStream CreateStream(StreamHwid streamHwid, string deviceName, string streamName)
        {
            var stream = new InteropMediaStream(this, this.interopParent.InteropDevice, streamHwid, deviceName, streamName);
            lock (this.streamList)
            {
                this.streamList[streamHwid] = stream;
            }
            return stream;
        }

        /// <summary>
        /// Releases a stream created by <see cref="CreateStream"/>.
        /// </summary>
        public override void ReleaseStream(StreamHwid streamHwid)
        {
            InteropMediaStream stream;
            lock (this.streamList)
            {
                if (!this.streamList.TryGetValue(streamHwid, out stream))
                {
                    return;
                }
                this.streamList.Remove(streamHwid);
            }
            stream.Dispose();
        }

        #region IInteropDeviceDriver Members

        void IInteropDeviceDriver.ApplySavedSettings()
        {
            base.ApplySavedSettings();
        }

        void IInteropDeviceDriver.UpdateInternalSettings(DriverSettings settings)
        {
            base.UpdateInternalSettings(settings);
        }

        #endregion

        #region Driver Framework

        internal void ResetFeed()
        {
            // The lock keeps the stream map unchanged while the feeds are reset.
            lock (this.streamList)
            {
                foreach (InteropMediaStream mediaStream in this.streamList.Values)
                {
                    mediaStream.ResetFeed();
                }
            }
        }

        /// <summary>
        /// Handles changed settings.
        /// </summary>
        /// <param name="events"></param>
        protected override void OnSettingsChanged(VideoOS.Common.Integration.SettingChangedEventData[] events)
        {
            if (!this.interopParent.IsSetXmlEnabled)
            {
                return;
            }

            if (this.DeviceState == InternalState.Stopped)
            {
                // Not yet started. Save for later (to Start and ApplySavedSettings)
                base.SaveSettingsToApplyLater(events);
                return;
            }

            VideoOS.Common.Integration.DriverSettings deviceSettings =
                InteropUtilities.CreateDriverSettingsFromSettingsChangedEvents(events);
            InteropUtilities.RemoveReadOnlySettings(this.Definition, deviceSettings);

            bool resetRequired;
            int resetDelayMilliseconds;
            // Reset needs are worked out from the filtered settings only, so read-only settings
            // never cause a reset.
            InteropUtilities.FindResetFeedRequirements(this.Definition, deviceSettings, out resetRequired, out resetDelayMilliseconds);

            // If no writable settings are left, nothing is sent and no reset runs, even if one was
            // requested.
            if (deviceSettings.Count > 0)
            {
                this.SetDeviceSettings(deviceSettings, resetRequired, resetDelayMilliseconds);
            }
        }

        /// <summary>
        /// Set updated settings in this device.
        /// </summary>
        /// <param name="deviceSettings"></param>
        /// <param name="resetRequired">set to true if any of the specified changes requires reset</param>
        /// <param name="resetDelayMilliseconds">the amount of delay before reset (in milliseconds)</param>
        protected void SetDeviceSettings(VideoOS.Common.Integration.DriverSettings deviceSettings, bool resetRequired, int resetDelayMilliseconds)
        {
            if (deviceSettings == null)
            {
                throw new System.ArgumentNullException("deviceSettings");
            }

            // update device settings
            string xml = deviceSettings.SaveAsXml();

            if (!this.interopParent.InternalSetXmlParams(xml))
            {
                throw new DriverSetXmlException("Unable to set device settings (SetXmlParams failed)");
            }

            // update device reset feed if required
            if (InteropUtilities.IsLegacyResetFeedEnabled())
            {
                // Legacy mode always resets after any change, and waits at least 1000 ms. For
                // example, a delay of 300 becomes 1000, and 2500 stays 2500.
                resetRequired = true;
                resetDelayMilliseconds = Math.Max(resetDelayMilliseconds, 1000);
            }

            if (resetRequired)
            {
                if (resetDelayMilliseconds > 0)
                {
                    this.interopParent.WriteSimpleTraceMessage(string.Format(CultureInfo.InvariantCulture,
                        "Start sleeping {0} ms before reset", resetDelayMilliseconds));
                    // This blocks the calling thread for the whole delay before the reset.
                    Thread.Sleep(resetDelayMilliseconds);
                }
                // The reset runs only after the driver has accepted the settings. If the set
                // fails, the exception skips the reset.
                this.ResetFeed();
            }
        }

        /// <summary>
        /// Called whenever a driver event occurs, such as motion detection.
        /// Triggers the appropriate event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnDeviceDriverEvent(object sender, DriverEventArgs e)
        {
            if (e == null)
            {
                throw new System.ArgumentNullException("e");
            }

            // TraceMessage does nothing, so this line has no effect.
            this.TraceMessage("OnDeviceDriverEvent. {0}", e.Type);
            base.OnDeviceDriverEvent(sender, e);
        }

        /// <summary>
        /// Process event data from the driver.
        /// Tries to parse the event. If successful raises the appropriate event.
        /// </summary>
        /// <param name="eventXmlFragment"></param>
        public void ProcessEventData(string eventXmlFragment)
        {
            if (this.DeviceState != DeviceBase.InternalState.Started)
            {
                return;
            }

            Guid eventTypeId;
            EventMetaDataCollection metaCollection;

            try
            {
                EventParsing.ParseEventData(this.Definition.MainDefinition, eventXmlFragment, out eventTypeId, out metaCollection);
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown. Other parse failures drop the event with no trace.
                throw;
            }
            catch
            {
                return;
            }

            // Media devices keep no input state, so every parsed event is forwarded unchanged.
            OnDeviceDriverEvent(this, new DriverEventArgs(this.Id, eventTypeId, false, eventXmlFragment, metaCollection));
        }

        /// <summary>
        /// Trace a message from an Interop driver.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        protected void TraceMessage(string format, params object[] args)
        {
        }

        internal VideoOS.Common.Integration.DriverSettings InternalSettings
        {
            [DebuggerStepThrough]
            get { return this.Settings; }
        }
        internal VideoOS.Common.Integration.Definition.DeviceDefinition InternalDefinition
        {
            [DebuggerStepThrough]
            get { return this.Definition; }
        }

        #endregion
    }
}
