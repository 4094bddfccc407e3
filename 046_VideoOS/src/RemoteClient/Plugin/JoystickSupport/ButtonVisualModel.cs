/*
 * Draws joystick button cells as all on or all off. DrawCell reads the cell's int value, and only
 * the value 128 passes 10000 to FillRect, which fills the whole cell in the active colour. Any
 * other value passes 0 and fills the cell in the inactive colour. The border is then drawn in the
 * selected state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2;
using SourceGrid2.VisualModels;

namespace VideoOS.RemoteClient.Plugin.JoystickSupport
{
    internal class ButtonVisualModel : SourceGrid2.VisualModels.Common
    {
        Color _inputActiveColor;
        Color _inputInactiveColor;

        public ButtonVisualModel(Color inputActiveColor, Color inputInactiveColor)
        {
            _inputActiveColor = inputActiveColor;
            _inputInactiveColor = inputInactiveColor;
        }

        public override void DrawCell(SourceGrid2.Cells.ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            // The cell value must be a boxed int, or the cast throws.
            int value = (int)p_Cell.GetValue(p_CellPosition);
            if (value == 128)
                FillRect(p_ClientRectangle, 10000, _inputInactiveColor, _inputActiveColor, e.Graphics);
            else
                FillRect(p_ClientRectangle, 0, _inputInactiveColor, _inputActiveColor, e.Graphics); ;
            base.DrawCell_Border(p_Cell, p_CellPosition, e, p_ClientRectangle, DrawCellStatus.Selected);
        }

        protected void FillRect(Rectangle rectangle, int splitValue, Color topColor, Color bottomColor, Graphics g)
        {
            int w = rectangle.Width;
            int h = rectangle.Height;
            // Only 0 and 10000 reach this method, so splitPoint is 0 or the full width. One of the
            // two fills below is always skipped.
            int splitPoint = Convert.ToInt32(rectangle.Width * (splitValue / 10000.0));
            if (splitPoint > 0)
                g.FillRectangle(new SolidBrush(bottomColor), rectangle.X, rectangle.Y, splitPoint, h);
            if (splitPoint < w)
                g.FillRectangle(new SolidBrush(topColor), rectangle.X + splitPoint, rectangle.Y, w - splitPoint, h);
        }
    }
}
