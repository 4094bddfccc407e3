/*
 * Declares one constant string shared by the plugin's code, the plugin's display name.
 */
namespace VideoOS.ProcessingServer.Plugin.Admin
{
    internal static class Constants
    {
        public const string PluginName = "Processing server";
    }
}
