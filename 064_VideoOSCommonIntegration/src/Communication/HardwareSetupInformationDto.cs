/*
 * Converts hardware setup information, including its list of device setups, to a serializable DTO
 * and back. The hardware-level values are copied one to one. Each device is converted through
 * DeviceSetupInformationDto's own Create and CreateDeviceSetupInformation, keeping the list order.
 * All properties have private setters, so code outside this class cannot change a filled DTO.
 */
using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Common.Integration.Communication
{
	/// <summary>
    /// DTO-class for <see cref="HardwareSetupInformation"/>.
    /// </summary>
    [Serializable]
    public class HardwareSetupInformationDto
    {
        public Guid DriverId { get; private set; }

		public string DefinitionXml { get; private set; }

		public string SettingsXml { get; private set; }

		public string ProductId { get; private set; }

		public int DriverNumber { get; private set; }

		public DeviceSetupInformationCollectionDto DeviceSetupInformations { get; private set; }

		// ReSharper disable once UnusedMember.Global
		/// <summary>
		/// Create a <see cref="HardwareSetupInformationDto"/> -object from a <see cref="HardwareSetupInformation"/> -object.
		/// </summary>
		public static HardwareSetupInformationDto Create(HardwareSetupInformation hardwareSetupInformation)
        {
            if (hardwareSetupInformation == null)
				throw new ArgumentNullException("hardwareSetupInformation");

            HardwareSetupInformationDto hardwareSetupInformationDto = new HardwareSetupInformationDto();
            hardwareSetupInformationDto.DriverId = hardwareSetupInformation.DriverId;
            hardwareSetupInformationDto.DefinitionXml = hardwareSetupInformation.DefinitionXml;
            hardwareSetupInformationDto.SettingsXml = hardwareSetupInformation.SettingsXml;
            hardwareSetupInformationDto.ProductId = hardwareSetupInformation.ProductId;
            hardwareSetupInformationDto.DriverNumber = hardwareSetupInformation.DriverNumber;
            // The collection is always created, so hardware with no devices gives an empty
            // collection, never null.
            hardwareSetupInformationDto.DeviceSetupInformations = new DeviceSetupInformationCollectionDto();
            foreach (DeviceSetupInformation deviceSetupInformation in hardwareSetupInformation.Devices)
            {
                // DeviceSetupInformationDto.Create throws ArgumentNullException on a null device
                // entry, which aborts the whole conversion.
                var deviceSetupInformationDto = DeviceSetupInformationDto.Create(deviceSetupInformation);
                hardwareSetupInformationDto.DeviceSetupInformations.Add(deviceSetupInformationDto);
            }
            return hardwareSetupInformationDto;
        }

		// ReSharper disable once UnusedMember.Global
		/// <summary>
		/// Create a <see cref="HardwareSetupInformation"/> -object from a <see cref="HardwareSetupInformationDto"/> -object.
		/// </summary>
		public static HardwareSetupInformation CreateHardwareSetupInformation(HardwareSetupInformationDto hardwareSetupInformationDto)
        {
            if (hardwareSetupInformationDto == null)
				throw new ArgumentNullException("hardwareSetupInformationDto");

            // The five scalar values go to the constructor in this order: DriverId, DefinitionXml,
            // SettingsXml, ProductId, DriverNumber.
            HardwareSetupInformation hardwareSetupInformation = new HardwareSetupInformation(hardwareSetupInformationDto.DriverId, hardwareSetupInformationDto.DefinitionXml, hardwareSetupInformationDto.SettingsXml, hardwareSetupInformationDto.ProductId, hardwareSetupInformationDto.DriverNumber);
            // If DeviceSetupInformations is null, this foreach throws NullReferenceException;
            // Create never produces a null collection.
            foreach (DeviceSetupInformationDto deviceSetupInformationDto in hardwareSetupInformationDto.DeviceSetupInformations)
            {
                DeviceSetupInformation deviceSetupInformation = DeviceSetupInformationDto.CreateDeviceSetupInformation(deviceSetupInformationDto);
                // Devices are added to the collection the new object exposes, so the constructor
                // must leave Devices ready for Add.
                hardwareSetupInformation.Devices.Add(deviceSetupInformation);
            }
            return hardwareSetupInformation;
        }
    }
}
