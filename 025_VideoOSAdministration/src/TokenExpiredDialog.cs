using System.Windows.Forms;
using VideoOS.Common.Integration;

namespace VideoOS.Administration
{
    /// <summary>
    /// Tells the user that the login has expired: the program ends, and is started again for a new
    /// login when the user asks for it.
    /// </summary>
    internal static class TokenExpiredDialog
    {
        /// <summary>
        /// True when the user asks to log in again.
        /// </summary>
        public static bool ShowModal(IWin32Window owner)
        {
            return MessageBox.Show(owner, "Your login has expired. Do you want to log in again?", OemResources.Instance.Manager.ApplicationName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }
    }
}
