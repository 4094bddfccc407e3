/*
 * Checks whether a settings XML string fits a device. It loads the device's driver definitions and
 * hardware id, converts the XML into driver settings for that device definition, and compares
 * setting counts. It then runs the business validation. Any mismatch or exception yields false
 * rather than an error.
 */
using VideoOS.Management.Common;
using VideoOS.Management.Server.SystemAPI;
using VideoOS.Common.Integration;
using System;
using System.Linq;
using System.Xml;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    class DeviceSettingsProxy : IDeviceSettingsProxy
    {
        public bool Validate(IGeminiRequestContext requestContext, string deviceId, string xmlSettings)
        {
            try
            {
                DriverSettingsBusiness.QueryDeviceSettings(requestContext, deviceId, out var driverDefinitions, out var hwid, out _);

                var deviceDefinition = driverDefinitions.HardwareDefinition.GetDeviceDefinition(hwid);

                MultiDriverSettings multiDriverSettings = new MultiDriverSettings(xmlSettings);
                DriverSettings driverSettings = multiDriverSettings.ConvertToDriverSettings(deviceDefinition);

                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xmlSettings);
                // Counts raw setting elements so that entries dropped or added during conversion
                // are caught. For example, 5 input settings against 4 converted entries returns
                // false.
                int? numberOfInputSettings = xmlDocument.SelectNodes("/properties/settings/setting")?.Count;
                int numberOfSettings = driverSettings.AllEntries.Count();
                if (numberOfInputSettings != numberOfSettings)
                {
                    return false;
                }

                // This call returns nothing, so only an exception from it makes Validate return
                // false.
                DriverSettingsBusiness.ValidateDeviceSettings(requestContext, deviceId, driverSettings);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
