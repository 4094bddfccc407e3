using System;
using System.Configuration;
using System.Reflection;

namespace VideoOS.CustomDevelopment.AlarmMatrix.Common
{
    /// <summary>
    /// Encapsulates logic for reading and parsing property strings
    /// </summary>
    public class ConfigProperties
    {
        private ConfigProperties() { }

        /// <summary>
        /// Reads the value of the specified config-file property
        /// </summary>
        /// <param name="SettingName">The name of the config-file property</param>
        /// <returns>The value of the property (or null, if it cannot be read)</returns>
        public static String ReadConfigurationSetting(String SettingName)
        {
            String _retVal = null;
            try
            {
                String _exeConfigPath = Assembly.GetCallingAssembly().Location;
#pragma warning disable 618
                var _exeConfiguration = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = _exeConfigPath + ".config" }, ConfigurationUserLevel.None);
#pragma warning restore 618
                if (_exeConfiguration != null && _exeConfiguration.AppSettings != null && _exeConfiguration.AppSettings.Settings != null && _exeConfiguration.AppSettings.Settings[SettingName] != null)
                    return _exeConfiguration.AppSettings.Settings[SettingName].Value;
            }
#pragma warning disable 168
            catch (Exception e)
#pragma warning restore 168
            {
            }
            return _retVal;
        }




    }
}
