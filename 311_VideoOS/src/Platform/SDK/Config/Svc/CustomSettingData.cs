/*
 * Holds a settable copy of an ICustomSettingData's version and XML. The copying constructor reads
 * both values once and shares the XmlNode reference rather than cloning it. The parameterless
 * constructor leaves 0 and null.
 */
using System.Xml;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Config.Svc
{
    /// <summary>
    /// Copy of CustomSettingData for the Add-On Designer.
    /// </summary>
    
    public class CustomSettingData
    {
        public int DataVersion { get; set; }

        public XmlNode CustomSettingDataXml { get; set; }

        public CustomSettingData(ICustomSettingData customSettingData)
        {
            DataVersion = customSettingData.DataVersion;
            CustomSettingDataXml = customSettingData.CustomSettingDataXml;
        }

        public CustomSettingData()
        {
        }
    }
}
