/*
 * Holds the process-wide client session id and a per-server list of heartbeat data, and uses one
 * timer to send that data to each event server. Every add or remove call fires the timer at once
 * and then every minute, while ClearClientSession stops it without discarding the data. On each
 * tick the callback retries two seconds later if the application is not logged on. Otherwise it
 * snapshots each server's list under _lock and starts an asynchronous heartbeat call.
 * CreateClientSessionIdHeader turns the current id into a message header.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;

namespace VideoOS.EventServer.Communication
{
    public static class ClientSessionManager
    {
        private static readonly TimeSpan HeartbeatTimerRepeatDelay = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Minus one millisecond is the infinite timeout for Timer.Change, so using it as both due
        /// time and period disables the timer.
        /// </summary>
        private static readonly TimeSpan HeartbeatTimerInfiniteDelay = TimeSpan.FromMilliseconds(-1);
        private static readonly TimeSpan HeartbeatTimerNoDelay = TimeSpan.FromMilliseconds(0);
        private static readonly TimeSpan HeartbeatTimerRetryDelay = TimeSpan.FromSeconds(2);

        /// <summary>
        /// Starts disabled; it only runs once an add or remove call reschedules it.
        /// </summary>
        private static Timer _heartBeatTimer = new Timer(HeartBeatTimerCallback, null,
            HeartbeatTimerInfiniteDelay, HeartbeatTimerInfiniteDelay);

        /// <summary>
        /// Guarded by _lock. The two-argument remove can leave an empty list under a key; only the
        /// one-argument overload drops the key.
        /// </summary>
        private static IDictionary<ServerId, IList<HeartbeatData>> _heartbeatDataMap = new Dictionary<ServerId, IList<HeartbeatData>>();
        private static object _lock = new object();

        private static readonly ConfigurationClientManager _configurationClientManager = new ConfigurationClientManager();

        public static Guid ClientSessionId { get; private set; }

        public static void SetClientSession(Guid clientSessionId)
        {
            // Setting an id does not start the timer; heartbeats begin on the next add or remove
            // call.
            ClientSessionId = clientSessionId;
        }

        public static void ClearClientSession()
        {
            ClientSessionId = Guid.Empty;
            // The heartbeat data is kept, so the next add or remove call restarts heartbeats with
            // the same lists.
            _heartBeatTimer.Change(HeartbeatTimerInfiniteDelay, HeartbeatTimerInfiniteDelay);
        }

        public static void AddHeartbeatData(ServerId serverId, HeartbeatData data)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException("serverId");
            }

            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            IList<HeartbeatData> heartbeatDataList;
            lock (_lock)
            {
                if (!_heartbeatDataMap.TryGetValue(serverId, out heartbeatDataList))
                {
                    heartbeatDataList = new List<HeartbeatData>();
                    _heartbeatDataMap.Add(serverId, heartbeatDataList);
                }

                // Duplicates are allowed: adding the same data twice stores it twice, and each
                // two-argument remove call takes out one occurrence.
                heartbeatDataList.Add(data);
            }

            // Due time zero runs the callback right away on a pool thread, so the change reaches
            // the servers without waiting a full minute. This happens outside the lock.
            _heartBeatTimer.Change(HeartbeatTimerNoDelay, HeartbeatTimerRepeatDelay);
        }

        public static bool RemoveHeartbeatData(ServerId serverId, HeartbeatData heartbeatData)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException("serverId");
            }

            if (heartbeatData == null)
            {
                throw new ArgumentNullException("heartbeatData");
            }

            bool result = false;

            lock (_lock)
            {
                IList<HeartbeatData> heartbeatDataList;
                if (_heartbeatDataMap.TryGetValue(serverId, out heartbeatDataList))
                {
                    // List.Remove drops the first equal item; the result is false if the server or
                    // the item is unknown.
                    result = heartbeatDataList.Remove(heartbeatData);
                }
            }

            // Rescheduled even when nothing was removed.
            _heartBeatTimer.Change(HeartbeatTimerNoDelay, HeartbeatTimerRepeatDelay);

            return result;
        }

        public static bool RemoveHeartbeatData(ServerId serverId)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException("serverId");
            }

            bool result;

            lock (_lock)
            {
                // After this, that server still gets heartbeats, but with an empty array.
                result = _heartbeatDataMap.Remove(serverId);
            }

            _heartBeatTimer.Change(HeartbeatTimerNoDelay, HeartbeatTimerRepeatDelay);

            return result;
        }

        public static void RemoveAllHeartbeatData()
        {
            lock (_lock)
            {
                _heartbeatDataMap.Clear();
            }

            _heartBeatTimer.Change(HeartbeatTimerNoDelay, HeartbeatTimerRepeatDelay);
        }

        internal static MessageHeader CreateClientSessionIdHeader()
        {
            // Read once, so the emptiness check and the header value use the same id even if
            // another thread changes it meanwhile.
            Guid localClientSessionId = ClientSessionId;

            if (localClientSessionId != Guid.Empty)
            {
                var header = new MessageHeader<string>(localClientSessionId.ToString());
                // The value is the Guid's default hyphenated string, for example
                // 00000000-0000-0000-0000-000000000001, under the name client-session-id in the
                // csid namespace.
                return header.GetUntypedHeader("client-session-id", "csid");
            }

            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void HeartBeatTimerCallback(object state)
        {
            if (!EnvironmentManager.Instance.ApplicationLoggedOn)
            {
                // While logged off, each tick pushes the next one two seconds out, so sending
                // begins within about two seconds of logon.
                _heartBeatTimer.Change(HeartbeatTimerRetryDelay, HeartbeatTimerRepeatDelay);
                return;
            }

            ServerReceiver serverReceiver = new ServerReceiver();

            foreach (VideoOS.Platform.Item serverItem
                in serverReceiver.ServersWithEventServer(new Version(3, 3, 0, 0)))
            {
                if (serverItem.FQID == null)
                {
                    continue;
                }

                ServerId serverId = serverItem.FQID.ServerId;

                if (serverId == null)
                {
                    continue;
                }

                // Servers with no registered data still get a heartbeat, carrying an empty array
                // rather than null.
                HeartbeatData[] heartbeatDataArray = new HeartbeatData[0];

                lock (_lock)
                {
                    if (_heartbeatDataMap.ContainsKey(serverId))
                    {
                        // The list is copied under the lock so the remote call holds no lock, and
                        // concurrent add or remove calls cannot change the array being sent.
                        heartbeatDataArray = _heartbeatDataMap[serverId].ToArray();
                    }
                }

                try
                {
                    ConfigurationClient configurationClient = _configurationClientManager.GetConfigurationClient(serverId);

                    HeartbeatParams heartbeatParams = new HeartbeatParams { HeartbeatData = heartbeatDataArray };

                    // Any exception for one server is ignored so the loop goes on to the remaining
                    // servers.
                    configurationClient.BeginClientSessionHeartbeat(0, heartbeatParams);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
