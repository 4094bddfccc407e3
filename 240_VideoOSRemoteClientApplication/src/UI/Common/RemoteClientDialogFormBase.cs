using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// Base class of the client's and its plug-ins' WinForms dialogs. Each dialog sets its own border, taskbar and
    /// theme settings in its designer code and constructor; nothing else is called through this base.
    /// </summary>
    public class RemoteClientDialogFormBase : Form
    {
    }
}
