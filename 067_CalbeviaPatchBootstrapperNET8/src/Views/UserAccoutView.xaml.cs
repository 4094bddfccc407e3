/*
 * Code-behind for the account screen that passes the password boxes' SecureString values to the
 * data context and manages focus. Enter in the password box moves to the confirmation box, and
 * Enter there runs the view model's submit command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Calbevia.Patch.Bootstrapper.NET8.ViewModels;

namespace Calbevia.Patch.Bootstrapper.NET8.Views
{
    public partial class UserAccoutView : UserControl
    {
        public UserAccoutView()
        {
            InitializeComponent();
            
            // Checked only once, right after InitializeComponent, so the focus callback is
            // installed only if the data context is already a UserAccountViewModel at that point.
            if (DataContext is UserAccountViewModel viewModel)
            {
                viewModel.MoveToPasswordBox = () => PasswordField.Focus();
            }
        }

        private void PasswordField_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // The property is set through dynamic, so it binds at run time to whatever object is
            // the data context.
            if (DataContext != null)
            {
                ((dynamic)DataContext).SecurePassword = ((PasswordBox)sender).SecurePassword;
            }
        }

        private void ConfirmField_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext != null)
            {
                ((dynamic)DataContext).ConfirmPassword = ((PasswordBox)sender).SecurePassword;
            }
        }
        
        private void PasswordField_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ConfirmField.Focus();
            }
        }

        private void ConfirmField_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                (DataContext as UserAccountViewModel)?.SubmitCommand.Execute(null);
            }
        }
    }
}
