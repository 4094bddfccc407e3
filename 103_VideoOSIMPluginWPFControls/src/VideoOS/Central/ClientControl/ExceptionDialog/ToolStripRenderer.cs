/*
 * Renders a Windows Forms tool strip like the system renderer, but with a plain control-colored
 * background and no border.
 */
using System.Drawing;
using System.Windows.Forms;


namespace VideoOS.Central.ClientControl.ExceptionDialog
{
    internal class ToolStripRenderer : ToolStripSystemRenderer
    {
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            // Clear paints the whole tool strip surface; base is not called, so the system
            // renderer's own background is never drawn.
            e.Graphics.Clear(SystemColors.Control);
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
