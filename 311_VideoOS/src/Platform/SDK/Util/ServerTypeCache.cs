/*
 * Remembers, per host and port, what login discovery learned about a server: its type, whether
 * HTTP or HTTPS answered, and whether it is an OAuth server. Each entry is stored under two keys,
 * one from the address that answered and one from the address first asked for, so a lookup by
 * either finds it. ServerIdentified adds or refreshes entries, ServerNotFound counts misses and
 * drops an entry after repeated failures, and Fill copies a found entry back into login settings.
 */
using System;
using System.Collections.Concurrent;
using VideoOS.Platform.Login;
using VideoOS.Platform.OAuth;

namespace VideoOS.Platform.SDK.Util
{
    internal static class ServerTypeCache
    {
        /// <summary>
        /// One instance can sit under two dictionary keys, so a change to its fields is seen
        /// through both.
        /// </summary>
        internal class ServerInfo
        {
            internal string OriginalServerAddress;
            internal string ServerAddress;
            internal string ServerType;
            internal bool IsHttpValid;
            internal bool IsHttpsValid;
            internal bool IsOAuthServer;
            /// <summary>
            /// Misses since the last successful identification; either ServerIdentified overload
            /// resets it to 0.
            /// </summary>
            internal int InvalidCount;
            internal string DnsSafeAddress;
            internal string OriginalDnsSafeAddress;

            internal ServerInfo(string serverAddress, string servertype, bool isHttpValid, bool isHttpsValid, bool isOAuthServer, string originalAddress)
            {
                ServerAddress = serverAddress;
                ServerType = servertype;
                IsHttpValid = isHttpValid;
                IsHttpsValid = isHttpsValid;
                IsOAuthServer = isOAuthServer;
                InvalidCount = 0;
                // With no original address both keys come out equal and the entry occupies one
                // slot.
                if (string.IsNullOrEmpty(originalAddress))
                {
                    OriginalServerAddress = ServerAddress;
                }
                else
                {
                    OriginalServerAddress = originalAddress;
                }

                DnsSafeAddress = GenerateKey(ServerAddress, IsOAuthServer);
                OriginalDnsSafeAddress = GenerateKey(OriginalServerAddress, IsOAuthServer);
            }
        }

        private static ConcurrentDictionary<string, ServerInfo> _serverInfos = new ConcurrentDictionary<string, ServerInfo>();

        /// <summary>
        /// Normalizes an address string to upper-cased HOST:PORT, and a bare address gets its
        /// scheme's default port. For example, "myhost" gives "MYHOST:80" for a non-OAuth server
        /// and "MYHOST:443" for an OAuth one.
        /// </summary>
        private static string GenerateKey(string address, bool isOAuthServer)
        {
            var dnsSafeHost = GetDnsSafeHost(address, isOAuthServer, out var port);
            var key = $"{dnsSafeHost}:{port}".ToUpperInvariant();
            return key;
        }

        /// <summary>
        /// Uses the same HOST:PORT upper-cased form as the string overload, so lookups by Uri meet
        /// keys built from address strings.
        /// </summary>
        private static string GenerateKey(Uri uri)
        {
            var key = $"{uri.DnsSafeHost}:{uri.Port}".ToUpperInvariant();
            return key;
        }

        internal static ServerInfo TryGet(Uri uri)
        {
            _serverInfos.TryGetValue(GenerateKey(uri), out var serverInfo);
            return serverInfo;
        }

        /// <summary>
        /// When the xml-child element Server is found in the fqdn discovery response
        /// generic discovery may download a list of port numbers to be attempted
        /// here we store if we found the Manager process answering on the uri
        /// </summary>
        internal static void ServerIdentified(LoginSettings loginSettings, string originalAddress = null)
        {
            // An existing entry only has its miss count reset; its type and web-type flags stay as
            // first recorded.
            var preServerInfo = TryGet(loginSettings.Uri);
            if (preServerInfo != null)
            {
                preServerInfo.InvalidCount = 0;
                return;
            }

            // ASMX marks the HTTP endpoint valid and SVC the HTTPS one; any other web type leaves
            // both false.
            var serverInfo = new ServerInfo(loginSettings.Uri.ToString(),
                loginSettings.ServerType, loginSettings.ServerWebType == "ASMX", loginSettings.ServerWebType == "SVC",
                loginSettings.IsOAuthConnection, originalAddress);

            // Indexer assignment overwrites whatever entry was already under either key.
            _serverInfos[serverInfo.DnsSafeAddress] = serverInfo;
            _serverInfos[serverInfo.OriginalDnsSafeAddress] = serverInfo;
        }

