/*
 * Dialog that collects a password twice into a PasswordDialogViewModel. It closes with a true
 * result only after the view model accepts the pair. PasswordBox.Password cannot be bound, so the
 * change handlers copy each box's text into Password1 and Password2 by hand.
 */
using System;
using VideoOS.RemoteClient.Plugin.Export.Password;

namespace VideoOS.RemoteClient.Plugin.Export.Views
{
    /// <summary>
    /// Interaction logic for PasswordDialog.xaml
    /// </summary>
    public partial class PasswordDialog
    {
        private PasswordDialogViewModel _vm;

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordDialog"/> class.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">vm</exception>
        public PasswordDialog(PasswordDialogViewModel vm)
        {
            _vm = vm ?? throw new ArgumentNullException("vm");

            InitializeComponent();
            DataContext = _vm;
        }

        private void _passwordBox1_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            _vm.Password1 = _passwordBox1.Password;
        }

        private void _passwordBox2_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            _vm.Password2 = _passwordBox2.Password;
        }

        private void Cancel_OnClick(object sender, EventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Ok_OnClick(object sender, EventArgs e)
        {
            // Copies both boxes again just before validation. The dialog stays open while
            // ArePasswordsValid is false.
            _vm.Password1 = _passwordBox1.Password;
            _vm.Password2 = _passwordBox2.Password;
            _vm.ValidatePassword();
            if (_vm.ArePasswordsValid)
            {
                DialogResult = true;
                Close();
            }
        }
    }
}
