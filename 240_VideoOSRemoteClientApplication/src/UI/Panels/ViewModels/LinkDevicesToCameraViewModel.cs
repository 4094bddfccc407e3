using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;
using DelegateCommand = VideoOS.UI.Common.WPF.Utils.MvvmHelpers.DelegateCommand;
using VideoOS.UI.Common.Controllers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    /// <summary>
    /// View model for devices linking.
    /// </summary>
    public class LinkDevicesToCameraViewModel : ViewModelBase, IDialogViewModel
    {
        /// <summary>
        /// The "no device" option.
        /// </summary>
        private const object NO_DATA = null;
        /// <summary>
        /// The camera is never null, because the constructor throws. The configuration must be
        /// non-null, since the constructor reads it at once.
        /// </summary>
        private readonly Camera _cameraDevice;
        private readonly IServerConfiguration _serverConfiguration;
        /// <summary>
        /// Each of these lists holds a placeholder entry whose value is NO_DATA (null). It is first
        /// when devices exist and is the only entry when none do.
        /// </summary>
        private readonly LabeledValueCollection _microphones = new LabeledValueCollection();
        private readonly LabeledValueCollection _speakers = new LabeledValueCollection();
        private readonly List<SelectableMetadataDevice> _metadataDevices = new List<SelectableMetadataDevice>();
        private Microphone _selectedMicrophone;
        private Speaker _selectedSpeaker;
        private bool _microphonesEnabled;
        private bool _speakersEnabled;
        private bool _metadataDevicesEnabled;

        /// <summary>
        /// Occurs when the main window requests that the dialog is closed.
        /// </summary>
        public event ClosingDialogEventHandler ClosingRequested;

        /// <summary>
        /// Gets the command that closes the dialog with the "OK" result.
        /// </summary>
        /// <value>The command that closes the dialog with the "OK" result.</value>
        public ICommand OkCommand { get; }

        /// <summary>
        /// Gets the command that closes the dialog with the "Cancel" result.
        /// </summary>
        /// <value>The command that closes the dialog with the "Cancel" result.</value>
        public ICommand CancelCommand { get; }

        /// <summary>
        /// Gets the name of the camera.
        /// </summary>
        /// <value>The name of the camera.</value>
        public string CameraName => _cameraDevice.Name;

        /// <summary>
        /// Gets a value indicating whether the list of microphones is enabled.
        /// </summary>
        /// <value><c>true</c> if the list of microphones is enabled; otherwise, <c>false</c>.</value>
        public bool MicrophonesEnabled
        {
            get => _microphonesEnabled;
            set => SetProperty(ref _microphonesEnabled, value);
        }

        /// <summary>
        /// Gets the list of microphones.
        /// </summary>
        /// <value>The list of microphones.</value>
        public LabeledValueCollection Microphones => _microphones;

        /// <summary>
        /// Gets or sets the selected microphone.
        /// </summary>
        /// <value>The selected microphone.</value>
        public Microphone SelectedMicrophone
        {
            get => _selectedMicrophone;
            set => SetProperty(ref _selectedMicrophone, value);
        }

        /// <summary>
        /// Gets a value indicating whether the list of speakers is enabled.
        /// </summary>
        /// <value><c>true</c> if the list of speakers is enabled; otherwise, <c>false</c>.</value>
        public bool SpeakersEnabled
        {
            get => _speakersEnabled;
            set => SetProperty(ref _speakersEnabled, value);
        }

        /// <summary>
        /// Gets the list of speakers.
        /// </summary>
        /// <value>The list of speakers.</value>
        public LabeledValueCollection Speakers => _speakers;

        /// <summary>
        /// Gets or sets the selected speaker.
        /// </summary>
        /// <value>The selected speaker.</value>
        public Speaker SelectedSpeaker
        {
            get => _selectedSpeaker;
            set => SetProperty(ref _selectedSpeaker, value);
        }

        /// <summary>
        /// Gets a value indicating whether the list of metadata devices is enabled.
        /// </summary>
        /// <value><c>true</c> if the list of metadata devices is enabled; otherwise, <c>false</c>.</value>
        public bool MetadataDevicesEnabled
        {
            get => _metadataDevicesEnabled;
            set => SetProperty(ref _metadataDevicesEnabled, value);
        }

        /// <summary>
        /// Gets the list of metadata devices.
        /// </summary>
        /// <value>The list of metadata devices.</value>
        public IList<SelectableMetadataDevice> MetadataDevices => _metadataDevices;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkDevicesToCameraViewModel" /> class.
        /// </summary>
        /// <param name="cameraDevice">The camera device.</param>
        /// <param name="serverConfiguration">The server configuration.</param>
        /// <exception cref="ArgumentNullException">cameraDevice</exception>
        public LinkDevicesToCameraViewModel(Camera cameraDevice, IServerConfiguration serverConfiguration)
        {
            if (cameraDevice == null)
                throw new ArgumentNullException(nameof(cameraDevice));

            _cameraDevice = cameraDevice;
            _serverConfiguration = serverConfiguration;

            // The lists are filled first. GetSelectedDevices writes the backing fields directly,
            // so no change notification fires while the dialog is being built.
            UpdateDevices();
            GetSelectedDevices();

            OkCommand = new DelegateCommand(_ => OnOk());
            CancelCommand = new DelegateCommand(_ => OnCamcel());
        }

        /// <summary>
        /// Handles the activation of a dialog.
        /// </summary>
        public void OnActivated(IWindowContext windowContext)
        {
        }

        /// <summary>
        /// Handles the closing of a dialog.
        /// </summary>
        /// <remarks>
        /// This method is called from within the main window, when the associated dialog requests
        /// that it is closed.
        /// </remarks>
        /// <param name="dialogResult">The result of the dialog. This is <c>true</c> if the user
        /// accepted to close the dialog, or <c>false</c> if the user canceled the dialog.</param>
        /// <param name="e">Arguments that the implementor can set to cancel the proceeding of the dialog closing.</param>
        public bool? OnClosing(bool? dialogResult, CancelEventArgs e)
        {
            // The result passes through unchanged and e is never cancelled, so closing is never
            // held back here.
            return dialogResult;
        }

        /// <summary>
        /// Closes the dialog with the "Cancel" result.
        /// </summary>
        private void OnCamcel()
        {
            ClosingRequested?.Invoke(this, new ClosingDialogEventArgs(false));
        }

        /// <summary>
        /// Closes the dialog with the "OK" result.
        /// </summary>
        private void OnOk()
        {
            try
            {
                // Only checked metadata devices are sent, and an empty list means none. A null
                // microphone or speaker means the placeholder entry was chosen.
                List<MetadataDevice> metadataDevices = new List<MetadataDevice>();
                foreach (var item in MetadataDevices)
                {
                    if (item.IsSelected)
                    {
                        metadataDevices.Add(item.MetadataDevice);
                    }
                }

                // Any exception from saving the mapping is discarded, and the dialog still closes
                // with the OK result.
                Application.ControllerManager.ApplicationController.OfflineManager.UpdateDeviceMapping(_cameraDevice, _selectedMicrophone, _selectedSpeaker, metadataDevices);
            }
            catch
            {
            }

            ClosingRequested?.Invoke(this, new ClosingDialogEventArgs(true));
        }

        /// <summary>
        /// Preselects the camera's related microphone and speaker. If several qualify, the last one
        /// in RelatedDevices wins. If none do, the selection stays null, which is the placeholder
        /// entry.
        /// </summary>
        private void GetSelectedDevices()
        {
            if (_cameraDevice.RelatedDevices != null)
            {
                foreach (var item in _cameraDevice.RelatedDevices)
                {
                    Microphone microphone = item as Microphone;
                    if (microphone != null)
                    {
                        // Uses the same Browse filter as UpdateMicrophones, so a device the user
                        // cannot browse is never preselected.
                        if (microphone.MicrophoneAccess.Browse)
                        {
                            _selectedMicrophone = microphone;
                        }
                    }
                    else
                    {
                        Speaker speaker = item as Speaker;
                        if (speaker != null)
                        {
                            if (speaker.SpeakerAccess.Browse)
                            {
                                _selectedSpeaker = speaker;
                            }
                        }
                    }
                }
            }
        }

        private void UpdateDevices()
        {
            UpdateMicrophones();
            UpdateSpeakers();
            UpdateMetadataDevices();
        }

        private void UpdateMicrophones()
        {
            var labeledValueItems = new List<LabeledValue>();

            // A null collection is treated the same as having no microphones.
            if (_serverConfiguration.AllMicrophones != null)
            {
                foreach (Microphone microphone in _serverConfiguration.AllMicrophones)
                {
                    if (microphone.MicrophoneAccess.Browse)
                        labeledValueItems.Add(new LabeledValue(microphone.Name, microphone));
                }

                // The sort runs before the placeholder is inserted, so the placeholder stays first
                // whatever its label.
                labeledValueItems.Sort();

                foreach (var item in labeledValueItems)
                {
                    _microphones.Add(item);
                }
            }

            // With three browsable microphones the list has four entries, the placeholder at index
            // 0, and is enabled. With none it has only "NoMicrophonesAvailable" and is disabled.
            if (_microphones.Count > 0)
            {
                _microphones.Insert(0, new LabeledValue("NoMicrophonesSelected", NO_DATA));
                MicrophonesEnabled = true;
            }
            else
            {
                _microphones.Add(new LabeledValue("NoMicrophonesAvailable", NO_DATA));
                MicrophonesEnabled = false;
            }
        }

        private void UpdateSpeakers()
        {
            var labeledValueItems = new List<LabeledValue>();

            // A null collection is treated the same as having no speakers.
            if (_serverConfiguration.AllSpeakers != null)
            {
                foreach (Speaker speaker in _serverConfiguration.AllSpeakers)
                {
                    if (speaker.SpeakerAccess.Browse)
                        labeledValueItems.Add(new LabeledValue(speaker.Name, speaker));
                }

                labeledValueItems.Sort();

                foreach (var item in labeledValueItems)
                {
                    _speakers.Add(item);
                }
            }

            // Same layout as the microphones: a "NoSpeakersSelected" entry first when speakers
            // exist, otherwise a single disabled "NoSpeakersAvailable" entry.
            if (_speakers.Count > 0)
            {
                _speakers.Insert(0, new LabeledValue("NoSpeakersSelected", NO_DATA));
                SpeakersEnabled = true;
            }
            else
            {
                _speakers.Add(new LabeledValue("NoSpeakersAvailable", NO_DATA));
                SpeakersEnabled = false;
            }
        }

        private void UpdateMetadataDevices()
        {
            List<SelectableMetadataDevice> metadata = new List<SelectableMetadataDevice>();

            // Metadata devices get no placeholder entry. An empty list only disables the control.
            if (_serverConfiguration.AllMetadataDevices != null)
            {
                foreach (var item in _serverConfiguration.AllMetadataDevices)
                {
                    if (item.MetadataDeviceSecurity.Browse)
                    {
                        // A device starts checked when the camera already lists it among its
                        // related devices.
                        metadata.Add(
                            new SelectableMetadataDevice
                            {
                                DisplayName = item.Name,
                                MetadataDevice = item,
                                IsSelected = _cameraDevice.RelatedDevices != null && _cameraDevice.RelatedDevices.Contains(item)
                            });
                    }
                }
            }

            // Uses SelectableMetadataDevice.CompareTo, which orders by DisplayName in the current
            // culture.
            metadata.Sort();

            foreach (var item in metadata)
            {
                _metadataDevices.Add(item);
            }

            if (_metadataDevices.Count > 0)
            {
                MetadataDevicesEnabled = true;
            }
            else
            {
                MetadataDevicesEnabled = false;
            }
        }
    }
}
