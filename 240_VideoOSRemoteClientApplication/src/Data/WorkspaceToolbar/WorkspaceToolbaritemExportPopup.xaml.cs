/*
 * Code-behind for the export popup: one click handler closes the popup, the other opens online
 * help.
 */
using System.Windows;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.UI.Common.Forms;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    public partial class WorkspaceToolbaritemExportPopup
    {
        public WorkspaceToolbaritemExportPopup()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            IsOpen = false;
        }

        private void Help_Click(object sender, RoutedEventArgs e)
        {
            // Requests help entry 1139, passing the name of the language currently selected in the
            // UI.
            OnlineHelp.ShowHelp(1139, null, LanguageControl.SelectedLanguage.Name);
        }
    }
}
