/*
 * Declares the audio panel's bindable members for design-time data, with the attribute naming the
 * runtime view model type. Every member is a plain auto-property, so setting one raises no change
 * notification.
 */
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.DesignTime
{
    [DesignTimeDataType("VideoOS.RemoteClient.Application.UI.Panels.ViewModels.AudioPanelViewModel")]
    public class AudioPanelViewModel : PanelViewModelBase
    {
        public bool DevicesLock { get; set; }

        /// <summary>
        /// OutgoingLevelMeter has no range check here, so any int that is assigned is kept as is.
        /// </summary>
        public int OutgoingLevelMeter { get; set; }
        
        public bool IsEnabled { get; set; }

        /// <summary>
        /// The three option collections are get-only and created once in the constructor. Bindings
        /// to them never see null, and no other list can be swapped in, so contents change only
        /// through each collection itself.
        /// </summary>
        public LabeledValueCollection IncomingSpeakerAudioOptions { get; }
        public LabeledValueCollection OutgoingAudioOptions { get; }
        public LabeledValueCollection IncomingMicrophoneAudioOptions { get; }

        public bool CommonControlsEnabledState { get; set; }
        public bool OutgoingAudioTransmitEnableState { get; set; }

        public object IncomingMicrophoneSelectedAudioOption { get; set; }
        public object IncomingSpeakerSelectedAudioOption { get; set; }
        public object OutgoingAudioSelectedOptions { get; set; }
        public bool IncomingMicrophoneMuteCheckedState { get; set; }
        public bool IncomingSpeakerMuteCheckedState { get; set; }
        public bool CurrentViewDeviceFilter { get; set; }
        public string OutgoingAudioErrorText { get; set; }

        public bool OutgoingAudioControlsVisibleState { get; set; }
        public bool IncomingSpeakerControlsVisibleState { get; set; }

        public bool OutgoingAudioSourcesEnableState { get; set; }
        public bool IncomingMicrophoneControlsEnabledState { get; set; }
        public bool IncomingSpeakerControlsEnabledState { get; set; }

        public bool IsAudioPlaybackSupported { get; set; }
        public bool IsTransmitting { get; set; }

        public AudioPanelViewModel()
        {
            IncomingSpeakerAudioOptions = new LabeledValueCollection();
            OutgoingAudioOptions = new LabeledValueCollection();
            IncomingMicrophoneAudioOptions = new LabeledValueCollection();
        }
    }
}
