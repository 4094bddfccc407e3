using System.Drawing;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Panels;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;

namespace VideoOS.Central.ClientControl.Controls.General
{
    /// <summary>
    /// The small borderless window that shows a map object's name under the cursor while the
    /// object is dragged on the map.
    /// </summary>
    internal class FormDrag : Form
    {
        private readonly MapDisplayControl _owner;
        private string _text = "";

        /// <summary>
        /// The map object being dragged.
        /// </summary>
        internal DrawObject drawObject;

        internal FormDrag(MapDisplayControl owner)
        {
            _owner = owner;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            BackColor = SystemColors.Info;
        }

        internal void Draw(SharedGUIdata sharedGUIdata, DrawObject d)
        {
            drawObject = d;
            _text = d.name;
            Size = new Size(d.TextWidth, d.TextHeight);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, _text, _owner.textFont ?? Font, ClientRectangle, SystemColors.InfoText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
