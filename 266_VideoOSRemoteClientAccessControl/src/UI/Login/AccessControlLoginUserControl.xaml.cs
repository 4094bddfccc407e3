using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.AccessControl.UI.Login
{
    /// <summary>
    /// The access control step of the client's login: the systems with their personalized logins;
    /// it logs in at once where no system asks for credentials.
    /// </summary>
    public partial class AccessControlLoginUserControl
    {
        public AccessControlLoginUserControl()
        {
            InitializeComponent();
        }

        public override async void Init()
        {
            if (DataContext is AccessControlLoginModel model && model.AutoLogin)
            {
                await model.LoginAsync();
            }
        }

        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = (PasswordBox)sender;
            ((AccessControlSystemLoginModel)passwordBox.DataContext).Password = passwordBox.Password;
        }
    }
}
