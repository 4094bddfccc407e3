using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.ExtensionPlugins.Audio;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.AudioController
{
    /// <summary>
    /// Internal class for use from Client AudioPlus plugin.
    /// </summary>
    public class AudioController : IAudioController
    {
        /// <summary>
        /// Starts empty rather than null so telemetry reads never meet null unless a caller sets it
        /// to null.
        /// </summary>
        private string _telemetrySource = string.Empty;

        /// <summary>
        /// The incoming device lists are never null after a set, because the setters replace null
        /// with an empty list.
        /// </summary>
        [NotNull]
        private List<Microphone> _activeIncomingMicrophones = new List<Microphone>();

        [NotNull]
        private List<Speaker> _activeIncomingSpeakers = new List<Speaker>();

        private VideoOS.RemoteClient.Application.ExtensionPlugins.Audio.AudioExtensionPlugin _audioExtensionPlugin;

        /// <summary>
        /// The outgoing list is an untyped ArrayList, so items are not checked as Speaker objects
        /// when they are added.
        /// </summary>
        private ArrayList _activeOutgoingSpeakers = new ArrayList();
        private bool _incomingMicrophonesMute;
        private bool _incomingSpeakersMute;
        private int _outgoingAudioMeter;
        private bool _devicesLock;
        private bool _currentViewDeviceFilter;
        private bool _outgoingAudioTransmitEnableState;
        private bool _outgoingAudioSupported;
        private bool _outgoingAudioPluginLicenseOK;
        private string _outgoingAudioErrorText;
        private bool _2WayAudioSupported;
        private bool _enableUI;


        #region IncomingAudio


        /// <summary>
        /// Fires when the collection of ActiveIncomingMicrophones is changed.
        /// </summary>
        public event EventHandler ActiveMicrophoneChangedEvent;

        /// <summary>
        /// Fires when the collection of ActiveIncomingMicrophones is changed.
        /// </summary>
        public event EventHandler ActiveIncomingMicrophonesChangedEvent;

        /// <summary>
        /// Fires when audio playback connection for a device is lost.
        /// </summary>
        public event EventHandler<OnDeviceConnectionLostEventArgs> AudioPlayerComponentOnConnectionLost;

        /// <summary>
        /// Forwards the original sender rather than this controller, so handlers see the component
        /// that lost its connection.
        /// </summary>
        internal void FireAudioPlayerComponentOnConnectionLost(object sender, OnDeviceConnectionLostEventArgs e)
        {
            AudioPlayerComponentOnConnectionLost?.Invoke(sender, e);
        }

        /// <summary>
        /// Raises the <see cref="ActiveIncomingMicrophonesChangedEvent"/> event.
        /// </summary>
        protected virtual void FireActiveIncomingMicrophonesChangedEvent()
        {
            // Both microphone events are raised for every change; ActiveMicrophoneChangedEvent
            // always follows ActiveIncomingMicrophonesChangedEvent.
            ActiveIncomingMicrophonesChangedEvent?.Invoke(this, new System.EventArgs());
            ActiveMicrophoneChangedEvent?.Invoke(this, new System.EventArgs());
        } //FireActiveIncomingMicrophonesChangedEvent

        /// <summary>
        /// Fires when the collection of ActiveIncomingSpeakers is changed.
        /// </summary>
        public event EventHandler ActiveIncomingSpeakersChangedEvent;

        /// <summary>
        /// Raises the <see cref="ActiveIncomingSpeakersChangedEvent"/> event.
        /// </summary>
        protected virtual void FireActiveIncomingSpeakersChangedEvent()
        {
            ActiveIncomingSpeakersChangedEvent?.Invoke(this, new System.EventArgs());
        }

        /// <summary>
        /// Fires when the collection of IncomingMicrophonesMute or IncomingSpeakersMute is changed.
        /// </summary>
        public event EventHandler MuteStatusChangedEvent;

        /// <summary>
        /// Fires when the IncomingMicrophonesMute state is changed.
        /// </summary>
        public event EventHandler IncomingMicrophonesMuteStatusChangedEvent;

        /// <summary>
        /// Raises the <see cref="IncomingMicrophonesMuteStatusChangedEvent"/> event.
        /// </summary>
        protected virtual void FireIncomingMicrophonesMuteStatusChangedEvent()
        {
            // MuteStatusChangedEvent is raised only here, for microphone mute; a speaker mute
            // change does not raise it.
            IncomingMicrophonesMuteStatusChangedEvent?.Invoke(this, new System.EventArgs());
            MuteStatusChangedEvent?.Invoke(this, new System.EventArgs());
        } //FireIncomingMicrophonesMuteStatusChangedEvent

        /// <summary>
        /// Fires when the IncomingSpeakersMute state is changed.
        /// </summary>
        public event EventHandler IncomingSpeakersMuteStatusChangedEvent;

        /// <summary>
        /// Raises the <see cref="IncomingSpeakersMuteStatusChangedEvent"/> event.
        /// </summary>
        protected virtual void FireIncomingSpeakersMuteStatusChangedEvent()
        {
            IncomingSpeakersMuteStatusChangedEvent?.Invoke(this, new System.EventArgs());
        } //FireIncomingSpeakersMuteStatusChangedEvent


        #endregion

        #region OutgoingAudio

        /// <summary>
        /// Fires when the collection of ActiveOutgoingSpeakers is changed.
        /// </summary>
        public event EventHandler<ActiveOutgoingSpeakersChangedEventArgs> ActiveOutgoingSpeakersChangedEvent;

        /// <summary>
        /// Raises the <see cref="ActiveOutgoingSpeakersChangedEvent"/> event.
        /// </summary>
        protected virtual void FireActiveOutgoingSpeakersChanged(ArrayList activeOutgoingSpeakers)
        {
            ActiveOutgoingSpeakersChangedEvent?.Invoke(this,
                new ActiveOutgoingSpeakersChangedEventArgs(activeOutgoingSpeakers));
        }

        /// <summary>
        /// Fires when the collection of OutgoingAudioMeter is changed.
        /// </summary>
        public event EventHandler<OutgoingAudioMeterEventArgs> OutgoingAudioMeterEvent;

        /// <summary>
        /// Raises the <see cref="OutgoingAudioMeterEvent"/> event.
        /// </summary>
        protected virtual void FireOutgoingAudioMeterEvent(int outgoingAudioMeter)
        {
            OutgoingAudioMeterEvent?.Invoke(this, new OutgoingAudioMeterEventArgs(outgoingAudioMeter));
        }

        /// <summary>
        /// Fires when the recorder starts recording.
        /// </summary>
        public event EventHandler OutgoingAudioTransmissionStartEvent;

        /// <summary>
        /// Raises the <see cref="OutgoingAudioTransmissionStartEvent"/> event.
        /// </summary>
        protected virtual void FireOutgoingAudioTransmissionStartEvent()
        {
            OutgoingAudioTransmissionStartEvent?.Invoke(this, new System.EventArgs());
        }

        /// <summary>
        /// Fires when the recorder stops recording.
        /// </summary>
        public event EventHandler OutgoingAudioTransmissionStopEvent;

        /// <summary>
        /// Raises the <see cref="OutgoingAudioTransmissionStopEvent"/> event.
        /// </summary>
        protected virtual void FireOutgoingAudioTransmissionStopEvent()
        {
            OutgoingAudioTransmissionStopEvent?.Invoke(this, new System.EventArgs());
        }

        /// <summary>
        /// Fires when the OutgoingAudioConnectionStateChange state is changed.
        /// </summary>
        public event EventHandler<OutgoingAudioConnectionStateEventArgs> OutgoingAudioConnectionStateChangeEvent;

        /// <summary>
        /// Raises the <see cref="OutgoingAudioConnectionStateChangeEvent"/> event.
        /// </summary>
        protected virtual void FireOutgoingAudioConnectionStateChangeEvent(OutgoingAudioConnectionState state)
        {
            OutgoingAudioConnectionStateChangeEvent?.Invoke(this,
                new OutgoingAudioConnectionStateEventArgs(state));
        }

        /// <summary>
        /// Fires when DevicesLock changed.
        /// </summary>
        public event EventHandler<DevicesLockEventArgs> DevicesLockEvent;

        /// <summary>
        /// Raises the <see cref="DevicesLockEvent"/> event
        /// </summary>
        protected virtual void FireDevicesLockEvent(bool locked)
        {
            DevicesLockEvent?.Invoke(this, new DevicesLockEventArgs(locked));

            // Telemetry is sent after the handlers run, so an exception in a handler stops the
            // telemetry call as well.
            ClientControl.Instance.TelemetryClient.TrackEvent("Audio devices lock triggered",
                new Dictionary<string, string>() { { "To state", locked.ToString() } });
        }

        /// <summary>
        /// Fires when CurrentViewDeviceFilter changed.
        /// </summary>
        public event EventHandler<CurrentViewDeviceFilterEventArgs> CurrentViewDeviceFilterEvent;

        /// <summary>
        /// Raises the <see cref="CurrentViewDeviceFilterEvent"/> event.
        /// </summary>
        protected virtual void FireCurrentViewDeviceFilterEvent(bool filtered)
        {
            CurrentViewDeviceFilterEvent?.Invoke(this, new CurrentViewDeviceFilterEventArgs(filtered));

            // Same order as the lock event: handlers run first, then telemetry.
            ClientControl.Instance.TelemetryClient.TrackEvent("Audio current view devices only triggered",
                new Dictionary<string, string>() { { "To state", filtered.ToString() } });
        }

        /// <summary>
        /// Fires when the OutgoingAudioTransmitEnableState is changed.
        /// </summary>
        public event EventHandler OutgoingAudioTransmitEnableStateChangedEvent;

        /// <summary>
        /// Raises the <see cref="OutgoingAudioTransmitEnableStateChangedEvent"/> event.
        /// </summary>
        protected virtual void FireOutgoingAudioTransmitEnableStateChangedEvent()
        {
            OutgoingAudioTransmitEnableStateChangedEvent?.Invoke(this, new System.EventArgs());
        }

        /// <summary>
        /// Fires when the OutgoingAudioErrorText is changed.
        /// </summary>
        public event EventHandler OutgoingAudioErrorTextEvent;

        /// <summary>
        /// Raises the <see cref="OutgoingAudioErrorTextEvent"/> event.
        /// </summary>
        protected virtual void FireOutgoingAudioErrorTextEvent()
        {
            OutgoingAudioErrorTextEvent?.Invoke(this, new System.EventArgs());
        }

        /// <summary>
        /// Fires when the 2 way audio supported is changed.
        /// </summary>
        public event EventHandler TwoWayAudioSupportedChangedEvent;

        /// <summary>
        /// Raises the <see cref="TwoWayAudioSupportedChangedEvent"/> event.
        /// </summary>
        protected virtual void FireTwoWayAudioSupportedChangedEvent()
        {
            TwoWayAudioSupportedChangedEvent?.Invoke(this, new System.EventArgs());
        }

        public event EventHandler AvailableAudioDevicesLoadCompletedEvent;

        /// <summary>
        /// Raises the <see cref="AvailableAudioDevicesLoadCompletedEvent"/> event.
        /// </summary>
        protected virtual void FireAvailableAudioDevicesLoadCompletedEvent()
        {
            AvailableAudioDevicesLoadCompletedEvent?.Invoke(this, new System.EventArgs());
        }

        /// <summary>
        /// Fires when ActiveIncomingMicrophones, ActiveIncomingSpeakers or ActiveOutgoingSpeakers changed.
        /// </summary>
        public event EventHandler<UIAvailableDevicesUpdatedArgs> UIAvailableDevicesUpdatedEvent;

        /// <summary>
        /// Raises the <see cref="UIAvailableDevicesUpdatedEvent"/> event.
        /// </summary>
        protected virtual void FireUIAvailableDevicesUpdatedEvent([NotNull] IWorkroom workroom)
        {
            UIAvailableDevicesUpdatedEvent?.Invoke(this, new UIAvailableDevicesUpdatedArgs(workroom));
        }

        /// <summary>
        /// Fires when the EnableUI state is set.
        /// </summary>
        public event EventHandler EnableUIChanged;

        /// <summary>
        /// Raises the <see cref="EnableUIChanged"/> event.
        /// </summary>
        private void FireEnableUIChanged()
        {
            EnableUIChanged?.Invoke(this, new System.EventArgs());
        }

        #endregion

        #region Properties
        #region TelemetrySource
        /// <summary>
        /// Determines the source of the telemetry event.
        /// </summary>
        public string TelemetrySource
        {
            get
            {
                return _telemetrySource;
            }
            set
            {
                _telemetrySource = value;
            }
        }
        #endregion
        #region IncomingAudio

        /// <summary>
        /// ActiveIncomingMicrophones is a List of Microphone ServerAPI device objects.
        /// </summary>
        [NotNull]
        public List<Microphone> ActiveIncomingMicrophones
        {
            get { return _activeIncomingMicrophones; }
            set
            {
                // A null value is compared as an empty list, so setting null while the list is
                // already empty raises no event.
                if (!CompareMicrophoneLists(_activeIncomingMicrophones, value ?? new List<Microphone>()))
                {
                    // The caller's list is stored, not a copy, so changing it later is not
                    // detected and raises no event.
                    _activeIncomingMicrophones = value ?? new List<Microphone>();
                    FireActiveIncomingMicrophonesChangedEvent();
                }
            } //set
        }

        /// <summary>
        /// ActiveIncomingSpeakers is a List of Speaker ServerAPI device objects.
        /// </summary>
        [NotNull]
        public List<Speaker> ActiveIncomingSpeakers
        {
            get { return _activeIncomingSpeakers; }

            set
            {
                // Same rule as the microphones: null counts as empty, and only a real difference
                // raises the event.
                if (!CompareSpeakerLists(_activeIncomingSpeakers, value ?? new List<Speaker>()))
                {
                    _activeIncomingSpeakers = value ?? new List<Speaker>();
                    FireActiveIncomingSpeakersChangedEvent();
                }
            } //set
        }

        /// <summary>
        /// True - microphones are muted, false - microphones are unmuted.
        /// </summary>
        public bool IncomingMicrophonesMute
        {
            get { return _incomingMicrophonesMute; }
            set
            {
                // The event fires only on an actual change, so toggling to the same value is
                // silent.
                if (_incomingMicrophonesMute != value)
                {
                    _incomingMicrophonesMute = value;
                    FireIncomingMicrophonesMuteStatusChangedEvent();
                }
            }
        }

        /// <summary>
        /// True - speakers are muted, false - speakers are unmuted.
        /// </summary>
        public bool IncomingSpeakersMute
        {
            get { return _incomingSpeakersMute; }
            set
            {
                if (_incomingSpeakersMute != value)
                {
                    _incomingSpeakersMute = value;
                    FireIncomingSpeakersMuteStatusChangedEvent();
                }
            }
        }

        /// <summary>
        /// If the loaded Audio plugin supports IncomingAudio or audio playback, then this is true.
        /// </summary>
        public bool AudioPlaybackSupported
        {
            get
            {
                var ret = false;

                // With no plugin set, playback is reported as unsupported.
                if (_audioExtensionPlugin != null)
                {
                        ret = _audioExtensionPlugin.AudioPlaybackSupported;
                }

                return ret;
            }
        }
        #endregion

        #region OutgoingAudio
        /// <summary>
        /// Indicates that OutgoingAudio is supported.
        /// </summary>
        public bool OutgoingAudioSupported
        {
            get { return _outgoingAudioSupported; }
            set
            {
                // No event is raised for this flag; listeners must poll it.
                if (_outgoingAudioSupported != value)
                {
                    _outgoingAudioSupported = value;
                }
            }
        }

        /// <summary>
        /// Indicates that the license for the outgoing audio plugin is valid.
        /// </summary>
        public bool OutgoingAudioPluginLicenseOK
        {
            get { return _outgoingAudioPluginLicenseOK; }
            set
            {
                // No event is raised here either; the comparison only skips a redundant
                // assignment.
                if (_outgoingAudioPluginLicenseOK != value)
                {
                    _outgoingAudioPluginLicenseOK = value;
                }
            }
        }

        /// <summary>
        /// ActiveOutgoingSpeakers is a List of Speaker ServerAPI device objects.
        /// </summary>
        [NotNull]
        public ArrayList ActiveOutgoingSpeakers
        {
            get { return _activeOutgoingSpeakers; }
            set
            {
                // The shared utility decides equality; only when it reports a difference is the
                // list replaced and the event raised.
                if (!VideoOS.RemoteClient.Application.Common.Utilities.CompareArrayLists(_activeOutgoingSpeakers,value ?? new ArrayList()))
                {
                    _activeOutgoingSpeakers = value ?? new ArrayList();
                    // Handlers receive the stored list itself, so changes made through the event
                    // argument change the controller's state.
                    FireActiveOutgoingSpeakersChanged(_activeOutgoingSpeakers);
                }
            } //set
        }

        /// <summary>
        /// Raw value - zero to maximum, depends on the source.  Scaled value from 0 to 100 int the toolbar view item.
        /// </summary>
        public int OutgoingAudioMeter
        {
            get { return _outgoingAudioMeter; }
            set
            {
                // The property fires only on change, while AudioRecorder_OutgoingAudioMeter fires
                // for every sample without storing it.
                if (_outgoingAudioMeter != value)
                {
                    _outgoingAudioMeter = value;
                    FireOutgoingAudioMeterEvent(_outgoingAudioMeter);
                }
            } //set
        }

        /// <summary>
        /// True - Devices are locked, false - Devices are unlocked.
        /// </summary>
        public bool DevicesLock
        {
            get { return _devicesLock; }
            set
            {
                if (_devicesLock != value)
                {
                    _devicesLock = value;
                    // Raising this event also sends telemetry, so every real lock change produces
                    // one telemetry event.
                    FireDevicesLockEvent(_devicesLock);
                }
            } //set
        }

        /// <summary>
        /// True - Devices are filtered by CurrentView, false - Devices not filtered.
        /// </summary>
        public bool CurrentViewDeviceFilter
        {
            get { return _currentViewDeviceFilter; }
            set
            {
                if (_currentViewDeviceFilter != value)
                {
                    _currentViewDeviceFilter = value;
                    FireCurrentViewDeviceFilterEvent(_currentViewDeviceFilter);
                }
            } //set
        }

        /// <summary>
        /// Determines whether or not there is adequate authority for 2WayAudio and at least one Speaker.
        /// </summary>
        public bool OutgoingAudioTransmitEnableState
        {
            get { return _outgoingAudioTransmitEnableState; }
            set
            {
                if (_outgoingAudioTransmitEnableState != value)
                {
                    _outgoingAudioTransmitEnableState = value;

                    // Fires only on an actual change, unlike the error text and two-way flags
                    // below, which fire on every set.
                    FireOutgoingAudioTransmitEnableStateChangedEvent();
                }
            } //set
        }

        /// <summary>
        /// From failure to successfully connect to an <see cref="OutgoingAudioConnectionState.Error"/>.
        /// </summary>
        public string OutgoingAudioErrorText
        {
            get { return _outgoingAudioErrorText; }
            set
            {
                // No equality check: setting the same text again still raises the event.
                _outgoingAudioErrorText = value;
                FireOutgoingAudioErrorTextEvent();
            } //set
        }

        /// <summary>
        /// 2-way audio is supported in general, but not necessarily for the current system user.
        /// </summary>
        public bool TwoWayAudioSupported
        {
            get { return _2WayAudioSupported; }
            set
            {
                // Fires on every set, even when the value is unchanged.
                _2WayAudioSupported = value;
                FireTwoWayAudioSupportedChangedEvent();
            } //set
        }

        /// <summary>
        /// Without a plugin, the getter returns null and the setter discards the value.
        /// </summary>
        public IBrowseController BrowseController
        {
            get
            {
                if (_audioExtensionPlugin != null)
                {
                    return _audioExtensionPlugin.BrowseController;
                }
                return null;
            }
            set { if (_audioExtensionPlugin != null) _audioExtensionPlugin.BrowseController = value; }
        }


        /// <summary>
        /// Updated from the Audio Record Handler event.
        /// </summary>
        /// <param name="outgoingAudioMeter"></param>
        public void AudioRecorder_OutgoingAudioMeter(int outgoingAudioMeter)
        {
            // Marshals onto the UI thread because the recorder calls in from elsewhere; any
            // failure to queue the call, for example with no current application, is swallowed.
            try
            {
                //  handle audio extension plugin AudioRecorder_OutgoingAudioMeter event on the user interface thread
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The meter value goes straight to the event and does not update
                    // OutgoingAudioMeter.
                    HandleOutgoingAudioMeterEvent(outgoingAudioMeter);
                }));
            }
            catch (Exception)
            {
            }
        }

        private void HandleOutgoingAudioMeterEvent(int outgoingAudioMeter)
        {
            FireOutgoingAudioMeterEvent(outgoingAudioMeter);
        }

        /// <summary>
        /// Updated from the Audio Record Handler event.
        /// </summary>
        /// <param name="state"></param>
        public void OutgoingAudioConnectionStateChange(OutgoingAudioConnectionState state)
        {
            // Same marshalling as the meter; the state is delivered to handlers later on the UI
            // thread, and scheduling errors are dropped.
            try
            {
                //  handle audio extension plugin OutgoingAudioConnectionStateChange event on the user interface thread
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    HandleOutgoingAudioConnectionStateChange(state);
                }));
            }
            catch (Exception)
            {
            }
        }

        private void HandleOutgoingAudioConnectionStateChange(OutgoingAudioConnectionState state)
        {
            FireOutgoingAudioConnectionStateChangeEvent(state);
        }

        /// <summary>
        /// When Audio Plus is inactive, then this is false, false means that the UI should be inactive.<br/>
        /// Otherwise this is true and the UI may use the specific state-values.
        /// </summary>
        public bool EnableUI
        {
            get { return _enableUI; }
            set
            {
                // Fires on every set, so handlers must tolerate the same value arriving more than
                // once.
                _enableUI = value;
                FireEnableUIChanged();
            }
        }

        /// <summary>
        /// Updated from the Audio Record Handler event.  Here for symmetry with stop.
        /// </summary>
        public void OutgoingAudioTransmissionStart()
        {
            // Runs on the caller's thread with no dispatching, unlike the meter and connection
            // state methods.
            FireOutgoingAudioTransmissionStartEvent();
        }

        /// <summary>
        /// Updated from the Audio Record Handler event.
        /// </summary>
        public void OutgoingAudioTransmissionStop()
        {
            FireOutgoingAudioTransmissionStopEvent();
        }

        /// <summary>
        /// Handles the available devices loading completion in the audio record handler.
        /// </summary>
        public void AvailableAudioDevicesLoadCompleted()
        {
            FireAvailableAudioDevicesLoadCompletedEvent();
        }

        /// <summary>
        /// Updates the state of the Role authority audio selections.
        /// </summary>
        /// <param name="workroom"></param>
        public void UIAvailableDevicesUpdated([NotNull] IWorkroom workroom)
        {
            // workroom is never null
            ValidationExtensions.NullCheck(workroom);

            // The argument constructor checks the workroom for null again.
            FireUIAvailableDevicesUpdatedEvent(workroom);
        }

        /// <summary>
        /// Resets the state of the audio extension plugin to normal.
        /// </summary>
        public void ResetState()
        {
            // Each assignment goes through its setter, so an event fires only for the values that
            // actually change.
            ActiveIncomingMicrophones = new List<Microphone>();
            ActiveIncomingSpeakers = new List<Speaker>();
            ActiveOutgoingSpeakers = new ArrayList();
            // Lock, filter and outgoing flags are left unchanged by a reset.
            IncomingMicrophonesMute = false;
            IncomingSpeakersMute = false;
        }

        #endregion
        #endregion

        internal void SetAudioExtensionPlugin(AudioExtensionPlugin audioExtensionPlugin)
        {
            _audioExtensionPlugin = audioExtensionPlugin;
        }

        /// <summary>
        /// Compare two Lists of Microphones by device equality.
        /// </summary>
        /// <param name="listA"></param>
        /// <param name="listB"></param>
        /// <returns></returns>
        protected bool CompareMicrophoneLists(List<Microphone> listA, List<Microphone> listB)
        {
            // Order matters: equal lengths and Equals at each index, so the same devices in a
            // different order count as changed.
            if (listA == null && listB == null)
                return true;
            if (listA == null || listB == null)
                return false;
            if (listA.Count != listB.Count)
                return false;

            // Equals is called on listA items, so a null entry in listA throws.
            for (var i = 0; i < listA.Count; i++)
                if (!listA[i].Equals(listB[i]))
                    return false;

            return true;
        } //CompareMicrophoneLists

        /// <summary>
        /// Compare two Lists of Speakers by device equality.
        /// </summary>
        /// <param name="listA"></param>
        /// <param name="listB"></param>
        /// <returns></returns>
        protected bool CompareSpeakerLists(List<Speaker> listA, List<Speaker> listB)
        {
            if (listA == null && listB == null)
                return true;
            if (listA == null || listB == null)
                return false;
            if (listA.Count != listB.Count)
                return false;

            // Same order-sensitive comparison as for microphones.
            for (var i = 0; i < listA.Count; i++)
                if (!listA[i].Equals(listB[i]))
                    return false;

            return true;
        } //CompareSpeakerLists
    } //class AudioController
}
