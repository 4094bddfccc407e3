namespace VideoOS.RemoteClient.Application.UI.PrivacyProtection
{
    using Controllers;
    using Controllers.ApplicationController;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using VideoOS.RemoteClient.Application.Controllers;
    using VideoOS.RemoteClient.Application.Data.Export;
    using Data.ImageServer;
    using VideoOS.UI.Common.Controllers;
    using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
    using VideoOS.RemoteClient.Application.Data.Export;

    /// <summary>
    /// ViewModel for the PrivacyMaskDialog
    /// it is used for creating privacy protections
    /// </summary>
    public class PrivacyMaskViewModel : ViewModelBase, IDialogViewModel
    {
        /// <summary>
        /// Key under which the privacy mask choice is stored for export; renaming it breaks lookups
        /// by existing callers.
        /// </summary>
        public const string ExportPrivacyMaskKey = "ExportPrivacyMask";
        private readonly DateTime _time;
        private readonly Guid _deviceId;
        private readonly string _cameraName;

        /// <summary>
        /// Initializes a new instance of the PrivacyMaskViewModel class
        /// </summary>
        /// <param name="setting">IExportDeviceSetting</param>
        /// <param name="time">Time of the camera snapshot</param>
        public PrivacyMaskViewModel(IExportDeviceSetting setting, DateTime time)
        {
            _deviceId = setting.DeviceId;
            _cameraName = setting.DeviceName;
            _time = time;
            // The view model passes through the mask control's commands and state, so the control
            // must exist before they are read below.
            PrivacyMaskControl = new PrivacyMaskControlViewModel(true);

            HelpCommand = new DelegateCommand(_ => { HelpRequested(); });
            OkCommand = new DelegateCommand(_ => { OkHandler(); });
            CancelCommand = new DelegateCommand(_ => { CancelHandler(); });
           
            ResetCommand = PrivacyMaskControl.ResetCommand;
            ChangeToAddingSelectionCommand = PrivacyMaskControl.ChangeToAddingSelectionCommand;
            ChangeToSubtractingSelectionCommand = PrivacyMaskControl.ChangeToSubtractingSelectionCommand;

            // Keeps the two radio-button properties in sync when the control changes its masking
            // mode by itself, for example through its own commands.
            PrivacyMaskControl.IsMaskingChanged += PrivacyMaskControl_IsMaskingChanged;
        }

        /// <summary>
        /// Get the 'Help' command.
        /// </summary>
        public ICommand HelpCommand { get; }

        /// <summary>
        /// Get the 'OK' command.
        /// </summary>
        public ICommand OkCommand { get; }

        /// <summary>
        /// Get the 'Cancel' command.
        /// </summary>
        public ICommand CancelCommand { get; }

        /// <summary>
        /// Get reset command
        /// </summary>
        public ICommand ResetCommand { get; }

        /// <summary>
        /// Get changeToAddingSelectionCommand command
        /// </summary>
        public ICommand ChangeToAddingSelectionCommand { get; }

        /// <summary>
        /// Get changeToSubtractingSelectionCommand command
        /// </summary>
        public ICommand ChangeToSubtractingSelectionCommand { get; }

        /// <summary>
        /// Gets or sets the isHidden setting for privacy mask region
        /// </summary>
        public bool MaskIsHidden
        {
            get => PrivacyMaskControl.MaskIsHidden;
            set
            {
                if (PrivacyMaskControl.MaskIsHidden != value)
                {
                    PrivacyMaskControl.MaskIsHidden = value;
                    OnPropertyChanged("MaskIsHidden");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether dragging operation adds mask region
        /// </summary>
        /// <remarks>
        /// Used to bind Radio button
        /// </remarks>
        public bool IsAddingSelection
        {
            get => PrivacyMaskControl.IsMasking;
            set
            {
                if (PrivacyMaskControl.IsMasking != value)
                {
                    PrivacyMaskControl.IsMasking = value;
                    OnPropertyChanged("IsAddingSelection");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether dragging operation subtracts mask region
        /// </summary>
        /// <remarks>
        /// Used to bind Radio button
        /// </remarks>
        public bool IsSubtractingSelection
        {
            // Subtracting is the inverse of IsMasking, so the two radio properties are never true
            // at the same time.
            get => !PrivacyMaskControl.IsMasking;
            set
            {
                // Equality here means the requested value is not yet in effect: setting true is
                // needed only while IsMasking is true.
                if (PrivacyMaskControl.IsMasking == value)
                {
                    PrivacyMaskControl.IsMasking = !value;
                    // Only this property is raised here; IsAddingSelection is refreshed through
                    // IsMaskingChanged, if the control raises it.
                    OnPropertyChanged("IsSubtractingSelection");
                }
            }
        }

        public DateTime Time => _time;

        public Guid DeviceId => _deviceId;

        public string CameraName => _cameraName;

        public PrivacyMaskControlViewModel PrivacyMaskControl { get; }

        public event ClosingDialogEventHandler ClosingRequested;

        /// <summary>
        /// Gets the camera snapshot
        /// </summary>
        public BitmapImage CameraSnap
        {
            // Every read fetches and decodes a fresh JPEG from the server, so bindings should not
            // read this repeatedly. Returns null when no image is found near the given time.
            get
            {
                BitmapImage bitmapImage = null;
                var jpegData = ImageExporter.JPEGGetNearest(_deviceId, _time);
                if (jpegData != null)
                {
                    MemoryStream ms = new MemoryStream(jpegData.Data);
                    bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.StreamSource = ms;
                    // OnLoad decodes the whole stream during EndInit, so the image no longer
                    // depends on the MemoryStream after this.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.EndInit();
                }
                return bitmapImage;
            }
        }

        /// <summary>
        /// Show context sensitive help
        /// </summary>
        private static void HelpRequested()
        {
            ApplicationController.ShowHelp((int)HelpTopic.PrivacyProtection, null);
        }

        /// <summary>
        /// Handles OK button click.
        /// </summary>
        /// <remarks>
        /// This is a controller-related event handler.
        /// </remarks>
        private void OkHandler()
        {
            FireClosingRequest(true);
        }

        /// <summary>
        /// Handles the cancel button event
        /// </summary>
        private void CancelHandler()
        {
            FireClosingRequest(false);
        }

        private void FireClosingRequest(bool dialogResult)
        {
            // Closing is requested only when a handler is attached; without a subscriber OK and
            // Cancel do nothing.
            if (ClosingRequested != null)
            {
                ClosingRequested.Invoke(this, new ClosingDialogEventArgs(dialogResult));
            }
        }

        public void OnActivated(IWindowContext windowContext)
        {
        }

        public bool? OnClosing(bool? dialogResult, CancelEventArgs e)
        {
            // Closing is never vetoed and the result passes through unchanged.
            return dialogResult;
        }

        private void PrivacyMaskControl_IsMaskingChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("IsAddingSelection");
            OnPropertyChanged("IsSubtractingSelection");
        }
    }
}
