using System.Windows.Forms;

namespace VideoOS.UI.Common.Forms
{

    /// <summary>
    /// Renderer that draws neither the tool strip background nor its border
    /// </summary>
    internal class ToolStripRenderer : ToolStripSystemRenderer
    {
        /// <summary>
        /// Both overrides are empty, so the strip paints no background and no border.
        /// </summary>
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
        }


        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
