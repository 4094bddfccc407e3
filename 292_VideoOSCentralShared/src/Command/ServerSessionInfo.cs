using System;
using VideoOS.Central.Shared.Alarm;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// Session information about current error status and other information about the actual mobile/application server
    /// </summary>
    [Serializable]
    public class ServerSessionInfo
    {
        /// <summary>
        /// session state
        /// </summary>
        public enum SessionState
        {
            undefined = 0,
            connecting = 1,
            connected = 2,
            open = 3,
            closing = 4,
            closed = 5,
            reconnectdelay = 6,
            nolicense = 7,
            disabled = 8
        }

        /// <summary>
        /// Identifier for the server described by this object
        /// </summary>
        public Guid serverGuid;
        /// <summary>
        /// Starts as undefined, and nextconnect as 0, so readyToConnect is true at once.
        /// </summary>
        private SessionState sessionState;
        private long lastAlive;
        /// <summary>
        /// In seconds; aliveTimeOut converts it to ticks.
        /// </summary>
        private long aliveInterval = 60; // seconds
        private long nextconnect;

        /// <summary>
        /// bytes sent since last time traffic got read
        /// </summary>
        public long bytesSent;
        /// <summary>
        /// bytes received since last time traffic got read
        /// </summary>
        public long bytesRcv;
        /// <summary>
        /// xml packages sent since last time traffic got read
        /// </summary>
        public long pckSent;
        /// <summary>
        /// xml packages received since last time traffic got read
        /// </summary>
        public long pckRcv;
        /// <summary>
        /// time when session got connected
        /// </summary>
        public DateTime connectTime;
        /// <summary>
        /// traffic information timeStamp
        /// </summary>
        public DateTime trafficTime;
        /// <summary>
        /// Machine name either DNS name or IPaddress
        /// </summary>
        public string engineName;
        /// <summary>
        /// True if the server has slaves.
        /// </summary>
        public bool hasSlaves;
        public string address = null;
        /// <summary>
        /// Snoose for alarm list mode, i.e. no new alarms will be registered for this server until the time has passed.
        /// </summary>
        public long snoozeUntil;
        /// <summary>
        /// Disable new Alarm for alarm list mode, i.e. no alarms will be registered for this server until the time has passed.
        /// </summary>
        public long disableNewAlarmsUntil;
        /// <summary>
        /// Disable this connection (and store the status)
        /// </summary>
        public bool disabled = false;
        /// <summary>
        /// DemoMode, session will be established as a demo session.
        /// </summary>
        public bool DemoMode;
        /// <summary>
        /// Index for icon for this server, in IL ImageList "MappingEditorImageListRelate"   (0 is normal server icon, 1-4 is CONFIG server failover icons)
        /// </summary>
        public int iconIndex;

        private string token = null;
        /// <summary>
        /// Create ServerSessionInfo object
        /// </summary>
        /// <param name="serverGuid">Guid that identifies the server</param>
        public ServerSessionInfo(Guid serverGuid)
        {
            this.serverGuid = serverGuid;
            // Duplicates the field initializer and has no further effect.
            AMWrapVersion = 1;
        }

        /// <summary>
        /// Sets how often a server message event is used to detect if a session should be considered timed out, only the server is allowed to modify this
        /// Clients might inspect the value.
        /// </summary>
        /// <param name="ai">interval in seconds</param>
        public void setAliveInterval(long ai)
        {
            aliveInterval = ai;
        }

        /// <summary>
        /// Sets the state for this session, <see cref="SessionState"/>
        /// </summary>
        /// <param name="ss">new state</param>
        /// <returns></returns>
        public bool setState(SessionState ss)
        {
            // Work out whether the state changed before any of the guards below can return early.
            bool change = sessionState != ss;
            // Once disabled, no state change is accepted, not even back to connected.
            if (disabled) return false;
            // Leaving nolicense is only allowed by going to reconnectdelay.
            if (sessionState == SessionState.nolicense && ss != SessionState.reconnectdelay)
                return false;
            sessionState = ss;
            if (ss == SessionState.disabled)
                disabled = true;
            if (ss == SessionState.open || ss == SessionState.connecting)
                lastAlive = DateTime.Now.Ticks;
            // Closed is always stored as reconnectdelay, so callers never see the closed state
            // held.
            if (ss == SessionState.reconnectdelay || ss == SessionState.closed)
            {
                sessionState = SessionState.reconnectdelay;
                // 15 seconds in ticks: 15 * 10,000,000 = 150,000,000.
                nextconnect = DateTime.Now.Ticks + 15L * 10000000L;
            }
            return change;
        }

        /// <summary>
        /// Tells the session it should reconnect now (if state in a reconnecting mode)
        /// </summary>
        public void connectNow()
        {
            nextconnect = 0;
        }

        /// <summary>
        /// Checks if the session should try to reconnect
        /// </summary>
        /// <returns></returns>
        public bool readyToConnect()
        {
            // Comparison uses local ticks, since nextconnect is set from DateTime.Now.
            if (DateTime.Now.Ticks > nextconnect)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the current <see cref="SessionState"/>
        /// </summary>
        /// <returns></returns>
        public virtual SessionState getState()
        {
            return sessionState;
        }

        /// <summary>
        /// Gets the state as a text string for GUI client, will return a sting that is an combination of SessionState and <see cref="VideoOS.Central.Shared.Alarm.AlarmInfo.userMgtStatesEnum"/>
        /// </summary>
        /// <returns></returns>
        public string getViewState()
        {
            // '1' means open and '2' means any other state; a snooze only overrides '2'.
            char b = sessionState == SessionState.open ? '1' : '2';
            if (snoozeUntil != 0)
            {
                if (b != '1')
                {
                    // Snooze and disable times are compared in UTC ticks, unlike the local ticks
                    // used for alive and reconnect.
                    if (snoozeUntil > DateTime.Now.ToUniversalTime().Ticks || snoozeUntil == -1)
                        b = '3';
                }
            }
            if (disableNewAlarmsUntil != 0)
            {
                // Disable new alarms takes precedence over open and snooze; -1 shows here
                // as the forever state.
                if (disableNewAlarmsUntil > DateTime.Now.ToUniversalTime().Ticks || disableNewAlarmsUntil == -1)
                    b = '6';
            }
            // For example, open with an alarm in progress gives "1D".
            return b + "" + eventManagement;
        }

        /// <summary>
        /// Session event management state
        /// </summary>
        public char eventManagement = 'A';

        /// <summary>
        /// Configuration: 0=service/dotnet, 1=Embedded
        /// </summary>
        public ConfigHost.ServerType Type = ConfigHost.ServerType.XPE;

        /// <summary>
        /// Set state for user event management
        /// </summary>
        /// <param name="action">NEW, INPROGRESS or CLOSED</param>
        /// <returns></returns>
        public bool setUserManagement(string action)
        {
            char old = eventManagement;
            // Unknown actions leave the state unchanged and return false.
            if (action.Equals("NEW")) eventManagement = 'E';
            if (action.Equals("INPROGRESS")) eventManagement = 'D';
            if (action.Equals("CLOSED")) eventManagement = 'A';
            return old != eventManagement;
        }

        /// <summary>
        /// Set the snooze state for the session, <c>-1</c> stands for snooze "forever" (until the session is reconnected)
        /// </summary>
        /// <param name="tick">tick until snooze is active, <c>-1</c> stands for snooze "forever" (until the session is reconnected)</param>
        public void setSnooze(long tick)
        {
            // A forever snooze asked for while the session is open is cleared instead of being
            // stored.
            if (tick == -1 && sessionState == SessionState.open)
                snoozeUntil = 0;    // can't goback to snooze otherwise
            else
                snoozeUntil = tick;
        }

        /// <summary>
        /// Set disable new Alarms state for the session, <c>-1</c> sets the state "forever" (until the session is reconnected)
        /// </summary>
        /// <param name="tick">tick until disable new alarms is active, <c>-1</c> stands for "forever" (until the session is reconnected)</param>
        public void setDisableNewAlarms(long tick)
        {
            disableNewAlarmsUntil = tick;
        }

        /// <summary>
        /// Checks if the server is snoozing, clears sniize flag if the snooze time has panssed.
        /// </summary>
        /// <param name="now">current time to test against</param>
        /// <returns></returns>
        public bool snoozeCheck(long now)
        {
            if (snoozeUntil == 0)
                return false;
            // -1 never expires here; true is returned only on the call that clears an expired
            // snooze.
            if (snoozeUntil != -1 && snoozeUntil < now)
            {
                snoozeUntil = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if the server is disable new Alarms, clears flag if the time has panssed.
        /// </summary>
        /// <param name="now">current time to test against</param>
        /// <returns></returns>
        public bool disableNewAlarmCheck(long now)
        {
            if (disableNewAlarmsUntil == 0)
                return false;
            // True is returned once, on the call that clears an expired disable time; -1 never
            // expires.
            if (disableNewAlarmsUntil != -1 && disableNewAlarmsUntil < now)
            {
                disableNewAlarmsUntil = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Set the Alive flag to true, equals saying the server is alive (i.e. not hang), this will restart a timer so the server has to call this again to keep the session operational.
        /// </summary>
        public void setAlive()
        {
            lastAlive = DateTime.Now.Ticks;
        }

        /// <summary>
        /// Checks if the server has timeout, i.e. has not called setAlive within the time limit, a loss of a session will also lead to TimeOut.
        /// </summary>
        /// <returns></returns>
        public bool aliveTimeOut()
        {
            // Interval seconds * 25,000,000 ticks is 2.5 times the interval, for example 60 s
            // gives 150 s.
            if (lastAlive + aliveInterval * 25000000L // two and a half times the normal interval
                < DateTime.Now.Ticks)
                return true;
            return false;
        }

        /// <summary>
        /// Token to identify this session
        /// </summary>
        public virtual string Token 
        { 
            get{ return token; } 
            set{token = value; }
        }

        /// <summary>
        /// Version of the wrapped AM server software
        /// 
        /// </summary>
        public int AMWrapVersion = 1;
    }
}
