using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using VideoOS.Platform.Data.Speaker;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using System.Timers;
using ClientState = VideoOS.Platform.Data.Speaker.ClientState;


namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Controller for outgoing audio.
    /// </summary>
    public class DirectSpeakerController : IDisposable, IDirectSpeakerController
    {
        #region Private fields

            /// <summary>
            /// Set on Connect and replaced when a configuration change reports a new FQID for the
            /// same object; the retry timer does nothing while it is null.
            /// </summary>
            private FQID _deviceFQID;
            /// <summary>
            /// Filled from LoginSettingsCache on the first Connect if still null, and then kept for
            /// later connects, including the ones the retry timer starts.
            /// </summary>
            private LoginSettings _loginSettings;

            private ConnectState _connectState;
            /// <summary>
            /// Records whether the caller asked to transmit, so a later change of the
            /// transmit-enable state can start or stop speaking to match.
            /// </summary>
            private bool _sendAudioToServer; 

            private bool _outgoingAudioTransmitEnableState;
      
            private bool _mute;
            private string _outgoingAudioErrorText;

            /// <summary>
            /// Registration handle for configuration-change messages; Dispose unregisters it and
            /// sets it to null so a second Dispose does nothing.
            /// </summary>
            private object _regObj1 = null;
            private object _lockObject = new object();
            /// <summary>
            /// Keyed by recorder host name, so connecting a second time to the same host replaces
            /// the earlier client instead of adding another.
            /// </summary>
            private Dictionary<string, ImageServerClient> _isClients = new Dictionary<string, ImageServerClient>();
            private System.Timers.Timer _retryConnectTimer = new System.Timers.Timer();
            /// <summary>
            /// Retry delay in seconds. It starts at 2, grows by 2 after each scheduled retry up to
            /// 60, and goes back to 2 once a connection succeeds.
            /// </summary>
            private int _retryConnectTimerInterval = 2;

        #endregion Private fields

        /// <summary>
        /// Maximum allowable timeout value may be provided to Connect/Disconnect calls
        /// </summary>
        public const int MaxAllowableTimeOutMSec = 10000;

        /// <summary>
        /// Default timeout value that'll be used by Connect/Disconnect if invalid timeout value is provided
        /// </summary>
        public const int DefAllowableTimeOutMSec = 100;

        /// <summary>
        /// Retry if there was a network error.
        /// </summary>
        public bool DoRetryConnect { get; set; }

        /// <summary>
        /// Set login settings.
        /// If the value is null the login settigns are fetched from LoginSettingsCache.
        /// </summary>
        public LoginSettings LoginSettings { set { _loginSettings = value; } }

        /// <summary>
        /// Returns whether or not there are any ISClients
        /// </summary>
        /// <returns>True if there are any ISClients, false if not</returns>
        protected bool HasAnyISClients
        {
            get { return _isClients.Count > 0; }
        }

        /// <summary>
        /// Returns whether or not there is an existing connection
        /// </summary>
        /// <returns>True if an existing connection, false if not</returns>
        public bool Connected
        {
            get { return _connectState == ConnectState.Connected; }
        }

        /// <summary>
        /// Returns whether or not currently connecting, connected or disconnecting
        /// </summary>
        /// <returns>False if not busy, true if busy</returns>
        public bool Busy
        {
            get
            {
                // Anything that is not idle counts as busy, so Connect refuses to start while a
                // connect or disconnect is still running.
                switch (_connectState)
                {
                    case ConnectState.UnInitialised:
                    case ConnectState.Disconnected:
                        return false;

                    case ConnectState.Connecting:
                    case ConnectState.Connected:
                    case ConnectState.Disconnecting:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Set the mute mode.
        /// </summary>
        public bool Mute
        {
            set
            {
                // The event fires only on a real change, so setting the same value again raises
                // nothing.
                if (_mute != value)
                {
                    _mute = value;
                    FireMuteStatusChangedEvent();
                }
            }
            get { return _mute; }
        }

        /// <summary>
        /// Sets the state of whether or not the outgoing audio can be transmitted.
        /// </summary>
        /// <remarks>
        /// </remarks>
        public bool OutgoingAudioTransmitEnableState
        {
            set
            {
                // The event fires only on a real change. Connect subscribes a handler to this
                // event that starts or stops speaking.
                if (_outgoingAudioTransmitEnableState != value)
                {
                    _outgoingAudioTransmitEnableState = value;
                    FireOutgoingAudioTransmitEnableStateChangedEvent();
                }
            }
            get { return _outgoingAudioTransmitEnableState; }
        }

        /// <summary>
        /// Gets/sets the error text 
        /// </summary>
        public virtual string OutgoingAudioErrorText
        {
            get { return _outgoingAudioErrorText; }
            set 
            { 
                _outgoingAudioErrorText = value; 
            }
        }

        /// <summary>
        /// Event that is fired when the mute status is changed.
        /// </summary>
        public event EventHandler MuteStatusChangedEvent;

        /// <summary>
        /// Event that is fired when the state of whether or not the outgoing audio can be transmitted is changed.
        /// </summary>
        public event EventHandler OutgoingAudioTransmitEnableStateChangedEvent;

        /// <summary>
        /// Event that is fired when the outgoing audio error text is changed.
        /// </summary>
        public event EventHandler OutgoingAudioErrorTextEvent;

        /// <summary>
        /// Constructor
        /// </summary>
        public DirectSpeakerController()
        {
            DoRetryConnect = false;
            _retryConnectTimer.Elapsed += new ElapsedEventHandler(RetryConnectTimerTick);
            // Listens for local configuration changes so the controller can follow the speaker
            // when its FQID changes.
            _regObj1 = EnvironmentManager.Instance.RegisterReceiver(
                              new MessageReceiver(SystemConfigChangedEvent),
                              new MessageIdFilter(MessageId.System.LocalConfigurationChangedIndication));
        }

        /// <summary>
        /// Closes the connection
        /// </summary>
        /// <param name="timeoutMSec">Timeout value in milliseconds (default 100msec, maximum 10,000msec)</param>
        public virtual void Close(int timeoutMSec = DefAllowableTimeOutMSec)
        {
            // The timeout is clamped to the range 100 to 10000 ms, so 0 becomes 100 and 50000
            // becomes 10000.
            if (timeoutMSec > MaxAllowableTimeOutMSec)
                timeoutMSec = MaxAllowableTimeOutMSec;
            else if (timeoutMSec < DefAllowableTimeOutMSec)
                timeoutMSec = DefAllowableTimeOutMSec;
            DisconnectClients(timeoutMSec);

            // This is cleared before the enable state goes false, so the state-change handler runs
            // the stop path and not the start path.
            _sendAudioToServer = false;
            OutgoingAudioTransmitEnableState = false;
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_regObj1 != null)
                {
                    EnvironmentManager.Instance.UnRegisterReceiver(_regObj1);
                    _regObj1 = null;
                }
                // The timer is stopped and unhooked before disposal, so a pending tick cannot try
                // to reconnect a disposed controller.
                if (_retryConnectTimer != null)
                {
                    _retryConnectTimer.Stop();
                    _retryConnectTimer.Elapsed -= new ElapsedEventHandler(RetryConnectTimerTick);
                    _retryConnectTimer.Dispose();
                    _retryConnectTimer = null;
                }
            }
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sets up the controller for the speaker to be controlled.
        /// </summary>
        /// <remarks>
        /// The call is synchronous, and blocks until the connection has succeeded or failed. Set the timeout to specify for how long the call is allowed to block.
        /// </remarks>
        /// <param name="speakerFQID">Specifies which speaker to control.</param>
        /// <param name="timeoutMSec">Timeout value in milliseconds (default 10sec, maximum 10sec)</param>
        public virtual bool Connect(FQID speakerFQID, int timeoutMSec = MaxAllowableTimeOutMSec)
        {
            lock (_lockObject)
            {
                // The check runs under the lock, but the state can still change before
                // ConnectClient takes the lock again; ConnectClient checks the state a second
                // time.
                if (Busy || Connected)
                    return false;
            }

            if (speakerFQID == null)
                throw new ArgumentException("Speaker FQID cannot be null", "speakerFQID");

            _deviceFQID = speakerFQID;

            // Login settings given by the caller take priority; the cache is used only when none
            // were set.
            if (_loginSettings == null)
                _loginSettings = LoginSettingsCache.GetLoginSettings(_deviceFQID);

            // The same 100 to 10000 ms clamp as in Close.
            if (timeoutMSec > MaxAllowableTimeOutMSec)
                timeoutMSec = MaxAllowableTimeOutMSec;
            else if (timeoutMSec < DefAllowableTimeOutMSec)
                timeoutMSec = DefAllowableTimeOutMSec;

            // The handler is added on every Connect call and never removed here, so each
            // successful Connect adds one more subscription.
            OutgoingAudioTransmitEnableStateChangedEvent += AudioController_OutgoingAudioTransmitEnableStateChangedEvent;

            // At this point the state is not Connected, so this clears the error text and turns
            // the enable state off.
            SetOutgoingSpeaker();
            return ConnectClients(timeoutMSec);
        }

        /// <summary>
        /// Start transmitting audio.
        /// </summary>
        public void TransmitStart()
        {
            _sendAudioToServer = true;
            OutgoingAudioTransmissionStart();
        }

        /// <summary>
        /// Stop transmitting audio.
        /// </summary>
        public void TransmitStop()
        {
            _sendAudioToServer = false;
            OutgoingAudioTransmissionStop();
        }

        /// <summary>
        /// Transmit audio to the live video source.
        /// </summary>
        /// <param name="audioData">An array with raw audio data.</param>
        public virtual void SendData(byte[] audioData)
        {
            if (audioData != null)
                SendDataToImageServers(audioData, false);
        }


        /// <summary>
        /// Sets the wave format parameters.
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <param name="channelsCount">Channel count.</param>
        /// <param name="bitsPerSample">Bits per sample.</param>
        /// <param name="samplesPerSecond">Samples per second.</param>
        public void InitOutgoingWaveFormat(int channelsCount, int bitsPerSample, int samplesPerSecond)
        {
            _outgoingWaveFormatChannels = channelsCount;
            _outgoingWaveFormatBitsPerSample = bitsPerSample;
            _outgoingAudioWaveFormatSamplesPerSecond = samplesPerSecond;
        }


        /// <summary>
        /// Transmit audio to the live video source.
        /// </summary>
        /// <param name="audioData">An array with raw audio data.</param>
        public void SendWrappedData(byte[] audioData)
        {
            // Wrapped data needs the wave format; a zero in any field means InitOutgoingWaveFormat
            // has not been called with valid values.
            if (_outgoingWaveFormatChannels == 0 ||
                _outgoingWaveFormatBitsPerSample == 0 ||
                _outgoingAudioWaveFormatSamplesPerSecond == 0)
            {
                throw new ArgumentException("Wave format channels, bits per sample or samples per seccond is 0. Call InitOutgoingWaveFormat with non-zero values.");
            }
            if (audioData != null)
                SendDataToImageServers(audioData, true);
        }

        #region ISClient callbacks and message event handlers

            /// <summary>
            /// Called when the outgoing audio transmit enable state has changed
            /// </summary>
            void AudioController_OutgoingAudioTransmitEnableStateChangedEvent(object sender, EventArgs e)
            {
                // Transmits only while the caller's last request was TransmitStart and
                // transmission is enabled; a withdrawn enable state stops it.
                if (_sendAudioToServer && _outgoingAudioTransmitEnableState)
                    OutgoingAudioTransmissionStart();
                else
                    OutgoingAudioTransmissionStop();
            }

            /// <summary>
            /// Message Callback used for SystemConfigChangedEvent
            /// </summary>
            /// <param name="message">The message received</param>
            /// <param name="dest">FQID of destination</param>
            /// <param name="sender">FQID of sender</param>
            /// <returns>Always null</returns>
            private object SystemConfigChangedEvent(Message message, FQID dest, FQID sender)
            {
                List <FQID> fqids = message.Data as List<FQID>;
                if (fqids == null || _deviceFQID == null)
                    return null;

                // Only entries for the same device object and the same user context matter; the
                // item is then looked up again to see whether its full FQID changed.
                foreach (FQID fqid in fqids.Where(fqid => fqid.ObjectId == _deviceFQID.ObjectId && fqid.ServerId.UserContext == _deviceFQID.ServerId.UserContext))
                {
                    Item item;
                    if (fqid.ServerId.UserContext != null)
                        item = fqid.ServerId.UserContext.Configuration.GetItem(fqid);
                    else
                        item = Configuration.Instance.GetItem(fqid);

                    // If the FQID is unchanged or the item cannot be found, there is nothing to
                    // reconnect.
                    if (item == null || item.FQID.Equals(_deviceFQID))
                        return null;

                    // item has changed id... need to reconnect...
                    _deviceFQID = item.FQID;

                    // The new FQID is kept even when not connected, so the next Connect uses it.
                    if (_connectState != ConnectState.Connected)
                        return null;
                
                    // Disconnect comes first because Connect returns false while busy or
                    // connected.
                    DisconnectClients(10);
                    Connect(item.FQID, MaxAllowableTimeOutMSec);
                    break;
                }
                return null;
            }

        #endregion ISClient callbacks and message event handlers

        #region Event triggers

            /// <summary>
            /// Calls the relevant event handler when the Mute property is changed
            /// </summary>
            protected virtual void FireMuteStatusChangedEvent()
            {
                if (MuteStatusChangedEvent != null)
                    MuteStatusChangedEvent(this, new EventArgs());
            }

            /// <summary>
            /// Calls the relevant event handler when the OutgoingAudioTransmitEnableState property is changed
            /// </summary>
            protected virtual void FireOutgoingAudioTransmitEnableStateChangedEvent()
            {
                if (OutgoingAudioTransmitEnableStateChangedEvent != null)
                    OutgoingAudioTransmitEnableStateChangedEvent(this, new EventArgs());
            }

            /// <summary>
            /// Called when the state in the ImageServerClient has changed
            /// </summary>
            internal virtual void ISClient_ClientStateEvent(object sender, ImageServerClient.ClientStateEventArgs e)
            {
               // Exceptions are swallowed so a failure while handling state cannot reach the image
               // server client that raised the event.
               try
               {
                    HandleClientState(e.ClientState, e.ErrorMessage, e.FailedDevices,e.ErrorCode);
               }
               catch(Exception)
               {}
            }
            private void RetryConnectTimerTick(object sender, ElapsedEventArgs e)
            {
                // The timer is stopped first, so at most one retry runs per scheduled delay;
                // RetryConnectLater starts it again if needed.
                _retryConnectTimer.Stop();
                if (!DoRetryConnect || _deviceFQID == null || Connected)
                    return;
                // A timeout of 0 makes ConnectClient return without waiting, so the timer thread
                // is not blocked; later state events finish the connect.
                ConnectClients(0);
            }
            /// <summary>
            /// Calls the relevant event handler when the OutgoingAudioErrorText property is changed
            /// </summary>
            protected virtual void FireOutgoingAudioErrorTextEvent()
            {
                if (OutgoingAudioErrorTextEvent != null)
                    OutgoingAudioErrorTextEvent(this, new EventArgs());
            }

        #endregion Event triggers

        #region Private help methods

            /// <summary>
            /// Delegate for ISClient_ClientStateEvent
            /// </summary>
            internal delegate void HandleClientStateEventDelegate(ClientState clientState, string errorMessage, ArrayList failedDevices, int errorCode);

            /// <summary>
            /// Responds to a change in the ISClient State
            /// </summary>
            /// <param name="clientState">ISClient state</param>
            /// <param name="errorMessage">Error message related to the ISClient state</param>
            /// <param name="failedDevices">List of devices that are in error</param>
            /// <param name="errorCode">Coded error related to error message</param>
            internal void HandleClientState(ClientState clientState, string errorMessage, ArrayList failedDevices, 
                int errorCode)
            {
                bool errorDetected;
                bool doEnable;
                bool atLeastOneClientInitializedOrInCorrectState;
                bool allClientsDisconnected;

                if (failedDevices != null)
                {
                    foreach (Guid deviceID in failedDevices)
                    {
                        EnvironmentManager.Instance.Log(false, "OutgoingAudioPlugin", "Failed Device: " + deviceID.ToString());
                    }
                }

                errorDetected = false;
                doEnable = false;
                atLeastOneClientInitializedOrInCorrectState = false;

                // Connected is set only here, once no client is still connecting and at least one
                // is usable. Disconnected is set once every client reports Disconnected.
                switch (_connectState)
                {
                    case ConnectState.UnInitialised:
                    case ConnectState.Disconnected:
                        break;

                    case ConnectState.Connecting:
                    case ConnectState.Connected:
                        doEnable = true;
                        // One client that is still connecting holds back enabling for all clients,
                        // even if others are ready.
                        foreach (ImageServerClient isc in _isClients.Values)
                        {
                            switch (isc.ClientState)
                            {
                                case ClientState.Initialized:
                                    atLeastOneClientInitializedOrInCorrectState = true;
                                    break;

                                // still connecting, so wait longer
                                case ClientState.Connecting:
                                case ClientState.Connected:
                                case ClientState.Initializing:
                                    // Enabling waits until a later state event, after every client
                                    // has moved past these states.
                                    doEnable = false;
                                    break;

                                case ClientState.BeginningSpeak:
                                case ClientState.Speaking:
                                    atLeastOneClientInitializedOrInCorrectState = true;

                                    // Failed devices...
                                    if (isc.FailedDeviceIds.Count > 0)
                                        errorDetected = true;
                                    break;

                                // errors detected so disconnect and end
                                case ClientState.Disconnected:
                                    // A client that drops out while connected is reported with
                                    // this fixed message instead of the one it sent.
                                    errorMessage = "Internal error. Invalid state: Disconnected";
                                    errorDetected = true;
                                    break;

                                case ClientState.ErrorDetected:
                                    errorDetected = true;
                                    break;
                            }
                        }

                        if (doEnable)
                        {
                            if (atLeastOneClientInitializedOrInCorrectState)
                            {
                                OutgoingAudioErrorText = "";
                                _retryConnectTimer.Stop();
                                _retryConnectTimerInterval = 2;
                                _connectState = ConnectState.Connected;
                            }
                            else
                            {
                                // All clients finished without any usable one, so this counts as a
                                // failed connect and is retried if retries are enabled.
                                errorDetected = true;
                                if (DoRetryConnect)
                                {
                                    RetryConnectLater();
                                }
                            }
                        }

                        // Transmission is enabled only when every client is done connecting and at
                        // least one can speak.
                        OutgoingAudioTransmitEnableState = doEnable && atLeastOneClientInitializedOrInCorrectState;
                        break;

                    case ConnectState.Disconnecting:
                        allClientsDisconnected = true;
                        // Make sure all clients are disconnected
                        foreach (ImageServerClient isc in _isClients.Values)
                        {
                            if (isc.ClientState != ClientState.Disconnected)
                                allClientsDisconnected = false; // Not done
                        }
                        if (allClientsDisconnected)
                            _connectState = ConnectState.Disconnected;
                        break;
                }

                if (errorDetected)
                    ShowErrorInISClientCommunicationMessage(errorMessage, errorCode);
            }

            /// <summary>
            /// Starts the outgoing audio transmission
            /// </summary>
            /// <remarks>
            /// This method will be called when sound transmission can be enabled
            /// </remarks>
            private void OutgoingAudioTransmissionStart()
            {
                bool starting;
                if (!StartTransmission(out starting))
                {
                    // Code 1 is the error code passed to the error handler for this failure.
                    ShowErrorInISClientCommunicationMessage("During transmission start", 1);
                    if (DoRetryConnect)
                    {
                        RetryConnectLater();
                    }
                }
            }

            /// <summary>
            /// Stops the outgoing audio transmission
            /// </summary>
            private void OutgoingAudioTransmissionStop()
            {
                bool stopping;
                if (!StopTransmission(out stopping))
                    ShowErrorInISClientCommunicationMessage("During transmission stop", 1);
                // The enable state is turned off only when some client was actually speaking.
                // Because _sendAudioToServer is false at this point, the handler it triggers calls
                // stop again, and that finds nothing to stop.
                if (stopping)
                    OutgoingAudioTransmitEnableState = false;
            }

            /// <summary>
            /// Sets the output device to the chosen device
            /// </summary>
            protected virtual void SetOutgoingSpeaker()
            {
                OutgoingAudioErrorText = "";
                // This only ever turns transmission off; it does nothing to enable it.
                if (_deviceFQID == null || _connectState != ConnectState.Connected)
                {
                    OutgoingAudioTransmitEnableState = false;
                    return;
                }
            }

            /// <summary>
            /// On error retry to connect in a while.
            /// </summary>
            protected void RetryConnectLater()
            {
                // Clears the clients and resets the state to Disconnected, so the timer's
                // ConnectClients starts from a clean state.
                DisconnectClients(0);
                OutgoingAudioTransmitEnableState = false;
                // The delay grows by 2 seconds each time: 2 s, then 4 s, 6 s and so on. The
                // interval stops growing once it reaches 60, so waits never exceed 60 s.
                _retryConnectTimer.Interval = _retryConnectTimerInterval * 1000;
                _retryConnectTimer.Start();
                if (_retryConnectTimerInterval < 60)
                    _retryConnectTimerInterval += 2;
                System.Diagnostics.Trace.WriteLine("ReConnTInterval: " + _retryConnectTimerInterval.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            #region ImageServerClient Help Methods

            /// <summary>
            /// Connect the ISClients. Blocks until they are connected or timeout has happened.
            /// </summary>
            protected virtual bool ConnectClients(int timeoutMsec = MaxAllowableTimeOutMSec)
            {
                // A new client is built on every connect using the current wave format; zero
                // values are passed through when InitOutgoingWaveFormat was never called.
                ImageServerClient isc = new ImageServerClient(_outgoingWaveFormatChannels, _outgoingWaveFormatBitsPerSample, _outgoingAudioWaveFormatSamplesPerSecond);
                return ConnectClient(isc, timeoutMsec);
            }

            internal bool ConnectClient(ImageServerClient isc, int timeoutMsec = MaxAllowableTimeOutMSec)
            {
                bool status = true;
                DateTime startTime;
                TimeSpan span;

                lock (_lockObject)
                {
                    // UnInitialised falls through just like Disconnected, so the first connect
                    // proceeds. A connect already running or finished returns true without
                    // building anything.
                    switch (_connectState)
                    {
                        case ConnectState.Disconnected:
                            break;

                        case ConnectState.Connecting:
                        case ConnectState.Connected:
                            return true;

                        case ConnectState.Disconnecting:
                            return false;
                    }
                    _connectState = ConnectState.Connecting;
                }

                isc.ClientStateEvent += ISClient_ClientStateEvent;
                isc.RecorderName = _deviceFQID.ServerId.ServerHostname;
                isc.ServerUri = _deviceFQID.ServerId.Uri;
                isc.Token = _loginSettings.Token;
                isc.DeviceIds = new List<Guid>();
                isc.DeviceIds.Add(_deviceFQID.ObjectId);

                // Clients are keyed by host name; a client for the same host replaces the earlier
                // one without being disconnected or unhooked here.
                _isClients[_deviceFQID.ServerId.ServerHostname] = isc;

                foreach (ImageServerClient client in _isClients.Values)
                {
                    // Every stored client is asked to connect, including any left from earlier
                    // calls.
                    if (!client.Connect()) status = false;
                }
                // On failure the loop below sees Disconnected and returns false right away.
                if (!status)
                    DisconnectClients(0); // Something went wrong, clean up 

                // Polls every 200 ms. With a 0 timeout the loop runs once, so the wait is one 200
                // ms sleep.
                startTime = DateTime.Now;
                //wait for connections to be established
                do
                {
                    lock (_lockObject)
                    {
                        switch(_connectState)
                        {
                            case ConnectState.Connected:
                                return status;
                            case ConnectState.Disconnected:
                                return false;
                            case ConnectState.UnInitialised:
                                return false;
                            case ConnectState.Connecting:
                                break;
                            case ConnectState.Disconnecting:
                                break;
                        }
                    }
                    Thread.Sleep(200);
                    span = DateTime.Now - startTime;
                } while (span.TotalMilliseconds < timeoutMsec);

                return false;

            }

            /// <summary>
            /// Disconnect all the ISClients. Blocks until they are disconnected or timeout has happened.
            /// </summary>
            protected virtual bool DisconnectClients(int timeoutMsec = MaxAllowableTimeOutMSec)
            {
                bool status = true;
                ArrayList clientNames;

                lock (_lockObject)
                {
                    // If a disconnect is already running, or there is nothing to disconnect, this
                    // returns true at once without touching the clients.
                    switch(_connectState)
                    {
                        case ConnectState.Disconnecting:
                        case ConnectState.UnInitialised:
                        case ConnectState.Disconnected:
                            return true;
                        default:
                            _connectState = ConnectState.Disconnecting;
                            break;
                    }
                }

                clientNames = new ArrayList();

                // Disconnect and iterate through all ISClients
                foreach (ImageServerClient isc in _isClients.Values)
                {
                    if(isc != null)
                    {
                        if (!isc.Disconnect())
                            status = false;

                        // Unhooking before the wait means these clients send no more state events,
                        // so HandleClientState cannot move the state to Disconnected during this
                        // call.
                        isc.ClientStateEvent -= ISClient_ClientStateEvent;

                        string recorderName = isc.RecorderName;
                        clientNames.Add(recorderName);
                    }
                }
                // No lower bound is applied here, so 0 or 10 gives a single 200 ms sleep.
                if (timeoutMsec > MaxAllowableTimeOutMSec)
                    timeoutMsec = MaxAllowableTimeOutMSec;
                
                //wait for connections to be closed
                DateTime startTime = DateTime.Now;
                TimeSpan span;
                // The result now reflects only whether the wait saw Disconnected; earlier
                // Disconnect failures are dropped.
                status = false;
                do
                {
                    switch (_connectState)
                    {
                        case ConnectState.Connected:
                            break;
                        case ConnectState.Connecting:
                            break;
                        case ConnectState.Disconnected:
                        case ConnectState.UnInitialised:
                            status = true;
                            break;
                        case ConnectState.Disconnecting:
                            break;
                    }
                    Thread.Sleep(200);
                    span = DateTime.Now - startTime;
                } while (!status && span.TotalMilliseconds < timeoutMsec);

                // Clients are removed outside the foreach, because removing from a dictionary
                // while enumerating it throws.
                foreach (string recorderName in clientNames)
                {
                    _isClients.Remove(recorderName);
                }
                // Forced to Disconnected even after a timeout, so the next Connect can go ahead.
                _connectState = ConnectState.Disconnected;

                return status;
            }

            /// <summary>
            /// Start transmitting to the ISClients
            /// </summary>
            protected virtual bool StartTransmission(out bool starting)
            {
                bool status = true;
                starting = false;
                // Call BeginSpeak on ISClients that are not speaking. If BeginSpeak fails, status turns false.
                foreach (ImageServerClient isc in _isClients.Values)
                {
                    // Clients in error are skipped. The starting flag is true as soon as any
                    // BeginSpeak is tried, even if it fails.
                    if (isc != null && isc.ClientState != ClientState.ErrorDetected && !isc.IsSpeaking())
                    {
                        starting = true;
                        if (!isc.BeginSpeak())
                            status = false;
                    }
                }
                return status;
            }

            /// <summary>
            /// Stop transmitting to the ISClients
            /// </summary>
            protected virtual bool StopTransmission(out bool stopping)
            {
                bool status = true;
                stopping = false;

                // Call EndSpeak on ISClients that are speaking. If EndSpeak fails, status turns false.
                foreach (ImageServerClient isc in _isClients.Values)
                {
                    if (isc != null && isc.IsSpeaking())
                    {
                        stopping = true;
                        if (!isc.EndSpeak())
                            status = false;
                    }
                }

                return status;
            }

            /// <summary>
            /// Send Data to the ISClients
            /// </summary>
            protected void SendDataToImageServers(byte[] audioData, bool wrapData)
            {
                // Call Speak on ISClients that are speaking.
                foreach (ImageServerClient isc in _isClients.Values)
                {
                    // Data is sent only to clients already in Speaking; anything sent while they
                    // are in BeginningSpeak is dropped.
                    if (isc != null && isc.ClientState == ClientState.Speaking)
                    {
                        isc.Speak(audioData, wrapData);
                    }
                }
            }

        #endregion ImageServerClient Help Methods

            /// <summary>
            /// Called when the was an error in the microphone 
            /// </summary>
            protected void ShowErrorUsingLocalPCMicrophoneMessage(string errorMessage)
            {
                OutgoingAudioErrorText = "OutgoingAudioErrorUsingLocalPCMicrophone";
                FireOutgoingAudioErrorTextEvent();
                EnvironmentManager.Instance.Log(false,
                    "OutgoingAudioPlugin", "Audio Recorder error: " + errorMessage);
            }

            /// <summary>
            /// Called when the was an error in communicating the ISClient
            /// </summary>
            protected virtual void ShowErrorInISClientCommunicationMessage(string errorMessage, int errorCode)
            {
                // The error text is a resource key rather than the message; the message goes only
                // to the log.
                OutgoingAudioErrorText = "OutgoingAudioErrorSendingAudioToSpeaker";
                FireOutgoingAudioErrorTextEvent();
                EnvironmentManager.Instance.Log(false,
                    "OutgoingAudioPlugin", "ISClient error: " + errorMessage);
            }

        #endregion Private help methods

        /// <summary>
        /// Class used when a new speaker is to be activated
        /// </summary>
        public class ActiveOutgoingSpeakersChangedEventArgs : EventArgs
        {
            private FQID _activeOutgoingSpeaker;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="activeOutgoingSpeaker">Active outgoing speaker</param>
            public ActiveOutgoingSpeakersChangedEventArgs(FQID activeOutgoingSpeaker)
            {
                _activeOutgoingSpeaker = activeOutgoingSpeaker;
            }

            /// <summary>
            /// Get and/or Set the Active Outgoing Speaker
            /// </summary>
            public virtual FQID ActiveOutgoingSpeaker
            {
                get { return _activeOutgoingSpeaker; }
                set { _activeOutgoingSpeaker = value; }
            }
        }

        /// <summary>
        /// Class used when outgoing audio is being locked
        /// </summary>
        public class OutgoingAudioTransmitLockEventArgs : EventArgs
        {
            private bool _locked;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="locked">Whether or not transmitter is locked</param>
            public OutgoingAudioTransmitLockEventArgs(bool locked)
            {
                _locked = locked;
            }

            /// <summary>
            /// Get and/or Set the outgoing audio transmitter lock
            /// </summary>
            public virtual bool Locked
            {
                get { return _locked; }
                set { _locked = value; }
            }
        }

        #region Private member variables

        /// <summary>
        /// Possible states that the ISClient can be in 
        /// </summary>
        private enum ConnectState
        {
            UnInitialised,
            Disconnected,
            Connecting,
            Connected,
            Disconnecting
        }

        /// <summary>
        /// Wave Format Channels
        /// </summary>
        private int _outgoingWaveFormatChannels;
        /// <summary>
        /// Wave Format Bits Per Sample
        /// </summary>
        private int _outgoingWaveFormatBitsPerSample;
        /// <summary>
        /// Audio samples per second
        /// </summary>
        private int _outgoingAudioWaveFormatSamplesPerSecond;

        #endregion Private member variables
    }
}
