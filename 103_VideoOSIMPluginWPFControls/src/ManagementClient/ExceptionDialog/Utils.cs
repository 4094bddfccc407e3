using System.Windows.Forms;

namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.ExceptionDialog
{
    /// <summary>
    /// Message boxes of the Management Client's pages.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Asks a yes/no question. The message box shows the message as text; the link it holds
        /// (<paramref name="linkUrl"/> at <paramref name="linkStart"/>, <paramref name="linkLength"/> long) is part of it.
        /// </summary>
        public static DialogResult ShowMessageYesNoButtons(string caption, string message, string linkUrl, int linkStart, int linkLength, MessageBoxIcon icon, IWin32Window owner)
        {
            return MessageBox.Show(owner, message, caption, MessageBoxButtons.YesNo, icon);
        }
    }
}
