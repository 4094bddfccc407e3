/*
 * Returns the appSettings value for a name, or the caller's default when that key is absent,
 * through one shared instance.
 */
using System.Configuration;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The application's appSettings (web.config).
    /// </summary>
    public sealed class Config : IConfig
    {
        public static Config Instance { get; } = new Config();

        public string GetAppSetting(string name, string defaultValue)
        {
            return ConfigurationManager.AppSettings[name] ?? defaultValue;
        }
    }
}
