/*
 * Declares a callback that handles a window message for a control and reports, through
 * callBaseWndProc, whether the base WndProc should still run.
 */
using System.Windows.Forms;
namespace Calbevia.AxWrapper {
    internal delegate void CustomWindowMessageHandler(Control control, ref Message m, out bool callBaseWndProc);
}
