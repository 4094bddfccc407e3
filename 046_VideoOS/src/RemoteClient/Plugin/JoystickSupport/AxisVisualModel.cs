/*
 * Draws joystick axis cells in a grid as a horizontal bar, and switches checkbox and plain grid
 * cells between enabled and disabled colours. AxisVisualModel reads each cell's integer value and
 * maps it onto a 0–10000 scale. It fills that share of the cell from the left in the active colour
 * and the rest in the inactive colour, then draws the border in the selected state. The two Enable
 * methods only set the fore and back colours.
 */
using System.Drawing;
using System;
using System.Windows.Forms;

//   Visual models holds all the configuration for how the cell state, for example how it
//   should draw when active and when inactive.

using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2;
using SourceGrid2.VisualModels;

namespace VideoOS.RemoteClient.Plugin.JoystickSupport
{
    internal class AxisVisualModel : SourceGrid2.VisualModels.Common
    {
        Color _inputActiveColor;
        Color _inputInactiveColor;

        public AxisVisualModel(Color inputActiveColor, Color inputInactiveColor)
        {
            _inputActiveColor = inputActiveColor;
            _inputInactiveColor = inputInactiveColor;
        }

        /// <summary>
        /// The cell value must be a boxed int, or the cast throws. The inactive colour is passed as
        /// topColor and the active colour as bottomColor, so the active colour grows from the left
        /// edge.
        /// </summary>
        public override void DrawCell(SourceGrid2.Cells.ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            FillRect(p_ClientRectangle, (int)p_Cell.GetValue(p_CellPosition), _inputInactiveColor, _inputActiveColor, e.Graphics);
            base.DrawCell_Border(p_Cell, p_CellPosition, e, p_ClientRectangle, DrawCellStatus.Selected);
        }

        protected void FillRect(Rectangle rectangle, int splitValue, Color topColor, Color bottomColor, Graphics g)
        {
            int w = rectangle.Width;
            int h = rectangle.Height;
            // splitValue is divided by 10000 to give a fraction of the width, and Convert.ToInt32
            // rounds the result. For example, width 200 and value 2500 give 50, so 50 pixels get
            // bottomColor and the other 150 get topColor.
            int splitPoint = Convert.ToInt32(rectangle.Width * (splitValue / 10000.0));
            // The two guards skip a zero-width fill when the split sits at either edge, as with
            // value 0 or 10000.
            if (splitPoint > 0)
                g.FillRectangle(new SolidBrush(bottomColor), rectangle.X, rectangle.Y, splitPoint, h);
            if (splitPoint < w)
                g.FillRectangle(new SolidBrush(topColor), rectangle.X + splitPoint, rectangle.Y, w - splitPoint, h);
        }
    }

    internal class CheckBoxVisualModel : SourceGrid2.VisualModels.CheckBox
    {

        public CheckBoxVisualModel()
        {
        }

        public void Enable(bool enable)
        {
            if (enable)
            {
                this.ForeColor = System.Drawing.SystemColors.ControlText;
                this.BackColor = System.Drawing.SystemColors.Window;
            }
            else
            {
                this.ForeColor = System.Drawing.SystemColors.GrayText;
                this.BackColor = System.Drawing.SystemColors.ControlLight;

            }
        }
    }

    internal class CommonVisualModel : SourceGrid2.VisualModels.Common
    {

        public CommonVisualModel()
        {
        }

        /// <summary>
        /// When enabled, the cell uses the normal text and window colours. When disabled, the text
        /// is greyed on a light control background.
        /// </summary>
        public void Enable(bool enable)
        {
            if (enable)
            {
                this.ForeColor = System.Drawing.SystemColors.ControlText;
                this.BackColor = System.Drawing.SystemColors.Window;
            }
            else
            {
                this.ForeColor = System.Drawing.SystemColors.GrayText;
                this.BackColor = System.Drawing.SystemColors.ControlLight;

            }
        }
    }
}
