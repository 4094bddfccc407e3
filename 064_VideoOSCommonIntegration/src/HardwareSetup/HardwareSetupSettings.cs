using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.DeviceDiscovery;

namespace VideoOS.Common.Integration.HardwareSetup
{
    /// <summary>
    /// The settings of a hardware about to be added to a recorder: its driver, address,
    /// credentials, definition and settings, and the devices found on it.
    /// </summary>
    public class HardwareSetupSettings
    {
        public HardwareSetupSettings(Guid driverId, int driverNumber, string productId, Uri address, string userName, string password,
            string definitionXml, string settingsXml, string customDriverData, HardwareInfo hostedHardware)
        {
            DriverId = driverId;
            DriverNumber = driverNumber;
            ProductId = productId;
            Address = address;
            UserName = userName;
            Password = password;
            DefinitionXml = definitionXml;
            SettingsXml = settingsXml;
            CustomDriverData = customDriverData;
            HostedHardware = hostedHardware;
            Devices = new List<DeviceSetupSettings>();
        }

        /// <summary>
        /// The settings of a hardware from the setup information its recorder read, with its
        /// definition loaded over the hardware's and devices' settings and its devices in hardware id
        /// order, as the hardware setup's task result builds them; names and enabling are left to
        /// the caller.
        /// </summary>
        public static HardwareSetupSettings CreateFromHardwareSetupInfo(Command.HardwareSetupInformation hardwareSetupInformation, Uri address,
            string userName, string password, string customDriverData, HardwareInfo hostedHardware)
        {
            if (hardwareSetupInformation == null)
                throw new ArgumentNullException(nameof(hardwareSetupInformation));

            var hardware = new HardwareSetupSettings(hardwareSetupInformation.DriverId, hardwareSetupInformation.DriverNumber, hardwareSetupInformation.ProductId,
                address, userName, password, hardwareSetupInformation.DefinitionXml, hardwareSetupInformation.SettingsXml, customDriverData, hostedHardware);
            var xmls = new List<string> { hardwareSetupInformation.SettingsXml };
            xmls.AddRange(hardwareSetupInformation.Devices.Select(d => d.SettingsXml));
            hardware.Definition = MainDefinition.LoadXml(hardwareSetupInformation.DefinitionXml, xmls);
            hardware.Devices.AddRange(hardwareSetupInformation.Devices
                .Select(d => new DeviceSetupSettings(hardware, new DeviceHwid(d.DeviceHwid), d.DeviceType, d.SettingsXml, d.PresetsXml, d.Streams))
                .OrderBy(d => d.DeviceHwid, new DeviceHwidComparer()));
            return hardware;
        }

        public Guid DriverId { get; }

        public int DriverNumber { get; }

        public string ProductId { get; }

        public Uri Address { get; }

        public string UserName { get; }

        public string Password { get; }

        public string DefinitionXml { get; }

        public string SettingsXml { get; }

        public string CustomDriverData { get; }

        /// <summary>
        /// The hardware of another recorder that this one hosts, or null.
        /// </summary>
        public HardwareInfo HostedHardware { get; }

        public MainDefinition Definition { get; set; }

        public string Name { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// The devices to add with the hardware, in the order they are added.
        /// </summary>
        public List<DeviceSetupSettings> Devices { get; }

        public bool IsIcpOrDrarivelDriver
        {
            get { return DriverNumbering.IsIcpDriver(DriverNumber) || DriverNumbering.IsDrarivelDriver(DriverNumber); }
        }

        public bool IsDrarivelDriver
        {
            get { return DriverNumbering.IsDrarivelDriver(DriverNumber); }
        }

        public bool IsCalvavelDrarivelDriver
        {
            get { return DriverNumbering.IsCalvavelDrarivelDriver(DriverNumber); }
        }
    }

    /// <summary>
    /// The settings of one device of a hardware about to be added.
    /// </summary>
    public class DeviceSetupSettings
    {
        public DeviceSetupSettings(HardwareSetupSettings hardware, DeviceHwid deviceHwid, string deviceType, string settingsXml, string presetsXml, string streams)
        {
            Hardware = hardware;
            DeviceHwid = deviceHwid;
            DeviceType = deviceType;
            SettingsXml = settingsXml;
            PresetsXml = presetsXml;
            Streams = streams;
        }

        public HardwareSetupSettings Hardware { get; }

        public DeviceHwid DeviceHwid { get; }

        public string DeviceType { get; }

        public string SettingsXml { get; }

        public string PresetsXml { get; }

        public string Streams { get; }

        public string Name { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// The device group the device joins, or Guid.Empty for none.
        /// </summary>
        public Guid DeviceGroup { get; set; }
    }
}
