/*
 * Wraps the hardware-level PTZ settings node. Enabled reads and writes the node's flag directly,
 * so setting it changes the schema data that HardwareDefinition.IsPtzEnabledVideoServer reads.
 * Hwid maps to the hwid text in the node's capabilities, and Capabilities is built once from those
 * capabilities under a lock and then cached.
 */
using System;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.Common.Integration.Definition
{
	public class HardwarePtzSettings
	{
		private MainDefinition mainDefinition;
		private Schema.hardwareptzsettingsType ptzSettings;

		private CapabilitiesCollection capabilities;

		public MainDefinition MainDefinition { get { return mainDefinition; } }
		public Schema.hardwareptzsettingsType Base { get { return ptzSettings; } }
		
		public bool Enabled { get { return ptzSettings.enabled; } set { ptzSettings.enabled = value; } }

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

		/// <summary>
		/// Internal constructor; HardwareDefinition.PtzSettings creates and caches one instance.
		/// </summary>
		internal HardwarePtzSettings(MainDefinition mainDefinition, Schema.hardwareptzsettingsType ptzSettings)
		{
			this.mainDefinition = mainDefinition;
			this.ptzSettings = ptzSettings;
		}

		public HardwarePtzHwid Hwid
		{
			get { return new HardwarePtzHwid(ptzSettings.capabilities.hwid); }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				ptzSettings.capabilities.hwid = value.Text;
			}
		}
	}
}
