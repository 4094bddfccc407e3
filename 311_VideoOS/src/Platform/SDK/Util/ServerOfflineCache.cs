using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Timers;
using VideoOS.Common.Proxy.Server.WCF.Net;
using VideoOS.Platform.SDK.Server;
using Timer = System.Timers.Timer;

namespace VideoOS.Platform.SDK.Util
{
    /// <summary>
    /// A cache that keeps track of servers that had failed connection attempts.
    /// The cache remembers the servers and periodically checks their status.  Once a server becomes reachable,
    /// it is removed from the cache.  This cache is not persistent, and is cleared when the process that used the Environment ends.
    ///
    /// Note that the cache only contains recently failed connections, and do not remember recently successful connections.
    /// </summary>
    internal static class ServerOfflineCache
    {
        /// <summary>
        /// Keys are compared by Uri equality, so the same host with another scheme, port or path is
        /// a separate entry.
        /// </summary>
        private static ConcurrentDictionary<Uri, Server> _offlineServers = new ConcurrentDictionary<Uri, Server>();
        private static Timer _refreshTimer = null;
        private static object _refreshTimerLock = new object();

        /// <summary>
        /// The interval for which the offline servers are re-checked for connectivity.
        /// This value is currently hardcoded, and cannot be changed.
        /// </summary>
        private static readonly TimeSpan _refreshInterval = TimeSpan.FromSeconds(20);

        /// <summary>
        /// Subscribe to this event to be notified when the cache content has changed
        /// </summary>
        public static event ServerOfflineCacheEventHandler ServerOfflineCacheChanged;
        public delegate void ServerOfflineCacheEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Holds one cached offline server plus the WCF client used as a second probe when the
        /// OAuth check fails.
        /// </summary>
        internal class Server
        {
            public Server(Uri address)
            {
                Address = address;
                CheckInProgress = false;
                // All open, close and send timeouts share the ConnectionCheck timeout, so a probe
                // of an unreachable server ends within that bound.
                var connectionTimeout = TimeSpan.FromSeconds(ConnectionCheck.Timeout);

                // Only an https scheme gets the TLS binding; every other scheme, including unknown
                // ones, falls back to plain HTTP.
                if (address.Scheme == Uri.UriSchemeHttps)
                {
                    ServerCommandServiceClient = new ServerCommandServiceClient(new BasicHttpsBinding()
                        {
                            OpenTimeout = connectionTimeout,
                            CloseTimeout = connectionTimeout,
                            SendTimeout = connectionTimeout,
                        },
                        new EndpointAddress(address));
                }
                else
                {
                    ServerCommandServiceClient = new ServerCommandServiceClient(new BasicHttpBinding()
                        {
                            OpenTimeout = connectionTimeout,
                            CloseTimeout = connectionTimeout,
                            SendTimeout = connectionTimeout,
                        },
                        new EndpointAddress(address));
                }
            }

            public Uri Address { get; set; }
            public bool CheckInProgress { get; set; }
            public ServerCommandServiceClient ServerCommandServiceClient { get; set; }
        }

        /// <summary>
        /// Get the collection of all servers that are in the cache
        /// </summary>
        internal static IReadOnlyDictionary<Uri, Server> OfflineServers => _offlineServers;

        /// <summary>
        /// True only while a timer exists and is enabled; StopTimer disposes and nulls it, so it
        /// reads false afterwards.
        /// </summary>
        internal static bool IsTimerRunning => _refreshTimer != null && _refreshTimer.Enabled;

        public static void AddServer(Uri serverAddress)
        {
            // TryAdd builds a Server (and its client) even when the key exists, but only a new
            // entry raises the event and starts the timer.
            if (_offlineServers.TryAdd(serverAddress, new Server(serverAddress)))
            {
                ServerOfflineCacheChanged?.Invoke(null, EventArgs.Empty);
                StartTimer();
            }
        }

