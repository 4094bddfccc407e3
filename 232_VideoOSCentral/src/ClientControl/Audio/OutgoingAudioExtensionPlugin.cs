/*
 * Sends audio from the local PC microphone to the image server for one device, and keeps the
 * shared AudioController in step. Setters supply the host, port, device, login and live mode. Init
 * creates the recorder, and ShowLive, Connect or the retry timer create the ImageServerClient.
 * Recorder chunks and client state reports are marshalled through UIhandle.BeginInvoke onto the
 * control's thread, where chunks go to speaking clients and states are folded into
 * AudioController.OutgoingAudioTransmitEnableState. The plugin listens to that same enable state,
 * so a client becoming ready starts a transmission requested earlier with TransmitStart. Failures
 * set an error text, disconnect, and schedule reconnects on a timer whose wait grows by 2 seconds
 * up to 60.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Timers;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Shared.ServerAPI;
using VideoOS.CentralControl;
using VideoOS.CentralControl.Controls;
using VideoOS.CentralControl.Controls.Alarm.Playback;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;

namespace VideoOS.Central.ClientControl.Audio
{
    public class OutgoingAudioExtensionPlugin
    {
        private string _userName = null;
        private string _password = null;
        private string _engineHostname = null;
        /// <summary>
        /// This is the port used when EngineHostname has no ":port" suffix. A suffix overwrites it,
        /// and it stays overwritten for later hostnames given without one.
        /// </summary>
        private int _enginePort = 80;
        private string _cameraName = null;
        private Guid _deviceGuid = Guid.Empty;
        private string _deviceId;
        private bool _xmlConnect = false;
        private LoginManager _loginManager = null;
        private bool _live = false;
        private bool _canSendAudioToServer = false;
        /// <summary>
        /// Holds the user's request to transmit, set by TransmitStart and cleared by TransmitStop.
        /// It persists across disconnects, so the retry timer and the enable-state handler can
        /// resume a transmission.
        /// </summary>
        private bool _sendAudioToServer = false;

        /// <summary>
        /// Recorder chunks and client state reports are posted to this control's thread via
        /// BeginInvoke. While it is null, those callbacks are dropped.
        /// </summary>
        public System.Windows.Forms.Control UIhandle = null;

        private AudioRecorder _audioRecorder = null;

        /// <summary>
        /// Keyed by engine hostname, which ConnectClients also stores as each client's
        /// RecorderName. DisconnectClients relies on that match to remove entries.
        /// </summary>
        private Dictionary<string, ImageServerClient> _isClients = new Dictionary<string, ImageServerClient>();
        /// <summary>
        /// Because this is a Windows Forms timer, Tick runs on the UI thread alongside the
        /// marshalled handlers. It is used one-shot: it is stopped in each Tick and restarted only
        /// by RetryConnectLater.
        /// </summary>
        protected System.Windows.Forms.Timer _retryConnectTimer = new System.Windows.Forms.Timer();
        protected int _retryConnectTimerInterval = 2; // allow the time to wait to retry connecting to increase up to 60 seconds

        public ControllerManager _controllerManager = new ControllerManager();

        public OutgoingAudioExtensionPlugin()
        {
            // The plugin reacts to its own writes of the enable state. HandleClientState enabling
            // it starts a pending transmission, and paths that disable it re-enter the handler
            // below.
            _controllerManager.AudioController.OutgoingAudioTransmitEnableStateChangedEvent += new EventHandler(AudioController_OutgoingAudioTransmitEnableStateChangedEvent);
        }

        /// <summary>
        /// Example: TransmitStart was called while no client was connected. When a client later
        /// reports a ready state, HandleClientState sets the enable state true, and this handler
        /// sees _sendAudioToServer true and starts the transmission. When the user has not asked to
        /// send, any change, to true or false, runs the stop path instead. A change to false while
        /// the user wants to send does nothing here.
        /// </summary>
        private void AudioController_OutgoingAudioTransmitEnableStateChangedEvent(object sender, EventArgs e)
        {
            // Copied here so a start is only attempted while transmit is enabled.
            _canSendAudioToServer = _controllerManager.AudioController.OutgoingAudioTransmitEnableState;
            if (_sendAudioToServer)
            {
                if (_canSendAudioToServer)
                {
                    AudioController_OutgoingAudioTransmissionStartEvent(this, null);
                }
            }
            else
            {
                AudioController_OutgoingAudioTransmissionStopEvent(this, null);
            }
        }

        public string UserName
        {
            set { _userName = value; }
            get { return _userName; }
        }
        public string Password
        {
            set { _password = value; }
            get { return _password; }
        }
        public string EngineHostname
        {
            set
            {
                _engineHostname = value;

                // allow "hostname:port"
                if (value != null)
                {
                    string s = value;
                    // Splits at the last ':', so "engine01:8080" gives host "engine01" and port
                    // 8080. An empty or non-numeric suffix makes Int32.Parse throw before the host
                    // is trimmed, which leaves the full string stored and the port unchanged.
                    int i = s.LastIndexOf(':');
                    if (i != -1)
                    {
                        _enginePort = Int32.Parse(s.Substring(i + 1));
                        s = s.Substring(0, i);
                    }
                    _engineHostname = s;
                }
            }
            get { return _engineHostname; }
        }
        public int EnginePort
        {
            get { return _enginePort; }
            set { _enginePort = value; }
        }
        public string CameraName
        {
            set { _cameraName = value; }
            get { return _cameraName; }
        }
        public bool XMLconnect
        {
            set { _xmlConnect = value; }
        }
        public string DeviceId
        {
            set { _deviceId = value; }
        }
        public Guid DeviceGuid
        {
            set { _deviceGuid = value; }
        }
        public LoginManager LoginManager
        {
            set { _loginManager = value; }
        }
        /// <summary>
        /// Leaving live mode ends any speaking before SetOutgoingSpeaker disables transmit, but
        /// clients stay connected. Entering live mode connects only when a device GUID and a
        /// LoginManager are both set, since ConnectClients reads the login token.
        /// </summary>
        public bool ShowLive
        {
            set
            {
                _live = value;
                // Going from Live to Playback?
                if (!_live)
                {
                    bool stopping_unused;
                    StopTransmission(out stopping_unused);
                }
                SetOutgoingSpeaker();
                if (_live)
                {
                    if (_deviceGuid != Guid.Empty)
                    {
                        if (_loginManager != null)
                        {
                            ConnectClients();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always drops every existing client first, then reconnects only in live mode. Unlike
        /// ShowLive, it does not check the device GUID or LoginManager before calling
        /// ConnectClients.
        /// </summary>
        public void Connect()
        {
            DisconnectClients();
            SetOutgoingSpeaker();
            if (_live)
            {
                ConnectClients();
            }
        }

        
        /// <summary>
        /// Records the request, then tries at once. With no clients connected, StartTransmission
        /// does nothing and returns true, and speaking begins later, when HandleClientState enables
        /// transmit and the enable-state handler runs the start path.
        /// </summary>
        public void TransmitStart()
        {
            _sendAudioToServer = true;
            AudioController_OutgoingAudioTransmissionStartEvent(this, null);
        }
        /// <summary>
        /// Clears the request before stopping, so the retry timer and RetryConnectLater stop
        /// scheduling reconnects.
        /// </summary>
        public void TransmitStop()
        {
            _sendAudioToServer = false;
            AudioController_OutgoingAudioTransmissionStopEvent(this, null);
        }

        private delegate void HandleAudioDataReadyEventDelegate(byte[] audioData);

        private delegate void HandleClientStateEventDelegate(string recorderName, ClientState clientState, string errorMessage, ArrayList failedDevices);

        /// <summary>
        /// The starting flag is ignored here. Any failure to start capture or to begin speaking
        /// shows the communication error and tears the clients down for a delayed reconnect.
        /// </summary>
        private void AudioController_OutgoingAudioTransmissionStartEvent(object sender, EventArgs e)
        {
            bool starting_unused;
            if (!StartTransmission(out starting_unused))
            {
                ShowErrorInISClientCommunicationMessage("During transmission start");
                RetryConnectLater();
            }
        }
        /// <summary>
        /// disabled is true when at least one client was speaking and was told to end. Transmit is
        /// then disabled, which re-enters the enable-state handler; with no send request it runs
        /// this stop path once more, finds nothing speaking, and ends there.
        /// </summary>
        private void AudioController_OutgoingAudioTransmissionStopEvent(object sender, EventArgs e)
        {
            bool disabled;
            if (!StopTransmission(out disabled))
            {
                ShowErrorInISClientCommunicationMessage("During transmission stop");
            }
            if (disabled)
                _controllerManager.AudioController.OutgoingAudioTransmitEnableState = false;
        }

        // Event that is called when audio data has been recorded by the audio recorder and is ready to be sent to speaker
        private void AudioRecorder_AudioDataReadyEvent(object sender, AudioRecorder.AudioDataEventArgs e)
        {
            try
            {
                // Posts the chunk to the UIhandle thread without waiting. Any exception from
                // BeginInvoke, including one caused by a null UIhandle, is swallowed, and that
                // chunk is not sent.
                UIhandle.BeginInvoke(new HandleAudioDataReadyEventDelegate(HandleAudioDataReady), new object[] { e.AudioData });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends the same chunk to every client in the Speaking state. Clients in any other state,
        /// such as BeginningSpeak, get nothing, so audio captured before a client reaches Speaking
        /// is not sent.
        /// </summary>
        private void HandleAudioDataReady(byte[] audioData)
        {
            if (audioData != null)
            {
                foreach (ImageServerClient isClient in _isClients.Values)
                {
                    if ((isClient != null) && (isClient.ClientState == ClientState.Speaking))
                    {
                        isClient.Speak(audioData);

                        // The meter is recomputed and raised once per speaking client, so with two
                        // speaking clients listeners receive the same reading twice per chunk.
                        int size = _audioRecorder.CalcMeterValue(audioData, audioData.Length);
			            _controllerManager.AudioController._audioRecorder_OutgoingAudioMeter(size);
                    }
                }
            }
        }

        private void ISClient_ClientStateEvent(object sender, ImageServerClient.ClientStateEventArgs e)
        {
            try
            {
                if (UIhandle != null)
                {
                    // The sender is cast to ImageServerClient, so this handler must only be
                    // attached to such clients. The state values are copied into the call because
                    // they are processed later on the UIhandle thread.
                    UIhandle.BeginInvoke(new HandleClientStateEventDelegate(HandleClientState), new object[] { ((ImageServerClient)sender).RecorderName, e.ClientState, e.ErrorMessage, e.FailedDevices });
                }
            }
            catch (Exception) 
            {
            }
        }

        /// <summary>
        /// Folds the reported state and every client's current state into one decision. Transmit is
        /// enabled only when all clients are Initialized, BeginningSpeak, Speaking or
        /// ErrorDetected, and at least one is not ErrorDetected. Example: a single client reporting
        /// Speaking with no failed device IDs clears the error text, resets the retry wait to 2
        /// seconds and enables transmit. The same client reporting ErrorDetected triggers
        /// RetryConnectLater, shows errorMessage and leaves transmit disabled.
        /// </summary>
        private void HandleClientState(string recorderName, ClientState clientState, string errorMessage, ArrayList failedDevices)
        {
            if (failedDevices != null)
            {
                foreach (Guid failedDevice in failedDevices)
                {
                    VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioPlugin - Failed Device: " + failedDevice.ToString());
                }
            }

            // See what's doing
            bool someErrorInClients = false; // 1 or more clients are currently indicating an error
            bool singleErrorInClient = false; // 1 or more clients are not in error mode and can still speak
            // If all clients are ready for speak
            bool allClientsReady = false;
            // Any other reported state skips the scan entirely, so allClientsReady stays false and
            // transmit is disabled at the end without any error being shown.
            if ((clientState == ClientState.Initialized) ||
                (clientState == ClientState.BeginningSpeak) ||
                (clientState == ClientState.Speaking) || 
                (clientState == ClientState.ErrorDetected))
            {
                // Assume all are such until proven otherwise
                allClientsReady = true;
                // With an empty client map the loop does not run, leaving allClientsReady true and
                // singleErrorInClient false. A report that arrives after every client was removed
                // therefore leads to RetryConnectLater.
                foreach (ImageServerClient isClient in _isClients.Values)
                {
                    ClientState clientState1 = isClient.ClientState;
                    if ((clientState1 == ClientState.Initialized) ||
                        (clientState1 == ClientState.BeginningSpeak) ||
                        (clientState1 == ClientState.Speaking) ||
                        (clientState1 == ClientState.ErrorDetected))
                    {
                        if (clientState1 != ClientState.ErrorDetected) // not yet in error mode, so we still can speak
                        {
                            singleErrorInClient = true;
                        }
                        // Failed device IDs only raise the error text; they do not stop transmit
                        // from being enabled.
                        if (isClient.FailedDeviceIds.Count > 0)
                        {
                            someErrorInClients = true;
                        }
                    }
                    else
                    {
                        allClientsReady = false;
                        break;
                    }
                }
                if (allClientsReady)
                {
                    // All clients are ready but every one is in ErrorDetected, so none can speak;
                    // the plugin disconnects and schedules a reconnect.
                    if (!singleErrorInClient)
                    {
                        someErrorInClients = true;
                        RetryConnectLater();
                    }
                    else
                    {
                        _controllerManager.AudioController.OutgoingAudioErrorText = "";
                        // reset wait interval to 2 secs
                        _retryConnectTimerInterval = 2;
                    }
                }
            }

            if (someErrorInClients)
            {
                ShowErrorInISClientCommunicationMessage(errorMessage);
            }
            // Setting true re-enters the enable-state handler, which begins speaking if the user
            // has asked to send.
            _controllerManager.AudioController.OutgoingAudioTransmitEnableState = allClientsReady && singleErrorInClient;
        }

        protected void _retryConnectTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the timer fires once per RetryConnectLater call; a failed attempt
            // below restarts it with the next, longer interval.
            _retryConnectTimer.Stop();

            // Stop trying to reconnect if the connection has been turned off since the last connection failure
            if ((_deviceGuid == Guid.Empty) || (!_sendAudioToServer))
                return;

            // _live is not rechecked here, but RetryConnectLater checks it, so a failure while not
            // live schedules no further attempt.
            if (!ConnectClients())
            {
                ShowErrorInISClientCommunicationMessage("During connecting");
                RetryConnectLater();
            }
        }

        /// <summary>
        /// Must run before any transmission, because it attaches the timer's Tick handler and
        /// creates the recorder. When Initialize returns false, no data handler is attached and
        /// OutgoingAudioSupported stays false, so no audio chunks reach the clients.
        /// </summary>
        public void Init()
        {
            _retryConnectTimer.Tick += new EventHandler(_retryConnectTimer_Tick);

            _audioRecorder = new AudioRecorder();
            if (_audioRecorder.Initialize())
            {
                _audioRecorder.AudioDataReadyEvent += new AudioRecorder.AudioDataReadyEventHandler(AudioRecorder_AudioDataReadyEvent);
                _controllerManager.AudioController.OutgoingAudioSupported = true;
            }
        }

        /// <summary>
        /// DisconnectClients stops capture before the recorder is freed. The timer is disposed, so
        /// no reconnect fires after Close.
        /// </summary>
        public void Close()
        {
            DisconnectClients();
            if (_audioRecorder != null)
            {
                _audioRecorder.Free();
                _audioRecorder = null;
            }
            _retryConnectTimer.Dispose();
        }

        /// <summary>
        /// Called on device, live-mode and connection changes. It clears the error text and
        /// disables transmit when there is no device or the plugin is not live. It never enables
        /// transmit; only HandleClientState does.
        /// </summary>
        protected void SetOutgoingSpeaker()
        {
            _controllerManager.AudioController.OutgoingAudioErrorText = ""; // clear each time so it's shown only when there is a connection error or stream error
            if ((_deviceGuid == Guid.Empty) || !_live)
            {
                _controllerManager.AudioController.OutgoingAudioTransmitEnableState = false;
            }

            if (_controllerManager.AudioController.OutgoingAudioTransmitLock)
            {
                _controllerManager.AudioController.OutgoingAudioTransmitLock = false; // if it's locked, then unlock it until the recording has actually started
            }
        }

        /// <summary>
        /// Disconnecting and disabling happen even when no retry is scheduled, so a failure while
        /// not live, or after TransmitStop, just leaves the plugin disconnected.
        /// </summary>
        protected void RetryConnectLater()
        {
            // Disconnect cleanly before trying to reconnect
            DisconnectClients();
            _controllerManager.AudioController.OutgoingAudioTransmitEnableState = false; // until connected, can't have audio transmit enabled

            // Retry to connect? The user wants to send audio to the speakers?
            if (_sendAudioToServer && _live) // Note that we can have a disconnect when event is firing and _sendAudioToServer is still true, even though the user toggled it off
            {
                // Example: the first failure waits 2 seconds and raises the next wait to 4, and
                // later failures wait 4, 6 and so on. The wait reaches 60 seconds on the 30th
                // consecutive failure and stays there until HandleClientState resets it to 2.
                _retryConnectTimer.Interval = _retryConnectTimerInterval*1000; // _retryConnectTimerInterval is in seconds
                _retryConnectTimer.Start();
                if (_retryConnectTimerInterval < 60)
                {
                    _retryConnectTimerInterval += 2; // allow the time to wait to retry connecting to increase up to 60 seconds
                }
                Trace.WriteLine("ReConnTInterval: " + _retryConnectTimerInterval.ToString());
            }
        }

        /// <summary>
        /// Builds a new client for the current hostname, port, login token and device GUID. It
        /// requires EngineHostname and LoginManager to be set, since a null hostname is not a valid
        /// dictionary key and the token is read from _loginManager. Returns false if any client in
        /// the map fails to connect.
        /// </summary>
        protected bool ConnectClients()
        {
            bool success = true;

            // Single client at this time
            ImageServerClient isClient = new ImageServerClient();
            isClient.ClientStateEvent += new ImageServerClient.ClientStateEventHandler(ISClient_ClientStateEvent);
            isClient.RecorderName = _engineHostname;
            isClient.ServerIPAddress = _engineHostname;
            isClient.ServerPort = _enginePort;
            // Login Token
            isClient.Token = _loginManager.LoginToken;
            // Devices
            isClient.DeviceIds = new List<Guid>();
            isClient.DeviceIds.Add(_deviceGuid);
            // An older client stored under the same key is disconnected and unhooked before it is
            // replaced.
            ImageServerClient oldClient;
            // The replaced client is unhooked with a new delegate instance; this works because
            // delegates compare equal when their target and method match.
            if (_isClients.TryGetValue(_engineHostname, out oldClient) && (oldClient != null))
            {
                oldClient.Disconnect();
                oldClient.ClientStateEvent -= new ImageServerClient.ClientStateEventHandler(ISClient_ClientStateEvent);
            }
            _isClients[_engineHostname] = isClient;

            // Connect all clients
            foreach (ImageServerClient isClientx in _isClients.Values)
            {
                // Every client in the map is connected again, not only the new one.
                if (!isClientx.Connect())
                {
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Capture is stopped before any client is disconnected; with an empty map, capture is left
        /// as it is. Returns false if any Disconnect fails, but every non-null client is still
        /// unhooked and removed.
        /// </summary>
        protected bool DisconnectClients()
        {
            bool success = true;

            if (_isClients.Count > 0)
            {
                StopCapturing();
            }

            // Keys are collected first and removed after the loop, because removing from a
            // Dictionary while enumerating its Values throws InvalidOperationException. Null
            // entries are skipped and stay in the map.
            ArrayList keysToRemove = new ArrayList();
            foreach (ImageServerClient isClient in _isClients.Values)
            {
                if (isClient != null)
                {
                    if (!isClient.Disconnect())
                    {
                        success = false;
                    }
                    isClient.ClientStateEvent -= new ImageServerClient.ClientStateEventHandler(ISClient_ClientStateEvent);

                    string recorderName = isClient.RecorderName;
                    keysToRemove.Add(recorderName);
                }
            }
            foreach (string recorderName in keysToRemove)
            {
                _isClients.Remove(recorderName);
            }
            return success;
        }

        /// <summary>
        /// Starts capture only when clients exist, then asks each client that is neither in
        /// ErrorDetected nor already speaking to begin; starting reports whether any BeginSpeak was
        /// attempted. Returns false if capture or any BeginSpeak fails, though the remaining
        /// clients are still asked.
        /// </summary>
        protected bool StartTransmission(out bool starting)
        {
            bool success = true;
            if (_isClients.Count > 0)
            {
                if (!StartCapturing())
                {
                    success = false;
                }
            }

            starting = false; // whether at least one is in "starting" mode
            foreach (ImageServerClient isClient in _isClients.Values)
            {
                if ((isClient != null) && (isClient.ClientState != ClientState.ErrorDetected)) // if it went into error while notifying this class of its other states, then the error takes priority
                {
                    if (!isClient.IsSpeaking())
                    {
                        starting = true;
                        if (!isClient.BeginSpeak())
                        {
                            success = false;
                        }
                    }
                }
            }
            return success;
        }

        protected bool StartCapturing()
        {
            bool success = true;
            try
            {
                // The IsRecording check turns a second start into a no-op, and a null recorder,
                // before Init or after Close, is skipped.
                if ((_audioRecorder != null) && !_audioRecorder.IsRecording())
                {
                    _audioRecorder.StartRecording();
                }
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioPlugin - Start Capturing error: " + e.Message);
                ShowErrorUsingLocalPCMicrophoneMessage("During recording start");
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Ends speaking on every speaking client before stopping capture; stopping reports whether
        /// any client was told to end. A failed EndSpeak does not stop the loop, and capture is
        /// still stopped afterwards.
        /// </summary>
        protected bool StopTransmission(out bool stopping)
        {
            bool success = true;

            stopping = false; // whether at least one is in "stopping" mode
            foreach (ImageServerClient isClient in _isClients.Values)
            {
                if (isClient != null)
                {
                    if (isClient.IsSpeaking())
                    {
                        stopping = true;
                        if (!isClient.EndSpeak())
                        {
                            success = false;
                        }
                    }
                }
            }

            if (_isClients.Count > 0)
            {
                if (!StopCapturing())
                {
                    success = false;
                }
            }
            return success;
        }

        protected bool StopCapturing()
        {
            bool success = true;
            try
            {
                // Capture is stopped by freeing the recorder, but the reference is kept, whereas
                // Close also sets it to null.
                if ((_audioRecorder != null) && _audioRecorder.IsRecording())
                {
                    _audioRecorder.Free();
                }
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioPlugin - Stop Capturing error: " + e.Message);
                ShowErrorUsingLocalPCMicrophoneMessage("During recording stop");
                success = false;
            }
            finally
            {
                // Placed in finally so the meter drops to 0 whether or not stopping throws, even
                // when nothing was recording.
                _controllerManager.AudioController._audioRecorder_OutgoingAudioMeter(0);
            }
            return success;
        }

        /// <summary>
        /// Sets a fixed identifier string as the error text, which always raises the error event,
        /// and logs the detail separately.
        /// </summary>
        protected void ShowErrorUsingLocalPCMicrophoneMessage(string errorMessage)
        {
            _controllerManager.AudioController.OutgoingAudioErrorText = "OutgoingAudioErrorUsingLocalPCMicrophone";
            VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioPlugin - Audio Recorder error: " + errorMessage);
        }

        /// <summary>
        /// Works like the microphone variant, but with the identifier for errors sending audio to
        /// the speaker; every client, connect and transmission failure path routes through here.
        /// </summary>
        protected void ShowErrorInISClientCommunicationMessage(string errorMessage)
        {
            _controllerManager.AudioController.OutgoingAudioErrorText = "OutgoingAudioErrorSendingAudioToSpeaker";
            VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioPlugin - ISClient error: " + errorMessage);
        }
    }
}
