using System.IO;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace VideoOS.Common.ServerLog.Config
{
    /// <summary>
    /// The settings of the server logs (audit, system and rule entries) that a service reads from
    /// its ServerLogSettings.json: the lowest level written and the culture the entries are
    /// written in (the management server hands both to clients as "logLevel" and "culture").
    /// </summary>
    public sealed class ServerLogSettings
    {
        [JsonProperty("logLevel")]
        public LogLevel LogLevel { get; set; } = LogLevel.Information;

        [JsonProperty("culture")]
        public string Culture { get; set; } = string.Empty;
    }

    /// <summary>
    /// Reads the server log settings file.
    /// </summary>
    public static class SettingsHandler
    {
        /// <summary>
        /// The settings in the file, or the defaults (information and above, the invariant
        /// culture) when there is no file.
        /// </summary>
        public static ServerLogSettings ReadSettingsFile(string path)
        {
            if (!File.Exists(path))
            {
                return new ServerLogSettings();
            }
            return JsonConvert.DeserializeObject<ServerLogSettings>(File.ReadAllText(path)) ?? new ServerLogSettings();
        }
    }
}
