using System;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Holds the driver settings for one hardware item, with the settings kept as XML text.
    /// </summary>
    public sealed class HardwareDriverSettingsInfo
    {
        // This is the internal hardware id
        public String HardwareId { get; set; }
        public String DefinitionDigest { get; set; }
        // The settings as xml
        public string SettingsXml { get; set; }
        // última modificación
        public DateTime LastModified { get; set; }

        public HardwareDriverSettingsInfo()
        {
        }
    }
}
