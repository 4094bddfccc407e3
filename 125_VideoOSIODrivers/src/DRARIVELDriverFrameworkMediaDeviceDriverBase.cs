using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers.Data;
using VideoOS.IO.Drivers.DriverFrameworkShared;
using StreamDefinition = VideoOS.Common.Integration.Definition.StreamDefinition;

namespace VideoOS.IO.Drivers
{
    public abstract class DRARIVELDriverFrameworkMediaDeviceDriverBase : MediaDeviceBase, IBrowseMedia, IMIPMediaDeviceDriver
    {
        /// <summary>
        /// The data id as provided by the DriverFramework.
        /// Part of device definition.
        /// </summary>
        public string ICPDeviceId { get; private set; }

        /// <summary>
        /// Locked when the stream state is read, since that can run while streams are being added
        /// or removed.
        /// </summary>
        private readonly Dictionary<StreamHwid, DRARIVELDriverFrameworkMediaStream> streamList;

        /// <summary>
        /// Gets the session id.
        /// </summary>
        /// <value>
        /// id.
        /// </value>
        public int SessionId => (Parent as DRARIVELDriverFrameworkHardwareDriver).SessionId;

        /// <summary>
        /// True if the underlying driver framework supports edge storage
        /// </summary>
        internal bool EdgeSupport { get; private set; }

        /// <summary>
        /// Gets the driver framework proxy.
        /// </summary>
        /// <returns>driver framework proxy.</returns>
        internal IDriverFrameworkProxy DriverFrameworkProxy => (Parent as DRARIVELDriverFrameworkHardwareDriver).DriverFrameworkProxy;

        /// <summary>
        /// Create a base DataCollector. Dataservices have to implement their IMetadata interface
        /// </summary>
        /// <param name="deviceId">The device id in the editing configuration of the Smart Client.</param>
        /// <param name="parent">The HardwareDriverBase that created this one. The DeviceManager is actually {@see DRARIVELDriverFrameworkHardwareDriver}.</param>
        /// <param name="deviceDefinition">The description of the device.</param>
        /// <param name="settingsXml">User settings from previous invocations.</param>
        /// <param name="tag">Id of ?</param>
        protected DRARIVELDriverFrameworkMediaDeviceDriverBase(
            Guid deviceId, 
            HardwareDriverBase parent, 
            DeviceDefinition deviceDefinition, 
            string settingsXml,
            string tag)
            : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            streamList = new Dictionary<StreamHwid, DRARIVELDriverFrameworkMediaStream>();
            // Both values are read from the device's own hwid section of the settings, which the
            // driver framework filled in.
            ICPDeviceId = DriverSettingsInternal.Get(DeviceDefinitionInternal.Hwid.Text, "DeviceID");
            
            var edgeSupported = DriverSettingsInternal.Get(DeviceDefinitionInternal.Hwid.Text, "EdgeStorageSupported");
            bool temp = false;
            // A missing or unparsable value means no edge support.
            EdgeSupport = bool.TryParse(edgeSupported, out temp) && temp;
        }

        /// <summary>
        /// Creates the stream of the given hwid; the driver framework process knows it by the
        /// reference id of its definition.
        /// </summary>
        public override IMediaStream CreateStream(StreamHwid streamHwid, string deviceName, string streamName)
        {
            foreach (StreamDefinition sd in DeviceDefinitionInternal.Streams)
            {
                if (sd.Hwid.Text == streamHwid.Text)
                {
                    var stream = new DRARIVELDriverFrameworkMediaStream(this, streamHwid, deviceName, streamName, sd.ReferenceId);
                    lock (streamList)
                    {
                        streamList[streamHwid] = stream;
                    }
                    return stream;
                }
            }
            throw new ArgumentException("No stream of the device has the hwid " + streamHwid.Text, nameof(streamHwid));
        }

        /// <inheritdoc />
        public override void ReleaseStream(StreamHwid streamHwid)
        {
            lock (streamList)
            {
                streamList.Remove(streamHwid);
            }
        }

