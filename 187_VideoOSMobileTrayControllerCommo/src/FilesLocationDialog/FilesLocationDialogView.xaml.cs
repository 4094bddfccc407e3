using VideoOS.Mobile.UI.Dialogs;
using VideoOS.Mobile.UI.Interfaces;

namespace VideoOS.Mobile.TrayController.Common.FilesLocationDialog
{
    /// <summary>
    /// The investigations/export folder dialog: the folder, what to do with the old files, the move's
    /// progress; shown in a Windows Forms window by the tray.
    /// </summary>
    public partial class FilesLocationDialogView : WinFormsHostedDialog
    {
        public FilesLocationDialogView(IDialogViewModel viewModel, DialogFlags dialogFlags = DialogFlags.None)
            : base(viewModel, dialogFlags)
        {
            InitializeComponent();
        }
    }
}
