using System;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model
{
    /// <summary>
    /// One hardware as the firmware update wizard lists it (this wizard's own copy; the password wizard has
    /// another). The firmware file is chosen later in the wizard.
    /// </summary>
    public class HardwareObjectDetails
    {
        public HardwareObjectDetails(
            Guid id, Guid recorderId, string name, string recorderName, string address,
            string manufacturer, string modelName, string macAddress, string userId,
            string firmwareFilePath, FirmwareUpdateUnsupportedReason? firmwareUpdateUnsupportedReason)
        {
            Id = id;
            RecorderId = recorderId;
            Name = name;
            RecorderName = recorderName;
            Address = address;
            Manufacturer = manufacturer;
            ModelName = modelName;
            MacAddress = macAddress;
            UserId = userId;
            FirmwareFilePath = firmwareFilePath;
            FirmwareUpdateUnsupportedReason = firmwareUpdateUnsupportedReason;
        }

        public Guid Id { get; }
        public Guid RecorderId { get; }
        public string Name { get; }
        public string RecorderName { get; }
        public string Address { get; }
        public string Manufacturer { get; }
        public string ModelName { get; }
        public string MacAddress { get; }
        public string UserId { get; }
        public string FirmwareFilePath { get; set; }
        public FirmwareUpdateUnsupportedReason? FirmwareUpdateUnsupportedReason { get; }

        /// <summary>Set once the hardware's firmware was updated in this wizard (a new selection leaves it out).</summary>
        public bool FirmwareUpdateSucceeded { get; set; }
    }
}