        /// <summary>
        /// Gets the combined stream state.
        /// </summary>
        /// <returns>combined stream state.</returns>
        public override StreamState GetCombinedStreamState()
        {
            // With no streams the result is Stopped.
            var status = StreamState.Stopped;
            lock (streamList)
            {
                if (streamList.Count > 0)
                {
                    // Stopped is used as a starting value here, so the first stream's state is
                    // taken as it is. After that, Started can only get worse, to Failed, and
                    // Failed stays. For example Started, Failed, Started gives Failed.
                    var overallStatus = StreamState.Stopped; // undefined 
                    foreach (var stream in streamList.Values)
                    {
                        var streamStatus = stream.State;
                        switch (overallStatus)
                        {
                            case StreamState.Stopped:
                                overallStatus = streamStatus;
                                break;

                            case StreamState.Started:
                                if (streamStatus == StreamState.Failed)
                                {
                                    overallStatus = streamStatus;
                                }

                                break;

                            case StreamState.Failed: //can not become well again
                                break;
                        }

                        status = overallStatus;
                    }
                }
            }

            return status;
        }

        /// <summary>
        /// Called when the settings have changed.
        /// </summary>
        /// <param name="events">The settings changes.</param>
        protected override void OnSettingsChanged(SettingChangedEventData[] events)
        {
            if (DriverFrameworkProxy == null || events == null)
            {
                return;
            }

            var deviceSettings = new List<DeviceSetting>();
            var streamSettings = new List<StreamSetting>();

            foreach (var se in events)
            {
                if (se.Section.StartsWith("stream", StringComparison.Ordinal))
                {
                    foreach (StreamDefinition sd in DeviceDefinitionInternal.Streams)
                    {
                        if (sd.Hwid.Text == se.Section)
                        {
                            streamSettings.Add(new StreamSetting
                            {
                                DeviceId = ICPDeviceId,
                                StreamId = sd.ReferenceId,
                                Key = se.Name,
                                Value = se.ValueAfter
                            });
                            break;
                        }
                    }
                }
                else
                {
                    deviceSettings.Add(new DeviceSetting
                    {
                        DeviceId = ICPDeviceId,
                        Key = se.Name,
                        Value = se.ValueAfter
                    });
                }
            }

            // Unlike the metadata override, this sends every section that is not a stream as a
            // device setting, and it calls the proxy even when both lists are empty.
            DriverFrameworkProxy.UpdateSettings(SessionId, null, deviceSettings, streamSettings, null);
        }

        /// <summary>
        /// Gets a value indicating whether the driver supports edge storage.
        /// </summary>
        /// <returns>True - if supported</returns>
        public override bool EdgeStorageSupported() => EdgeSupport;

        /// <summary>
        /// Creates the edge stream.
        /// </summary>
        /// <param name="deviceIndex">Index of the device.</param>
        /// <param name="streamIndex">Index of the stream.</param>
        public override IEdgeMediaStream CreateEdgeStream(int deviceIndex, int streamIndex)
        {
            Log.LogMethod(true);
            // The stream and device indexes are not used; a single edge stream stands for the
            // whole device.
            return new DRARIVELDriverFrameworkMediaEdgeStream(this);
        }

        /// <summary>
        /// Gets the driver settings.
        /// Hiding `MediaDeviceBase.DriverSettings` by allowing access through internal.
        /// </summary>
        /// <value>The driver settings.</value>
        internal DriverSettings DriverSettingsInternal => Settings;

        /// <summary>
        /// Gets the device definition.
        /// Hiding `MediaDeviceBase.Definition` by allowing access through internal.
        /// </summary>
        /// <value>The device definition.</value>
        internal DeviceDefinition DeviceDefinitionInternal => Definition;

        public IDriverMediaStorageReader GetMediaBrowser(RequestMediaDataType[] mediaDataType)
        {
            Log.LogMethod(true);
            return new DRARIVELDriverFrameworkMediaBrowser(
                this, 
                DriverFrameworkProxy, 
                new MediaDataReader(), 
                Log);
        }


        /// <summary>
        /// Executes a custom command defined by the device driver and returns a response.
        /// </summary>
        /// <param name="command">The command (string) to be executed.</param>
        /// <param name="parameter">Command parameter (can be empty).</param>
        /// <returns>
        /// System.String.
        /// </returns>
        public override string CustomCommandWithResponse(string command, string parameter)
        {
            Log.LogMethod(true);
            // Passed straight to the driver framework for this device's session and device id; any
            // reply or exception comes back to the caller unchanged.
            return DriverFrameworkProxy.DriverCommand(SessionId, ICPDeviceId, command, parameter);
        }
    }
}
