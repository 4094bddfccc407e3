using System.ComponentModel;
using System.Windows;

namespace VideoOS.UI.Common.WPF.Utils.MessageBox
{
    /// <summary>
    /// The window a message box's content is shown in. While its close button is disabled, the window
    /// can only be closed by giving it a dialog result (by a button of the content).
    /// </summary>
    public class WpfMessageBoxWindow : Window
    {
        private bool _isCloseButtonEnabled = true;

        /// <summary>
        /// Enables or disables the close button of the message box window that holds <paramref name="content"/>.
        /// Does nothing when the content is not in such a window.
        /// </summary>
        public static void SetCloseButtonEnabled(DependencyObject content, bool enabled)
        {
            if (GetWindow(content) is WpfMessageBoxWindow window)
            {
                window._isCloseButtonEnabled = enabled;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!_isCloseButtonEnabled && DialogResult == null)
            {
                e.Cancel = true;
            }

            base.OnClosing(e);
        }
    }
}
