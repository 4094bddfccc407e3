namespace VideoOS.EventServer.Common.Infrastructure.Communication.Data
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using VideoOS.Common.CommandApi;
    using VideoOS.EventServer.Common.Domain;
    using VideoOS.RemoteClient.Common.Login;
    using VideoOS.Shared.ServerAPI;

    /// <summary>
    /// The event server's session to one of its servers (management, recording or another event
    /// server), as the server controller keeps it: its state, when it was last heard from, when it
    /// may be connected again, and the command service of the server.
    /// </summary>
    public class ServerSessionInfo : IServerSessionInfo
    {
        private CommandService _commandService;

        public ServerSessionInfo(Guid serverGuid)
        {
            ServerGuid = serverGuid;
            LastAlive = DateTime.MinValue;
            NextConnect = DateTime.MinValue;
            AliveInterval = TimeSpan.FromSeconds(60.0);
            Type = ConfigHost.ServerType.XPServer;
            ServerOptions = new List<KeyValuePair<string, bool>>();
        }

        public enum SessionState
        {
            Init,
            Up,
            Down,
            Wait,
            Closed,
            TimedOut,
            Disabled,
            Registered,
            // The names the status sessions (264) and the map status (153) give the states above:
            // a connection completed, lost or closed.
            Connecting = Up,
            Connected = Up,
            Disconnecting = Down,
            Free = Closed
        }

        public Guid ServerGuid { get; set; }

        public SessionState State { get; private set; }

        public DateTime LastAlive { get; set; }

        /// <summary>
        /// A UTC time; a waiting session is connected again once it has passed.
        /// </summary>
        public DateTime NextConnect { get; set; }

        public TimeSpan AliveInterval { get; set; }

        public string Address { get; set; }

        public int Port { get; set; }

        public ConfigHost.ServerType Type { get; set; }

        public string Token { get; set; }

        public int NewAlarms { get; set; }

        public int InProgressAlarms { get; set; }

        /// <summary>
        /// The options of the server, by name.
        /// </summary>
        public IEnumerable<KeyValuePair<string, bool>> ServerOptions { get; set; }

        /// <summary>
        /// The machine status of the server (processor, memory, network, disks), where it is
        /// collected: a recording server's CorporateRecorderStatusDetails.
        /// </summary>
        public StatusDetails StatusDetails { get; set; }

        /// <summary>
        /// The command service of the server at Address and Port (its management server command
        /// service), made once, under the Windows credentials the event server runs with.
        /// </summary>
        public CommandService CommandService
        {
            get
            {
                if (_commandService == null)
                {
                    var address = new UriBuilder(Uri.UriSchemeHttp, Address, Port).Uri;
                    _commandService = new CommandService(false, new ClientCredentials(AuthenticationType.Windows, CredentialCache.DefaultNetworkCredentials), null)
                    {
                        ServerUrl = new Uri(address, "ManagementServer/ServerCommandService.svc"),
                        ServerAddress = address
                    };
                }
                return _commandService;
            }
        }

        /// <summary>
        /// Returns whether the state changed. A session that starts or comes up counts as alive
        /// now; one that waits may be connected again 15 seconds from now.
        /// </summary>
        public bool SetState(SessionState sessionState)
        {
            bool stateChanged = State != sessionState;

            State = sessionState;
            if (sessionState == SessionState.Up || sessionState == SessionState.Init)
            {
                LastAlive = DateTime.UtcNow;
            }
            if (sessionState == SessionState.Wait)
            {
                NextConnect = DateTime.UtcNow.AddSeconds(15);
            }

            return stateChanged;
        }

        /// <summary>
        /// A session has timed out when three alive intervals have passed since it was last heard
        /// from.
        /// </summary>
        public bool aliveTimeOut()
        {
            return LastAlive.AddMilliseconds(AliveInterval.TotalMilliseconds * 3.0) < DateTime.UtcNow;
        }
    }
}
