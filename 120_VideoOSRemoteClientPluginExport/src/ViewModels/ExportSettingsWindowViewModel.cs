using System.ComponentModel;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.Export.ViewModels
{
    /// <summary>
    /// ViewModel for Export settings window.
    /// </summary>
    public class ExportSettingsWindowViewModel : ViewModelBase, IDialogViewModel
    {
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _closeCommand;
        private readonly ExportDataViewModel _exportDataViewModel;

        /// <summary> Closing requested Event handler. </summary>
        public event ClosingDialogEventHandler ClosingRequested = delegate { };

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportSettingsWindowViewModel"/> class.
        /// </summary>
        /// <param name="exportDataViewModel"></param>
        internal ExportSettingsWindowViewModel([NotNull] ExportDataViewModel exportDataViewModel)
        {
            exportDataViewModel.NullCheck(nameof(exportDataViewModel));
            _exportDataViewModel = exportDataViewModel;
            // OK, Cancel and Close only ask the owner to close the dialog. Only OK passes true,
            // and Cancel and Close cannot be told apart afterwards.
            _okCommand = new DelegateCommand(_ => OnOk());
            _cancelCommand = new DelegateCommand(_ => OnCancel());
            _closeCommand = new DelegateCommand(_ => OnClose());
        }

        /// <summary> OK Command. </summary>
        public DelegateCommand OkCommand => _okCommand;

        /// <summary> Cancel Command. </summary>
        public DelegateCommand CancelCommand => _cancelCommand;

        /// <summary> Close Command. </summary>
        public DelegateCommand CloseCommand => _closeCommand;

        /// <summary> Indicates that SmartClientPlayer format is available for export and the UI tab should be shown. </summary>
        public bool SmartClientPlayerFormatIsAvailable => _exportDataViewModel.SmartClientPlayerFormatExportAvailable;

        /// <summary> ViewModel for SmartClientPlayer export format settings. </summary>
        public Formats.FormatViewModelBase SmartClientPlayerFormatViewModel => _exportDataViewModel.SmartClientPlayerFormatViewModel;

        /// <summary> Indicates that Video clip format is available for export and the UI tab should be shown. </summary>
        public bool VideoClipExportFormatIsAvailable => _exportDataViewModel.VideoClipFormatExportAvailable;

        /// <summary> Indicates that Video clips merged format is available for export and the UI tab should be shown. </summary>
        public bool VideoClipMergedExportFormatIsAvailable => _exportDataViewModel.VideoClipMergedFormatExportAvailable;

        /// <summary> ViewModel for Video clip export format settings. </summary>
        public Formats.FormatViewModelBase VideoClipExportFormatViewModel => _exportDataViewModel.VideoClipExportFormatViewModel;
        /// <summary> ViewModel for Merged Video clips export format settings. </summary>
        public Formats.FormatViewModelBase VideoClipMergedExportFormatViewModel => _exportDataViewModel.VideoClipMergedExportFormatViewModel;

        /// <summary> Indicates that Still image format is available for export and the UI tab should be shown. </summary>
        public bool StillImageFormatIsAvailable => _exportDataViewModel.StillImageFormatExportAvailable;

        /// <summary> ViewModel for Still image export format settings. </summary>
        public Formats.FormatViewModelBase StillImageFormatViewModel => _exportDataViewModel.StillImageFormatViewModel;

        /// <summary> Activate. </summary>
        public void OnActivated(IWindowContext windowContext)
        {
        }

        /// <summary> OnClosing. </summary>
        /// <returns>The dialog result passed in.</returns>
        public bool? OnClosing(bool? dialogResult, CancelEventArgs e)
        {
            // Closing is never vetoed here: e is left untouched and the result is passed straight
            // through.
            return dialogResult;
        }

        private void OnClose()
        {
            ClosingRequested(this, new ClosingDialogEventArgs(false));
        }

        private void OnCancel()
        {
            ClosingRequested(this, new ClosingDialogEventArgs(false));
        }

        private void OnOk()
        {
            ClosingRequested(this, new ClosingDialogEventArgs(true));
        }
    }
}
