using System;
using System.Collections.Generic;
using System.Diagnostics;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Rule;
using VideoOS.IO.Drivers.DriverFrameworkShared;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Forwards driver events for one microphone from the hardware driver to the server, mapping
    /// event IDs through EventMap or the user-selected events.
    /// </summary>
    public class DRARIVELDriverFrameworkAudioInput : DRARIVELDriverFrameworkMediaDeviceDriverBase, IMicrophone
    {
        // Events included in ICP but not in DRARIVEL
        private static Dictionary<Guid, Guid> _eventMap = null;

        /// <summary>
        /// Built lazily on first access and shared by all instances; the check-then-create step is
        /// not locked.
        /// </summary>
        public static Dictionary<Guid, Guid> EventMap
        {
            get
            {
                if (_eventMap == null)
                {
                    _eventMap = new Dictionary<Guid, Guid>();

                    // Byte overflow
                    _eventMap.Add(BuiltInEventTypes.EventIDs.FeedOverflowStarted, BuiltInEventTypes.EventIDs.FeedOverflowStartedDriver);
                    // Each key is the event ID from the driver side and each value is the ID
                    // raised to the server.
                    _eventMap.Add(BuiltInEventTypes.EventIDs.FeedOverflowStopped, BuiltInEventTypes.EventIDs.FeedOverflowStoppedDriver);

                    _eventMap.Add(BuiltInEventTypes.EventIDs.DeviceSettingsChanged, BuiltInEventTypes.EventIDs.DeviceSettingsChangedDriver);
                }

                return _eventMap;
            }
        }

        private HashSet<Guid> _eventSubscriptions = new HashSet<Guid>();

        private Dictionary<Guid, Guid> _userSelectedEvents = new Dictionary<Guid, Guid>();


        public DRARIVELDriverFrameworkAudioInput(Guid deviceId, // Device ID
            HardwareDriverBase parent, // Parent
            DeviceDefinition deviceDefinition, // Device definition
            string settingsXml, // Device settings
            string tag = null // "Theirs" id i.e. the camera id, input number or whatever their internal reference to the device is
        ) : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            // Input validation
            if (deviceDefinition == null)
                throw new ArgumentNullException("deviceDefinition");

            ((DRARIVELDriverFrameworkHardwareDriver)Parent).DeviceEvent += _hardwareDriver_DeviceEvent;

            // Declare supported events from preconfigured list
            _userSelectedEvents = ((DRARIVELDriverFrameworkHardwareDriver)Parent).BuildDeviceEventMap(deviceDefinition);
            // The subscription set is the union of the fixed map and the events from the device
            // definition. An ID found in both resolves through EventMap first.
            _eventSubscriptions.UnionWith(EventMap.Keys);
            _eventSubscriptions.UnionWith(_userSelectedEvents.Keys);
        }


        /// <summary>
        /// Runs for every event the parent raises. Three filters apply before anything is
        /// forwarded: the source must be this device, the event must be subscribed, and the device
        /// must not be stopped.
        /// </summary>
        private void _hardwareDriver_DeviceEvent(object sender, DriverEvent e)
        {
            // Event relevancy check
            if (ICPDeviceId.Equals(e.SourceId) == false)
                return; // Ignore events for other devices

            if (_eventSubscriptions.Contains(e.EventId) == false)
                return; // Ignore events if we are not subscribing to them

            if (DeviceState == InternalState.Stopped)
                return; // Ignore events as driver not running anyway

            // Collect meta data if any
            EventMetaDataCollection metaDataCollection = new EventMetaDataCollection();
            // Metadata is optional; with none, an empty collection is sent.
            if (e.Metadata != null)
                foreach (var s in e.Metadata.Keys)
                    metaDataCollection.SetMetadataAsString(s, e.Metadata[s]);

            // Forward mapped device events
            Guid drarivelDeviceEventId;
            // Reads the backing field directly. That field is non-null here because the
            // constructor already touched EventMap.
            if (_eventMap.TryGetValue(e.EventId, out drarivelDeviceEventId))
            {
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, drarivelDeviceEventId, metaData : metaDataCollection));
            }
            else if (_userSelectedEvents.TryGetValue(e.EventId, out drarivelDeviceEventId))
            {
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, drarivelDeviceEventId, metaData: metaDataCollection));
            }
        }


        /// <summary>
        /// Returns descriptive text about the specific type of device
        /// </summary>
        public override string DeviceType
        {
            [DebuggerStepThrough]
            get { return "AudioInput"; }
        }
    }
}
