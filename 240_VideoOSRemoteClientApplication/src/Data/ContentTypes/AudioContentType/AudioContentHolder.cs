using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType.resources;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType {
    /// <summary>
    /// ContentHolder designed for Audio
    /// </summary>
    public class AudioContentHolder : ContentHolderBase, IRelatedToAudioDevices {
        private readonly AudioContentHolderWpf _audioControl;

        /// <summary>
        /// Creates a new AudioContentHolder
        /// </summary>
        /// <param name="viewItem"></param>
        /// <param name="workroom"></param>
        public AudioContentHolder(ViewItemBase viewItem, IWorkroom workroom)
            : base(viewItem, workroom, new ContentHolderWpfBase()) {
            // ViewItem casts the view item to AudioViewItem, so any other view item type throws
            // InvalidCastException here.
            SetUpApplicationEventListeners();

            _audioControl = new AudioContentHolderWpf();
            _audioControl.ClickEvent += AudioContentHolder_ClickEvent;
            _audioControl.DoubleClickEvent += AudioContentHolder_DoubleClickEvent;

            // The as-cast and the null chain let the holder be built without server configuration.
            // In that case no not-available message is shown.
            AudioViewItem audioViewItem = viewItem as AudioViewItem;
            if (audioViewItem != null && _controllerManager != null && _controllerManager.ApplicationController != null && _controllerManager.ApplicationController.SystemInformation != null && _controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null) {
                Guid deviceId = audioViewItem.DeviceId;
                // The message is shown whenever the device found is not an IOfflineDevice,
                // including when GetDevice finds nothing.
                if (!(_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId) is IOfflineDevice)) {
                    // The display name fills the {0} placeholder of the resource text.
                    _audioControl.ShowAudioNotAvailable(string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.AudioNotAvilable, audioViewItem.DisplayName));
                }
            }

            ((ContentHolderWpfBase)WpfControl).SetContent(_audioControl, "AudioContentHolder");
        }

        /// <summary>
        /// Indicates whether the meta data stemming from this content holder can be selected from the dockpanel or not
        /// </summary>
        public override bool Selectable => true;

        /// <summary>
        /// Returns the viewitem bound to this content holder
        /// </summary>
        public AudioViewItem ViewItem => (AudioViewItem)_viewItem;

        /// <summary>
        /// Gets all microphones related to this content.
        /// </summary>
        /// <value>The relevant microphones.</value>
        public IReadOnlyCollection<Microphone> RelatedMicrophones => GetMicrophoneAsReadOnlyCollection();

        /// <summary>
        /// Gets all speakers related to this content.
        /// </summary>
        /// <value>The relevant speakers.</value>
        public IReadOnlyCollection<Speaker> RelatedSpeakers => GetSpeakerAsReadOnlyCollection();

        /// <summary>
        /// Gets only the microphones related to this content that only has a dynamic relation.
        /// </summary>
        public IReadOnlyCollection<Microphone> ActiveRelatedMicrophones => RelatedMicrophones;

        /// <summary>
        /// Gets only the speakers related to this content that only has a dynamic relation.
        /// </summary>
        public IReadOnlyCollection<Speaker> ActiveRelatedSpeakers => RelatedSpeakers;

        private void AudioContentHolder_ClickEvent(object sender, System.EventArgs e) {
            FireClickEvent();
        }

        private void AudioContentHolder_DoubleClickEvent(object sender, System.EventArgs e) {
            FireDoubleClickEvent();
        }

        private void viewItem_PropertyChangedEvent(object sender, System.EventArgs e) {
        }

        /// <summary>
        /// The controller calls this when the content is closed
        /// </summary>
        public override void Close() {
            // Detached before base.Close so the view item keeps no reference to the closed holder.
            RemoveApplicationEventListeners();

            // After this, clicks on the control no longer reach this holder.
            _audioControl.ClickEvent -= AudioContentHolder_ClickEvent;
            _audioControl.DoubleClickEvent -= AudioContentHolder_DoubleClickEvent;

            base.Close();
        }

        private void SetUpApplicationEventListeners() {
            ViewItem.PropertyChangedEvent += viewItem_PropertyChangedEvent;
        }

        private void RemoveApplicationEventListeners() {
            ViewItem.PropertyChangedEvent -= viewItem_PropertyChangedEvent;
        }

        /// <summary>
        /// Enabled when the device exist as an offline device.
        /// </summary>
        /// <returns>Enabled</returns>
        protected override bool EnableIncludeButton() {
            // A missing link anywhere in this chain disables the button rather than throwing.
            if (ViewItem != null && _controllerManager != null && _controllerManager.ApplicationController != null && _controllerManager.ApplicationController.SystemInformation != null && _controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null) {
                Guid deviceId = ViewItem.DeviceId;
                if (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId) is IOfflineDevice offlineDevice) {
                    var offlineSource = _controllerManager.ApplicationController.SystemInformation
                        .ServerConfiguration.GetOfflineSource(offlineDevice.SourceId);

                    // An unknown offline source also disables the button.
                    if (offlineSource != null) {
                        return offlineSource.ReExportPossible;
                    }
                }
            }

            return false;
        }

        private IServerConfiguration GetServerConfiguration() {
            // Unlike the checks above, this reads the static Application.ControllerManager with no
            // null checks.
            return Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration;
        }

        private IReadOnlyCollection<Microphone> GetMicrophoneAsReadOnlyCollection() {
            // Holds one entry for a microphone tile, otherwise none. That entry can be null when
            // the configuration does not know the id.
            if (ViewItem.DeviceType == AudioViewItem.AudioDeviceType.Microphone)
                return new List<Microphone>() { GetMicrophone() }.AsReadOnly();
            else
                return new List<Microphone>().AsReadOnly();
        }
        /// <summary>
        /// Holds one entry for a speaker tile, otherwise none. That entry can be null when the
        /// configuration does not know the id.
        /// </summary>
        private IReadOnlyCollection<Speaker> GetSpeakerAsReadOnlyCollection() {
            if (ViewItem.DeviceType == AudioViewItem.AudioDeviceType.Speaker)
                return new List<Speaker>() { GetSpeaker() }.AsReadOnly();
            else
                return new List<Speaker>().AsReadOnly();
        }

        /// <summary>
        /// The lookups may return null for an unknown device id.
        /// </summary>
        [VideoOS.UI.Common.WPF.Annotations.CanBeNullAttribute]
        private Microphone GetMicrophone() {
            return GetServerConfiguration().GetMicrophone(ViewItem.DeviceId);
        }

        [VideoOS.UI.Common.WPF.Annotations.CanBeNullAttribute]
        private Speaker GetSpeaker() {
            return GetServerConfiguration().GetSpeaker(ViewItem.DeviceId);
        }
    }
}
