/*
 * Print dialog window bound to its view model, which can close it; a print click makes this window
 * the application's main window, and closing hands that role back to the owner.
 */
using System;
using System.Windows;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    public partial class SmartClientPrintDialog : Window
    {
        public SmartClientPrintDialog([NotNull] SmartClientPrintDialogViewModel viewModel, [NotNull] Window owner)
        {
            if (viewModel is null)
                throw new ArgumentNullException(nameof(viewModel));

            if (owner is null)
                throw new ArgumentNullException(nameof(owner));

            InitializeComponent();

            Owner = owner;
            // Lets the view model close the window without holding a reference to it.
            viewModel.CloseAction = Close;
            DataContext = viewModel;
            FlowDirection = LanguageControl.SelectedFlowDirection;
        }

        void PrintForm_Loaded(object sender, RoutedEventArgs e)
        {
            _userNoteTextBox.Focus();
        }

        void PrintForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Undoes the print click's change, so MainWindow does not stay pointing at this closed
            // dialog.
            if (Owner != System.Windows.Application.Current.MainWindow)
                System.Windows.Application.Current.MainWindow = Owner;
        }

        private void _printButton_Click(object sender, RoutedEventArgs e)
        {
            // GetWindow on a Window returns that window, so this dialog becomes the main window.
            System.Windows.Application.Current.MainWindow = GetWindow(this);
        }
    }
}
