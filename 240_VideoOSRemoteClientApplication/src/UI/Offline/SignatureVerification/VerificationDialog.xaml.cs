/*
 * Window code-behind that hands all work to a VerificationDialogViewModel. Buttons start
 * verification, cancel it or close the window, and Space in the list toggles marking of the
 * selected item. The view model receives the window's Dispatcher, and closing the window tells it
 * to close before base handling runs.
 */
using System;
using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
    /// <summary>
    /// Interaction logic for VerificationDialog.xaml
    /// </summary>
    public partial class VerificationDialog
    {
        internal VerificationDialogViewModel ViewModel { get; private set; }

        public VerificationDialog([NotNull] IWorkroom workroom)
        {
            // Rejects a null workroom before the view model is built from it.
            workroom.NullCheck();

            // The view model is set as DataContext before InitializeComponent so XAML bindings
            // resolve against it as the markup loads.
            ViewModel = new VerificationDialogViewModel(workroom, Dispatcher);
            DataContext = ViewModel;
            InitializeComponent();
            FlowDirection = LanguageControl.SelectedFlowDirection;
        }

        private void VerifyButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.StartVerification();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.CancelVerification();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            ViewModel.Close();
            base.OnClosed(e);
        }

        private void ListView_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Space is handled on key up in the preview phase, before the list view processes it
            // itself.
            if (e.Key == Key.Space)
            {
                ViewModel.ToggleMarkingOfSelectedItem();
            }
        }
    }
}
