using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Common.Integration.Communication
{
	/// <summary>
    /// DTO-class for <see cref="DeviceSetupInformation"/>.
    /// </summary>
    [Serializable]
    public class DeviceSetupInformationDto
    {
		/// <summary>
		/// All five fields are strings copied one-to-one; no XML is parsed or checked here.
		/// </summary>
		public string DeviceHwid;

		public string DeviceType;

		public string SettingsXml;

		public string PresetsXml;

		public string Streams;

		// ReSharper disable once UnusedMember.Global
		/// <summary>
		/// Create a <see cref="DeviceSetupInformationDto"/> -object from a <see cref="DeviceSetupInformation"/> -object.
		/// </summary>
		public static DeviceSetupInformationDto Create(DeviceSetupInformation deviceSetupInformation)
        {
			if (deviceSetupInformation == null)
				throw new ArgumentNullException("deviceSetupInformation");

            DeviceSetupInformationDto deviceSetupInformationDto = new DeviceSetupInformationDto();
            deviceSetupInformationDto.DeviceHwid = deviceSetupInformation.DeviceHwid;
			deviceSetupInformationDto.DeviceType = deviceSetupInformation.DeviceType;
            deviceSetupInformationDto.SettingsXml = deviceSetupInformation.SettingsXml;
            deviceSetupInformationDto.PresetsXml = deviceSetupInformation.PresetsXml;
            deviceSetupInformationDto.Streams = deviceSetupInformation.Streams;
            return deviceSetupInformationDto;
        }

		// ReSharper disable once UnusedMember.Global
		/// <summary>
		/// Create a <see cref="DeviceSetupInformation"/> -object from a <see cref="DeviceSetupInformationDto"/> -object.
		/// </summary>
		public static DeviceSetupInformation CreateDeviceSetupInformation(DeviceSetupInformationDto deviceSetupInformationDto)
        {
			if (deviceSetupInformationDto == null)
				throw new ArgumentNullException("deviceSetupInformationDto");

			// Constructor order is hardware id, type, settings, presets, streams; swapping two
			// strings would go unnoticed at compile time.
			DeviceSetupInformation deviceSetupInformation = new DeviceSetupInformation(deviceSetupInformationDto.DeviceHwid, deviceSetupInformationDto.DeviceType,  deviceSetupInformationDto.SettingsXml, deviceSetupInformationDto.PresetsXml, deviceSetupInformationDto.Streams);
            return deviceSetupInformation;
        }
    }

    /// <summary>
    /// Collection of <see cref="DeviceSetupInformationDto"/>.
    /// </summary>
    [Serializable]
    public class DeviceSetupInformationCollectionDto : List<DeviceSetupInformationDto>
    {
    }
}
