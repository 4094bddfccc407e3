/*
 * Turns events from the parent hardware driver into device driver events for this metadata device,
 * and passes its settings changes on to the driver framework proxy. The constructor subscribes to
 * the parent's DeviceEvent, builds the user-selected event map from the definition, and merges its
 * keys with the built-in map keys into one subscription set. The event handler filters each event
 * by source device, subscription and device state, copies its metadata, and translates its id
 * before raising it. Settings changes are sorted by section prefix into stream, device and
 * metadata lists and sent in a single UpdateSettings call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Rule;
using VideoOS.IO.Drivers.DriverFrameworkShared;
using StreamDefinition = VideoOS.Common.Integration.Definition.StreamDefinition;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Handle metadata details.
    /// </summary>
    public class DRARIVELDriverFrameworkMetadata : DRARIVELDriverFrameworkMediaDeviceDriverBase, IMetadata
    {
        /// <summary>
        /// Shared by every instance; it is filled on the first read of EventMap and reused after
        /// that.
        /// </summary>
        private static Dictionary<Guid, Guid> _eventMap;

        /// <summary>
        /// EventMap - map the eventID from hadriver to eventID in metadata
        /// </summary>
        public static Dictionary<Guid, Guid> EventMap
        {
            get
            {
                if (_eventMap == null)
                {
                    _eventMap = new Dictionary<Guid, Guid>();

                    // Each built-in hardware driver event id maps to its matching Driver event id,
                    // so three pairs in all.
                    _eventMap.Add(BuiltInEventTypes.EventIDs.FeedOverflowStarted,
                        BuiltInEventTypes.EventIDs.FeedOverflowStartedDriver);

                    _eventMap.Add(BuiltInEventTypes.EventIDs.FeedOverflowStopped,
                        BuiltInEventTypes.EventIDs.FeedOverflowStoppedDriver);

                    _eventMap.Add(BuiltInEventTypes.EventIDs.DeviceSettingsChanged,
                        BuiltInEventTypes.EventIDs.DeviceSettingsChangedDriver);
                }

                return _eventMap;
            }
        }

        /// <summary>
        /// Event ids the handler accepts. It is the union of the EventMap keys and the
        /// user-selected keys, so an id present in both is kept once.
        /// </summary>
        private readonly HashSet<Guid> _eventSubscriptions = new HashSet<Guid>();
        /// <summary>
        /// This empty map is replaced in the constructor by the one the hardware driver builds.
        /// </summary>
        private Dictionary<Guid, Guid> _userSelectedEvents = new Dictionary<Guid, Guid>();

        /// <summary>
        /// Create a device
        /// </summary>
        /// <param name="deviceId">The device id in the editing configuration of the Smart Client.</param>
        /// <param name="parent">The HardwareDriverBase that created this one. The DeviceManager is actually {@see DRARIVELDriverFrameworkHardwareDriver}.</param>
        /// <param name="deviceDefinition">The description of the device.</param>
        /// <param name="settingsXml">User settings from previous invocations.</param>
        /// <param name="tag">Id of ?</param>
        public DRARIVELDriverFrameworkMetadata(
            Guid deviceId, 
            HardwareDriverBase parent, 
            DeviceDefinition deviceDefinition, 
            string settingsXml,
            string tag)
            : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            if (deviceDefinition == null)
            {
                throw new ArgumentNullException("deviceDefinition");
            }
            // The cast throws if the parent is not a DRARIVELDriverFrameworkHardwareDriver; this device
            // only works under that hardware driver.
            var driver = (DRARIVELDriverFrameworkHardwareDriver)Parent;
            driver.DeviceEvent += _hardwareDriver_DeviceEvent;

            // Maps the hardware driver's event ids to the ids raised for this device, as selected
            // in the device definition.
            _userSelectedEvents = driver.BuildDeviceEventMap(deviceDefinition);
            _eventSubscriptions.UnionWith(EventMap.Keys);
            _eventSubscriptions.UnionWith(_userSelectedEvents.Keys);
        }

        private void _hardwareDriver_DeviceEvent(object sender, DriverEvent e)
        {
            // The hardware driver raises events for all its devices; only those whose SourceId
            // equals this device's ICPDeviceId are handled.
            if (!ICPDeviceId.Equals(e.SourceId)) return;
            if (!_eventSubscriptions.Contains(e.EventId)) return;
            // Events are dropped while DeviceState still holds the default InternalState value.
            if (DeviceState == default(InternalState)) return;

            var eventMetaDataCollection = new EventMetaDataCollection();
            // A null Metadata dictionary results in an empty collection being sent with the event.
            if (e.Metadata != null)
            {
                foreach (var key in e.Metadata.Keys)
                {
                    eventMetaDataCollection.SetMetadataAsString(key, e.Metadata[key]);
                }
            }

            Guid eventId;
            // The built-in map is checked first, so an id found in both maps is raised with the
            // built-in target id.
            if (EventMap.TryGetValue(e.EventId, out eventId))
            {
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, eventId, false, null, eventMetaDataCollection));
            }
            else if (_userSelectedEvents.TryGetValue(e.EventId, out eventId))
            {
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, eventId, false, null, eventMetaDataCollection));
            }
        }

        /// <summary>
        /// Update the device settings with new values
        /// </summary>
        /// <param name="events">The settings changes.</param>
        protected override void OnSettingsChanged(SettingChangedEventData[] events)
        {
            if (DriverFrameworkProxy == null || events == null)
            {
                return;
            }

            // The first stream's reference id is used as StreamId for every metadata setting.
            // Indexing Streams[0] needs at least one stream definition, even when there are no
            // events.
            var json = DeviceDefinitionInternal.Streams[0].ReferenceId;
            var deviceSettings = new List<DeviceSetting>();
            var streamSettings = new List<StreamSetting>();
            var metaDataSettings = new List<MetadataSetting>();

            foreach (var se in events)
            {
                // A stream section only produces a setting when some stream definition's hwid
                // equals the section text; otherwise the change is dropped.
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
                    // Stops a stream section from also being handled as a device or metadata
                    // section.
                    continue;
                }
                if (se.Section.StartsWith("device", StringComparison.Ordinal))
                {
                    deviceSettings.Add(new DeviceSetting
                    {
                        DeviceId = ICPDeviceId,
                        Key = se.Name,
                        Value = se.ValueAfter
                    });
                }
                else
                {
                    // Any section that is neither stream nor device is matched against the
                    // metadata item hwids. There is no break, so every item with a matching hwid
                    // adds a setting, and a section with no match is dropped.
                    foreach (MetadataItemDefinition md in DeviceDefinitionInternal.MetadataItems)
                    {
                        if (md.Hwid.Text == se.Section)
                        {
                            metaDataSettings.Add(new MetadataSetting()
                            {
                                DeviceId = ICPDeviceId,
                                StreamId = json,
                                MetadataType = md.ReferenceId,
                                Key = se.Name,
                                Value = se.ValueAfter
                            });
                        }
                    }
                }
            }

            // The base class calls UpdateSettings every time; here the proxy is only called when
            // at least one change matched.
            if (deviceSettings.Any() || streamSettings.Any() || metaDataSettings.Any())
            {
                DriverFrameworkProxy.UpdateSettings(
                    SessionId, null, deviceSettings, streamSettings, metaDataSettings);
            }
        }

        public override string DeviceType
        {
            // The media stream compares the parent's DeviceType with "Metadata". For this device,
            // a read that returns no data is not raised as an ICPNoDataException and does not by
            // itself mark the stream Failed.
            get { return "Metadata"; }
        }
    }
}
