using System.Net;
using System.Windows;
using System.Windows.Controls;
using VideoOS.ServerConfigurator.CertificateConfigurator.UI.Properties;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    /// <summary>
    /// Holds the credentials that the tabs register with. None are held until the administrator
    /// enters some, so the current Windows user is used until then.
    /// </summary>
    public class CredentialsStore : ICredentialsStore
    {
        private readonly IApplicationResources _applicationResources;

        public CredentialsStore(IApplicationResources applicationResources)
        {
            _applicationResources = applicationResources;
        }

        public NetworkCredential Credentials { get; private set; }

        /// <summary>
        /// Asks for a user name and password; they are kept for the next registrations.
        /// </summary>
        public NetworkCredential PromptForCredentials()
        {
            var userName = new TextBox();
            var password = new PasswordBox();
            var ok = new Button { Content = "OK", IsDefault = true };
            var cancel = new Button { Content = Resources.MessageBox_Cancel, IsCancel = true };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var content = new StackPanel { Margin = new Thickness(10) };
            content.Children.Add(new TextBlock { Text = Resources.CredentialDialogMessage });
            content.Children.Add(userName);
            content.Children.Add(password);
            content.Children.Add(buttons);
            var dialog = new Window
            {
                Title = _applicationResources?.ServerConfiguratorApplicationName + " - " + Resources.CredentialDialogCaption,
                Content = content,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };
            ok.Click += (s, e) => dialog.DialogResult = true;
            if (dialog.ShowDialog() != true)
            {
                return null;
            }

            Credentials = new NetworkCredential(userName.Text, password.SecurePassword);
            return Credentials;
        }
    }
}
