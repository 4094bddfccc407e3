using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Rule;
using VideoOS.IO.Drivers.DriverFrameworkShared;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Digital input device. It tracks Triggered or Inactive state from driver events and passes
    /// custom commands to the worker process.
    /// </summary>
    public class DRARIVELDriverFrameworkInput : InputDevice
    {
        private IOState _state;

        // Events included in ICP but not in DRARIVEL
        private static Dictionary<Guid, Guid> _eventMap = null;

        // Events best not included in DRARIVEL due to potentially flooding
        private static readonly Guid InputCurrentlyActivated = new Guid("04FF7F04-E0CA-4749-B558-C7D340B140C3");
        /// <summary>
        /// These two IDs report the current level only. They update State without the Activated and
        /// Deactivated events, so periodic reports do not flood the event log.
        /// </summary>
        private static readonly Guid InputCurrentlyDeactivated = new Guid("0FB72736-0AFC-44B3-A817-6E208393BAAB");


        /// <summary>
        /// Both properties assume Parent is a DRARIVELDriverFrameworkHardwareDriver; any other parent
        /// gives a NullReferenceException when they are used.
        /// </summary>
        private int SessionId => (Parent as DRARIVELDriverFrameworkHardwareDriver).SessionId;

        private IDriverFrameworkProxy DriverFrameworkProxy => (Parent as DRARIVELDriverFrameworkHardwareDriver).DriverFrameworkProxy;

        private string _ICPDeviceId;

        public static Dictionary<Guid, Guid> EventMap
        {
            get
            {
                if (_eventMap == null)
                {
                    _eventMap = new Dictionary<Guid, Guid>();

                    // Input IDs map to themselves. Their presence here makes them subscribed,
                    // while the explicit branches in the handler decide what is actually raised.
                    _eventMap.Add(BuiltInEventTypes.EventIDs.InputActivated, BuiltInEventTypes.EventIDs.InputActivated);
                    _eventMap.Add(BuiltInEventTypes.EventIDs.InputDeactivated, BuiltInEventTypes.EventIDs.InputDeactivated);

                    _eventMap.Add(InputCurrentlyActivated, InputCurrentlyActivated);
                    _eventMap.Add(InputCurrentlyDeactivated, InputCurrentlyDeactivated);
                }

                return _eventMap;
            }
        }

        private HashSet<Guid> _eventSubscriptions = new HashSet<Guid>();

        private Dictionary<Guid, Guid> _userSelectedEvents = new Dictionary<Guid, Guid>();


        public DRARIVELDriverFrameworkInput(Guid deviceId, // Device ID
            HardwareDriverBase parent, // Parent
            DeviceDefinition deviceDefinition, // Device definition
            string settingsXml, // Device settings
            string tag = null // "Theirs" id i.e. the camera id, input number or whatever their internal reference to the device is
        ) : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            // Input Validation
            if (deviceDefinition == null)
                throw new ArgumentNullException("deviceDefinition");

            ((DRARIVELDriverFrameworkHardwareDriver)Parent).DeviceEvent += _hardwareDriver_DeviceEvent;

            // The driver-side device ID is read once from settings and used both to filter
            // incoming events and to address commands. If it is null, the event handler throws on
            // Equals.
            _ICPDeviceId = Settings.Get(Definition.Hwid.Text, "DeviceID");

            // Declare supported events from preconfigured list
            _userSelectedEvents = ((DRARIVELDriverFrameworkHardwareDriver)Parent).BuildDeviceEventMap(deviceDefinition);
            _eventSubscriptions.UnionWith(EventMap.Keys);
            _eventSubscriptions.UnionWith(_userSelectedEvents.Keys);
        }

        /// <summary>
        /// Returns descriptive text about the specific type of device
        /// </summary>
        public override string DeviceType {
            [DebuggerStepThrough]
            get { return "Input"; }
        }

        /// <summary>
        /// Return the state of the device.
        /// </summary>
        public override IOState State
        {
            get { return _state; }
        }

	    /// <summary>
	    /// The order matters for activation events: Activated or Deactivated is raised first, then
	    /// _state is updated, then InputChanged carries the new state.
	    /// </summary>
	    private void _hardwareDriver_DeviceEvent(object sender, DriverEvent e)
        {
            // Event relevancy check
            if (_ICPDeviceId.Equals(e.SourceId) == false)
                return; // Ignore events for other devices

            if (_eventSubscriptions.Contains(e.EventId) == false)
                return; // Ignore events if we are not subscribing to them

            if (DeviceState == InternalState.Stopped)
                return; // Ignore events as driver not running anyway

            // Build meta data if any
            EventMetaDataCollection metaDataCollection = new EventMetaDataCollection();
            if (e.Metadata != null)
                foreach (var s in e.Metadata.Keys)
                    metaDataCollection.SetMetadataAsString(s, e.Metadata[s]);

            // Forward triggered/deactivated events and switch state
            if (e.EventId == BuiltInEventTypes.EventIDs.InputActivated)
            {
                // With metadata attached, a real edge raises two events, InputActivated and then
                // InputChanged with value Triggered.
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, BuiltInEventTypes.EventIDs.InputActivated, metaData: metaDataCollection));

                _state = IOState.Triggered;
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, BuiltInEventTypes.EventIDs.InputChanged, value: _state, metaData: metaDataCollection));
            }
            else if (e.EventId == BuiltInEventTypes.EventIDs.InputDeactivated)
            {
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, BuiltInEventTypes.EventIDs.InputDeactivated, metaData: metaDataCollection));

                _state = IOState.Inactive;
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, BuiltInEventTypes.EventIDs.InputChanged, value: _state, metaData: metaDataCollection));
            }
            // Forward current trigger/deactivated state (but don't create event log)
            else if (e.EventId == InputCurrentlyActivated)
            {
                _state = IOState.Triggered;
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, BuiltInEventTypes.EventIDs.InputChanged, value: _state, metaData: metaDataCollection));
            }
            else if (e.EventId == InputCurrentlyDeactivated)
            {
                _state = IOState.Inactive;
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, BuiltInEventTypes.EventIDs.InputChanged, value: _state, metaData: metaDataCollection));
            }
            // Forward mapped device events
            else
            {
                Guid drarivelDeviceEventId;
                // Only events outside the four input IDs reach this branch.
                if (_eventMap.TryGetValue(e.EventId, out drarivelDeviceEventId))
                {
                    OnDeviceDriverEvent(this, new DriverEventArgs(Id, drarivelDeviceEventId, metaData: metaDataCollection));
                }
                else if (_userSelectedEvents.TryGetValue(e.EventId, out drarivelDeviceEventId))
                {
                    OnDeviceDriverEvent(this, new DriverEventArgs(Id, drarivelDeviceEventId, metaData: metaDataCollection));
                }
            }
        }

        #region Public driver API

        /// <summary>
        /// Send a custom command to the *single* device.
        /// </summary>
        /// <param name="command">Custom command</param>
        /// <param name="parameter">Optional parameter (string - may be null)</param>
        /// <returns>Optional response (string - may be null)</returns>
        public override string CustomCommandWithResponse(string command, string parameter)
        {
            // The command goes to the device's own driver ID within this session, and the driver's
            // reply is returned unchanged.
            return DriverFrameworkProxy.DriverCommand(SessionId, _ICPDeviceId, command, parameter);
        }

        #endregion
    }
}
