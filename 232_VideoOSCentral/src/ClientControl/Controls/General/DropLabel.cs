/*
 * A Label that paints itself with double buffering and all painting in WM_PAINT to reduce flicker,
 * then draws a black 16×16 size-grip glyph in its top-left corner over the normal label text.
 */
using System.Windows.Forms;
using System.Drawing;

namespace VideoOS.Central.ClientControl.Controls.General
{
	public class DropLabel : Label
	{
        public DropLabel()
            : base()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawSizeGrip(e.Graphics, Color.Black, 0, 0, 16, 16); 
        }
	}
}
