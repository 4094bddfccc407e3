/*
 * Hosts a WinForms user control whose submit and cancel calls return dialog results.
 */
using System.Windows.Forms;

namespace VideoOS.Mobile.TrayController.Common
{
    public interface IMainControl
    {
        UserControl Control { get; }

        DialogResult Submit();
        DialogResult Cancel();
    }
}
