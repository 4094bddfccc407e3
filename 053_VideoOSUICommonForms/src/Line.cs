/*
 * Paints a separator: a grey line across the control's vertical middle and a white line one pixel
 * below.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;

namespace VideoOS.UI.Common.Forms
{
	/// <summary>
	/// Draws a two-tone horizontal separator line.
	/// </summary>
	public class Line : UserControl
	{
        private Pen _pen = new Pen(Color.FromArgb(160, 160, 160)); 
		public Line()
		{
		}

        protected override void OnPaint(PaintEventArgs e)
        {
            // Height 5 gives middle 2: grey at row 2, white at row 3.
            int middle = Height/2;
            e.Graphics.DrawLine(_pen, 0, middle, Width, middle);
            middle++;
            e.Graphics.DrawLine(Pens.White, 0, middle, Width, middle);

            base.OnPaint(e);
        }
	}
}
