/*
 * Adds an image to the left of a combo box cell in a DataGridView, and exposes the combo's editing
 * events for each cell. The column stores a default Image and ImageOffset and widens its
 * DefaultCellStyle left padding to make room for them. Each cell may carry its own image and
 * offset, and otherwise falls back to the column's values. Painting lets the base combo cell draw
 * first, then draws the image on top, clipped to the cell. While a cell is being edited it
 * subscribes to the grid's editing control and re-raises four of its events with the current
 * cell's column and row, and it unsubscribes when editing ends.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Common.Controls
{
    /// <summary>
    /// The image and offset stored here are defaults, read by every DataGridViewComboAndImageCell
    /// in the column that has none of its own.
    /// </summary>
    public class DataGridViewComboAndImageColumn : DataGridViewComboBoxColumn
    {
        private Image imageValue;
        private int imageOffset;

        public DataGridViewComboAndImageColumn() : base()
        {
            // The grid clones this template for new rows, so those cells are
            // DataGridViewComboAndImageCell instances and their OwningTextAndImageColumn lookup
            // finds this column.
            CellTemplate = new DataGridViewComboAndImageCell();
        }

        public override object Clone()
        {
            // The private image and offset fields have to be copied by hand, and the copy shares
            // the same Image object rather than a duplicate.
            DataGridViewComboAndImageColumn dc = base.Clone() as DataGridViewComboAndImageColumn;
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
        /// Left padding becomes image width plus offset, which replaces the inherited left padding
        /// rather than adding to it, while top, right and bottom are kept. Example: a 16-pixel-wide
        /// image, offset 4 and inherited padding (2,1,2,1) give (20,1,2,1). With no image the
        /// inherited padding is copied back, and when InheritedStyle is null nothing changes.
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

    /// <summary>
    /// Carries the grid position of the cell being edited together with the editing combo box, so
    /// handlers can reach the combo directly.
    /// </summary>
    public class DataGridViewComboBoxEventArgs : EventArgs
    {
        public int ColumnIndex { get; private set; }
        public int RowIndex { get; private set; }
        public DataGridViewComboBoxEditingControl EditingControl { get; private set; }

        public DataGridViewComboBoxEventArgs(int columnIndex, int rowIndex, DataGridViewComboBoxEditingControl editingControl)
        {
            this.ColumnIndex = columnIndex;
            this.RowIndex = rowIndex;
            this.EditingControl = editingControl;
        }
    }

    public class DataGridViewComboAndImageCell : DataGridViewComboBoxCell
    {
        private Image imageValue;
        private int imageOffset;
        private bool showAsLink;
        /// <summary>
        /// Holds the cell's own ForeColor from before link styling was turned on, so it can be put
        /// back when link styling is turned off.
        /// </summary>
        private Color saveColor;

        /// <summary>
        /// Each event is raised with this cell as sender, and only while this cell has the editing
        /// control wired up.
        /// </summary>
        public event EventHandler<DataGridViewComboBoxEventArgs> SelectedIndexChanged;
        public event EventHandler<DataGridViewComboBoxEventArgs> SelectionChangeCommitted;
        public event EventHandler<DataGridViewComboBoxEventArgs> DropDown;
        public event EventHandler<DataGridViewComboBoxEventArgs> DropDownClosed;


        public override object Clone()
        {
            // Only the image reference and offset are added to what base.Clone copies, and the
            // Image object itself is shared.
            DataGridViewComboAndImageCell dc = base.Clone() as DataGridViewComboAndImageCell;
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
                    // Turning the link on builds an underlined copy of the inherited font and
                    // switches to the system HotTrack color. Turning it off applies exactly the
                    // Regular style to the inherited font and restores the saved color.
                    if (showAsLink)
                    {
                        Font currentFont = this.InheritedStyle.Font;
                        this.Style.Font = new Font(currentFont, FontStyle.Underline);
                        // Style.ForeColor is the cell's own setting and may be Color.Empty when
                        // the color is inherited, so restoring Empty lets inheritance apply again.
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
            // The cursor belongs to the whole grid, so it is set to a hand over a link cell and
            // reset to Default on leaving.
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

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue,
            DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Base initialization runs first so the grid's EditingControl is prepared before it is
            // cast and reconfigured.
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            DataGridViewComboBoxEditingControl cbo = (DataGridViewComboBoxEditingControl)this.DataGridView.EditingControl;
            // DropDownList lets the user only pick from the list, not type text.
            cbo.DropDownStyle = ComboBoxStyle.DropDownList;

            //Wire up the events
            cbo.SelectedIndexChanged += new EventHandler(cbo_SelectedIndexChanged);
            cbo.SelectionChangeCommitted += new EventHandler(cbo_SelectionChangeCommitted);
            cbo.DropDown += new EventHandler(cbo_DropDown);
            cbo.DropDownClosed += new EventHandler(cbo_DropDownClosed);

            // The handlers are already attached, so a SelectedIndexChanged raised while the data
            // source is assigned is forwarded as well.
            cbo.DataSource = DataSource;
            cbo.DisplayMember = DisplayMember;
            cbo.ValueMember = ValueMember;

        }

        /// <summary>
        ///Let Go and UnWire the events
        /// </summary>
        public override void DetachEditingControl()
        {
            // Removing a newly created delegate works because delegates compare equal by target
            // and method. The grid can reuse its editing control for other cells, so handlers left
            // attached would raise this cell's events during those edits.
            base.DetachEditingControl();
            DataGridViewComboBoxEditingControl cbo = (DataGridViewComboBoxEditingControl)this.DataGridView.EditingControl;
            cbo.SelectedIndexChanged -= new EventHandler(cbo_SelectedIndexChanged);
            cbo.SelectionChangeCommitted -= new EventHandler(cbo_SelectionChangeCommitted);
            cbo.DropDown -= new EventHandler(cbo_DropDown);
            cbo.DropDownClosed -= new EventHandler(cbo_DropDownClosed);
        }

        /// <summary>
        /// Arguments are built only when there is a subscriber, and the position comes from the
        /// grid's CurrentCell, which is the cell being edited.
        /// </summary>
        private void cbo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                var cbo = sender as DataGridViewComboBoxEditingControl;
                DataGridView dgv = cbo.EditingControlDataGridView;
                SelectedIndexChanged(this, new DataGridViewComboBoxEventArgs(dgv.CurrentCell.ColumnIndex,
                    dgv.CurrentCell.RowIndex, cbo));
            }
        }
        private void cbo_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            if (SelectionChangeCommitted != null)
            {
                var cbo = sender as DataGridViewComboBoxEditingControl;
                DataGridView dgv = cbo.EditingControlDataGridView;
                SelectionChangeCommitted(this, new DataGridViewComboBoxEventArgs(dgv.CurrentCell.ColumnIndex,
                    dgv.CurrentCell.RowIndex, cbo)); 
            }
        }
        private void cbo_DropDown(object sender, System.EventArgs e)
        {
            if (DropDown != null)
            {
                var cbo = sender as DataGridViewComboBoxEditingControl;
                DataGridView dgv = cbo.EditingControlDataGridView;
                DropDown(this, new DataGridViewComboBoxEventArgs(dgv.CurrentCell.ColumnIndex,
                    dgv.CurrentCell.RowIndex, cbo));
            }
        }
        private void cbo_DropDownClosed(object sender, System.EventArgs e)
        {
            if (DropDownClosed != null)
            {
                var cbo = sender as DataGridViewComboBoxEditingControl;
                DataGridView dgv = cbo.EditingControlDataGridView;
                DropDownClosed(this, new DataGridViewComboBoxEventArgs(dgv.CurrentCell.ColumnIndex,
                    dgv.CurrentCell.RowIndex, cbo));
            }
        }

        public Image Image
        {
            get
            {
                // The cell's own image wins, and the column's image is used only when the cell's
                // is null and the owning column is a DataGridViewComboAndImageColumn.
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
                // Only a positive cell offset counts as set, so 0 or a negative value defers to
                // the column. Example: cell 0 with column 4 gives 4, while cell 3 gives 3 whatever
                // the column holds.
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
        /// Goes through the Image and ImageOffset getters, so column fallbacks are included. It
        /// writes the cell's own Style, so only this cell's padding differs from the column's
        /// DefaultCellStyle. With no image anywhere and offset 0, the left padding is 0.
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

            // The base combo draws first, so the image is painted over it in the left padding area
            // that CalculatePadding reserved.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue,
                errorText, cellStyle, advancedBorderStyle, paintParts);

            if (Image != null)
            {
                if (graphics == null)
                {
                    throw new ArgumentNullException("graphics");
                }
                // The container saves the graphics state, so EndContainer discards the clip set
                // next and the grid's later painting is unaffected.
                System.Drawing.Drawing2D.GraphicsContainer container = graphics.BeginContainer();
                graphics.SetClip(cellBounds);
                // The image is drawn at its own size, with its left edge at the cell's X plus
                // ImageOffset and its top centered by integer division. Example: Y 100, height 22
                // and image height 16 give 100 + 11 - 8 = 103.
                graphics.DrawImageUnscaled(Image, cellBounds.Location.X + ImageOffset,
                    cellBounds.Location.Y + (cellBounds.Height / 2) - (Image.Height / 2)
                    );
                graphics.EndContainer(container);
            }
        }


        /// <summary>
        /// This is null when the owning column has another type or the cell has no column, and then
        /// the getters above use only the cell's own values.
        /// </summary>
        private DataGridViewComboAndImageColumn OwningTextAndImageColumn
        {
            get
            {
                return OwningColumn as DataGridViewComboAndImageColumn;
            }
        }


    }
}
