/*
 * Wraps a device's PTZ settings node from the driver schema. Hwid reads and writes the hwid text
 * inside the node's capabilities. Capabilities builds its collection from the same capabilities
 * once, under a lock with a second check, and then returns that cached object.
 */
using System;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.Common.Integration.Definition
{
	public class DevicePtzSettings
	{
		private MainDefinition mainDefinition;
		private Schema.deviceptzsettingsType ptzSettings;

		private CapabilitiesCollection capabilities;

		public MainDefinition MainDefinition { get { return mainDefinition; } }
		public Schema.deviceptzsettingsType Base { get { return ptzSettings; } }

		/// <summary>
		/// Internal constructor; DeviceDefinition.PtzSettings creates and caches one instance per
		/// device definition.
		/// </summary>
		internal DevicePtzSettings(MainDefinition mainDefinition, Schema.deviceptzsettingsType ptzSettings)
		{
			this.mainDefinition = mainDefinition;
			this.ptzSettings = ptzSettings;
		}

		public DevicePtzHwid Hwid
		{
			get { return new DevicePtzHwid(ptzSettings.capabilities.hwid); }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				ptzSettings.capabilities.hwid = value.Text;
			}
		}
		public CapabilitiesCollection Capabilities
		{
			get
			{
				if (capabilities != null)
					return capabilities;
				lock (this)
				{
					if (capabilities != null)
						return capabilities;
					capabilities = new CapabilitiesCollection(mainDefinition, ptzSettings.capabilities);
					return capabilities;
				}
			}
		}
	}
}
