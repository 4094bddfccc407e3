/*
 * Holds an event source's item types, filters and plugin type, defaulting to empty arrays and an
 * empty string.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    class EventSourceData
    {
        public string[] ItemTypes { get; set; } = new string[0];

        public string[] Filters { get; set; } = new string[0];

        public string PluginType { get; set; } = string.Empty;
    }
}
