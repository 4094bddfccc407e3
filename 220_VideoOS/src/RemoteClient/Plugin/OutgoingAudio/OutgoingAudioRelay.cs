/*
 * Relays microphone audio from the local PC to one or more speaker devices, using one image server
 * client per recorder. Assigning the active speakers tears down every client, then builds and
 * connects one client per recorder. If connecting fails, a UI-thread timer retries with a delay
 * that grows by two seconds per attempt up to sixty. StartTransmission starts local capture and
 * begins speaking on connected clients. Recorder buffers and client state events are both
 * marshalled to the WPF dispatcher, where buffers go to every speaking client and the combined
 * client states decide error messages, retries and IsEnabled. Init must run first, because
 * ConnectClients reads the recorder's wave format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Telemetry;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Data.Speaker;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.AudioController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Plugin.OutgoingAudio.Properties;
using VideoOS.RemoteClient.Plugin.OutgoingAudio.resources;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.Utilities.Validation;
using Timer = System.Windows.Forms.Timer;

namespace VideoOS.RemoteClient.Plugin.OutgoingAudio
{
    internal sealed class OutgoingAudioRelay : IOutgoingAudioRelay, VideoOS.RemoteClient.Application.ExtensionPlugins.Audio.IOutgoingAudioRelayStateEvents, IDisposable
    {
        /// <summary>
        /// Shared read-only empty list that stands for "no speakers", so _activeSpeakers starts
        /// non-null and a null assignment maps back to it.
        /// </summary>
        private static readonly ArrayList EMPTY_LIST = ArrayList.ReadOnly(new ArrayList(0));
        private static readonly ReadOnlyCollection<Guid> EMPTY_ID_LIST = new List<Guid>(0).AsReadOnly();
        private readonly IControllerManager _controllerManager;
        private static readonly ResourceManager _stringResourceManager = null;
        /// <summary>
        /// Always replaced wholesale with a read-only wrapper, never mutated in place.
        /// </summary>
        private ArrayList _activeSpeakers = EMPTY_LIST;
        private IAudioRecorder _audioRecorder;
        private bool _isEnabled;

        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <summary>
        /// Keyed by recorder name, so several speakers on one recorder share one client, whose
        /// DeviceIds holds all of their ids.
        /// </summary>
        private Dictionary<string, VideoOS.Platform.Data.Speaker.ImageServerClient> _isClients = new Dictionary<string, VideoOS.Platform.Data.Speaker.ImageServerClient>();
        private Timer _retryConnectTimer = new Timer();
        /// <summary>
        /// Retry delay in seconds: 2 for the first retry, then 4, 6 and so on, capped at 60 by
        /// RetryConnectLater, and reset to 2 on a new speaker set or when a client is active again.
        /// </summary>
        private int _retryConnectTimerInterval = 2;

        /// <summary>
        /// Builds the resource base name from the executing assembly's name followed by
        /// ".resources.Strings".
        /// </summary>
        static OutgoingAudioRelay()
        {
            var that = System.Reflection.Assembly.GetExecutingAssembly();
            var name = that.GetName().Name;
            _stringResourceManager = new ResourceManager(name + ".resources.Strings", that);
        }

        /// <summary>
        /// The controller manager supplies system information, per-server login tokens and the
        /// token change event that this class depends on.
        /// </summary>
        public OutgoingAudioRelay([NotNull] IControllerManager controllerManager)
        {
            controllerManager.NullCheck();

            _controllerManager = controllerManager;
        }

        /// <summary>
        /// Subscribes to token changes so clients created later keep valid tokens. The audio data
        /// handler is attached and OutgoingAudioSupported is set only when the recorder
        /// initializes. Otherwise the recorder is still stored, but no captured data is ever
        /// relayed.
        /// </summary>
        public void Init()
        {
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent +=
                ServerCommandController_LoginTokenChangedEvent;

            // Create PC audio recorder and check if it was initialized correctly
            _audioRecorder = ClientControl.Instance.GeneratePcAudioRecorder();
            if (_audioRecorder.Initialize())
            {
                _audioRecorder.AudioDataReadyEvent += AudioRecorder_AudioDataReadyEvent;
                OutgoingAudioSupported = true;
            }

            // Timer-based _retryConnectTimer will be running on the same thread as the app.
            _retryConnectTimer.Tick += _retryConnectTimer_Tick;
        }

        public ArrayList ActiveSpeakers
        {
            get
            {
                CheckValidState();
                return _activeSpeakers;
            }
            set
            {
                CheckValidState();
                // When CompareArrayLists reports the lists as equal, nothing happens: no reconnect
                // and no events.
                if (!Application.Common.Utilities.CompareArrayLists(_activeSpeakers, value))
                {
                    _activeSpeakers = (value != null) ? ArrayList.ReadOnly(value) : EMPTY_LIST;

                    // Stopping the timer and resetting the delay keeps a pending retry from firing
                    // mid-change, and makes the next failure wait two seconds again. Disconnecting
                    // first leaves _isClients empty, which ConnectClients relies on.
                    _retryConnectTimer.Stop();
                    _retryConnectTimerInterval = 2;
                    DisconnectClients();

                    // Send new Start Talking request if there are active speakers specified
                    if (ActiveSpeakers.Count != 0)
                    {
                        // On failure, RetryConnectLater disconnects whatever partially connected
                        // and schedules a fresh attempt.
                        if (!ConnectClients(ActiveSpeakers))
                        {
                            OnErrorSendingAudioToSpeaker("During connecting");
                            RetryConnectLater();
                        }
                    }
                    // Raised whether or not connecting succeeded.
                    ActiveSpeakersChanged(this, EventArgs.Empty);

                    // The ids come from the list just stored, so the setter's comparison normally
                    // finds no change and does not assign ActiveSpeakers again.
                    ActiveSpeakerIds = ActiveSpeakers.OfType<Speaker>().Select(speaker => speaker.DeviceId).ToList()
                        .AsReadOnly();
                }
            }
        }

        public ReadOnlyCollection<Guid> ActiveSpeakerIds
        {
            get
            {
                // Derived on every read, and entries that are not Speaker objects are skipped.
                return ActiveSpeakers.OfType<Speaker>().Select(speaker => speaker.DeviceId).ToList().AsReadOnly();
            }
            set
            {
                // A null assignment clears the speaker set.
                value = value ?? EMPTY_ID_LIST;

                var oldActiveSpeakerIds = ActiveSpeakerIds;
                var systemInformation = _controllerManager.ApplicationController.SystemInformation;

                // Detects a change by count or by a missing old id. For example, old {A,B} and new
                // {B,C} have equal counts, but the intersection {B} has one element, not two, so
                // the set is replaced. When SystemInformation is null, the assignment is ignored.
                if (systemInformation != null
                    && (oldActiveSpeakerIds.Count != value.Count
                        || oldActiveSpeakerIds.Intersect(value).Count() != oldActiveSpeakerIds.Count))
                {
                    // Each id is resolved to its device through the server configuration. The
                    // ActiveSpeakers setter then reconnects.
                    ActiveSpeakers =
                        ArrayList.ReadOnly(new ArrayList(value.Select(id => systemInformation.ServerConfiguration.GetDevice(id))
                            .ToList()));
                }
            }
        }

        public bool OutgoingAudioSupported { get; set; }

        /// <summary>
        /// Turned off by RetryConnectLater and by StopTransmission when a client was speaking.
        /// HandleClientState recomputes it on each client state event.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                // Raises IsEnabledChanged only on an actual change.
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    IsEnabledChanged(this, EventArgs.Empty);
                }
            }
        }

        public void StartTransmission()
        {
            CheckValidState();

            // The "starting" flag is not needed here. Failure reporting relies only on the return
            // value.
            if (!StartTransmission(out _))
            {
                OnErrorSendingAudioToSpeaker("During transmission start");
                RetryConnectLater();
            }
        }

        public void StopTransmission()
        {
            // Any failure schedules a reconnect, which disconnects all clients.
            if (!StopTransmission(out var stopping))
            {
                OnErrorSendingAudioToSpeaker("During transmission stop");
                RetryConnectLater();
            }

            // Disables only if at least one client was actually speaking.
            if (stopping)
                IsEnabled = false;
        }

        /// <summary>
        /// Each event starts with an empty handler, so the raising helpers can invoke it without a
        /// null check.
        /// </summary>
        public event EventHandler<AudioErrorEventArgs> ErrorMessageChanged = (sender, e) => { };
        public event EventHandler<AudioMeterEventArgs> AudioMeterLevelChanged = (sender, e) => { };
        public event EventHandler ActiveSpeakersChanged = (sender, e) => { };
        public event EventHandler IsEnabledChanged = (sender, e) => { };
        public event EventHandler<OutgoingAudioConnectionStateEventArgs> ConnectionStateChanged = (sender, e) => { };

        /// <summary>
        /// Nulling the fields makes a second Dispose skip them, and RetryConnectLater checks for a
        /// null timer before starting it.
        /// </summary>
        public void Dispose()
        {
            if (_audioRecorder != null)
            {
                _audioRecorder.Free();
                _audioRecorder = null;
            }

            if (_retryConnectTimer != null)
            {
                _retryConnectTimer.Dispose();
                _retryConnectTimer = null;
            }
        }

        /// <summary>
        /// Calls are kept only in builds that define DEBUG, and the body is empty.
        /// </summary>
        [Conditional("DEBUG")]
        private void CheckValidState()
        {
        }

        #region Server Connection & Failover Handling
        /// <summary>
        /// Several clients can belong to one server, so every matching client gets the refreshed
        /// token.
        /// </summary>
        private void ServerCommandController_LoginTokenChangedEvent(object sender, ServerIdEventArgs e)
        {
            foreach (var isClient in _isClients.Values)
            {
                if (isClient != null && isClient.ServerId == e.ServerId)
                {
                    isClient.Token = _controllerManager.ServerCommandController.GetLoginToken(e.ServerId);
                }
            }
        }
        #endregion

        /// <summary>
        /// Runs on the dispatcher thread and sends the same buffer to each client in the Speaking
        /// state. A meter level is computed and raised once per speaking client, so with none
        /// speaking the meter does not move.
        /// </summary>
        private void HandleAudioDataReady(byte[] audioData)
        {
            //This is the second common method to send data from microphone client to server.
            //If you called startTransmission and received the audio data from the user microphone,
            //then if connection status ok and status is streaming send the audio data to server.
            if (audioData != null)
            {
                foreach (var isClient in _isClients.Values)
                {
                    if (isClient != null && isClient.ClientState == VideoOS.Platform.Data.Speaker.ClientState.Speaking)
                    {
                        isClient.Speak(audioData, true);
                        var meterLevel = _audioRecorder.CalcMeterValue(audioData, audioData.Length);
                        OnAudioMeterLevelChanged(meterLevel);
                    }
                }
            }
        }

        /// <summary>
        /// Groups speakers by recorder. For example, S1 and S2 on recorder R1 plus S3 on R2 give
        /// two clients: R1 with [S1,S2] and R2 with [S3]. Every client is then asked to connect.
        /// The result is false if any fails, but all are attempted. Both callers run after
        /// DisconnectClients has emptied the dictionary, so ids are not appended twice.
        /// </summary>
        private bool ConnectClients(ArrayList activeSpeakers)
        {
            var result = true;

            var systemInformation = _controllerManager.ApplicationController.SystemInformation;
            // Without system information, no device can be resolved, so this counts as a connect
            // failure.
            if (systemInformation == null)
                return false;

            foreach (Speaker speaker in activeSpeakers)
            {
                var recorder = systemInformation.ServerConfiguration.GetDevice(speaker.DeviceId).Recorder;
                if (!_isClients.ContainsKey(recorder.Name))
                {
                    //We create a client instance that can be re-used by each start-stop talking event
                    var isClient = new VideoOS.Platform.Data.Speaker.ImageServerClient(_audioRecorder.OutgoingWaveFormatChannels,
                        _audioRecorder.OutgoingWaveFormatBitsPerSample,
                        _audioRecorder.OutgoingAudioWaveFormatSamplesPerSecond);

                    // Add handling of state events
                    isClient.ClientStateEvent += ISClient_ClientStateEvent;

                    // Set required data
                    isClient.RecorderName = recorder.Name;
                    isClient.ServerUri = recorder.WebServerUri;
                    // Each token is taken for the speaker's own server.
                    isClient.Token = _controllerManager.ServerCommandController.GetLoginToken(speaker.ServerId);
                    isClient.ServerId = speaker.ServerId;
                    isClient.DeviceIds = new List<Guid>();
                    _isClients.Add(recorder.Name, isClient);
                }
                // Runs for new and existing clients alike, which is what groups the ids per
                // recorder.
                _isClients[recorder.Name].DeviceIds.Add(speaker.DeviceId);
            }

            foreach (var isClient in _isClients.Values)
            {
                if (!isClient.Connect())
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Stops local capture first when clients exist. Then it disconnects each client, unhooks
        /// its state handler and removes it. The result is false if any disconnect failed, but
        /// removal proceeds regardless.
        /// </summary>
        private bool DisconnectClients()
        {
            var result = true;
            if (_isClients.Count > 0)
            {
                StopCapturing();
            }

            // Keys are collected first because removing entries while enumerating Values would
            // invalidate the enumerator.
            var removeIsClientIndexes = new ArrayList();
            foreach (var isClient in _isClients.Values)
            {
                if (isClient != null)
                {
                    // Disconnect 
                    if (!isClient.Disconnect())
                    {
                        result = false;
                    }

                    // Remove event handling
                    isClient.ClientStateEvent -= ISClient_ClientStateEvent;

                    // Remove ISClient instance
                    var recorderName = isClient.RecorderName;
                    removeIsClientIndexes.Add(recorderName);
                }
            }

            foreach (var recorderName in removeIsClientIndexes)
            {
                _isClients.Remove((string)recorderName);
            }

            return result;
        }

        /// <summary>
        /// Capture starts only when clients exist. A capture failure lowers the result but does not
        /// stop BeginSpeak. Only clients that are not Disconnected and not already speaking are
        /// started, and each raises Connecting, then Error if BeginSpeak fails. "starting" reports
        /// whether any client was attempted.
        /// </summary>
        private bool StartTransmission(out bool starting)
        {
            var result = true;

            if (_isClients.Count > 0)
            {
                if (!StartCapturing())
                {
                    result = false;
                }
            }

            starting = false;
            foreach (var isClient in _isClients.Values)
            {
                if (isClient != null && isClient.ClientState != VideoOS.Platform.Data.Speaker.ClientState.Disconnected && !isClient.IsSpeaking())
                {
                    starting = true;
                    OnConnectionStateChanged(OutgoingAudioConnectionState.Connecting);
                    if (!isClient.BeginSpeak())
                    {
                        result = false;
                        OnConnectionStateChanged(OutgoingAudioConnectionState.Error);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Starts recording only if it is not already running. Any exception is logged, reported as
        /// a local microphone error and returned as false.
        /// </summary>
        private bool StartCapturing()
        {
            var result = true;
            try
            {
                if (_audioRecorder != null && !_audioRecorder.IsRecording())
                {
                    _audioRecorder.StartRecording();
                }
            }
            catch (Exception ex)
            {
                _logger.LogDebug(ex, "OutgoingAudioPlugin - Start Capturing error: {ExceptionMessage}", ex.Message);
                OnErrorUsingLocalMicrophone("During recording start");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// The finally block resets the meter to zero even when stopping throws, so the UI never
        /// keeps a stale level.
        /// </summary>
        private bool StopCapturing()
        {
            var result = true;
            try
            {
                if (_audioRecorder != null && _audioRecorder.IsRecording())
                {
                    _audioRecorder.StopRecording();
                }
            }
            catch (Exception ex)
            {
                _logger.LogDebug("OutgoingAudioPlugin - Stop Capturing error: {ExceptionMessage}", ex.Message);
                OnErrorUsingLocalMicrophone("During recording stop");
                result = false;
            }
            finally
            {
                OnAudioMeterLevelChanged(0);
            }

            return result;
        }

        /// <summary>
        /// Ends speaking on every speaking client, then stops capture when clients exist.
        /// Disconnected is raised even if nothing was speaking.
        /// </summary>
        private bool StopTransmission(out bool stopping)
        {
            var result = true;
            stopping = false;

            foreach (var isClient in _isClients.Values)
            {
                if (isClient != null && isClient.IsSpeaking())
                {
                    stopping = true;
                    if (!isClient.EndSpeak())
                    {
                        result = false;
                    }
                }
            }

            if ((_isClients.Count > 0) && !StopCapturing())
            {
                result = false;
            }

            OnConnectionStateChanged(OutgoingAudioConnectionState.Disconnected);

            return result;
        }

        /// <summary>
        /// Client events are forwarded to the dispatcher, so HandleClientState touches _isClients
        /// and the timer on the UI thread. An exception while scheduling is swallowed, and that
        /// event is lost.
        /// </summary>
        private void ISClient_ClientStateEvent(object sender, VideoOS.Platform.Data.Speaker.ImageServerClient.ClientStateEventArgs e)
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    HandleClientState(((VideoOS.Platform.Data.Speaker.ImageServerClient)sender).RecorderName, e.ClientState, e.ErrorMessage,
                        e.FailedDevices);
                }));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Failed, FinitelyFailed, Streaming and Disconnected count as settled states. Only a
        /// settled event triggers a scan, and any client in another state aborts it. If every
        /// client is settled, any non-disconnected one clears the error and resets the delay. If
        /// all are disconnected, a silent retry is scheduled and the error is reported. For
        /// example, one Streaming and one Failed client without failed devices gives no error and
        /// IsEnabled true.
        /// </summary>
        private void HandleClientState(string recorderName, VideoOS.Platform.Data.Speaker.ClientState clientState, string errorMessage,
            ArrayList failedDevices)
        {
            if (failedDevices != null)
            {
                foreach (Guid device in failedDevices)
                {
                    _logger.LogDebug("OutgoingAudioPlugin - Failed Device: {DeviceGuid}", device);
                }
            }

            var anyFailObservedEarlier = false;
            var allFinitelyFailed = false;
            var areAnyActive = false;
            if (clientState == VideoOS.Platform.Data.Speaker.ClientState.Failed
                || clientState == VideoOS.Platform.Data.Speaker.ClientState.FinitelyFailed
                || clientState == VideoOS.Platform.Data.Speaker.ClientState.Streaming
                || clientState == VideoOS.Platform.Data.Speaker.ClientState.Disconnected)
            {
                allFinitelyFailed = true;
                // Reported as Connected as soon as any client streams, before the overall scan.
                if (clientState == VideoOS.Platform.Data.Speaker.ClientState.Streaming)
                {
                    OnConnectionStateChanged(OutgoingAudioConnectionState.Connected);
                }

                // Check if all clients are disconnected or with problem
                foreach (var isClient in _isClients.Values)
                {
                    var state = isClient.ClientState;
                    if (state == VideoOS.Platform.Data.Speaker.ClientState.Failed
                        || state == VideoOS.Platform.Data.Speaker.ClientState.FinitelyFailed
                        || state == VideoOS.Platform.Data.Speaker.ClientState.Streaming
                        || state == VideoOS.Platform.Data.Speaker.ClientState.Disconnected)
                    {
                        if (state != VideoOS.Platform.Data.Speaker.ClientState.Disconnected)
                            areAnyActive = true;

                        // Failed device ids on any settled client mark the whole relay as being in
                        // error.
                        if (isClient.FailedDeviceIds.Count > 0)
                        {
                            anyFailObservedEarlier = true;
                        }
                    }
                    else
                    {
                        // some client is still connecting - lets do nothing
                        allFinitelyFailed = false;
                        break;
                    }
                }
                // With an empty dictionary, this stays true while areAnyActive stays false, so a
                // retry is scheduled.
                if (allFinitelyFailed)
                {
                    if (areAnyActive)
                    {
                        OnErrorMessageChanged(string.Empty);
                        _retryConnectTimerInterval = 2;
                    }
                    else
                    {
                        anyFailObservedEarlier = true; // Don't count it as a regular stop
                                                       // The whole connection was dropped. It should silently try to connect in background.
                        RetryConnectLater();
                    }
                }
            }

            if (anyFailObservedEarlier)
            {
                OnErrorSendingAudioToSpeaker(errorMessage);
                OnConnectionStateChanged(OutgoingAudioConnectionState.Error);
            }

            // Any unsettled event or aborted scan leaves allFinitelyFailed false, which disables
            // the relay.
            IsEnabled = allFinitelyFailed && areAnyActive;
        }

        /// <summary>
        /// The buffer from the event args is captured by the closure and handled later on the
        /// dispatcher. Scheduling exceptions are swallowed.
        /// </summary>
        private void AudioRecorder_AudioDataReadyEvent(object sender, IAudioRecorder.AudioDataEventArgs e)
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => { HandleAudioDataReady(e.AudioData); }));
            }
            catch (Exception)
            {
            }
        }

        private void _retryConnectTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so each scheduled retry fires once. RetryConnectLater restarts it if
            // needed.
            _retryConnectTimer.Stop();
            // If the speakers were cleared meanwhile, there is nothing to reconnect.
            if (ActiveSpeakers.Count == 0)
                return;

            if (!ConnectClients(ActiveSpeakers))
            {
                OnErrorSendingAudioToSpeaker("During connecting");
                RetryConnectLater();
            }
        }

        /// <summary>
        /// Disconnects, disables, then starts the timer with the current delay before increasing
        /// it. Delays run 2 s, 4 s, ... 58 s, then 60 s repeatedly, since 60 is no longer below 60.
        /// The trace shows the delay for the next retry, not the one just started.
        /// </summary>
        private void RetryConnectLater()
        {
            DisconnectClients();
            IsEnabled = false;
            if (_retryConnectTimer != null)
            {
                _retryConnectTimer.Interval = _retryConnectTimerInterval * 1000;
                _retryConnectTimer.Start();
                if (_retryConnectTimerInterval < 60)
                {
                    _retryConnectTimerInterval = _retryConnectTimerInterval + 2;
                }

                Trace.WriteLine("ReConnTInterval: " +
                                _retryConnectTimerInterval.ToString(CultureInfo.InvariantCulture));
            }
        }

        private void OnErrorMessageChanged(string errorMessage)
        {
            ErrorMessageChanged(this, new AudioErrorEventArgs(errorMessage));
        }

        private void OnErrorUsingLocalMicrophone(string errorMessage)
        {
            // The user sees a fixed localized message, and the passed text goes only to the log.
            OnErrorMessageChanged(Strings.OutgoingAudioErrorUsingLocalPCMicrophone);
            _logger.LogDebug("OutgoingAudioPlugin - Audio Recorder error: {ErrorMessage}", errorMessage);
        }

        private void OnErrorSendingAudioToSpeaker(string errorMessage)
        {
            // As for microphone errors, the caller's detail is logged while a fixed localized
            // message is raised.
            OnErrorMessageChanged(Strings.OutgoingAudioErrorSendingAudioToSpeaker);
            _logger.LogDebug("OutgoingAudioPlugin - ISClient error: {ErrorMessage}", errorMessage);
        }

        private void OnAudioMeterLevelChanged(int audioMeterLevel)
        {
            AudioMeterLevelChanged(this, new AudioMeterEventArgs(audioMeterLevel));
        }

        private void OnConnectionStateChanged(OutgoingAudioConnectionState state)
        {
            ConnectionStateChanged(this, new OutgoingAudioConnectionStateEventArgs(state));
        }
    }
}
