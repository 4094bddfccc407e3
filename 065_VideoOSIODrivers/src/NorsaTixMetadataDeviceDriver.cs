/*
 * A metadata device driver that forwards selected hardware events for its own device as driver
 * events, and hands out media browsers over its recorded metadata.
 */
using System;
using System.Collections.Generic;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;

using VideoOS.Platform;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers
{
    public class NorsaTixMetadataDeviceDriver : NorsaTixMediaDeviceDriverBase, IMetadata, IBrowseMedia
    {
        /// <summary>
        /// Created on first access to EventMap, without locking. Only the three listed event IDs
        /// are forwarded; all others are ignored.
        /// </summary>
        private static Dictionary<Guid, Guid> _eventMap;

        public static Dictionary<Guid, Guid> EventMap
        {
            get
            {
                if (_eventMap == null)
                {
                    _eventMap = new Dictionary<Guid, Guid>();
                    _eventMap.Add(BuiltInEventTypes.EventIDs.FeedOverflowStarted, BuiltInEventTypes.EventIDs.FeedOverflowStartedDriver);
                    _eventMap.Add(BuiltInEventTypes.EventIDs.FeedOverflowStopped, BuiltInEventTypes.EventIDs.FeedOverflowStoppedDriver);
                    _eventMap.Add(BuiltInEventTypes.EventIDs.DeviceSettingsChanged, BuiltInEventTypes.EventIDs.DeviceSettingsChangedDriver);
                }
                return _eventMap;
            }
        }

        /// <summary>
        /// The parent must be a NorsaTixHardwareDriver, otherwise the cast throws. Every instance
        /// subscribes to the parent's device events.
        /// </summary>
        public NorsaTixMetadataDeviceDriver(Guid deviceId,
            HardwareDriverBase parent, DeviceDefinition deviceDefinition, string settingsXml, string tag) :
            base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            ((NorsaTixHardwareDriver)Parent).DeviceEvent += new EventHandler<ICPEventEventArgs>(_hardwareDriver_DeviceEvent);
        }

        void _hardwareDriver_DeviceEvent(object sender, ICPEventEventArgs e)
        {
            // The hardware raises events for all its devices, so events from other source IDs are
            // dropped.
            if (!ICPDeviceId.Equals(e.SourceId))
                return;
            Guid eventId;
            if (EventMap.TryGetValue(e.EventId, out eventId))
            {
                OnDeviceDriverEvent(this,
                    new DriverEventArgs(Id, eventId, false, null, e.Metadata));
            }
        }

        public override string DeviceType { [System.Diagnostics.DebuggerStepThrough] get { return "Metadata"; } }

        protected override Guid ItemKind
        {
            get { return Kind.Metadata; }
        }

        /// <summary>
        /// Passes the requested data types on to CreateMediaBrowser.
        /// </summary>
        public IDriverMediaStorageReader GetMediaBrowser(RequestMediaDataType[] mediaDataType)
        {
            return CreateMediaBrowser(mediaDataType);
        }
    }
}
