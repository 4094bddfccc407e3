using VideoOS.Common.Integration.HardwareSetup;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// What a row of the hardware detection wizard's naming grid stands for: a hardware, one of its
    /// devices, or the separator above a hardware. TemplateName is the name the naming template gave
    /// last, so that a name still equal to it follows a new template.
    /// </summary>
    internal class NamingRowInfo
    {
        public NamingRowInfo(HardwareSetupSettings hardwareInfo, DeviceSetupSettings deviceInfo)
        {
            HardwareInfo = hardwareInfo;
            DeviceInfo = deviceInfo;
            TemplateName = deviceInfo != null ? deviceInfo.Name : hardwareInfo.Name;
        }

        public HardwareSetupSettings HardwareInfo { get; private set; }

        public DeviceSetupSettings DeviceInfo { get; private set; }

        public string TemplateName { get; set; }

        public bool IsHardwareSeparator { get; set; }

        public bool IsDevice
        {
            get { return DeviceInfo != null; }
        }

        public bool IsHardware
        {
            get { return DeviceInfo == null && !IsHardwareSeparator; }
        }
    }
}
