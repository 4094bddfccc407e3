/*
 * Paints a separator control: a grey line across its vertical middle with a white line directly
 * below it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Platform.SDK.UI.LoginDialog
{
    class Line : UserControl
    {
        private Pen _pen = new Pen(Color.FromArgb(160, 160, 160));
        internal Line()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int halfHeight = Height / 2;
            e.Graphics.DrawLine(_pen, 0, halfHeight, Width, halfHeight);
            // For a Height of 10, the grey line is drawn at y 5 and the white one at y 6.
            halfHeight += 1;
            e.Graphics.DrawLine(Pens.White, 0, halfHeight, Width, halfHeight);
            base.OnPaint(e);
        }
    }
}
