using System;

using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Rule;
using VideoOS.ICPDriver.Proxies;
using static VideoOS.ICPDriver.Proxies.Central;
using VideoOS.Platform.Primitives;
using VideoOS.Toolkit;
using NotSupportedException = System.NotSupportedException;

namespace VideoOS.IO.Drivers
{
	/// <summary>
	/// Controls a physical device.
	/// It handles all communications between the driver and the device.
	/// It enables a user to control and retrieve data from a device.
	/// </summary>
	public class ICPInputDeviceDriver : InputDevice
	{
		private IOState _state;

        internal Guid ICPDeviceId { get; private set; }

		/// <summary>
		/// Create instance of device driver
		/// </summary>
		/// <param name="deviceId">The guid that identifies the device instance.</param>
		/// <param name="parent">The parent driver.</param>
		/// <param name="deviceDefinition">The definition object which contains all definitions for the device driver.</param>
		/// <param name="settingsXml">The settings for the device.</param>
		/// <param name="tag">The tag that may contain any custom defined data.</param>
		public ICPInputDeviceDriver(Guid deviceId, HardwareDriverBase parent, DeviceDefinition deviceDefinition, string settingsXml, string tag)
			: base(deviceId, parent, deviceDefinition, settingsXml, tag)
		{
            ICPDeviceId = new Guid(Settings.Get(Definition.Hwid.Text, "DeviceID"));

            ((ICPHardwareDriver)Parent).DeviceEvent += _hardwareDriver_DeviceEvent;
		}

		/// <summary>
		/// Used to get the Device Type of this instance.
		/// </summary>
		public override string DeviceType
		{
			get { return "Input"; }
		}

		/// <summary>
		/// Gets the current state of the device.
		/// </summary>
		public override IOState State
		{
			get { return _state; }
		}

		private void _hardwareDriver_DeviceEvent(object sender, DeviceEventArgs e)
		{
			// Only PIR element events are handled; every other device type raised by the parent
			// hardware driver is ignored here.
			if (e.Device.DeviceType != VideoOS.ICPDriver.Proxies.Central.DeviceType.PirElement) return;

			Guid ePIRDeviceId = new Guid(e.Device.GuidId);
			// Events are matched by the DeviceID from settings, so several input drivers on one
			// hardware each react only to their own sensor.
			if (!ePIRDeviceId.Equals(ICPDeviceId)) return;

			switch (e.Status)
			{
				// Only an external event activates the input; all other statuses are dropped
				// without raising anything.
				case DeviceStatus.ExternalEvent:
					ActivateInput(e.Time);
					break;
				default: return;
			}
		}

		/// <summary>
		/// Raises InputActivated and then InputChanged, both carrying the same trigger time
		/// metadata so the two events report the event time from the server, not the time they were
		/// handled.
		/// </summary>
		private void ActivateInput(DateTime time)
		{
			var metadata = ICPUtility.CreateTriggerTimeMetadata(time);
			OnDeviceDriverEvent(this, new DriverEventArgs(Id, DriverEventDefinitions.InputActivatedEventID, false, null, metadata));

			// _state is set to activated before InputChanged is raised, so the event and State agree.
			_state = IOState.Activated;
			OnDeviceDriverEvent(this, new DriverEventArgs(Id, DriverEventDefinitions.InputChangedEventID, false, _state, metadata));

		}

        public override string CustomCommandWithResponse(string command, string parameter)
        {
            throw new NotSupportedException("Device does not support this command.");
        }
	}
}
