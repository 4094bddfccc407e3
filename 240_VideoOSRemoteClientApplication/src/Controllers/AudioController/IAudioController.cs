/*
 * Declares the audio contract shared across the client: incoming microphone and speaker selections
 * with their mute flags, outgoing speakers and transmission, the outgoing level meter, device lock
 * and current-view filtering, two-way support and UI enablement. Most of these properties have a
 * changed event with a similar name. The methods let callers report a meter level, transmission
 * start or stop, finished device loading or a connection state change, and each of these has an
 * event with a matching name.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;

using VideoOS.Shared.ServerAPI;

using VideoOS.UI.Common.Controllers;

namespace VideoOS.RemoteClient.Application.Controllers.AudioController
{
    public interface IAudioController
    {
        event EventHandler ActiveMicrophoneChangedEvent;
        event EventHandler ActiveIncomingMicrophonesChangedEvent;
        event EventHandler<OnDeviceConnectionLostEventArgs> AudioPlayerComponentOnConnectionLost;
        event EventHandler ActiveIncomingSpeakersChangedEvent;
        event EventHandler MuteStatusChangedEvent;
        event EventHandler IncomingMicrophonesMuteStatusChangedEvent;
        event EventHandler IncomingSpeakersMuteStatusChangedEvent;
        event EventHandler<ActiveOutgoingSpeakersChangedEventArgs> ActiveOutgoingSpeakersChangedEvent;
        event EventHandler<OutgoingAudioMeterEventArgs> OutgoingAudioMeterEvent;
        event EventHandler OutgoingAudioTransmissionStartEvent;
        event EventHandler OutgoingAudioTransmissionStopEvent;
        event EventHandler<DevicesLockEventArgs> DevicesLockEvent;
        event EventHandler<CurrentViewDeviceFilterEventArgs> CurrentViewDeviceFilterEvent;
        event EventHandler OutgoingAudioTransmitEnableStateChangedEvent;
        event EventHandler OutgoingAudioErrorTextEvent;
        event EventHandler<OutgoingAudioConnectionStateEventArgs> OutgoingAudioConnectionStateChangeEvent;
        event EventHandler TwoWayAudioSupportedChangedEvent;
        event EventHandler AvailableAudioDevicesLoadCompletedEvent;
        event EventHandler<UIAvailableDevicesUpdatedArgs> UIAvailableDevicesUpdatedEvent;
        event EventHandler EnableUIChanged;

        string TelemetrySource { get; set; }

        /// <summary>
        /// [NotNull] tells callers they may use these lists without a null check, so an
        /// implementation must return an empty list rather than null when nothing is active.
        /// </summary>
        [NotNull]
        List<Microphone> ActiveIncomingMicrophones { get; set; }
        [NotNull]
        List<Speaker> ActiveIncomingSpeakers { get; set; }
        bool IncomingMicrophonesMute { get; set; }
        bool IncomingSpeakersMute { get; set; }

        bool AudioPlaybackSupported { get; }
        bool OutgoingAudioSupported { get; set; }
        bool OutgoingAudioPluginLicenseOK { get; set; }
        /// <summary>
        /// This is an untyped ArrayList, unlike the typed incoming lists, so its elements come back
        /// as object and the reader must cast them.
        /// </summary>
        [NotNull]
        ArrayList ActiveOutgoingSpeakers { get; set; }
        int OutgoingAudioMeter { get; set; }
        bool DevicesLock { get; set; }
        bool CurrentViewDeviceFilter { get; set; }
        bool OutgoingAudioTransmitEnableState { get; set; }
        string OutgoingAudioErrorText { get; set; }
        bool TwoWayAudioSupported { get; set; }
        IBrowseController BrowseController { get; set; }
        bool EnableUI { get; set; }

        void AudioRecorder_OutgoingAudioMeter(int outgoingAudioMeter);
        void OutgoingAudioTransmissionStart();
        void OutgoingAudioTransmissionStop();
        void AvailableAudioDevicesLoadCompleted();
        void OutgoingAudioConnectionStateChange(OutgoingAudioConnectionState state);
        /// <summary>
        /// The workroom argument is marked [NotNull], so callers must always pass one.
        /// </summary>
        void UIAvailableDevicesUpdated([NotNull] IWorkroom workroom);
        void ResetState();
    }
}
