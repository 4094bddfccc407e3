/*
 * Text box cell that draws an image at its left edge beside the text and can be styled as a link.
 * The image and offset come from the cell, or when unset from an owning
 * DataGridViewTextAndImageColumn. Changing either one recalculates the cell's left padding so the
 * text starts after the image. Paint draws the text first and then the image over it, clipped to
 * the cell.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace VideoOS.Common.Controls
{
    public class DataGridViewTextAndImageCell : DataGridViewTextBoxCell
    {
        private Image imageValue;
        private int imageOffset;
        private bool showAsLink;
        private Color saveColor;

        /// <summary>
        /// Only the image reference and offset are added to what base.Clone copies, and the Image
        /// object is shared.
        /// </summary>
        public override object Clone()
        {
            DataGridViewTextAndImageCell dc = base.Clone() as DataGridViewTextAndImageCell;
            dc.imageValue = imageValue;
            dc.imageOffset = imageOffset;
            return dc;
        }

        public bool ShowAsLink
        {
            get { return showAsLink; }
            set
            {
                if (showAsLink != value)
                {
                    showAsLink = value;
                    if (showAsLink)
                    {
                        Font currentFont = this.InheritedStyle.Font;
                        this.Style.Font = new Font(currentFont, FontStyle.Underline);
                        // Saves the cell's own ForeColor, which may be Color.Empty when inherited,
                        // so turning the link off restores inheritance. Turning it off also
                        // applies exactly the Regular style to the inherited font.
                        saveColor = this.Style.ForeColor;
                        this.Style.ForeColor = System.Drawing.SystemColors.HotTrack;
                    }
                    else
                    {
                        this.Style.Font = new Font(this.InheritedStyle.Font, FontStyle.Regular);
                        this.Style.ForeColor = saveColor;
                    }
                }
            }
        }

        protected override void OnMouseEnter(int rowIndex)
        {
            base.OnMouseEnter(rowIndex);
            // The cursor belongs to the whole grid, so it is set to a hand on entering a link cell
            // and reset to Default on leaving.
            if (showAsLink)
            {
                DataGridView.Cursor = Cursors.Hand;
            }
        }

        protected override void OnMouseLeave(int rowIndex)
        {
            base.OnMouseLeave(rowIndex);
            if (showAsLink)
            {
                DataGridView.Cursor = Cursors.Default;
            }
        }

        public Image Image
        {
            get
            {
                // The cell's own image wins, and the column's image is used only when the cell's
                // is null and the column is a DataGridViewTextAndImageColumn.
                if (imageValue != null || OwningTextAndImageColumn == null)
                {
                    return imageValue;
                }
                else
                {
                    return OwningTextAndImageColumn.Image;
                }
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
                // An offset of 0 or below defers to the column. Example: cell 0 with column 6
                // gives 6.
                if (imageOffset > 0 || OwningTextAndImageColumn == null)
                {
                    return imageOffset;
                }
                else
                {
                    return OwningTextAndImageColumn.ImageOffset;
                }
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
        /// Left padding is image width plus offset, which replaces the inherited left value.
        /// Example: a 16-pixel image, offset 2 and inherited (3,1,3,1) give (18,1,3,1).
        /// </summary>
        private void CalculatePadding()
        {
            Padding inheritedPadding = this.InheritedStyle.Padding;
            this.Style.Padding = new Padding((Image != null ? Image.Size.Width : 0) + ImageOffset,
                inheritedPadding.Top, inheritedPadding.Right,
                inheritedPadding.Bottom);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {

            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue,
                errorText, cellStyle, advancedBorderStyle, paintParts);

            if (Image != null)
            {
                if (graphics == null)
                {
                    throw new ArgumentNullException("graphics");
                }
                // The container restores the graphics state, so the cell clip doesn't carry into
                // later painting.
                System.Drawing.Drawing2D.GraphicsContainer container = graphics.BeginContainer();
                graphics.SetClip(cellBounds);
                // The top of the image is centered using integer division. Example: Y 40, height
                // 20 and image height 16 give 40 + 10 - 8 = 42.
                graphics.DrawImageUnscaled(Image, cellBounds.Location.X + ImageOffset,
                    cellBounds.Location.Y + (cellBounds.Height / 2) - (Image.Height / 2)
                    );
                graphics.EndContainer(container);
            }
        }


        private DataGridViewTextAndImageColumn OwningTextAndImageColumn
        {
            get
            {
                return OwningColumn as DataGridViewTextAndImageColumn;
            }
        }


    }
}
