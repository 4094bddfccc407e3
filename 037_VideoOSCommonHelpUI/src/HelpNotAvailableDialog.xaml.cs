/*
 * Code-behind for a modal dialog shown when help cannot be opened. It binds a view model built
 * from the help URL and closes when its action button is clicked. The two static helpers differ
 * only in how the owner is set: a WPF Window directly, or a native handle through
 * WindowInteropHelper with a tool-window style.
 */
using System;
using System.Windows;
using System.Windows.Interop;

using VideoOS.Platform.UI.Controls;

namespace VideoOS.Common.Help.UI
{
    /// <summary>
    /// Interaction logic for HelpNotAvailableDialog.xaml
    /// </summary>
    public partial class HelpNotAvailableDialog : VideoOSDialog
    {
        public static void ShowDialog(Window ownerWindow, string helpUrl)
        {
            var helpNotAvailableDialog = new HelpNotAvailableDialog(helpUrl) { Owner = ownerWindow };
            helpNotAvailableDialog.ShowDialog();
        }

        public static void ShowDialog(IntPtr ownerHandle, string helpUrl)
        {
            var helpNotAvailableDialog = new HelpNotAvailableDialog(helpUrl) { WindowStyle = WindowStyle.ToolWindow };
            new WindowInteropHelper(helpNotAvailableDialog).Owner = ownerHandle;
            helpNotAvailableDialog.ShowDialog();
        }

        public HelpNotAvailableDialog(string helpUrl)
        {
            InitializeComponent();
            DataContext = new HelpNotAvailableDialogViewModel(helpUrl);
        }

        private void VideoOSDialogActionButtonBase_OnClick(object sender, EventArgs e)
        {
            Close();
        }
    }
}
