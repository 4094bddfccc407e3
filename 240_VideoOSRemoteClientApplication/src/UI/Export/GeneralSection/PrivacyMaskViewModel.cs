/*
 * Backs the modal dialog where a privacy mask is drawn over a camera snapshot. It wraps a
 * PrivacyMaskControlViewModel that starts in adding mode, reuses that control's reset and mode
 * commands, and mirrors its masking mode as two complementary flags. OK and Cancel raise
 * ClosingRequested with true or false, and OnClosing passes that result through. The caller reads
 * the grid from PrivacyMaskControl after a true result.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ImageServer;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.UI.Export;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;

namespace VideoOS.RemoteClient.Application.UI.Export.GeneralSection
{
    public class PrivacyMaskViewModel : ViewModelBase, IDialogViewModel
    {
        /// <summary>
        /// Temporary-property key under which camera view items carry the privacy mask to export;
        /// ExportLineDetailsViewModel writes it when it builds and updates its preview.
        /// </summary>
        internal const string ExportPrivacyMaskKey = "ExportPrivacyMask";

        private readonly DateTime _time;
        private readonly Guid _deviceId;
        private readonly string _cameraName;

        public event ClosingDialogEventHandler ClosingRequested;

        public PrivacyMaskViewModel(IExportDeviceSetting setting, DateTime time)
        {
            _deviceId = setting.DeviceId;
            _cameraName = setting.DeviceName;
            _time = time;
            // Adding mode means every cell starts unmasked, because the control fills cells with
            // the opposite of isMasking.
            PrivacyMaskControl = new PrivacyMaskControlViewModel(true);
            HelpCommand = new DelegateCommand(_ => HelpRequested());
            OkCommand = new DelegateCommand(_ => OkHandler());
            CancelCommand = new DelegateCommand(_ => CancelHandler());
            ResetCommand = PrivacyMaskControl.ResetCommand;
            ChangeToAddingSelectionCommand = PrivacyMaskControl.ChangeToAddingSelectionCommand;
            ChangeToSubtractingSelectionCommand = PrivacyMaskControl.ChangeToSubtractingSelectionCommand;
            // Relays mode changes made through the shared commands to this dialog's two mode
            // properties.
            PrivacyMaskControl.IsMaskingChanged += PrivacyMaskControl_IsMaskingChanged;
         }

        public ICommand HelpCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        public ICommand ResetCommand { get; }

        public ICommand ChangeToAddingSelectionCommand { get; }

        public ICommand ChangeToSubtractingSelectionCommand { get; }
        
        public bool MaskIsHidden
        {
            get { return PrivacyMaskControl.MaskIsHidden; }
            set
            {
                if (PrivacyMaskControl.MaskIsHidden != value)
                {
                    PrivacyMaskControl.MaskIsHidden = value;
                    OnPropertyChanged(nameof(MaskIsHidden));
                }
            }
        }

        public bool IsAddingSelection
        {
            get { return PrivacyMaskControl.IsMasking; }
            set
            {
                if (PrivacyMaskControl.IsMasking != value)
                {
                    PrivacyMaskControl.IsMasking = value;
                    OnPropertyChanged(nameof(IsAddingSelection));
                }
            }
        }

        public bool IsSubtractingSelection
        {
            get { return !PrivacyMaskControl.IsMasking; }
            set
            {
                // Acts only when the requested value differs from the current one, e.g. while
                // adding (IsMasking true), setting this to true switches IsMasking to false.
                if (PrivacyMaskControl.IsMasking == value)
                {
                    PrivacyMaskControl.IsMasking = !value;
                    OnPropertyChanged(nameof(IsSubtractingSelection));
                }
            }
        }

        public DateTime Time => _time;

        public Guid DeviceId => _deviceId;

        public string CameraName => _cameraName;

        public PrivacyMaskControlViewModel PrivacyMaskControl { get; }

        public BitmapImage CameraSnap
        {
            get
            {
                BitmapImage bitmap = null;

                // Fetched again on every read, using the JPEG nearest to the given time for this
                // device; returns null when no image is found.
                JPEGData image = ImageExporter.JPEGGetNearest(_deviceId, _time);
                if (image != null)
                {
                    var memStream = new System.IO.MemoryStream(image.Data);
                    bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.StreamSource = memStream;
                    // OnLoad decodes the whole stream during EndInit, so the bitmap does not
                    // depend on the stream afterwards.
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.EndInit();
                }
                return bitmap;
            }
        }

        private static void HelpRequested()
        {
            ApplicationController.ShowHelp(DisplayHelpId.ExportTimePeriodSettingsWorkArea);
        }

        private void OkHandler()
        {
            FireClosingRequest(true);
        }

        private void CancelHandler()
        {
            FireClosingRequest(false);
        }

        private void FireClosingRequest(bool dialogResult)
        {
            // With no subscriber nothing is raised and the dialog stays open.
            if(ClosingRequested != null)
                ClosingRequested(this, new ClosingDialogEventArgs(dialogResult));
        }

        public void OnActivated(IWindowContext windowContext)
        {
        }

        public bool? OnClosing(bool? dialogResult, CancelEventArgs e)
        {
            // Closing is never vetoed; the result from OK or Cancel is returned unchanged.
            return dialogResult;
        }

        private void PrivacyMaskControl_IsMaskingChanged(object sender, EventArgs e)
        {
            // Both flags derive from IsMasking, so each mode change notifies both.
            OnPropertyChanged(nameof(IsAddingSelection));
            OnPropertyChanged(nameof(IsSubtractingSelection));
        }
    }
}
