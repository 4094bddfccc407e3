using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using VideoOS.Platform.UI.Automation.AutomationPeers;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base of the VideoOS password boxes (WPF's PasswordBox is sealed, so it is held as the content); the sizes differ
    /// only in their styles.
    /// </summary>
    public abstract class VideoOSPasswordBoxBase : ContentControl
    {
        private readonly PasswordBox _passwordBox = new PasswordBox();

        internal VideoOSPasswordBoxBase()
        {
            _passwordBox.PasswordChanged += (sender, e) => PasswordChanged?.Invoke(this, e);
            Content = _passwordBox;
        }

        /// <summary>
        /// Raised when the entered password changes.
        /// </summary>
        public event RoutedEventHandler PasswordChanged;

        public string Password
        {
            get { return _passwordBox.Password; }
            set { _passwordBox.Password = value; }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSPasswordBoxBaseAutomationPeer(this);
        }
    }
}
