/*
 * Exposes one output port of a DRARIVEL hardware driver and forwards its commands to the parent's
 * shared proxy and session. Device events reach it through the parent's DeviceEvent, are filtered
 * by source id and subscription set, and are re-raised as recorder events. The last known on/off
 * state is cached in _ioState. Both the state getter and incoming events update that cache, and
 * each change raises OutputChanged. Settings changes in the Hwid section are pushed to the device
 * as one batch.
 */
namespace VideoOS.IO.Drivers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Definition;
    using VideoOS.Common.Integration.Drivers;
    using VideoOS.Common.Integration.Rule;
    using VideoOS.IO.Drivers.DriverFrameworkShared;

    public class DRARIVELDriverFrameworkOutput : OutputDevice
    {
        /// <summary>
        /// This is the cached output state. It stays Unknown until a read, a set or an event gives
        /// a value, and the getter falls back to it when the device returns no state.
        /// </summary>
        private IOState _ioState = IOState.Unknown;
        /// <summary>
        /// Proxy and session are read from the parent on every access, so they always match the
        /// parent's current connection.
        /// </summary>
        private DriverFrameworkProxy DriverFrameworkProxy
        {
            get
            {
                return (Parent as DRARIVELDriverFrameworkHardwareDriver).DriverFrameworkProxy;
            }
        }
        private int SessionId
        {
            get
            {
                DRARIVELDriverFrameworkHardwareDriver driver = Parent as DRARIVELDriverFrameworkHardwareDriver;
                return driver.SessionId;
            }
        }
        /// <summary>
        /// This is the device-side id of this output. Incoming events are matched against it, and
        /// it is passed with every proxy call.
        /// </summary>
        private string _ICPDeviceId;

        private static Dictionary<Guid, Guid> _eventMap;
        /// <summary>
        /// These two event ids only refresh the cached state in the handler and raise no event of
        /// their own.
        /// </summary>
        private static readonly Guid OutputCurrentlyActivated = new Guid("24909497-40DE-4119-96FE-F84324ACC0BE");
        private static readonly Guid OutputCurrentlyDeactivated = new Guid("74587251-EBC7-4481-9D6E-C821893AF04D");

        /// <summary>
        /// The map is built lazily on first access and maps each of the four ids to itself. Every
        /// entry is also caught by an explicit branch in the event handler.
        /// </summary>
        public static Dictionary<Guid, Guid> EventMap
        {
            get
            {
                if (_eventMap == null)
                {
                    _eventMap = new Dictionary<Guid, Guid>();
                    _eventMap.Add(BuiltInEventTypes.EventIDs.OutputActivated, BuiltInEventTypes.EventIDs.OutputActivated);
                    _eventMap.Add(BuiltInEventTypes.EventIDs.OutputDeactivated, BuiltInEventTypes.EventIDs.OutputDeactivated);
                    _eventMap.Add(OutputCurrentlyActivated, OutputCurrentlyActivated);
                    _eventMap.Add(OutputCurrentlyDeactivated, OutputCurrentlyDeactivated);
                }
                return _eventMap;
            }
        }

        /// <summary>
        /// This holds the union of EventMap keys and user-selected event keys; events outside it
        /// are ignored.
        /// </summary>
        private HashSet<Guid> _eventSubscriptions = new HashSet<Guid>();
        private Dictionary<Guid, Guid> _userSelectedEvents = new Dictionary<Guid, Guid>();

        /// <summary>
        /// The handler is attached before _ICPDeviceId and the event tables are filled. The parent
        /// must be a DRARIVELDriverFrameworkHardwareDriver or the ParentHardware cast throws.
        /// </summary>
        public DRARIVELDriverFrameworkOutput(Guid deviceId, HardwareDriverBase parent, DeviceDefinition deviceDefinition, string settingsXml, string tag)
            : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            if (deviceDefinition == null)
            {
                throw new ArgumentNullException("deviceDefinition");
            }
            ParentHardware.DeviceEvent += new EventHandler<DriverFrameworkShared.DriverEvent>(_hardwareDriver_DeviceEvent);

            _ICPDeviceId = Settings.Get(Definition.Hwid.Text, "DeviceID");

            _userSelectedEvents = ParentHardware.BuildDeviceEventMap(deviceDefinition);
            _eventSubscriptions.UnionWith(EventMap.Keys);
            _eventSubscriptions.UnionWith(_userSelectedEvents.Keys);
        }

        #region Overrides

        /// <summary>
        /// Only changes in the Hwid section are forwarded, all in one UpdateSettings call. Nothing
        /// is sent when no such change exists or the proxy is null.
        /// </summary>
        protected override void OnSettingsChanged(SettingChangedEventData[] events)
        {
            if (events != null)
            {
                var newSettings = new List<DeviceSetting>();
                foreach (var e in events)
                {
                    if (e.Section == Hwid.Text)
                    {
                        newSettings.Add(new DeviceSetting { DeviceId = _ICPDeviceId, Key = e.Name, Value = e.ValueAfter });
                    }
                }

                if (DriverFrameworkProxy != null && newSettings.Count > 0)
                {
                    DriverFrameworkProxy.UpdateSettings(SessionId, null, newSettings, null, null);
                }
            }
        }

        public override bool TriggerSupported
        {
            get { return Definition.Base.outputsettings != null && Definition.Base.outputsettings.triggersupported; }
        }


        public override bool SetStateSupported
        {
            get { return Definition.Base.outputsettings != null && Definition.Base.outputsettings.setstatesupported; }
        }

        /// <summary>
        /// Each read asks the device. A null answer keeps the previous cached value, so a device
        /// that cannot report returns the last known state.
        /// </summary>
        public override IOState State
        {
            [DebuggerStepThrough]
            get
            {
                bool? outputState = DriverFrameworkProxy.GetOutputState(SessionId, _ICPDeviceId);
                if (outputState.HasValue == true)
                {
                    _ioState = outputState.Value ? IOState.Activated : IOState.Deactivated;
                }
                return _ioState;
            }
            // The setter throws NotSupportedException unless the definition allows setting the
            // state.
            set
            {
                if (SetStateSupported == false)
                {
                    throw new NotSupportedException("The device does not support setting the state");
                }
                switch (value)
                {
                    // Unknown only resets the cache; nothing is sent to the device.
                    case IOState.Unknown:
                        _ioState = IOState.Unknown;
                        break;

                    case IOState.Activated:
                        {
                            // The cache is updated only after the proxy call returns, so a
                            // throwing call leaves it unchanged.
                            DriverFrameworkProxy.SetOutputActivated(SessionId, _ICPDeviceId, true);
                            _ioState = IOState.Activated;
                        }
                        break;

                    case IOState.Deactivated:
                        {
                            DriverFrameworkProxy.SetOutputActivated(SessionId, _ICPDeviceId, false);
                            _ioState = IOState.Deactivated;
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        private DRARIVELDriverFrameworkHardwareDriver ParentHardware
        {
            get
            {
                return (DRARIVELDriverFrameworkHardwareDriver)Parent;
            }
        }

        /// <summary>
        /// A duration of 0 is passed for the parameterless trigger.
        /// </summary>
        public override void Trigger()
        {
            DriverFrameworkProxy.TriggerOutput(SessionId, _ICPDeviceId, 0);
        }

        public override void Trigger(long duration)
        {
            // The long duration is narrowed with an int cast before it is sent.
            DriverFrameworkProxy.TriggerOutput(SessionId, _ICPDeviceId, (int)duration);
        }
        private void _hardwareDriver_DeviceEvent(object sender, DriverEvent e)
        {
            if (!_ICPDeviceId.Equals(e.SourceId))
            {
                return;
            }

            if (!_eventSubscriptions.Contains(e.EventId))
            {
                return;
            }

            EventMetaDataCollection eventMetaDataCollection = new EventMetaDataCollection();
            if (e.Metadata != null)
            {
                foreach (var eventKey in e.Metadata.Keys)
                {
                    eventMetaDataCollection.SetMetadataAsString(eventKey, e.Metadata[eventKey]);
                }
            }

            // The state before the event is kept so that a change can be detected and reported
            // after the branches below.
            IOState savedOutputState = _ioState;

            if (e.EventId == BuiltInEventTypes.EventIDs.OutputActivated)
            {
                // The recorder event is raised before the cache is updated. A handler reading
                // _ioState during this event therefore still sees the old value.
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, DriverEventDefinitions.OutputActivatedEventID, false, null, eventMetaDataCollection));
                _ioState = IOState.Activated;
            }
            else if (e.EventId == BuiltInEventTypes.EventIDs.OutputDeactivated)
            {
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, DriverEventDefinitions.OutputDeactivatedEventID, false, null, eventMetaDataCollection));
                _ioState = IOState.Deactivated;
            }
            else if (e.EventId == OutputCurrentlyActivated)
            {
                _ioState = IOState.Activated;
            }
            else if (e.EventId == OutputCurrentlyDeactivated)
            {
                _ioState = IOState.Deactivated;
            }
            else
            {
                // Events that are neither output activation nor deactivation are re-raised under
                // their mapped id when a mapping exists.
                Guid newEventId;
                if (EventMap.TryGetValue(e.EventId, out newEventId))
                {
                    OnDeviceDriverEvent(this, new DriverEventArgs(Id, newEventId, false, null, eventMetaDataCollection));
                }
                else if (_userSelectedEvents.TryGetValue(e.EventId, out newEventId))
                {
                    OnDeviceDriverEvent(this, new DriverEventArgs(Id, newEventId, false, null, eventMetaDataCollection));
                }
            }

            // OutputChanged is raised only when the cached state actually moved. For example,
            // cached Deactivated plus OutputActivated raises OutputActivated and then
            // OutputChanged with OutputState true, while a repeated OutputActivated raises only
            // the first event. The metadata collection is reused, so OutputChanged carries the
            // event's metadata plus OutputState.
            if (_ioState != savedOutputState)
            {
                eventMetaDataCollection.SetMetadataAsBool(WellKnownMetaDataNames.OutputState, _ioState == IOState.Activated);
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, DriverEventDefinitions.OutputChangedEventID, false, null, eventMetaDataCollection));
            }
        }



        /// <summary>
        /// The command and parameter go to the device unchanged, and the device's reply string is
        /// returned as is.
        /// </summary>
        public override string CustomCommandWithResponse(string command, string parameter)
        {
            return DriverFrameworkProxy.DriverCommand(SessionId, _ICPDeviceId, command, parameter);
        }
    }
}
