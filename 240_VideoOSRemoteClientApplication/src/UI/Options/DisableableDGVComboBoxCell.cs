using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    /// <summary>
    /// Class for combo box data grid view cells, which can be disabled; the pair of <see cref="DisableableDGVCheckBoxCell"/>.
    /// </summary>
    internal class DisableableDGVComboBoxCell : DataGridViewComboBoxCell, IDisableableDgvCell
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
            DisableableDGVComboBoxCell ret = (DisableableDGVComboBoxCell)base.Clone();
            // Copied for the same reason as in DisableableDGVCheckBoxCell: the grid clones a template cell.
            ret.Enabled = Enabled;
            return ret;
        }

        public DisableableDGVComboBoxCell()
        {
            enabledValue = true;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // When disabled, the cell shows its text in the disabled colour and no drop-down button.
            if (!enabledValue)
            {
                if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
                {
                    using (Brush cellBackground = new SolidBrush(Selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                        graphics.FillRectangle(cellBackground, cellBounds);
                }

                if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
                {
                    PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
                }

                TextRenderer.DrawText(graphics, formattedValue as string, cellStyle.Font, cellBounds, SystemColors.GrayText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
            else
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            }
        }
    }
}
