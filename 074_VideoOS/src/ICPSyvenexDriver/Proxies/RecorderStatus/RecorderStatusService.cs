using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Web.Services.Protocols;
using System.Net;
using System;
using System.Globalization;
using VideoOS.Common.Integration.Rule;
using VideoOS.IO.Drivers;

namespace VideoOS.ICPSyvenexDriver.Proxies.RecorderStatus
{
	/// <summary>
	/// Runs one background thread that keeps a status session with the recorder open. It raises
	/// EventFired for each recorder event and ConnectionStateChanged on each transition.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	class StatusSession
    {
		public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
		public event EventHandler<ICPEventEventArgs> EventFired;

        /// <summary>
        /// Passed to GetStatus as the server-side wait. It bounds how long a Stop request can go
        /// unnoticed inside the listening loop.
        /// </summary>
        private const int ServerTimeoutInMilliseconds = 2000;

        private readonly IInfoProvider _infoProvider;
        private readonly Guid[] _idsOfSubscribedEvents;

        private Thread _listenerThread;
        private volatile bool _shuttingDown;
        private string _lastTokenPart = string.Empty;
        private ConnectState _connectState = ConnectState.NotConnected;

        #region Constructor

        public StatusSession(IInfoProvider infoProvider, Guid[] eventIds)
        {
            _infoProvider = infoProvider;
            // Copied so later changes to the caller's array do not alter the subscription. A null
            // eventIds throws here.
            _idsOfSubscribedEvents = eventIds.ToArray();
        }

        private void OnConnectionStateChanged(ConnectState state, Guid sessionId)
        {
            this.ConnectionStateChanged?.Invoke(this, new ConnectionStateChangedEventArgs(state, sessionId));
        }

        private void OnEventFired(EventStatus e)
        {
            var metadata = ICPUtility.CreateTriggerTimeMetadata(e.Time);
            var eventArgs = new ICPEventEventArgs(eventId: e.EventId, sourceId: e.SourceId, metadata: metadata);

            this.EventFired?.Invoke(this, eventArgs);
        }

		/// <summary>
		/// Raises the event only on a real change, so repeated reports of the same state stay
		/// silent.
		/// </summary>
		private void SetConnectionState(ConnectState connectState, Guid sessionId)
		{
			if (_connectState != connectState)
			{
				_connectState = connectState;
				this.OnConnectionStateChanged(connectState, sessionId);
			}
		}

		private bool IsStopRequested()
		{
			return _shuttingDown || Volatile.Read(ref _listenerThread) != Thread.CurrentThread;
		}

		#endregion Constructor

		#region Public methods

		/// <summary>
		/// Starts the session thread
		/// </summary>
		public void Start()
		{
			// Start does not check for a running thread. Calling it twice without Stop replaces the
			// running loop, which ends at its next check.
			_shuttingDown = false;
			_listenerThread = new Thread(CommunicationThreadMainLoop);
			_listenerThread.Name =
				string.Format(CultureInfo.InvariantCulture, "Status API listener thread: {0}", _infoProvider.Uri.Host);
			_listenerThread.IsBackground = true;
			_listenerThread.Start();
		}

        /// <summary>
        /// Performs a friendly closing of the communication and event listening. Can be synchronous if waitForTermination = true.
        /// </summary>
        public void Stop(bool waitForTermination)
        {
            // The loop notices this flag only between calls. Without waiting, the thread may still
            // finish a GetStatus call, and up to one second of sleep, after Stop returns.
            _shuttingDown = true;
            if (waitForTermination && (_listenerThread != null))
            {
                _listenerThread.Join();
            }
            _listenerThread = null;
        }

		/// <summary>
		/// Falls back to the last good token when the provider returns empty or the driver has
		/// stopped. It stays empty until a first token arrives, and the loop then skips the session
		/// attempt.
		/// </summary>
		private string QueryTokenPart()
		{
			try
			{
				string newTokenPart = _infoProvider.QueryTokenGuidOnly();
				if (!string.IsNullOrEmpty(newTokenPart))
				{
					_lastTokenPart = newTokenPart;
				}
			}
			catch (ICPDriverStoppedException)
			{
				// No action.
			}
			return _lastTokenPart;
		}

		#endregion Public methods

		/// <summary>
		/// Main loop for the status api. Will keep the session open and receive events. 
		/// Waits 30 seconds between attempts unless it has been able to communicate with the recorder. In that case it waits 2 seconds before retrying. 
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		private void CommunicationThreadMainLoop()
        {
            string token = string.Empty;
            while (!IsStopRequested())
            {
                var sessionId = Guid.Empty;
                // A new proxy is created for each session attempt, so a broken connection is never
                // reused.
                using (var proxy = new RecorderStatusService2(_infoProvider.Uri))
                {
                    try
                    {
                        token = QueryTokenPart();
                        if (!string.IsNullOrEmpty(token))
                        {
                            sessionId = proxy.StartStatusSession(token);
                            proxy.SubscribeEventStatus(token, sessionId, _idsOfSubscribedEvents);
                            // We have been able to communicate with the recorder, inform the driver.
                            this.SetConnectionState(ConnectState.Connected, sessionId);

                            // Now entering the event listening loop.
                            while (!IsStopRequested())
                            {
                                // We update the token so we will be able to continue the session and not have to recreate if our token expires.
                                token = QueryTokenPart();

                                // Waits up to ServerTimeoutInMilliseconds for events. A SOAP or
                                // web failure leaves both loops and goes to the cleanup below.
                                var status = proxy.GetStatus(token, sessionId, ServerTimeoutInMilliseconds);
                                // Events that arrive after shutdown was requested are dropped, so
                                // handlers are not called during teardown.
                                if (!IsStopRequested() && status.EventStatusArray != null)
                                {
                                    foreach (var eventStatus in status.EventStatusArray)
                                    {
                                        this.OnEventFired(eventStatus);
                                    }
                                }
                            }
                        }
                    }
                    catch (SoapException)
                    {
                        // Handled by code below.
                    }
                    catch (WebException)
                    {
                        // Handled by code below.
                    }

                    try
                    {
                        // Stops the session only if StartStatusSession returned an id. The last
                        // token is used, which may be empty if none was ever obtained.
                        if (sessionId != Guid.Empty)
                        {
                            proxy.StopStatusSession(token, sessionId);
                        }
                    }
#pragma warning disable 168
                    catch (SoapException)
                    {
                        // Do nothing as we are going to recreate the session after this.
                    }
                    catch (WebException)
                    {
                        // Do nothing as we are going to recreate the session after this.
                    }
#pragma warning restore 168

                    // Read before the state is reset below, so the retry delay reflects whether
                    // this attempt reached the recorder.
                    bool wasConnected = _connectState == ConnectState.Connected;

                    // Reports the disconnect with the session id that just ended. An attempt that
                    // never got an id raises nothing.
                    if (sessionId != Guid.Empty)
                    {
                        this.SetConnectionState(ConnectState.NotConnected, sessionId);
                    }
                    // Delay for 30 seconds unless we have been able to communicate with the server in which case we will only wait 2 seconds before retrying.
                    // To make sure we get a prompt exit when driver is being closed we are waiting 1 s at a time.
                    var delay = wasConnected ? 2 : 30;
                    // For example, after a lost connection this waits 2 seconds. After a failed
                    // first contact it waits 30, checking for shutdown once per second.
                    for (var t = 0; t < delay; t++)
                    {
                        if (IsStopRequested())
                        {
                            break;
                        }
                        Thread.Sleep(1000);
                    }
                }
            }
        }
	}

    /// <summary>
    /// Carries the new state and the session it concerns. The id is Guid.Empty only if the caller
    /// passes it.
    /// </summary>
    class ConnectionStateChangedEventArgs : EventArgs
    {
        public ConnectState ConnectionState { get; private set; }
        public Guid SessionId { get; private set; }

        internal ConnectionStateChangedEventArgs(ConnectState connectState, Guid sessionId)
        {
            this.ConnectionState = connectState;
            this.SessionId = sessionId;
        }
    }

}
