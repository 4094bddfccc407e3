using System;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// One PTZ control setting of a device (pan, tilt, zoom or another axis that it moves): its type id and
    /// setting name, with the moves that its control value supports.
    /// </summary>
    public class PtzSetting : DevicePtzCapabilityControl
    {
        public PtzSetting(Guid typeId, string settingName, string xml)
            : base(typeId, settingName, settingName, xml)
        {
        }

        public string TypeId
        {
            get { return CapabilityId.ToString(); }
        }

        public string SettingName
        {
            get { return CapabilityName; }
        }
    }
}
