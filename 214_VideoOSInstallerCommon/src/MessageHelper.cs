/*
 * Wraps message dialogs for the installer: a plain WinForms MessageBox with only an OK button, a
 * lookup of system error text, and six overloads that build an InstallerMessageBox. The overloads
 * differ only in whether they pass an owner window and whether they set the icon and buttons;
 * properties left unset keep the dialog's own defaults.
 */
using System.Windows.Forms;

namespace VideoOS.Installer.Common
{
    public static class MessageHelper
    {
        public static void ShowMessageBox(string text, string caption, MessageBoxIcon icon)
        {
            MessageBox.Show(text,caption,MessageBoxButtons.OK,icon);
        }

        public static string GetSystemErrorMessage(int errorNumber, System.Globalization.CultureInfo culture)
        {
            // Returns the text for a numeric system error code in the given culture, as produced
            // by SystemErrorHelper.
            return Utilities.SystemErrorHelper.GetErrorMessage(errorNumber, culture);
        }

        /// <summary>
        /// Each overload shows the box modally, which blocks until it is closed, then disposes it
        /// explicitly because a form shown with ShowDialog is not disposed when it closes.
        /// </summary>
        public static DialogResult ShowInstallerMessageBox(string title, string message)
        {
            var messageBox = new InstallerMessageBox { Message = message, Title = title };
            var result = messageBox.ShowDialog();
            messageBox.Dispose();
            return result;
        }

        /// <summary>
        /// Passing parent to ShowDialog makes that window the owner, keeping the box on top of it
        /// while it is open.
        /// </summary>
        public static DialogResult ShowInstallerMessageBox(IWin32Window parent, string title, string message)
        {
            var messageBox = new InstallerMessageBox { Message = message, Title = title };
            var result = messageBox.ShowDialog(parent);
            messageBox.Dispose();
            return result;
        }

        public static DialogResult ShowInstallerMessageBox(string title, string message, InstallerMessageBoxIcon icon)
        {
            var messageBox = new InstallerMessageBox { Message = message, Title = title, MessageBoxIcon = icon};
            var result = messageBox.ShowDialog();
            messageBox.Dispose();
            return result;
        }

        public static DialogResult ShowInstallerMessageBox(IWin32Window parent, string title, string message, InstallerMessageBoxIcon icon)
        {
            var messageBox = new InstallerMessageBox { Message = message, Title = title, MessageBoxIcon = icon };
            var result = messageBox.ShowDialog(parent);
            messageBox.Dispose();
            return result;
        }

        public static DialogResult ShowInstallerMessageBox(string title, string message, InstallerMessageBoxIcon icon, InstallerMessageBoxButtons buttons)
        {
            var messageBox = new InstallerMessageBox { Message = message, Title = title, MessageBoxIcon = icon, Buttons = buttons };
            var result = messageBox.ShowDialog();
            messageBox.Dispose();
            return result;
        }

        public static DialogResult ShowInstallerMessageBox(IWin32Window parent, string title, string message, InstallerMessageBoxIcon icon, InstallerMessageBoxButtons buttons)
        {
            var messageBox = new InstallerMessageBox { Message = message, Title = title, MessageBoxIcon = icon, Buttons = buttons };
            var result = messageBox.ShowDialog(parent);
            messageBox.Dispose();
            return result;
        }

    }

}
