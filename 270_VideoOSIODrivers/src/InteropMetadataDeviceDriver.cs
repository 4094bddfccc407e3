/*
 * Metadata device driver that adds nothing beyond the shared media base except the IMetadata role
 * and its device type.
 */
using System;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.IO.Drivers
{
	[InteropMetadataDevice]
	public class InteropMetadataDeviceDriver : InteropMediaDeviceDriverBase, IMetadata
	{
		public InteropMetadataDeviceDriver(Guid deviceId, HardwareDriverBase parent, DeviceDefinition deviceDefinition, string settingsXml, string tag)
			: base(deviceId, parent, deviceDefinition, settingsXml, tag)
		{
		}

		public override string DeviceType => "Metadata";
	}
}
