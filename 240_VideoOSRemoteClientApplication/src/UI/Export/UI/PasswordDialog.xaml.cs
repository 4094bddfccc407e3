/*
 * Code-behind for a dialog that copies the text of two password boxes into a
 * PasswordDialogViewModel taken from the data context, since PasswordBox.Password cannot be bound.
 * The constructor wires the change handlers and fills the description with the offline product
 * name.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Export.Password;
using VideoOS.RemoteClient.Application.UI.Export.resources;

namespace VideoOS.RemoteClient.Application.UI.Export.UI
{
    /// <summary>
    /// Interaction logic for PasswordDialog.xaml
    /// </summary>
    public partial class PasswordDialog
    {
        /// <summary>
        /// Null while the data context is missing or is of another type, because the cast uses as.
        /// </summary>
        private PasswordDialogViewModel _viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordDialog"/> class.
        /// </summary>
        public PasswordDialog()
        {
            InitializeComponent();
            _passwordBox1.PasswordChanged += _passwordBox1_PasswordChanged;
            _passwordBox2.PasswordChanged += _passwordBox2_PasswordChanged;
            DataContextChanged += PasswordDialog_DataContextChanged;

            _descriptionTextBlock.Text = string.Format(CultureInfo.CurrentCulture, Strings.PasswordDialog_Description, OemResourceController.Instance.ProductNameOfflineString);
        }

        private void PasswordDialog_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Read again on every change, so a replaced context receives later edits but not text
            // typed earlier.
            _viewModel = DataContext as PasswordDialogViewModel;
        }

        private void _passwordBox1_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Text typed while no view model is set is dropped, not queued.
            if (_viewModel != null)
                _viewModel.Password1 = _passwordBox1.Password;
        }

        private void _passwordBox2_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (_viewModel != null)
                _viewModel.Password2 = _passwordBox2.Password;
        }
    }
}
