/*
 * Text box column that holds a default image and offset for its DataGridViewTextAndImageCell
 * cells, which fall back to these values when they have none of their own. Changing either value
 * widens the column's DefaultCellStyle left padding to fit the image.
 */
using System.Windows.Forms;
using System.Drawing;

namespace VideoOS.Common.Controls
{
    public class DataGridViewTextAndImageColumn : DataGridViewTextBoxColumn
    {
        private Image imageValue;
        private int imageOffset;

        public DataGridViewTextAndImageColumn() : base()
        {
            // New cells are cloned from this template, so each cell's owning-column lookup finds
            // this column.
            CellTemplate = new DataGridViewTextAndImageCell();
        }

        public override object Clone()
        {
            DataGridViewTextAndImageColumn dc = base.Clone() as DataGridViewTextAndImageColumn;
            dc.imageValue = imageValue;
            dc.imageOffset = imageOffset;
            return dc;
        }

        public Image Image
        {
            get
            {
                return imageValue;
            }
            set
            {
                if (imageValue != value)
                {
                    imageValue = value;
                    CalculatePadding();
                }
            }
        }

        public int ImageOffset
        {
            get
            {
                return imageOffset;
            }
            set
            {
                if (imageOffset != value)
                {
                    imageOffset = value;
                    CalculatePadding();
                }
            }
        }

        /// <summary>
        /// Example: a 24-pixel image with offset 4 gives left padding 28. With no image the
        /// inherited padding is copied back, and with no InheritedStyle nothing changes.
        /// </summary>
        private void CalculatePadding()
        {
            if (imageValue != null && InheritedStyle != null)
            {
                Padding inheritedPadding = this.InheritedStyle.Padding;
                DefaultCellStyle.Padding = new Padding(imageValue.Size.Width + imageOffset,
                    inheritedPadding.Top, inheritedPadding.Right,
                    inheritedPadding.Bottom);
            }
            else if (InheritedStyle != null)
            {
                DefaultCellStyle.Padding = InheritedStyle.Padding;
            }
        }

    }
}
