/*
 * Modal dialog that tells the user help is unavailable. The two ShowDialog helpers attach it
 * either to a WPF window or, through WindowInteropHelper, to a native window handle, and both
 * block until it closes. Its bindings come from a HelpNotAvailableDialogViewModel built from the
 * given URL.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.UI.Help
{
    public partial class HelpNotAvailableDialog : VideoOSDialog
    {
        public static void ShowDialog(Window ownerWindow, string helpUrl)
        {
            var dialog = new HelpNotAvailableDialog(helpUrl) { Owner = ownerWindow };
            dialog.ShowDialog();
        }

        public static void ShowDialog(IntPtr ownerHandle, string helpUrl)
        {
            var dialog = new HelpNotAvailableDialog(helpUrl) { WindowStyle = WindowStyle.ToolWindow };

            var helper = new WindowInteropHelper(dialog);
            helper.Owner = ownerHandle;

            dialog.ShowDialog();
        }

        public HelpNotAvailableDialog(string helpUrl)
        {
            InitializeComponent();

            DataContext = new HelpNotAvailableDialogViewModel(helpUrl);
        }

        private void VideoOSDialogActionButtonBase_OnClick(object sender, EventArgs e)
        {
            // The dialog's action button simply closes it.
            Close();
        }
    }
}