        internal static void ServerIdentified(Uri uri, bool https, bool isOAuth, string originalAddress = "")
        {
            var serverInfo = TryGet(uri);
            if (serverInfo != null)
            {
                serverInfo.InvalidCount = 0;
                // Only the flag for the scheme just seen is set and the other is left alone, so
                // both can end up true.
                if (https)
                {
                    serverInfo.IsHttpsValid = true;
                }
                else
                {
                    serverInfo.IsHttpValid = true;
                }
                serverInfo.IsOAuthServer = isOAuth;
                return;
            }

            // Entries first recorded through this overload get the server type "XPCO".
            serverInfo = new ServerInfo(uri.ToString(), "XPCO", !https, https, isOAuth, originalAddress);
            _serverInfos[serverInfo.DnsSafeAddress] = serverInfo;
            _serverInfos[serverInfo.OriginalDnsSafeAddress] = serverInfo;
        }

        internal static void ServerNotFound(LoginSettings loginSettings)
        {
            var serverInfo = TryGet(loginSettings.Uri);
            if (serverInfo != null)
            {
                serverInfo.InvalidCount++;
                // Counting from 0, the third consecutive miss (count 3) is the first to exceed 2,
                // and it removes both keys.
                if (serverInfo.InvalidCount > 2) // Always at least 2 attempts before removing from cache
                {
                    _serverInfos.TryRemove(serverInfo.DnsSafeAddress, out _);
                    _serverInfos.TryRemove(serverInfo.OriginalDnsSafeAddress, out _);
                }
            }
        }

        internal static void RemoveServer(LoginSettings loginSettings)
        {
            var serverInfo = TryGet(loginSettings.Uri);
            if (serverInfo != null)
            {
                _serverInfos.TryRemove(serverInfo.DnsSafeAddress, out _);
                _serverInfos.TryRemove(serverInfo.OriginalDnsSafeAddress, out _);
            }
        }

        internal static void RemoveAllServers()
        {
            _serverInfos.Clear();
        }

        internal static void Fill(LoginSettings loginSettings)
        {
            var serverInfo = TryGet(loginSettings.Uri);
            if (serverInfo != null)
            {
                // For OAuth servers the login is redirected to the address that actually answered.
                if (serverInfo.IsOAuthServer)
                {
                    loginSettings.Uri = new Uri(serverInfo.ServerAddress);
                }
                // when this is filled we know it is XPCO - so if the given in the login is empty we fill it now
                if (!string.IsNullOrEmpty(serverInfo.ServerType))
                {
                    loginSettings.ServerType = serverInfo.ServerType;
                }
                // HTTPS takes precedence: when both flags are set the web type becomes SVC.
                if (serverInfo.IsHttpsValid)
                {
                    loginSettings.ServerWebType = "SVC";
                }
                else if (serverInfo.IsHttpValid)
                {
                    loginSettings.ServerWebType = "ASMX";
                }
            }
        }

        internal static bool Contains(Uri uri)
        {
            return TryGet(uri) != null;
        }

        internal static string GetServerType(Uri uri)
        {
            var info = TryGet(uri);
            // An unknown server yields an empty string rather than null.
            return info != null ? info.ServerType : "";
        }

        private static string GetDnsSafeHost(string address, bool isOAuthServer, out int port)
        {
            // Port 80 is the fallback if parsing throws, so an unparseable address produces the
            // key ":80".
            port = 80;
            try
            {
                var defaultScheme = isOAuthServer ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
                var httpAddress = UriUtil.EnsureHttpPrefix(address, defaultScheme);
                var fullUri = new UriBuilder(httpAddress).Uri;
                port = fullUri.Port;
                return fullUri.DnsSafeHost;
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
