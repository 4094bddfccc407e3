/*
 * Modal message window that shows a given text and caption and closes with a true result when its
 * button is clicked. Like the other dialogs, it attaches to the WPF main window or, failing that,
 * to the first open Windows Forms form.
 */
using System.Windows;
using System.Windows.Interop;
using VideoOS.Platform;
using Application = System.Windows.Application;

namespace VideoOS.LPR.Plugin.Client.Dialogs
{
    /// <summary>
    /// Error Message Window.
    /// </summary>
    public partial class MessageBox
    {
        /// <summary>
        /// Error Message Window.
        /// </summary>
        /// <param name="messageText"> Error message. </param>
        /// <param name="caption"> Caption text. </param>
        public MessageBox(string messageText, string caption)
        {
            ClientControl.Instance.RegisterUIControlForAutoTheming(this);

            InitializeComponent();
            MessageTextBlock.Text = messageText;
            Title = caption;

            // Ownership keeps the message tied to the host window, whether the host is WPF or
            // Windows Forms.
            if (Application.Current.MainWindow != null)
            {
                Owner = Application.Current.MainWindow;
            }
            else
            {
                var ownerForm = System.Windows.Forms.Application.OpenForms[0];

                if (ownerForm != null)
                {
                    WindowInteropHelper owner = new WindowInteropHelper(this);
                    owner.Owner = ownerForm.Handle;
                }

            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult requires the window to have been opened with ShowDialog, which
            // then returns true.
            this.DialogResult = true;
            this.Close();
        }
    }
}
