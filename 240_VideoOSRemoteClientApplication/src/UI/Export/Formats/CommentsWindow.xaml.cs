/*
 * A dialog window where the user enters comments to include with exported image data. The view
 * model is created and set as DataContext before InitializeComponent, so the XAML bindings find it
 * on load. The owner reaches the entered data through ViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.UI.Common.Forms;

namespace VideoOS.RemoteClient.Application.UI.Export.Formats
{
    /// <summary>
    /// This class controls the communication with the Comments dialog, 
    /// allowing the user to enter comments to be included with the image data                    
    /// </summary>
    public partial class CommentsWindow : Window
    {
        internal CommentsWindowViewModel ViewModel { get; private set; }

        internal CommentsWindow()
        {
            ViewModel = new CommentsWindowViewModel();
            DataContext = ViewModel;
            InitializeComponent();
        }

        #region Button events
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true makes ShowDialog return true. Cancel and Close leave it
            // unset, so ShowDialog returns false.
            DialogResult = true;
            Close();
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The help command and the Help button open the same help topic in the currently selected
        /// language.
        /// </summary>
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            OnlineHelp.ShowHelp(HelpTopic.CreateImageData, null, LanguageControl.SelectedLanguage.Name);
        }

        private void HelpButton_Click(object sender, RoutedEventArgs e)
        {
            OnlineHelp.ShowHelp(HelpTopic.CreateImageData, null, LanguageControl.SelectedLanguage.Name);
        }
        #endregion
    }
}