        public static void RemoveServer(Uri serverAddress)
        {
            var cacheChanged = false;
            // Matches by host only, so one call removes every cached entry for that host, whatever
            // its scheme or port. A snapshot list is taken before removing.
            foreach (var server in _offlineServers.Where(x => x.Value.Address.DnsSafeHost == serverAddress.DnsSafeHost).ToList())
            {
                if (_offlineServers.TryRemove(server.Key, out _)) // Checks if the server has been offline
                {
                    if (!cacheChanged)
                    {
                        cacheChanged = true;
                    }
                }
            }

            // The event fires once per call, not once per removed entry, and not at all when
            // nothing matched.
            if (cacheChanged)
                ServerOfflineCacheChanged?.Invoke(null, EventArgs.Empty);

            // StopTimer rechecks emptiness under the lock, so a server added meanwhile keeps the
            // timer alive.
            if (_offlineServers.IsEmpty)
            {
                StopTimer();
            }
        }

        public static bool IsServerOnline(Uri serverAddress)
        {
            // Exact Uri lookup, unlike RemoveServer, which matches on host; an address differing
            // only in port or scheme reads as online.
            var isOnline = !_offlineServers.ContainsKey(serverAddress);
            ServerTrace.Info(nameof(ServerOfflineCache), nameof(IsServerOnline), $"Server:{serverAddress}, is considered {(isOnline ? "online" : "offline")}");
            return isOnline;
        }

        public static bool IsServerOffline(Uri serverAddress)
        {
            return !IsServerOnline(serverAddress);
        }

        /// <summary>
        /// Raises the change event even when the cache was already empty.
        /// </summary>
        public static void Clear()
        {
            _offlineServers.Clear();
            ServerOfflineCacheChanged?.Invoke(null, EventArgs.Empty);
            StopTimer();
        }

        private static void StartTimer()
        {
            lock (_refreshTimerLock)
            {
                if (_refreshTimer == null)
                {
                    _refreshTimer = new Timer(_refreshInterval.TotalMilliseconds);
                    _refreshTimer.Elapsed += CheckOfflineServersStatus;
                }

                // Start on an already running timer keeps it running; this is also how the
                // callback re-arms it.
                _refreshTimer.Start();
            }
        }

        private static void StopTimer()
        {
            lock (_refreshTimerLock)
            {
                if (_refreshTimer != null && _offlineServers.IsEmpty)
                {
                    _refreshTimer?.Stop();
                    _refreshTimer?.Dispose();
                    _refreshTimer = null;
                }
            }
        }

        /// <summary>
        /// Runs on a timer thread. async void means an escaping exception cannot be observed by a
        /// caller.
        /// </summary>
        private static async void CheckOfflineServersStatus(object sender, ElapsedEventArgs e)
        {
            // Servers whose previous check is still running are skipped, so slow probes do not
            // pile up across 20 second ticks.
            var serversToCheck = _offlineServers.Where(server => !server.Value.CheckInProgress).ToList();

            foreach (var server in serversToCheck)
            {
                if (_offlineServers.TryGetValue(server.Key, out var serverToCheck))
                {
                    serverToCheck.CheckInProgress = true;
                }
            }

            // Waits for every probe in this batch before restarting the timer.
            await Task.WhenAll(serversToCheck.Select(server => CheckServerStatusAsync(server.Value, new ConnectionCheck())));
            StartTimer();
        }

        internal static async Task CheckServerStatusAsync(Server server, ConnectionCheck connectionCheck)
        {
            var online = false;
            try
            {
                // Only the OAuth check decides the result; the WCF call below never sets online,
                // so a server without OAuth stays cached.
                online = await connectionCheck.IsOAuthServerOnline(server.Address.ToString());
                if (!online)
                {
                    try
                    {
                        // Traffic from a server with invalid certificate will get an error message a little bit different, than a server without certificate installed. But not significant enough, to make a difference. 
                        server.ServerCommandServiceClient.GetServerVersion();
                    }
                    catch(Exception)
                    { }
                }
            }
            catch (Exception e)
            {
                var logMessage = $"Exception occurred for server: {server.Address}. Error: {e.Message}";
                ServerTrace.Info(nameof(ServerOfflineCache), nameof(CheckServerStatusAsync), logMessage);
            }

            // A server that comes online is removed by host, which also drops sibling entries for
            // that host.
            if (online)
            {
                RemoveServer(server.Address);
            }
            else
            {
                // The entry may already be gone through RemoveServer or Clear, so the flag is only
                // reset when it still exists.
                if (_offlineServers.TryGetValue(server.Address, out var serverToUpdate))
                {
                    serverToUpdate.CheckInProgress = false;
                }
            }
        }
    }
}
