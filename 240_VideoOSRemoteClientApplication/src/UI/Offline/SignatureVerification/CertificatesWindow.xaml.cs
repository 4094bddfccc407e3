/*
 * Code-behind for a window listing certificates. It creates its own CertificatesWindowViewModel
 * and makes it the DataContext before InitializeComponent, so the XAML bindings resolve against
 * the view model from the start. Flow direction follows the selected language.
 */
using System.Windows;
using VideoOS.RemoteClient.Application.Common;

namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
    public partial class CertificatesWindow
    {
        /// <summary>
        /// View model.
        /// </summary>
        internal CertificatesWindowViewModel ViewModel { get; private set; } 

        public CertificatesWindow()
        {
            // Prepare View Model
            ViewModel = new CertificatesWindowViewModel();
            DataContext = ViewModel;

            // Initialize XAML
            InitializeComponent();

            // Set culture settings
            FlowDirection = LanguageControl.SelectedFlowDirection;
        }

        #region Event handlers

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Only closes the window; no dialog result is set.
            Close();
        }

        #endregion
    }
}
