/*
 * Wraps a single DataGridView so tables can be built from code. SetHeaders creates the columns,
 * AddRow appends rows from plain values or GridCell objects, and GetRow, GetTag and SetRow read or
 * update rows afterwards. Public row numbers are one-based (row 1 is Rows[0]) while column numbers
 * are zero-based, and RowColEventArgs and the Position sent with OnValueChangedEvent follow the
 * same rule. Grid events become the control's own events: double clicks, clicks on button cells,
 * and check-box edits, which are committed at once so the new value is reported immediately.
 * Columns must exist before rows are added, because AddRow creates no more cells than there are
 * columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn.PlatformAddIn
{
    /// <summary>
    /// This is a typical Source Grid (user control), where you can insert value, delegate, option, property ...
    /// </summary>
    public class UserControlSourceGrid : UserControl
    {
        /// <summary>
        /// Static, so this font and the style built from it are shared by every instance and every
        /// column that uses them.
        /// </summary>
        private static Font _font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
        private static DataGridViewCellStyle _defaultCellStyle = new DataGridViewCellStyle()
        {
            BackColor = Color.FromArgb(176, 196, 222), // LightSteelBlue           
            ForeColor = Color.Black,
            Font = _font,
            WrapMode = DataGridViewTriState.True
        };

        /// <summary>
        /// Set by SetHeaders and read by Clear to decide how rows are removed.
        /// </summary>
        private bool _hasHeader;

        public UserControlSourceGrid()
        {
            InitializeComponent();

            dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            // Fill spreads the columns over the width until SetHeaders switches to DisplayedCells.
            dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            dataGridView.ColumnHeadersDefaultCellStyle.BackColor = Color.Navy;
            dataGridView.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            dataGridView.GridColor = Color.LightGray;

            // Cells open for editing on a keystroke or F2, not on a single click.
            dataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        }

        #region cell event handling

        /// <summary>
        /// Raised with the new value and a Position whose row is one-based and whose column is
        /// zero-based.
        /// </summary>
        internal delegate void GridCellEventHandler(object value, Position position);
        internal event GridCellEventHandler OnValueChangedEvent;
        public event EventHandler<RowColEventArgs> DoubleClickEvent;
        public event EventHandler<RowColEventArgs> ButtonClickEvent;
        #endregion

        /// <summary>
        /// Set the header for the columns in the grid
        /// </summary>
        /// <param name="headers">A mixed list of string or GridHeader</param>
        public void SetHeaders(IList<object> headers)
        {
            if (headers == null)
                throw new ArgumentNullException("headers");

            _hasHeader = true;
            dataGridView.Columns.Clear();
            dataGridView.ColumnHeadersDefaultCellStyle = _defaultCellStyle;
            for (var i = 0; i < headers.Count; i++)
            {
                // Null entries are skipped without leaving a gap, so later columns shift left:
                // headers {"A", null, "B"} give two columns, with "B" at index 1.
                if (headers[i] != null)
                {
                    DataGridViewColumn grH;
                    var gh = headers[i] as GridHeader;
                    if (gh != null)
                    {
                        // A GridHeader entry chooses the column kind from its type; any other
                        // object becomes a text column captioned with its ToString().
                        grH = gh.CreateHeader();
                        grH.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    }
                    else
                        grH = new DataGridViewTextBoxColumn { HeaderText = headers[i].ToString() };
                    // Column cells use the same light steel blue style as the header row.
                    grH.DefaultCellStyle = _defaultCellStyle;
                    dataGridView.Columns.Add(grH);
                }
            }
            // Once the columns exist, they are sized to the cells currently shown rather than
            // filling the width.
            dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
        }

        /// <summary>
        /// Clear all rows in the grid, and optionally the headers 
        /// </summary>
        /// <param name="includeHeaders">true to clear headers, false to keep them</param>
        public void Clear(bool includeHeaders)
        {
            // With headers present and includeHeaders false, rows are removed one at a time from
            // the end; otherwise Rows.Clear is called. Both paths swallow
            // IndexOutOfRangeException, and neither removes columns.
            if (_hasHeader && !includeHeaders)
            {
                // only clear the rows
                try
                {
                    while (dataGridView.RowCount > 0)
                    {
                        // Removing the last row each time leaves the indices of the remaining rows
                        // unchanged during the loop.
                        dataGridView.Rows.RemoveAt(dataGridView.RowCount - 1);
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    // Workaround for Microsoft bug
                }
            }
            else
            {
                // clear headers also
                try
                {
                    dataGridView.Rows.Clear();
                }
                catch (IndexOutOfRangeException)
                {
                    // Workaround for Microsoft bug
                }
            }
        }

        /// <summary>
        /// Add a row of values to the grid
        /// </summary>
        /// <param name="values">A mixed list of string or GridCell</param>
        public void AddRow(IList<object> values)
        {
            AddRow(values, null);
        }

        /// <summary>
        /// Add a row of values to the grid, where rowTag is used to map this added row to some item parameter.
        /// </summary>
        /// <param name="values">A mixed list of string or GridCell</param>
        /// <param name="rowTag">Mapping the row to an index in an item configuration list</param>
        public void AddRow(IList<object> values, object rowTag)
        {
            if (values == null)
                throw new ArgumentNullException("values");

            // Rows are fixed at 18 pixels, which AutoSizeRowsMode.None set in the constructor
            // leaves alone. rowTag is kept on the row for GetTag and GetRow.
            var gr = new DataGridViewRow { Tag = rowTag, Visible = true, Height = 18, MinimumHeight = 18 };
            // Values past the column count are dropped. With three columns and values {"a", new
            // GridCell(true, false)}, cell 0 is a read-only text cell "a" and cell 1 is an
            // editable check box. The padding loop then adds an empty text cell for column 2.
            for (int i = 0; i < values.Count && i < dataGridView.ColumnCount; i++)
            {
                DataGridViewCell cell;
                bool isCellReadonly = true;
                if (values[i] is GridCell)
                {
                    cell = CreateCell((GridCell)values[i]);
                    isCellReadonly = ((GridCell)values[i]).IsReadOnly;
                }
                else
                {
                    // A plain value is wrapped in a GridCell, which makes it read-only.
                    cell = CreateCell(new GridCell(values[i]));
                    isCellReadonly = true;
                }
                gr.Cells.Add(cell);
                // Only the read-only flag is set here; editable cells keep the grid's default.
                if (isCellReadonly)
                    cell.ReadOnly = true;
            }
            // Pads a short row so every row has one cell per column.
            for (int i = values.Count; i < dataGridView.ColumnCount; i++)
            {
                gr.Cells.Add(CreateCell(new GridCell("")));
            }

            dataGridView.Rows.Add(gr);
            // Leaves no cell selected after the add.
            dataGridView.ClearSelection();
        }

        internal void AutoSizeCells()
        {
            // Resizes all columns to their content once, apart from the automatic sizing mode.
            dataGridView.AutoResizeColumns();
        }


        private DataGridViewCell CreateCell(GridCell cell)
        {
            return cell.CreateCell(dataGridView);
        }


        public object GetTag(int row)
        {
            // row is one-based; 0, negative values and values past the last row give null.
            if (row > 0 && row <= dataGridView.Rows.Count)
                return dataGridView.Rows[row - 1].Tag;
            else
                return null;
        }

        public DataGridView Grid
        {
            get { return dataGridView; }
        }


        /// <summary>
        /// Set the focus on a specific cell
        /// </summary>
        /// <param name="position">The position in the grid to receive focus</param>
        internal void SetFocus(Position position)
        {
            // Here Position is read zero-based, unlike the row numbers of GetRow and GetTag; a
            // position out of range is ignored.
            if (position.Row >= 0 && position.Row < dataGridView.Rows.Count &&
                position.Column >= 0 && position.Column < dataGridView.ColumnCount)
            {
                dataGridView.Rows[position.Row].Cells[position.Column].Selected = true;
            }
        }

        /// <summary>
        /// Get a full row. Starting at row =1.
        /// </summary>
        /// <param name="row">The row index. Starts at 1.</param>
        /// <returns>List of values</returns>
        public IList<object> GetRow(int row)
        {
            // Returns null outside 1..RowCount; otherwise returns the raw cell values in column
            // order.
            if (row > Grid.RowCount || row < 1)
                return null;

            var ret = new List<object>();
            foreach (DataGridViewCell cell in dataGridView.Rows[row - 1].Cells)
            {
                if (cell != null)
                    ret.Add(cell.Value);
                else
                    ret.Add(null);
            }
            return ret;
        }

        internal IList<object> GetRow(int row, out object rowTag)
        {
            if (row > Grid.RowCount || row < 1)
            {
                rowTag = null;
                return null;
            }

            // The tag is read before delegating to GetRow, which repeats the range check.
            rowTag = Grid.Rows[row - 1].Tag;
            return GetRow(row);
        }

        internal bool SetRow(IList<GridCell> values, int row)
        {
            // row is one-based; an out-of-range row returns false without changing anything.
            if (row > Grid.RowCount || row < 1)
                return false;

            var changed = false;
            for (int i = 0; i < values.Count && i < dataGridView.ColumnCount; i++)
            {
                // Only cells whose current value differs by Equals are written. The result is true
                // only if at least one cell changed, and values beyond the column count are
                // ignored.
                if (!Grid.Rows[row - 1].Cells[i].Value.Equals(values[i].Value))
                {
                    changed = true;
                    Grid.Rows[row - 1].Cells[i].Value = values[i].Value;
                }
            }
            return changed;
        }

        //
        // Control event handler
        // 

        private void OnDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The index checks filter out double clicks on the column header row, which report row
            // -1.
            if (DoubleClickEvent != null &&
                e.RowIndex >= 0 && e.RowIndex < dataGridView.Rows.Count &&
               e.ColumnIndex >= 0 && e.ColumnIndex < dataGridView.ColumnCount)
            {
                // The row is passed one-based and the column zero-based.
                DoubleClickEvent(this, new RowColEventArgs { Row = e.RowIndex + 1, Col = e.ColumnIndex });
            }
        }

        private void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < dataGridView.Rows.Count &&
                       e.ColumnIndex >= 0 && e.ColumnIndex < dataGridView.ColumnCount)
            {
                // Only clicks on button cells count; GridCell creates those for values of type
                // Button.
                if (dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewButtonCell)
                {
                    if (ButtonClickEvent != null)
                        ButtonClickEvent(this, new RowColEventArgs { Row = e.RowIndex + 1, Col = e.ColumnIndex });
                }
            }
        }

        private void CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (OnValueChangedEvent != null &&
                e.RowIndex >= 0 && e.RowIndex < dataGridView.Rows.Count &&
               e.ColumnIndex >= 0 && e.ColumnIndex < dataGridView.ColumnCount)
            {
                var cell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                // Read-only cells do not raise OnValueChangedEvent.
                if (!cell.ReadOnly)
                    OnValueChangedEvent(cell.Value, new Position(e.RowIndex + 1, e.ColumnIndex));
            }
        }

        private void dataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Toggling a check box only marks the cell dirty. CommitEdit stores the new value
            // right away, and the handler is then called by hand, so the change is reported
            // without waiting for the cell to lose focus. Other cell kinds are not committed here.
            if (dataGridView.IsCurrentCellDirty)
            {
                if (dataGridView.CurrentCell is DataGridViewCheckBoxCell)
                {
                    dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    // The DataGridViewCellEventArgs constructor takes the column index first, then
                    // the row.
                    CellValueChanged(sender, new DataGridViewCellEventArgs(dataGridView.CurrentCell.ColumnIndex, dataGridView.CurrentCell.RowIndex));
                }
            }
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView dataGridView;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlSourceGrid));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView.CellClick += new DataGridViewCellEventHandler(OnCellClick);
            this.dataGridView.CellDoubleClick += new DataGridViewCellEventHandler(OnDoubleClick);
            this.dataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView_CurrentCellDirtyStateChanged);
            // 
            // UserControlSourceGrid
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.dataGridView);
            this.Name = "UserControlSourceGrid";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }

    /// <summary>
    /// Carries the cell position for DoubleClickEvent and ButtonClickEvent.
    /// </summary>
    public class RowColEventArgs : System.EventArgs
    {
        /// <summary>
        /// Row is one-based (as GetTag and GetRow take it) and Col is zero-based.
        /// </summary>
        public int Row { get; set; }
        public int Col { get; set; }
    }
}
