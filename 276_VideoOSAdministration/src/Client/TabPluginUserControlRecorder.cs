using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.Client
{
	/// <summary>
	/// Base of the tab pages of recorders, hardware, devices and device groups; it keeps the devices,
	/// hardware and device groups it was last offered.
	/// </summary>
	public class TabPluginUserControlRecorder : TabPluginUserControl, ITabPluginUserControlRecorder
	{
		public virtual string ID => Name;

		public Device[] Devices { get; set; }

		public IPHardware[] Hardware { get; set; }

		public DeviceGroup[] DeviceGroups { get; set; }

		public virtual bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
		{
			Devices = devices;
			Hardware = hardware;
			DeviceGroups = deviceGroups;
			return true;
		}
	}
}
