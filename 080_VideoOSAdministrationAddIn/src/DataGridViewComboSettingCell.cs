/*
 * A combo box grid cell that exposes its selected item's tag as the setting value and that item's
 * name as display text, and paints a white background beneath the standard cell drawing.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn
{
    public class DataGridViewComboSettingCell : DataGridViewComboBoxCell, ISettingCell
    {
        public string SettingValue
        {
            get
            {
                // A null Value, when the setting matched no item, gives null here and in
                // SettingDisplayText.
                return (string)((ComboBoxItem)Value)?.Tag;
            }
            set
            {


                // Each item whose tag equals the value becomes the selection, so with duplicate
                // tags the last match wins; when nothing matches, Value and Tag keep their
                // previous contents.
                foreach (ComboBoxItem comboBoxItem in Items)
                {
                    if (value == (string)comboBoxItem.Tag)
                    {
                        Value = comboBoxItem;
                        Tag = comboBoxItem.Tag;
                    }
                }

            }
        }

        public string SettingDisplayText
        {
            get
            {
                return ((ComboBoxItem)Value)?.Name;
            }
        }

        public DisplayTextType SettingDisplayTextType
        {
            get
            {
                return DisplayTextType.Text;
            }
        }

        protected override void Paint(Graphics graphics,
            Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value,
            object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // Set the background to white
            using (Brush brush = new SolidBrush(Color.White))
            {
                // The white fill is drawn before base.Paint so the default drawing lands on top of
                // it; a null Graphics skips the fill.
                graphics?.FillRectangle(brush, cellBounds);
            }

            // Call the base class method to paint the default cell appearance.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex,
                elementState, value, formattedValue, errorText, cellStyle,
                advancedBorderStyle, paintParts);
        }
    }
}
