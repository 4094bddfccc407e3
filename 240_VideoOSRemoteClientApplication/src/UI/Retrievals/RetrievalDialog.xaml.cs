/*
 * Code-behind for the retrieval dialog view. The help command binding and the Help button both go
 * through ShowHelp, which opens the retrieval help topic through ApplicationController.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.UI.Common.WPF.Logging;
using VideoOS.RemoteClient.UI.Common.WPF.Logging.Context;
using VideoOS.RemoteClient.UI.Comon.Controls;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Retrievals
{
    /// <summary>
    /// Interaction logic for RetrievalDialog.xaml
    /// </summary>
    public partial class RetrievalDialog : UserControl
    {
        public RetrievalDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handler for the view's command binding; it shares ShowHelp with the button so both open
        /// the same topic.
        /// </summary>
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Click handler for the Help button, wired from the XAML.
        /// </summary>
        private void Button_Help(object sender, RoutedEventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            // HelpTopics.Retrieval selects the help page for this dialog.
            ApplicationController.ShowHelp(HelpTopics.Retrieval);
        }
    }
}
