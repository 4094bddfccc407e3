/*
 * Adds an Enabled flag to a DataGridView checkbox cell. When the flag is set, the cell paints
 * through the base cell. When it is cleared, the cell paints its own background, its border and a
 * disabled-style checkbox glyph centred in the cell. Clone carries the flag over, so copies of a
 * disabled cell are also disabled.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    /// <summary>
    /// Class for checkbox data grid view cells, which can be disabled.
    /// </summary>
    internal class DisableableDGVCheckBoxCell : DataGridViewCheckBoxCell, IDisableableDgvCell
    {
        private bool enabledValue;

        public bool Enabled
        {
            get
            {
                return enabledValue;
            }
            set
            {
                enabledValue = value;
            }
        }

        public override object Clone()
        {
            DisableableDGVCheckBoxCell ret = (DisableableDGVCheckBoxCell)base.Clone();
            // The copy is made by the base cell, so the flag is set here explicitly; without this
            // a copy would start from the constructor's true.
            ret.Enabled = Enabled;
            return ret;
        }

        public DisableableDGVCheckBoxCell()
        {
            // New cells start enabled, so they act like ordinary checkbox cells until Enabled is
            // cleared.
            enabledValue = true;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // On the disabled path only the background, border and glyph are drawn; other
            // requested paint parts are not drawn here.
            if (!enabledValue)
            {
                Brush cellBackground;

                if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
                {
                    // Draw the cell background, if specified.
                    cellBackground = new SolidBrush(Selected ? cellStyle.SelectionBackColor : cellStyle.BackColor);
                    // A selected cell gets the selection back colour, so the row highlight still
                    // shows on a disabled cell.
                    graphics.FillRectangle(cellBackground, cellBounds);
                    cellBackground.Dispose();
                }

                if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
                {
                    // Draw the cell borders, if specified.
                    PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
                }

                // A CheckState value is used as given, and a bool true becomes Checked; null or
                // any other value draws unchecked, and Indeterminate also ends up as the unchecked
                // glyph below.
                CheckState cs = CheckState.Unchecked;
                if (formattedValue != null)
                {
                    if (formattedValue is CheckState)
                        cs = (CheckState)formattedValue;
                    else if (formattedValue is bool && (bool)formattedValue)
                        cs = CheckState.Checked;
                }

                CheckBoxState checkboxState = (cs == CheckState.Checked) ?
                    CheckBoxState.CheckedDisabled :
                    CheckBoxState.UncheckedDisabled;

                // The glyph is drawn only if the cell is more than 4 pixels wider than it; for a
                // 13-pixel glyph the cell must be at least 18 wide.
                Size glyphSize = CheckBoxRenderer.GetGlyphSize(graphics, checkboxState);
                Point checkBoxLocation = new Point(cellBounds.X, cellBounds.Y);
                // Centring example: a 60-pixel-wide cell and a 13-pixel glyph give an X offset of
                // (60 - 13) / 2 = 23 by integer division.
                checkBoxLocation.X += (cellBounds.Width - glyphSize.Width) / 2;
                checkBoxLocation.Y += (cellBounds.Height - glyphSize.Height) / 2;

                // if not enough space, hide
                if (glyphSize.Width + 4 < cellBounds.Width)
                    CheckBoxRenderer.DrawCheckBox(graphics, checkBoxLocation, checkboxState);
            }
            else
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            }
        }
    }
}
