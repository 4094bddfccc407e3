/*
 * Holds one server session's connection state, timing and reported status. SetState is the only
 * code here that moves the state: nolicense sticks unless reconnectdelay is requested, and closed
 * is stored as reconnectdelay with a retry 15 seconds later. aliveTimeOut compares LastAlive with
 * UtcNow, so all times are UTC.
 */
using System;
using System.Collections.Generic;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Communication.Data
{
    public class ServerSessionInfo
    {
        public virtual Guid ServerGuid { get; set; }
        public virtual SessionState State { get; set; }
        public virtual DateTime LastAlive { get; set; }
        public virtual DateTime NextConnect { get; set; }
        public virtual TimeSpan AliveInterval { get; set; }
        public virtual string Address { get; set; }
        public virtual int Port { get; set; }
        public virtual int AMWrapVersion { get; set; }
        public virtual Data.ConfigHost.ServerType Type { get; set; }
        public virtual string Token { get; set; }
        public virtual int NewAlarms { get; set; }
        public virtual int InProgressAlarms { get; set; }
        /// <summary>
        /// Contains monitoring details about &lt;IServerProperties&gt;
        /// </summary>
        public virtual StatusDetails StatusDetails { get; set; }

        /// <summary>
        /// Defines options for a XPServer
        /// </summary>
        public virtual IEnumerable<KeyValuePair<string, bool>> ServerOptions { get; set; }

        public ServerSessionInfo(Guid serverGuid)
        {
            ServerGuid = serverGuid;
            State = SessionState.undefined;
            AMWrapVersion = 1;
            // With LastAlive at MinValue, aliveTimeOut reports true until SetState(open) or
            // SetState(connecting) stamps the current time.
            LastAlive = DateTime.MinValue;
            AliveInterval = TimeSpan.FromSeconds(60.0);
            NextConnect = DateTime.MinValue;
            Type = ConfigHost.ServerType.XPServer;
            ServerOptions = new List<KeyValuePair<string, bool>>();
        }

        public enum SessionState
        {
            undefined,
            connecting,
            connected,
            open,
            closing,
            closed,
            reconnectdelay,
            nolicense,
            disabled
        };

        /// <summary>
        /// Returns whether the requested state differs from the state held before the call. Closing
        /// gives true, yet State ends as reconnectdelay.
        /// </summary>
        public bool SetState(SessionState sessionState)
        {
            // no license has highest prio and cannot be changed.
            if (State == SessionState.nolicense && sessionState != SessionState.reconnectdelay)
                return false;

            // Taken before State is overwritten, so the result compares against the previous
            // value.
            bool stateChanged = (State != sessionState);

            State = sessionState;
            if (sessionState == SessionState.open || sessionState == SessionState.connecting)
            {
                LastAlive = DateTime.UtcNow;
            }
            if (sessionState == SessionState.reconnectdelay || sessionState == SessionState.closed)
            {
                // closed is never kept; it becomes reconnectdelay, and NextConnect is set 15
                // seconds ahead.
                State = SessionState.reconnectdelay;
                NextConnect = DateTime.UtcNow.AddSeconds(15);
            }

            return stateChanged;
        }
        public bool aliveTimeOut()
        {
            DateTime deadline = this.LastAlive;
            // True once more than three alive intervals have passed since LastAlive. With the
            // default 60 seconds, the limit is 180 seconds after the last open or connecting
            // state.
            if ( deadline.AddMilliseconds( this.AliveInterval.TotalMilliseconds * 3.0) < DateTime.UtcNow)
                return true;
            return false;
        }
    }
}
