/*
 * Enumerates the plugin's states: connected, not connected, offline, offline with error, invalid
 * token.
 */
namespace VideoOS.RemoteClient.Plugin.Transact.Cache
{
    public enum PluginState { Connected, NotConnected, Offline, OfflineError, InvalidToken };
}
