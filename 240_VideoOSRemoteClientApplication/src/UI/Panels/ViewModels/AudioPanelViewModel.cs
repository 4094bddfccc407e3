/*
 * Keeps a side panel's audio pickers, mute toggles, transmit controls and level meter in step with
 * the shared audio controller, in both directions. FilterDevices collects microphones and
 * speakers, either all configured ones or only those in the views on screen, and rebuilds the
 * three option lists. It then informs the controller and reads the controller's active devices
 * back into the selections. User changes go the other way: setters push values into the controller
 * when SetProperty reports a change, and controller events copy values back into the same
 * properties. Controller and workspace events are attached in OnActivated and detached in
 * OnDeactivated; the system information handler stays attached from construction until Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Threading;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers.AudioController;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.RemoteClient.Application.Common;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    /// <summary>
    /// View model for the "Incoming Audio" sidepanel
    /// </summary>
    public class AudioPanelViewModel : PanelViewModelBase
    {
        #region Private fields

        /// <summary>
        /// Represents no audio option.
        /// </summary>
        private const object NO_AUDIO = null;

        /// <summary>
        /// AudioController
        /// </summary>
        private IAudioController AudioController { get; }

        /// <summary>
        /// Local copy of the controller's device lock. The DevicesLock setter forwards changes to
        /// the controller, and the controller's lock event copies its value back here. Each list
        /// refresh triggered by the panel resets it to false.
        /// </summary>
        private bool _devicesLock;

        /// <summary>
        /// The bound option collections are created once and never replaced. The Update...Control
        /// methods clear and refill them in place, so the view keeps working with the same
        /// collection objects for the lifetime of the panel.
        /// </summary>
        private readonly LabeledValueCollection _IncomingSpeakerAudioOptions = new LabeledValueCollection();

        /// <summary>
        /// Holds a "no speaker" entry, an "all speakers" entry when more than one speaker
        /// qualifies, and one entry per speaker. Each speaker entry's value is a one-item
        /// ArrayListComparable rather than the Speaker itself.
        /// </summary>
        private readonly LabeledValueCollection _OutgoingAudioOptions = new LabeledValueCollection();

        /// <summary>
        /// Holds a leading entry with a null value and one entry per Microphone, or a single
        /// placeholder when nothing qualifies or playback is unsupported.
        /// </summary>
        private readonly LabeledValueCollection _IncomingMicrophoneAudioOptions = new LabeledValueCollection();

        /// <summary>
        /// True when the microphone list holds more than its single placeholder entry. It is
        /// recomputed on every rebuild of that list and later read by EnableAudioControls.
        /// </summary>
        private bool _IncomingMicrophoneControlsEnabledState;

        private bool _IncomingSpeakerControlsEnabledState;

        /// <summary>
        /// Set only by EnableAudioControls: true in live mode when the outgoing list offers real
        /// speakers, false otherwise.
        /// </summary>
        private bool _OutgoingAudioSourcesEnableState;

        private bool _OutgoingAudioTransmitEnableState;

        /// <summary>
        /// In live mode this is false and the outgoing controls are shown. Outside live mode it
        /// follows the controller's two-way audio support, and the outgoing visibility flag takes
        /// the opposite value.
        /// </summary>
        private bool _IncomingSpeakerControlsVisibleState;

        /// <summary>
        /// OR of the microphone, speaker and outgoing-source enabled flags, computed as the last
        /// step of EnableAudioControls.
        /// </summary>
        private bool _CommonControlsEnabledState;

        /// <summary>
        /// The incoming microphone audio option selected in the view.
        /// </summary>
        private object _IncomingMicrophoneSelectedAudioOption;

        /// <summary>
        /// The incoming speaker audio option selected in the view.
        /// </summary>
        private object _IncomingSpeakerSelectedAudioOption;

        /// <summary>
        /// The currently selected set of one or more speakers that transmitting audio.
        /// </summary>
        private object _OutgoingAudioSelectedOptions;

        /// <summary>
        /// Indicates if all microphones are muted or not.
        /// </summary>
        private bool _IncomingMicrophoneMuteCheckedState;

        /// <summary>
        /// Indicates if all speakers are muted or not.
        /// </summary>
        private bool _IncomingSpeakerMuteCheckedState;

        /// <summary>
        /// The state on Automatic Device Selection UI slider.
        /// </summary>
        private bool _CurrentViewDeviceFilter;

        /// <summary>
        /// Error text returned when transmitting audio out to the server.
        /// </summary>
        private string _OutgoingAudioErrorText;

        /// <summary>
        /// Flag to indicate that the outgoing audio controls are visible.
        /// </summary>
        private bool _OutgoingAudioControlsVisibleState;

        /// <summary>
        /// The current volume of the audio input from the user's microphone.
        /// </summary>
        private int _outgoingLevelMeter;

        /// <summary>
        /// Flag to indicate that the Audio user interface is enabled.
        /// </summary>
        private bool _isEnabled;

        /// <summary>
        /// Flag to indicate that the user is currently transmitting audio from his microphone.
        /// </summary>
        private bool _isTransmitting;

        /// <summary>
        /// Flag is true when the instance has been disposed
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Raised just before a programmatic selection assignment and lowered right after it. While
        /// raised, the matching telemetry handler skips reporting, so syncing from the controller
        /// is not recorded as a user choice.
        /// </summary>
        private bool _blockTelemetryIncomingMicrophone;
        private bool _blockTelemetryIncomingSpeaker;
        private bool _blockTelemetryOutgoingSpeaker;
        /// <summary>
        /// Mirror of the controller's outgoing connection state, updated only from the controller's
        /// change event.
        /// </summary>
        private OutgoingAudioConnectionState _OutgoingAudioConnectionState;
        #endregion

        /// <summary>
        /// Initialize a new instance of AudioPanelViewModel
        /// </summary>
        /// <param name="parentViewModel">The parent view model that contains this instance of AudioPanelViewModel</param>
        /// <param name="workroom">The workroom this view model represent</param>
        public AudioPanelViewModel([NotNull] SidePanelsViewModel parentViewModel, [NotNull] IWorkroom workroom)
            : base(parentViewModel, workroom)
        {
            // Attached in the constructor, not in OnActivated, so system information changes
            // rebuild the panel even while it is inactive. Dispose detaches it.
            ControllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            // Every setter and handler below goes through this one controller reference, taken
            // once at construction.
            AudioController = ControllerManager.AudioController;
        }

        #region Public properties

        /// <summary>
        /// All available devices is locked
        /// </summary>
        public bool DevicesLock
        {
            get { return _devicesLock; }
            set
            {
                // Forwards to the controller only on an actual change. When the new value came
                // from the controller's own lock event, this write-back carries the same value the
                // controller already holds.
                if (SetProperty(ref _devicesLock, value, () => DevicesLock))
                {
                    AudioController.DevicesLock = value;
                }
            }
        }

        /// <summary>
        /// The value for the Audio transmission meter.
        /// </summary>
        public int OutgoingLevelMeter
        {
            get { return _outgoingLevelMeter; }
            // Pushed by the controller's meter event; no value range is enforced here.
            set { SetProperty(ref _outgoingLevelMeter, value, () => OutgoingLevelMeter); }
        }

        /// <summary>
        /// User interface state.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value, () => IsEnabled); }
        }

        /// <summary>
        /// Are the common controls enabled or not.
        /// </summary>
        public bool CommonControlsEnabledState
        {
            get { return _CommonControlsEnabledState; }
            set { SetProperty(ref _CommonControlsEnabledState, value, () => CommonControlsEnabledState); }
        }

        /// <summary>
        /// Is transmit audio control enabled or not.
        /// </summary>
        public bool OutgoingAudioTransmitEnableState
        {
            get { return _OutgoingAudioTransmitEnableState; }
            set
            {
                if (SetProperty(ref _OutgoingAudioTransmitEnableState, value, () => OutgoingAudioTransmitEnableState))
                {
                    // Same forwarding pattern as DevicesLock. EnableAudioControls also assigns
                    // this property, so outside live mode it writes false into the controller
                    // through this setter.
                    AudioController.OutgoingAudioTransmitEnableState = value;
                }
            }
        }

        /// <summary>
        /// Incoming microphone audio device
        /// </summary>
        public object IncomingMicrophoneSelectedAudioOption
        {
            get
            {
                return _IncomingMicrophoneSelectedAudioOption;
            }
            set
            {
                // Order matters. The first call pushes the new selection into the controller, and
                // the telemetry call then reads the controller's active microphones, so it reports
                // the state just set. When UpdateIncomingMicrophoneSelectedAudioOption assigns
                // this property, the comparison finds no difference and telemetry is suppressed.
                if (SetProperty(ref _IncomingMicrophoneSelectedAudioOption, value, () => IncomingMicrophoneSelectedAudioOption))
                {
                    AudioPanelControl_IncomingMicrophoneSelectedAudioSourceChangedEvent();

                    HandleTelemetry_IncomingMicrophoneSelectedAudioOption();
                }
            }
        }

        public object IncomingSpeakerSelectedAudioOption
        {
            get
            {
                return _IncomingSpeakerSelectedAudioOption;
            }
            set
            {
                // Same two steps as the microphone selection: the controller is updated first, and
                // telemetry then reports the controller's first active speaker unless a
                // programmatic sync has blocked it.
                if (SetProperty(ref _IncomingSpeakerSelectedAudioOption, value, () => IncomingSpeakerSelectedAudioOption))
                {
                    AudioPanelControl_IncomingSpeakerSelectedAudioSourceChangedEvent();

                    HandleTelemetry_IncomingSpeakerSelectedAudioOption();
                }
            }
        }

        public object OutgoingAudioSelectedOptions
        {
            get
            {
                return _OutgoingAudioSelectedOptions;
            }
            set
            {
                // The value is an ArrayListComparable of speakers, or null for "no speaker". After
                // the controller is updated, telemetry records only whether any outgoing speaker
                // is now active, never which one, and it sends an empty related-devices count.
                if (SetProperty(ref _OutgoingAudioSelectedOptions, value, () => OutgoingAudioSelectedOptions))
                {
                    AudioPanelControl_OutgoingAudioSelectedSourceChangedEvent();

                    if (!_blockTelemetryOutgoingSpeaker)
                    {
                        string telemetryStringOutput;
                        string telemetryRelatedDevicesCount = string.Empty;

                        if (AudioController.ActiveOutgoingSpeakers == null
                            || AudioController.ActiveOutgoingSpeakers.Count == 0)
                        {
                            telemetryStringOutput = "No audio";
                        }
                        else
                        {
                            telemetryStringOutput = "Speaker";
                        }
                        HandleTelemetry_AudioComboboxesSelectionChanged("Audio outgoing speaker selection changed", telemetryStringOutput, telemetryRelatedDevicesCount);
                    }
                }
            }
        }

        public bool IncomingMicrophoneMuteCheckedState
        {
            get
            {
                return _IncomingMicrophoneMuteCheckedState;
            }
            set
            {
                // Pushes mute to the controller only on a real change. The controller's mute event
                // then assigns this property the same value, SetProperty sees no change, and the
                // cycle stops.
                if (SetProperty(ref _IncomingMicrophoneMuteCheckedState, value, () => IncomingMicrophoneMuteCheckedState))
                {
                    AudioController.IncomingMicrophonesMute = value;
                }
            }
        }

        public bool IncomingSpeakerMuteCheckedState
        {
            get
            {
                return _IncomingSpeakerMuteCheckedState;
            }
            set
            {
                // Same pattern as microphone mute, applied to the controller's incoming speaker
                // mute.
                if (SetProperty(ref _IncomingSpeakerMuteCheckedState, value, () => IncomingSpeakerMuteCheckedState))
                {
                    AudioController.IncomingSpeakersMute = value;
                }
            }
        }

        public bool CurrentViewDeviceFilter
        {
            get { return _CurrentViewDeviceFilter; }
            set
            {
                // Turning the filter on or off rebuilds all three device lists, clears the device
                // lock, and recomputes which controls are enabled. Only then is the filter stored
                // in the controller. If the controller's filter event returns the same value, the
                // setter sees no change and does not rebuild again.
                if (SetProperty(ref _CurrentViewDeviceFilter, value, () => CurrentViewDeviceFilter))
                {
                    FilterDevices(value);
                    DevicesLock = false;
                    EnableAudioControls();
                    AudioController.CurrentViewDeviceFilter = value;
                }
            }
        }

        public string OutgoingAudioErrorText
        {
            get { return _OutgoingAudioErrorText; }
            set { SetProperty(ref _OutgoingAudioErrorText, value, () => OutgoingAudioErrorText); }
        }

        public bool OutgoingAudioControlsVisibleState
        {
            get { return _OutgoingAudioControlsVisibleState; }
            // Set only by EnableAudioControls, together with the incoming speaker visibility flag.
            set { SetProperty(ref _OutgoingAudioControlsVisibleState, value, () => OutgoingAudioControlsVisibleState); }
        }

        public bool IncomingSpeakerControlsVisibleState
        {
            get { return _IncomingSpeakerControlsVisibleState; }
            set { SetProperty(ref _IncomingSpeakerControlsVisibleState, value, () => IncomingSpeakerControlsVisibleState); }
        }

        public bool OutgoingAudioSourcesEnableState
        {
            get { return _OutgoingAudioSourcesEnableState; }
            set { SetProperty(ref _OutgoingAudioSourcesEnableState, value, () => OutgoingAudioSourcesEnableState); }
        }

        public bool IncomingMicrophoneControlsEnabledState
        {
            get { return _IncomingMicrophoneControlsEnabledState; }
            set { SetProperty(ref _IncomingMicrophoneControlsEnabledState, value, () => IncomingMicrophoneControlsEnabledState); }
        }

        public bool IncomingSpeakerControlsEnabledState
        {
            get { return _IncomingSpeakerControlsEnabledState; }
            set { SetProperty(ref _IncomingSpeakerControlsEnabledState, value, () => IncomingSpeakerControlsEnabledState); }
        }

        public bool IsAudioPlaybackSupported
        {
            get
            {
                // Read from the controller on each access. Nothing in this class raises a change
                // notification for it.
                return AudioController.AudioPlaybackSupported;
            }
        }

        /// <summary>
        /// Incoming audio speaker sources.
        /// </summary>
        public LabeledValueCollection IncomingSpeakerAudioOptions
        {
            // Refilled in place by UpdateIncomingSpeakerAudioControl; values are Speaker objects
            // or null.
            get { return _IncomingSpeakerAudioOptions; }
        }

        /// <summary>
        /// Outgoing audio options.
        /// </summary>
        public LabeledValueCollection OutgoingAudioOptions
        {
            // Refilled in place by UpdateOutgoingAudioControls; values are ArrayListComparable
            // lists or null.
            get { return _OutgoingAudioOptions; }
        }

        /// <summary>
        /// Incoming audio microphone sources.
        /// </summary>
        public LabeledValueCollection IncomingMicrophoneAudioOptions
        {
            get { return _IncomingMicrophoneAudioOptions; }
        }

        /// <summary>
        /// Indicator is toggled whether or not the user is talking into his microphone.
        /// </summary>
        public bool IsTransmitting
        {
            get { return _isTransmitting; }
            set
            {
                // Start and stop are issued only when the value actually changes. Setting true
                // twice starts transmission once, and setting false while idle sends no stop.
                if (SetProperty(ref _isTransmitting, value, () => IsTransmitting))
                {
                    if (IsTransmitting)
                    {
                        AudioController.OutgoingAudioTransmissionStart();
                    }
                    else
                    {
                        AudioController.OutgoingAudioTransmissionStop();
                    }
                }
            }
        }

        /// <summary>
        /// Represent the state of Outgoing Audio Connection.
        /// </summary>
        public OutgoingAudioConnectionState OutgoingAudioConnectionState
        {
            get
            {
                return _OutgoingAudioConnectionState;
            }
            set
            {
                this.SetProperty(ref _OutgoingAudioConnectionState, value, () => OutgoingAudioConnectionState);
            }
        }
        #endregion


        #region Events

        /// <summary>
        /// Events register
        /// </summary>
        protected override void OnActivated()
        {
            // The handlers are detached while the panel is inactive, so UpdateAudioControls runs
            // after subscribing to catch up on anything that changed in the meantime.
            base.OnActivated();
            ControllerManager.MultiWindowController.DetachedViewWindowChangedEvent += MultiWindowController_DetachedViewWindowChangedEvent;
            ControllerManager.ApplicationController.GlobalViewSelection.SelectedViewChanged += ViewSelector_SelectedViewChanged;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            AudioController.ActiveIncomingMicrophonesChangedEvent += AudioController_ActiveIncomingMicrophonesChangedEvent;
            AudioController.ActiveIncomingSpeakersChangedEvent += AudioController_ActiveIncomingSpeakersChangedEvent;
            AudioController.IncomingMicrophonesMuteStatusChangedEvent += AudioController_IncomingMicrophonesMuteStatusChangedEvent;
            AudioController.IncomingSpeakersMuteStatusChangedEvent += AudioController_IncomingSpeakersMuteStatusChangedEvent;
            AudioController.OutgoingAudioMeterEvent += AudioController_OutgoingAudioMeterEvent;
            AudioController.ActiveOutgoingSpeakersChangedEvent += AudioController_ActiveOutgoingSpeakersChangedEvent;
            AudioController.DevicesLockEvent += AudioController_DevicesLockEvent;
            AudioController.CurrentViewDeviceFilterEvent += AudioController_CurrentViewDeviceFilterEvent;
            AudioController.OutgoingAudioTransmitEnableStateChangedEvent += AudioController_OutgoingAudioTransmitEnableStateChangedEvent;
            AudioController.OutgoingAudioErrorTextEvent += AudioController_OutgoingAudioErrorTextEvent;
            AudioController.EnableUIChanged += AudioController_EnableUIChanged;
            AudioController.TwoWayAudioSupportedChangedEvent += AudioController_TwoWayAudioSupportedChangedEvent;
            AudioController.AvailableAudioDevicesLoadCompletedEvent += AudioController_OnAvailableAudioDevicesLoadCompletedEvent;
            AudioController.OutgoingAudioConnectionStateChangeEvent += AudioController_OutgoingAudioConnectionStateChangeEvent;

            UpdateAudioControls();
        }

        /// <summary>
        /// Event unregister
        /// </summary>
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            // Mirrors the subscriptions in OnActivated one for one. A handler added there must
            // also be removed here, or it stays attached after deactivation.
            ControllerManager.MultiWindowController.DetachedViewWindowChangedEvent -= MultiWindowController_DetachedViewWindowChangedEvent;
            ControllerManager.ApplicationController.GlobalViewSelection.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
            AudioController.ActiveIncomingMicrophonesChangedEvent -= AudioController_ActiveIncomingMicrophonesChangedEvent;
            AudioController.ActiveIncomingSpeakersChangedEvent -= AudioController_ActiveIncomingSpeakersChangedEvent;
            AudioController.IncomingMicrophonesMuteStatusChangedEvent -= AudioController_IncomingMicrophonesMuteStatusChangedEvent;
            AudioController.IncomingSpeakersMuteStatusChangedEvent -= AudioController_IncomingSpeakersMuteStatusChangedEvent;
            AudioController.OutgoingAudioMeterEvent -= AudioController_OutgoingAudioMeterEvent;
            AudioController.ActiveOutgoingSpeakersChangedEvent -= AudioController_ActiveOutgoingSpeakersChangedEvent;
            AudioController.DevicesLockEvent -= AudioController_DevicesLockEvent;
            AudioController.CurrentViewDeviceFilterEvent -= AudioController_CurrentViewDeviceFilterEvent;
            AudioController.OutgoingAudioTransmitEnableStateChangedEvent -= AudioController_OutgoingAudioTransmitEnableStateChangedEvent;
            AudioController.OutgoingAudioErrorTextEvent -= AudioController_OutgoingAudioErrorTextEvent;
            AudioController.EnableUIChanged -= AudioController_EnableUIChanged;
            AudioController.TwoWayAudioSupportedChangedEvent -= AudioController_TwoWayAudioSupportedChangedEvent;
            AudioController.AvailableAudioDevicesLoadCompletedEvent -= AudioController_OnAvailableAudioDevicesLoadCompletedEvent;
            AudioController.OutgoingAudioConnectionStateChangeEvent -= AudioController_OutgoingAudioConnectionStateChangeEvent;
        }

        /// <summary>
        /// Dispose instance.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The _disposed flag makes the unsubscription run at most once. base.Dispose is called
            // on every path, including repeated calls and finalizer calls with disposing false.
            if (!_disposed && disposing)
            {
                _disposed = true;
                ControllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Update audio controls when the SystemInformation gets updated and loaded.
        /// </summary>
        private void UpdateAudioControls()
        {
            // Audio counts as supported when the server configuration lists at least one
            // microphone or one speaker. For example, zero microphones and two speakers still
            // rebuild the lists and make the panel available. With no system information,
            // IsAvailable becomes false and the lists are left untouched.
            bool serverSupportsAudio = false;
            if (ControllerManager.ApplicationController.SystemInformation != null)
            {
                if ((ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllMicrophones != null && ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllMicrophones.Count > 0) ||
                    (ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllSpeakers != null && ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllSpeakers.Count > 0))
                {
                    serverSupportsAudio = true;
                    // The lists are rebuilt before EnableAudioControls runs, because the enable
                    // flags depend on the new option counts.
                    FilterDevices(CurrentViewDeviceFilter);
                    DevicesLock = false;
                    EnableAudioControls();
                }
            }

            IsAvailable = serverSupportsAudio;
        }

        /// <summary>
        /// Update incoming audio controls when the list of microphone objects have been updated.
        /// </summary>
        /// <param name="incomingMicrophoneDevices">View microphone devices.</param>
        private void UpdateIncomingMicrophoneAudioControl(ReadOnlyCollection<Microphone> incomingMicrophoneDevices)
        {
            // The options are built in a local collection and copied into the bound collection at
            // the end, so the view sees one clear and refill instead of every intermediate insert.
            var incomingMicrophoneAudioOptions = new LabeledValueCollection();
            // Without playback support the list holds one placeholder entry, so the count check
            // below disables the microphone controls.
            if (!AudioController.AudioPlaybackSupported)
            {
                // Playback is not supported.
                incomingMicrophoneAudioOptions.Add(new LabeledValue("AudioHardwareNotSupported", NO_AUDIO));
            }
            else
            {
                if (ControllerManager.ApplicationController.SystemInformation != null)
                {
                    var options = new List<LabeledValue>();
                    foreach (Microphone microphone in incomingMicrophoneDevices)
                    {
                        // A microphone is offered when it has live access or the workspace is not
                        // live, and when it has browse access or the workspace is not in playback.
                        // In a live workspace, a microphone with Live false is dropped whatever
                        // its Browse flag. In a workspace that is neither live nor playback, every
                        // microphone passes.
                        if ((microphone.MicrophoneAccess.Live || (!Workroom.WorkSpaceController.IsLive)) &&
                            (microphone.MicrophoneAccess.Browse || (!Workroom.WorkSpaceController.IsPlayback)))
                        {
                            options.Add(new LabeledValue(microphone.Name, microphone));
                        }
                    }
                    // Only the device entries are sorted, using LabeledValue's own comparison. The
                    // leading entry is inserted afterwards, so it always stays first.
                    options.Sort();
                    foreach (var option in options)
                    {
                        incomingMicrophoneAudioOptions.Add(option);
                    }
                }
                // The null-valued leading entry lets the user choose no microphone. When nothing
                // qualified, only the "no sources" placeholder is added; this also happens when
                // SystemInformation is null and the loop is skipped.
                if (incomingMicrophoneAudioOptions.Count > 0)
                {
                    incomingMicrophoneAudioOptions.Insert(0, new LabeledValue("NoAudioSelected", NO_AUDIO));
                }
                else
                {
                    incomingMicrophoneAudioOptions.Add(new LabeledValue("NoAudioSourcesAvailable", NO_AUDIO));
                }
            }

            // A count of 1 means only a placeholder is present. For example, two permitted
            // microphones give three entries and enable the picker, while zero give one entry and
            // disable it.
            if (incomingMicrophoneAudioOptions.Count <= 1)
            {
                IncomingMicrophoneControlsEnabledState = false;
            }
            else
            {
                IncomingMicrophoneControlsEnabledState = true;
            }
            // Cleared and refilled in place because the property exposes a read-only field. The
            // explicit notification also refreshes bindings that watch the property itself rather
            // than the collection's contents.
            IncomingMicrophoneAudioOptions.Clear();
            IncomingMicrophoneAudioOptions.AddRange(incomingMicrophoneAudioOptions);
            OnPropertyChanged("IncomingMicrophoneAudioOptions");
        }

        /// <summary>
        /// Update incoming audio controls when the list of speaker objects have been updated.
        /// </summary>
        /// <param name="incomingSpeakerDevices">View speaker devices.</param>
        private void UpdateIncomingSpeakerAudioControl(ReadOnlyCollection<Speaker> incomingSpeakerDevices)
        {
            var incomingSpeakerAudioOptions = new LabeledValueCollection();
            if (!AudioController.AudioPlaybackSupported)
            {
                // Playback is not supported.
                incomingSpeakerAudioOptions.Add(new LabeledValue("AudioHardwareNotSupported", NO_AUDIO));
            }
            else
            {
                if (ControllerManager.ApplicationController.SystemInformation != null)
                {
                    var options = new List<LabeledValue>();
                    foreach (Speaker speaker in incomingSpeakerDevices)
                    {
                        // Same access rule as for microphones, using the speaker's Live and Browse
                        // rights against the workspace mode.
                        if ((speaker.SpeakerAccess.Live || (!Workroom.WorkSpaceController.IsLive)) &&
                            (speaker.SpeakerAccess.Browse || (!Workroom.WorkSpaceController.IsPlayback)))
                        {
                            options.Add(new LabeledValue(speaker.Name, speaker));
                        }
                    }
                    options.Sort();
                    foreach (var option in options)
                    {
                        incomingSpeakerAudioOptions.Add(option);
                    }
                }

                // Same layout as the microphone list: a null-valued leading entry plus the sorted
                // speakers, or a single placeholder that leaves the controls disabled.
                if (incomingSpeakerAudioOptions.Count > 0)
                {
                    incomingSpeakerAudioOptions.Insert(0, new LabeledValue("NoOutgoingAudioSelected", NO_AUDIO));
                }
                else
                {
                    incomingSpeakerAudioOptions.Add(new LabeledValue("NoOutgoingAudioSourcesAvailable", NO_AUDIO));
                }
            }

            if (incomingSpeakerAudioOptions.Count <= 1)
            {
                IncomingSpeakerControlsEnabledState = false;
            }
            else
            {
                IncomingSpeakerControlsEnabledState = true;
            }
            IncomingSpeakerAudioOptions.Clear();
            IncomingSpeakerAudioOptions.AddRange(incomingSpeakerAudioOptions);
            OnPropertyChanged("IncomingSpeakerAudioOptions");
        }

        /// <summary>
        /// Update outgoing audio controls when the list of speaker objects have been updated.
        /// </summary>
        /// <param name="outgoingSpeakerDevices"></param>
        private void UpdateOutgoingAudioControls(ReadOnlyCollection<Speaker> outgoingSpeakerDevices)
        {
            // Unlike the incoming lists, every option here carries a list of speakers, so the same
            // value type can mean one speaker or all of them. This method does not check playback
            // support.
            var speakerAudioOptions = new LabeledValueCollection();

            var allSpeakersAudioSources = new ArrayListComparable();

            if (ControllerManager.ApplicationController.SystemInformation != null)
            {
                var options = new List<LabeledValue>();
                foreach (Speaker speaker in outgoingSpeakerDevices)
                {
                    // Only speakers with Speak access qualify, and only while the workspace is
                    // live. In any other mode the list ends up as the single placeholder, which
                    // EnableAudioControls treats as disabled.
                    if (speaker.SpeakerAccess.Speak && Workroom.WorkSpaceController.IsLive)
                    {
                        // Add the speaker to the "All speakers" audio source set.
                        allSpeakersAudioSources.Add(speaker);

                        // Make single speaker set.
                        ArrayListComparable speakerAudioSources = new ArrayListComparable();
                        speakerAudioSources.Add(speaker);

                        // Add the option to the "single speaker" array
                        options.Add(new LabeledValue(speaker.Name, speakerAudioSources));
                    }
                }
                // Only the single-speaker entries are sorted. The all-speakers list keeps the
                // order in which the speakers were enumerated.
                options.Sort();
                foreach (var option in options)
                {
                    speakerAudioOptions.Add(option);
                }
            }

            int speakerCount = speakerAudioOptions.Count;
            // Final layout: index 0 is "no speaker" with a null value, index 1 is "all speakers"
            // only when more than one speaker qualified, then the individual speakers. Three
            // speakers give five entries. One speaker gives two entries with no all-speakers
            // entry. Zero speakers give one placeholder.
            if (speakerCount > 0)
            {
                // Add a "No speaker" option first in the list
                speakerAudioOptions.Insert(0, new LabeledValue("NoOutgoingAudioSelected", NO_AUDIO));
                if (speakerCount > 1)
                {
                    // Add a "all speakers" in the second place.
                    speakerAudioOptions.Insert(1, new LabeledValue("OutgoingAudioAllSpeakers", allSpeakersAudioSources));
                }
            }
            else
            {
                speakerAudioOptions.Add(new LabeledValue("NoOutgoingAudioSourcesAvailable", NO_AUDIO));
            }
            OutgoingAudioOptions.Clear();
            OutgoingAudioOptions.AddRange(speakerAudioOptions);
            OnPropertyChanged("OutgoingAudioOptions");
            // Rebuilding the outgoing list clears any previous transmission error text.
            OutgoingAudioErrorText = string.Empty;
        }

        /// <summary>
        /// Update the application control "IncomingMicrophoneSelectedAudioOption".
        /// </summary>
        private void UpdateIncomingMicrophoneSelectedAudioOption()
        {
            // ?.Any() != true treats a null list and an empty list alike as "no active
            // microphone". Only the first active microphone is shown, because the picker holds a
            // single value.
            if (AudioController.ActiveIncomingMicrophones?.Any() != true)
            {
                // The block flag surrounds only the assignment, so the setter pushes to the
                // controller as usual but skips its telemetry.
                _blockTelemetryIncomingMicrophone = true;
                IncomingMicrophoneSelectedAudioOption = NO_AUDIO;
                _blockTelemetryIncomingMicrophone = false;
            }
            else
            {
                Microphone microphone = AudioController.ActiveIncomingMicrophones[0];
                _blockTelemetryIncomingMicrophone = true;
                IncomingMicrophoneSelectedAudioOption = microphone;
                _blockTelemetryIncomingMicrophone = false;
            }
            // Raised unconditionally, so bindings re-read the selection even when SetProperty saw
            // no change, for example after FilterDevices replaced the options underneath it.
            OnPropertyChanged("IncomingMicrophoneSelectedAudioOption");
        }

        /// <summary>
        /// Update the application control "IncomingSpeakerSelectedAudioOption".
        /// </summary>
        private void UpdateIncomingSpeakerSelectedAudioOption()
        {
            // Same sync as for microphones: a null or empty active list selects no audio;
            // otherwise the first active speaker is selected with telemetry blocked.
            if (AudioController.ActiveIncomingSpeakers?.Any() != true)
            {
                _blockTelemetryIncomingSpeaker = true;
                IncomingSpeakerSelectedAudioOption = NO_AUDIO;
                _blockTelemetryIncomingSpeaker = false;
            }
            else
            {
                var speaker = AudioController.ActiveIncomingSpeakers[0];
                _blockTelemetryIncomingSpeaker = true;
                IncomingSpeakerSelectedAudioOption = speaker;
                _blockTelemetryIncomingSpeaker = false;
            }
            OnPropertyChanged("IncomingSpeakerSelectedAudioOption");
        }

        /// <summary>
        /// Update the application control "UpdateOutgoingSpeakersSelectedAudioOption".
        /// </summary>
        private void UpdateOutgoingSpeakersSelectedAudioOption()
        {
            // A null list and an empty list both mean no outgoing speaker. The reset only happens
            // when a selection exists, which avoids a redundant setter call that would also push
            // an empty selection to the controller.
            if ((AudioController.ActiveOutgoingSpeakers?.Count ?? 0) == 0)
            {
                if (OutgoingAudioSelectedOptions != null)
                {
                    _blockTelemetryOutgoingSpeaker = true;
                    OutgoingAudioSelectedOptions = NO_AUDIO;
                    _blockTelemetryOutgoingSpeaker = false;
                }
            }
            else
            {
                _blockTelemetryOutgoingSpeaker = true;
                // A new wrapper list is built from the controller's speakers. Because
                // ArrayListComparable compares contents, it can match option values holding the
                // same speakers without being the same object.
                OutgoingAudioSelectedOptions = new ArrayListComparable(AudioController.ActiveOutgoingSpeakers);
                _blockTelemetryOutgoingSpeaker = false;
            }
            OnPropertyChanged("OutgoingAudioSelectedOptions");
        }

        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            UpdateAudioControls();
        }

        private void ViewSelector_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
        {
            // With the filter off, the lists hold every configured device and do not depend on the
            // selected view, so nothing is done. The refresh is queued on the current thread's
            // dispatcher and runs after this handler returns.
            if (CurrentViewDeviceFilter)
            {
                DispatcherExtension.BeginInvoke(Dispatcher.CurrentDispatcher, new Action(() =>
                {
                    FilterDevices(true);
                    DevicesLock = false;
                    EnableAudioControls();
                }));
            }
        }

        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            // Mode and state changes both rebuild the lists, because the access checks during
            // option building depend on IsLive and IsPlayback.
            UpdateAudioControls();
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdateAudioControls();
        }

        /// <summary>
        /// Update the available devices when CurrentViewDeviceFilter is on and the detached window changes.
        /// </summary>
        private void MultiWindowController_DetachedViewWindowChangedEvent(object sender, EventArgs e)
        {
            // Detached windows only affect the lists in filtered mode, since their views
            // contribute devices only when filtering by current view.
            if (CurrentViewDeviceFilter)
            {
                FilterDevices(CurrentViewDeviceFilter);
                DevicesLock = false;
                EnableAudioControls();
            }
        }

        /// <summary>
        /// ActiveIncomingMicrophonesChanged User interface event.
        /// </summary>
        private void AudioController_ActiveIncomingMicrophonesChangedEvent(object sender, EventArgs e)
        {
            UpdateIncomingMicrophoneSelectedAudioOption();
        }

        /// <summary>
        /// ActiveIncomingSpeakersChanged User interface event.
        /// </summary>
        private void AudioController_ActiveIncomingSpeakersChangedEvent(object sender, EventArgs e)
        {
            UpdateIncomingSpeakerSelectedAudioOption();
        }

        /// <summary>
        /// IncomingMicrophonesMuteChanged User interface event.
        /// </summary>
        private void AudioController_IncomingMicrophonesMuteStatusChangedEvent(object sender, EventArgs e)
        {
            // Copies the controller's mute state into the property; the setter writes it back only
            // if it differed. The telemetry event is sent on every controller mute event, whether
            // or not this panel caused it.
            IncomingMicrophoneMuteCheckedState = AudioController.IncomingMicrophonesMute;

            // Telemetry Point
            VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent("Audio microphone mute changed", new Dictionary<string, string>() { { "Changed to", IncomingMicrophoneMuteCheckedState.ToString(CultureInfo.InvariantCulture) } });
        }

        /// <summary>
        /// IncomingSpeakersMuteChanged User interface event.
        /// </summary>
        private void AudioController_IncomingSpeakersMuteStatusChangedEvent(object sender, EventArgs e)
        {
            // Same as the microphone mute handler, for incoming speaker mute.
            IncomingSpeakerMuteCheckedState = AudioController.IncomingSpeakersMute;

            // Telemetry Point
            VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent("Audio speaker mute changed", new Dictionary<string, string>() { { "Changed to", IncomingSpeakerMuteCheckedState.ToString(CultureInfo.InvariantCulture) } });
        }

        /// <summary>
        /// ActiveOutgoingSpeakersChanged User interface event.
        /// </summary>
        private void AudioController_ActiveOutgoingSpeakersChangedEvent(object sender, ActiveOutgoingSpeakersChangedEventArgs e)
        {
            // The event arguments are ignored; the selection is re-read from the controller's
            // current list.
            UpdateOutgoingSpeakersSelectedAudioOption();
        }

        /// <summary>
        /// OutgoingAudioTransmitEnableStateChanged User interface event.
        /// </summary>
        private void AudioController_OutgoingAudioTransmitEnableStateChangedEvent(object sender, EventArgs e)
        {
            // The setter writes the value back to the controller only when it differs. Enable
            // flags are recomputed only while this workroom is selected.
            OutgoingAudioTransmitEnableState = AudioController.OutgoingAudioTransmitEnableState;
            if (Workroom.IsSelected)
            {
                EnableAudioControls();
            }
        }

        private void AudioController_DevicesLockEvent(object sender, DevicesLockEventArgs e)
        {
            // Assigning the property forwards the lock back to the controller only on a real
            // change.
            DevicesLock = AudioController.DevicesLock;
        }

        private void AudioController_CurrentViewDeviceFilterEvent(object sender, CurrentViewDeviceFilterEventArgs e)
        {
            // When the value differs, the setter performs the full refilter, lock reset and enable
            // recalculation.
            CurrentViewDeviceFilter = e.Filtered;
        }

        /// <summary>
        /// OutgoingAudioMeter User interface event.
        /// </summary>
        private void AudioController_OutgoingAudioMeterEvent(object sender, OutgoingAudioMeterEventArgs e)
        {
            // The controller's meter level is passed through unchanged.
            OutgoingLevelMeter = e.OutgoingAudioMeter;
        }

        /// <summary>
        /// OutgoingAudioErrorText User interface event.
        /// </summary>
        private void AudioController_OutgoingAudioErrorTextEvent(object sender, EventArgs e)
        {
            // A null text is ignored and keeps the current message, while an empty string clears
            // it.
            if (AudioController.OutgoingAudioErrorText != null)
            {
                OutgoingAudioErrorText = AudioController.OutgoingAudioErrorText;
            }
        }

        private void AudioController_OutgoingAudioConnectionStateChangeEvent(object sender, OutgoingAudioConnectionStateEventArgs e)
        {
            // Taken from the event arguments, not read back from the controller.
            OutgoingAudioConnectionState = e.State;
        }

        /// <summary>
        /// EnableUIChanged User interface event.
        /// </summary>
        private void AudioController_EnableUIChanged(object sender, EventArgs e)
        {
            // Mirrors the controller's EnableUI flag into the view's enabled state.
            IsEnabled = AudioController.EnableUI;
        }

        /// <summary>
        ///  TwoWayAudioSupportedChangedEvent User interface event.
        /// </summary>
        private void AudioController_TwoWayAudioSupportedChangedEvent(object sender, EventArgs e)
        {
            // Two-way audio support decides which control group is visible outside live mode, so
            // only the enable flags are recomputed.
            EnableAudioControls();
        }

        /// <summary>
        /// AvailableAudioDevicesLoadCompletedEvent User interface event.
        /// </summary>
        private void AudioController_OnAvailableAudioDevicesLoadCompletedEvent(object sender, EventArgs e)
        {
            // Load the incoming a outgoing speakers and microphones when the whole system is loaded and prevents
            // the process to be made several times even when the audio resources got loaded.
            if (!AudioController.DevicesLock)
            {
                // Uses the controller's own filter setting rather than this panel's property, so
                // the rebuilt lists follow the controller.
                FilterDevices(AudioController.CurrentViewDeviceFilter);
            }
        }

        /// <summary>
        /// Update incoming microphone selected microphone.
        /// </summary>
        private void AudioPanelControl_IncomingMicrophoneSelectedAudioSourceChangedEvent()
        {
            // The selection becomes a list of zero or one microphones. A null selection, or any
            // value that is not a Microphone, gives an empty list.
            var selectedMicrophones = new List<Microphone>();
            if (IncomingMicrophoneSelectedAudioOption is Microphone selectedMicrophoneOption)
            {
                selectedMicrophones.Add(selectedMicrophoneOption);
            }
            List<Microphone> currentlySelectedMicrophones = AudioController.ActiveIncomingMicrophones;
            // Changed when the controller list is null, the counts differ, or any position differs
            // under Equals. Picker A with controller [A] writes nothing. A null picker with
            // controller [A] compares 0 against 1 and writes an empty list. This keeps syncs from
            // the controller from writing the same selection back.
            bool isChanged = currentlySelectedMicrophones == null || (selectedMicrophones.Count != currentlySelectedMicrophones.Count);
            for (int i = 0; !isChanged && i < selectedMicrophones.Count; i++)
            {
                if (!selectedMicrophones[i].Equals(currentlySelectedMicrophones[i]))
                {
                    isChanged = true;
                }
            }
            if (isChanged)
            {
                AudioController.ActiveIncomingMicrophones = selectedMicrophones;
            }
        }

        /// <summary>
        /// Update incoming audio selected speaker.
        /// </summary>
        private void AudioPanelControl_IncomingSpeakerSelectedAudioSourceChangedEvent()
        {
            // Same zero-or-one construction and comparison as for microphones, applied to the
            // controller's active incoming speakers.
            var selectedSpeakers = new List<Speaker>();
            if (IncomingSpeakerSelectedAudioOption is Speaker selectedSpeakerOption)
            {
                selectedSpeakers.Add(selectedSpeakerOption);
            }

            List<Speaker> currentlySelectedSpeakers = AudioController.ActiveIncomingSpeakers;
            bool isChanged = currentlySelectedSpeakers == null || (selectedSpeakers.Count != currentlySelectedSpeakers.Count);
            for (int i = 0; !isChanged && i < selectedSpeakers.Count; i++)
            {
                if (!selectedSpeakers[i].Equals(currentlySelectedSpeakers[i]))
                {
                    isChanged = true;
                }
            }
            if (isChanged)
            {
                AudioController.ActiveIncomingSpeakers = selectedSpeakers;
            }
        }

        /// <summary>
        /// User changed outgoing audio option selection.
        /// </summary>
        private void AudioPanelControl_OutgoingAudioSelectedSourceChangedEvent()
        {
            // The value is null for the "no speaker" entry and a list otherwise; the as cast
            // yields null for anything else.
            var selectedAudioOption = OutgoingAudioSelectedOptions as ArrayListComparable;

            // Check if control in View is the same as the last set
            bool isChanged = VideoOS.RemoteClient.Application.Common.Utilities.CompareArrayLists(AudioController.ActiveOutgoingSpeakers, selectedAudioOption);

            // Update only if control value isn't the same as the cached (set) value.
            if (isChanged == false)
            {
                // The controller is assigned only when the comparison result is false. The error
                // text below is cleared on every call.
                AudioController.ActiveOutgoingSpeakers = selectedAudioOption;
            }

            OutgoingAudioErrorText = string.Empty;
        }

        /// <summary>
        /// Filter all available resources(speakers and microphones) with the current view items and also the detached windows.
        /// </summary>
        /// <param name="filterCurrentViewDevices">Indicates if all devices are shown or the current view only.</param>
        private void FilterDevices(bool filterCurrentViewDevices)
        {
            // Filtered mode collects devices from the main window's selected view and from each
            // detached window's selected view. Both dictionaries are keyed by DeviceId, so a
            // device shown in several tiles or windows appears once. The same speaker set feeds
            // both the incoming and the outgoing lists.
            if (filterCurrentViewDevices)
            {
                var microphoneDevices = new Dictionary<Guid, Microphone>();
                var speakerDevices = new Dictionary<Guid, Speaker>();

                if (ControllerManager.ApplicationController.GlobalViewSelection.SelectedView != null)
                {
                    GetDevicesInView(ControllerManager.ApplicationController.GlobalViewSelection.SelectedView.ViewItems, microphoneDevices, speakerDevices);
                }

                //the detached windows
                var windows = ControllerManager.MultiWindowController.GetAllWindowIds();
                foreach (var id in windows)
                {
                    // A window without a manager or without a selected view contributes nothing.
                    var windowManager = ControllerManager.MultiWindowController.GetWindowManager(id);
                    var view = windowManager?.WindowViewSelection.SelectedView;
                    if (view != null)
                    {
                        GetDevicesInView(view.ViewItems, microphoneDevices, speakerDevices);
                    }
                }

                UpdateIncomingMicrophoneAudioControl(new ReadOnlyCollection<Microphone>(new List<Microphone>(microphoneDevices.Values)));
                UpdateIncomingSpeakerAudioControl(new ReadOnlyCollection<Speaker>(new List<Speaker>(speakerDevices.Values)));
                UpdateOutgoingAudioControls(new ReadOnlyCollection<Speaker>(new List<Speaker>(speakerDevices.Values)));
            }
            else
            {
                // Unfiltered mode offers every microphone and speaker in the server configuration,
                // still subject to the access checks inside each Update method.
                UpdateIncomingMicrophoneAudioControl(ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllMicrophones);
                UpdateIncomingSpeakerAudioControl(ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllSpeakers);
                UpdateOutgoingAudioControls(ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllSpeakers);
            }

            // The controller is informed only after all three lists are rebuilt. The selections
            // are then re-read from the controller so they can be matched against the new options.
            AudioController.UIAvailableDevicesUpdated(Workroom);

            UpdateIncomingMicrophoneSelectedAudioOption();
            UpdateIncomingSpeakerSelectedAudioOption();
            UpdateOutgoingSpeakersSelectedAudioOption();
        }

        /// <summary>
        /// Filter speaker and microphone devices included in the view.
        /// </summary>
        /// <param name="viewItems">Items in the view collection.</param>
        /// <param name="microphoneDevices">Microphone device collection</param>
        /// <param name="speakerDevices">Speaker device collection</param>
        private void GetDevicesInView(ConfigurationItemList viewItems, Dictionary<Guid, Microphone> microphoneDevices,
            Dictionary<Guid, Speaker> speakerDevices)
        {
            // Entries that are not ViewItemBase are skipped. An item can belong to several
            // workrooms, and its content holder in each is checked. Only holders implementing
            // IRelatedToAudioDevices contribute; others, and nulls, which OfType drops, are
            // ignored.
            foreach (ViewItemBase item in viewItems.OfType<ViewItemBase>())
            {
                var relToAudios = item.GetWorkrooms.Select(workroom => item.GetContentHolder(workroom)).OfType<IRelatedToAudioDevices>();
                foreach (IRelatedToAudioDevices relatedToAudioDevicesViewItem in relToAudios)
                {
                    GetMicrophonesInView(relatedToAudioDevicesViewItem, microphoneDevices);
                    GetSpeakersInView(relatedToAudioDevicesViewItem, speakerDevices);
                }
            }
        }

        /// <summary>
        /// Filter microphone devices from the view.
        /// </summary>
        /// <param name="relatedToAudioDevicesViewItem">All ViewItem types that are related to an audio device.</param>
        /// <param name="microphoneDevices">Microphone device collection</param>
        private void GetMicrophonesInView(IRelatedToAudioDevices relatedToAudioDevicesViewItem, Dictionary<Guid, Microphone> microphoneDevices)
        {
            foreach (Microphone microphone in relatedToAudioDevicesViewItem.RelatedMicrophones)
            {
                // The first occurrence of a DeviceId is kept, and later duplicates are ignored.
                if (!microphoneDevices.ContainsKey(microphone.DeviceId))
                {
                    microphoneDevices.Add(microphone.DeviceId, microphone);
                }
            }
        }

        /// <summary>
        /// Filter speaker devices from the view.
        /// </summary>
        /// <param name="relatedToAudioDevicesViewItem">All ViewItem types that are related to an audio device.</param>
        /// <param name="speakerDevices">Speaker device collection</param>
        private void GetSpeakersInView(IRelatedToAudioDevices relatedToAudioDevicesViewItem, Dictionary<Guid, Speaker> speakerDevices)
        {
            foreach (Speaker speaker in relatedToAudioDevicesViewItem.RelatedSpeakers)
            {
                // Same first-wins rule for speakers, keyed by DeviceId.
                if (!speakerDevices.ContainsKey(speaker.DeviceId))
                {
                    speakerDevices.Add(speaker.DeviceId, speaker);
                }
            }
        }

        /// <summary>
        /// Enable Audio controls disable specific controls for certain modes.
        /// </summary>
        private void EnableAudioControls()
        {
            // Only the main application window updates the audio controls
            if (!(Workroom.WindowManager.GetRootWindowManager is IMainWindowManager))
            {
                // The early return leaves every visibility and enable flag unchanged, including
                // the common one.
                return;
            }

            // In live mode incoming speaker controls are hidden and outgoing controls shown. A
            // count of 1 means only the placeholder is present, so nothing can be picked or
            // transmitted. Otherwise the transmit state is taken from the controller.
            if (Workroom.WorkSpaceController.IsLive)
            {
                IncomingSpeakerControlsVisibleState = false;
                OutgoingAudioControlsVisibleState = true;
                if (OutgoingAudioOptions.Count == 1)
                {
                    OutgoingAudioSourcesEnableState = false;
                    OutgoingAudioTransmitEnableState = false;
                }
                else
                {
                    OutgoingAudioSourcesEnableState = true;
                    OutgoingAudioTransmitEnableState = AudioController.OutgoingAudioTransmitEnableState;
                }
            }
            else
            {
                // Outside live mode the choice between the two control groups depends on two-way
                // audio support, and outgoing audio is always disabled. Assigning the transmit
                // flag false also writes false into the controller through its setter.
                if (ControllerManager.ApplicationController.SystemInformation != null && AudioController.TwoWayAudioSupported)
                {
                    IncomingSpeakerControlsVisibleState = true;
                    OutgoingAudioControlsVisibleState = false;
                }
                else
                {
                    IncomingSpeakerControlsVisibleState = false;
                    OutgoingAudioControlsVisibleState = true;
                }
                OutgoingAudioSourcesEnableState = false;
                OutgoingAudioTransmitEnableState = false;
            }

            // Computed last, from flags already set. The microphone and speaker flags come from
            // the most recent list rebuild, not from this method.
            CommonControlsEnabledState = IncomingMicrophoneControlsEnabledState || IncomingSpeakerControlsEnabledState || OutgoingAudioSourcesEnableState;
        }

        /// <summary>
        /// Handle Telemetry traffic for selection of microphone incoming audio combobox.
        /// </summary>
        private void HandleTelemetry_IncomingMicrophoneSelectedAudioOption()
        {
            // Only unblocked, user-driven changes reach this point. The controller has already
            // been updated by the setter, so the report gives the first active microphone's
            // DeviceIndex and its related device count, formatted with the invariant culture.
            if (!_blockTelemetryIncomingMicrophone)
            {
                string telemetryStringOutput;
                string telemetryRelatedDevicesCount = string.Empty;

                if (AudioController.ActiveIncomingMicrophones?.Any() != true)
                {
                    telemetryStringOutput = "No audio";
                }
                else
                {
                    var currentMicrophone = AudioController.ActiveIncomingMicrophones[0];
                    telemetryStringOutput = "Microphone " + currentMicrophone.DeviceIndex;
                    telemetryRelatedDevicesCount = currentMicrophone.RelatedDevices.Count.ToString(CultureInfo.InvariantCulture);

                }
                string changeName = "Audio microphone selection changed";
                // One-shot marker: when the controller's TelemetrySource equals "From smart map",
                // the event name changes and the marker is cleared. The next change is then
                // reported under the usual name.
                if (AudioController.TelemetrySource == "From smart map")
                {
                    changeName = "Audio microphone selection changed from SmartMap";
                    AudioController.TelemetrySource = string.Empty;
                }
                HandleTelemetry_AudioComboboxesSelectionChanged(changeName, telemetryStringOutput, telemetryRelatedDevicesCount);
            }
        }
        
        private void HandleTelemetry_IncomingSpeakerSelectedAudioOption()
        {
            // Same reporting as for microphones, without the smart-map variant.
            if (!_blockTelemetryIncomingSpeaker)
            {
                string telemetryStringOutput;
                string telemetryRelatedDevicesCount = string.Empty;

                if (AudioController.ActiveIncomingSpeakers?.Any() != true)
                {
                    telemetryStringOutput = "No audio";
                }
                else
                {
                    var currentSpeaker = AudioController.ActiveIncomingSpeakers[0];
                    telemetryStringOutput = "Speaker " + currentSpeaker.DeviceIndex;
                    telemetryRelatedDevicesCount = currentSpeaker.RelatedDevices.Count.ToString(CultureInfo.InvariantCulture);
                }
                HandleTelemetry_AudioComboboxesSelectionChanged("Audio incoming speaker selection changed", telemetryStringOutput, telemetryRelatedDevicesCount);
            }
        }
        
        /// <summary>
        /// Every audio selection event sends the same two properties, "Changed to" and "Related
        /// devices count"; the count may be an empty string.
        /// </summary>
        private void HandleTelemetry_AudioComboboxesSelectionChanged(string name, string telemetryStringOutput, string telemetryRelatedDevicesCount)
        {
            // Telemetry Point
            ClientControl.Instance.TelemetryClient.TrackEvent(name, new Dictionary<string, string>() { { "Changed to", telemetryStringOutput }, { "Related devices count", telemetryRelatedDevicesCount } });
        }

        #endregion

        /// <summary>
        /// ArrayList whose equality is delegated to CompareArrayLists. It is used for outgoing
        /// option values and selections, so two separately built lists are compared by that helper
        /// instead of by reference.
        /// </summary>
        private class ArrayListComparable : ArrayList, IEquatable<ArrayListComparable>
        {
            public ArrayListComparable() : base()
            {
            }

            public ArrayListComparable(ICollection c) : base(c)
            {
            }

            public bool Equals(ArrayListComparable other)
            {
                return VideoOS.RemoteClient.Application.Common.Utilities.CompareArrayLists(this, other);
            }

            public override int GetHashCode()
            {
                // So that FxCop doesn't complain
                return base.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                // Exact type check: null, a plain ArrayList or a derived type returns false before
                // the helper is called.
                if (obj == null || obj.GetType() != typeof(ArrayListComparable))
                {
                    return false;
                }
                return this.Equals(obj as ArrayListComparable);
            }
        }
    }
}
