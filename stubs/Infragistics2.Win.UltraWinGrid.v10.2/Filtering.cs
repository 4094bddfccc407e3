// Stand-in for the row filtering of Infragistics.Win.UltraWinGrid: the conditions of each column
// of a band (ColumnFilters), the filter row whose cells hold the operand typed for a column and its
// operator, and the events a grid raises around them. The filter row is a row of editors under the
// column headers (a combo box where the column's operand style is Combo): a change of an operand is
// FilterCellValueChanged, leaving it BeforeRowFilterChanged, opening a combo BeforeRowFilterDropDown.
// The stand-in keeps the conditions for the grid's owner to apply (the alert list sends them to its
// server as SQL); it hides no rows itself.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public enum FilterComparisionOperator { Equals, NotEquals, LessThan, LessThanOrEqualTo, GreaterThan, GreaterThanOrEqualTo, Like, StartsWith, Contains }

    public enum FilterOperatorDefaultValue { Default, Equals, NotEquals, LessThan, LessThanOrEqualTo, GreaterThan, GreaterThanOrEqualTo, Like, StartsWith, Contains }

    [Flags]
    public enum FilterOperatorDropDownItems
    {
        Default = 0, Equals = 1, NotEquals = 2, LessThan = 4, LessThanOrEqualTo = 8, GreaterThan = 16, GreaterThanOrEqualTo = 32,
        Like = 64, StartsWith = 128, Contains = 256, All = 511
    }

    public enum FilterOperandStyle { Default, None, Edit, Combo, DropDownList }

    public enum FilterOperatorLocation { Default, WithOperand, AboveOperand, Hidden }

    public enum FilterUIType { Default, HeaderIcons, FilterRow }

    public enum RowFilterAction { Default, HideFilteredOutRows, DisableFilteredOutRows, AppearancesOnly }

    public enum FilterEvaluationTrigger { Default, OnCellValueChange, OnLeaveCell, OnLeaveRow }

    public enum ExcludeFromColumnChooser { Default, True, False }

    /// <summary>One condition on a column: the column's value compared with a value.</summary>
    public class FilterCondition
    {
        public FilterCondition(UltraGridColumn column, FilterComparisionOperator comparisionOperator, object compareValue)
        {
            Column = column;
            ComparisionOperator = comparisionOperator;
            CompareValue = compareValue;
        }

        public UltraGridColumn Column { get; }

        public FilterComparisionOperator ComparisionOperator { get; }

        public object CompareValue { get; }

        public override string ToString()
        {
            return Column.Key + " " + ComparisionOperator + " " + CompareValue;
        }
    }

    public class FilterConditionsCollection
    {
        private readonly List<FilterCondition> _conditions = new List<FilterCondition>();
        private readonly ColumnFilter _columnFilter;

        internal FilterConditionsCollection(ColumnFilter columnFilter)
        {
            _columnFilter = columnFilter;
        }

        public int Count => _conditions.Count;

        public FilterCondition this[int index] => _conditions[index];

        public object GetItem(int index) => _conditions[index];

        public void Add(FilterCondition condition) => _conditions.Add(condition);

        public FilterCondition Add(FilterComparisionOperator comparisionOperator, object compareValue)
        {
            var condition = new FilterCondition(_columnFilter.Column, comparisionOperator, compareValue);
            _conditions.Add(condition);
            return condition;
        }

        public void Clear() => _conditions.Clear();
    }

    /// <summary>The conditions of one column (all must hold).</summary>
    public class ColumnFilter
    {
        internal ColumnFilter(UltraGridColumn column)
        {
            Column = column;
            FilterConditions = new FilterConditionsCollection(this);
        }

        public UltraGridColumn Column { get; }

        public FilterConditionsCollection FilterConditions { get; }

        public void ClearFilterConditions() => FilterConditions.Clear();

        /// <summary>The conditions as text, joined by "And".</summary>
        public override string ToString()
        {
            return string.Join(" And ", Enumerable.Range(0, FilterConditions.Count).Select(i => FilterConditions[i].ToString()));
        }
    }

    /// <summary>The filters of a band, one for each of its columns, by key or index.</summary>
    public class ColumnFiltersCollection
    {
        private readonly UltraGridBand _band;
        private readonly Dictionary<UltraGridColumn, ColumnFilter> _filters = new Dictionary<UltraGridColumn, ColumnFilter>();

        internal ColumnFiltersCollection(UltraGridBand band)
        {
            _band = band;
        }

        public int Count => _band.Columns.Count;

        public ColumnFilter this[UltraGridColumn column]
        {
            get
            {
                ColumnFilter filter;
                if (!_filters.TryGetValue(column, out filter))
                    _filters[column] = filter = new ColumnFilter(column);
                return filter;
            }
        }

        public ColumnFilter this[string key] => this[_band.Columns[key] ?? throw new ArgumentException(key, nameof(key))];

        public ColumnFilter this[int index] => this[_band.Columns[index]];

        public object GetItem(int index) => this[index];
    }

    /// <summary>The row above a band's rows whose cells hold the operands of the column filters.</summary>
    public class UltraGridFilterRow : UltraGridRow
    {
        private readonly UltraGridBand _band;
        private readonly Dictionary<UltraGridColumn, UltraGridFilterCell> _cells = new Dictionary<UltraGridColumn, UltraGridFilterCell>();

        internal UltraGridFilterRow(UltraGridBand band)
            : base(null)
        {
            _band = band;
        }

        public override bool IsFilterRow => true;

        public override CellsCollection Cells => new CellsCollection(_band.Columns.Select(GetCell));

        /// <summary>The filter row is active while the user is in one of its cells.</summary>
        public override bool Activated { get; set; }

        public override RowsCollection ParentCollection => ((UltraGrid)_band.Layout?.Grid)?.Rows;

        private UltraGridFilterCell GetCell(UltraGridColumn column)
        {
            UltraGridFilterCell cell;
            if (!_cells.TryGetValue(column, out cell))
                _cells[column] = cell = new UltraGridFilterCell(this, column);
            return cell;
        }
    }

    /// <summary>A cell of the filter row: the operand of its column's filter and the operator it applies.</summary>
    public class UltraGridFilterCell : UltraGridCell
    {
        private readonly UltraGridFilterRow _row;
        private readonly UltraGridColumn _column;
        private FilterComparisionOperator? _filterOperator;

        internal UltraGridFilterCell(UltraGridFilterRow row, UltraGridColumn column)
            : base(null)
        {
            _row = row;
            _column = column;
        }

        private object _value;
        private string _toolTipText;

        /// <summary>Tells the filter row's editor of a value or tool tip set by code.</summary>
        internal Action<UltraGridFilterCell> Changed;

        /// <summary>The area of the cell's editor (grid client coordinates).</summary>
        internal System.Drawing.Rectangle Bounds { get; set; }

        public override object Value
        {
            get { return _value; }
            set { _value = value; Changed?.Invoke(this); }
        }

        internal void SetValueFromEditor(object value) => _value = value;

        public override UIElement GetUIElement() => new UIElement(Bounds, this);

        public override UltraGridColumn Column => _column;

        public override UltraGridRow Row => _row;

        public override bool IsFilterRowCell => true;

        public override bool Activated
        {
            get { return _row.Activated; }
            set { _row.Activated = value; }
        }

        public override EmbeddableEditorBase EditorResolved => new EmbeddableEditorBase(Value, Value?.ToString() ?? string.Empty, Activated, true);

        public string ToolTipText
        {
            get { return _toolTipText; }
            set { _toolTipText = value; Changed?.Invoke(this); }
        }

        /// <summary>Whether the operand's drop-down is open.</summary>
        public bool DroppedDown { get; set; }

        /// <summary>The operator of the cell: the one chosen, else its column's default (else the band's, else Equals).</summary>
        public FilterComparisionOperator FilterOperator
        {
            get
            {
                if (_filterOperator.HasValue)
                    return _filterOperator.Value;
                FilterOperatorDefaultValue value = _column.FilterOperatorDefaultValue;
                if (value == FilterOperatorDefaultValue.Default)
                    value = _column.Band?.Layout?.Override.FilterOperatorDefaultValue ?? FilterOperatorDefaultValue.Default;
                return value == FilterOperatorDefaultValue.Default ? FilterComparisionOperator.Equals
                    : (FilterComparisionOperator)Enum.Parse(typeof(FilterComparisionOperator), value.ToString());
            }
            set { _filterOperator = value; }
        }
    }

    public class FilterRowEventArgs : EventArgs
    {
        public FilterRowEventArgs(UltraGridRow row, bool rowFilteredOut)
        {
            Row = row;
        }

        public UltraGridRow Row { get; }
    }

    public delegate void BeforeRowFilterDropDownEventHandler(object sender, BeforeRowFilterDropDownEventArgs e);

    /// <summary>Before the operand drop-down of a column opens: the values it offers; Cancel keeps it closed.</summary>
    public class BeforeRowFilterDropDownEventArgs : CancelEventArgs
    {
        public BeforeRowFilterDropDownEventArgs(UltraGridColumn column, ValueList valueList)
        {
            Column = column;
            ValueList = valueList;
        }

        public UltraGridColumn Column { get; }

        public ValueList ValueList { get; }
    }

    public delegate void FilterCellValueChangedEventHandler(object sender, FilterCellValueChangedEventArgs e);

    public class FilterCellValueChangedEventArgs : EventArgs
    {
        public FilterCellValueChangedEventArgs(UltraGridFilterCell filterCell)
        {
            FilterCell = filterCell;
        }

        public UltraGridFilterCell FilterCell { get; }
    }

    public delegate void BeforeRowFilterChangedEventHandler(object sender, BeforeRowFilterChangedEventArgs e);

    /// <summary>Before a column's filter changes to the new conditions; Cancel keeps the old.</summary>
    public class BeforeRowFilterChangedEventArgs : CancelEventArgs
    {
        public BeforeRowFilterChangedEventArgs()
        {
        }
    }

    /// <summary>The editors of a band's filter row, one under each shown column's header.</summary>
    internal sealed class FilterRowEditors : IDisposable
    {
        private const int EditorHeight = 22;
        private readonly UltraGrid _grid;
        private readonly UltraGridBand _band;
        private readonly Dictionary<UltraGridFilterCell, Control> _editors = new Dictionary<UltraGridFilterCell, Control>();
        private readonly ToolTip _toolTip = new ToolTip();
        private readonly int _headerHeight;
        private bool _showingValue;

        internal FilterRowEditors(UltraGrid grid, UltraGridBand band)
        {
            _grid = grid;
            _band = band;
            _headerHeight = grid.ColumnHeadersHeight;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            grid.ColumnHeadersHeight = _headerHeight + EditorHeight;
            grid.ColumnHeadersDefaultCellStyle.Padding = new Padding(0, 0, 0, EditorHeight);
            foreach (UltraGridFilterCell cell in band.FilterRow.Cells.Cast<UltraGridFilterCell>())
            {
                Control editor = cell.Column.FilterOperandStyle == FilterOperandStyle.Combo ? (Control)new ComboBox() : new TextBox();
                editor.TextChanged += (s, e) => OnEdited(cell, editor.Text, false);
                editor.Enter += (s, e) => band.FilterRow.Activated = true;
                editor.Leave += (s, e) => OnLeave(cell);
                if (editor is ComboBox combo)
                {
                    combo.DropDown += (s, e) => OnDropDown(cell, combo);
                    combo.DropDownClosed += (s, e) => cell.DroppedDown = false;
                    combo.SelectionChangeCommitted += (s, e) => OnEdited(cell, combo.SelectedItem?.ToString() ?? "", true);
                }
                cell.Changed = Show;
                _editors[cell] = editor;
                grid.Controls.Add(editor);
                Show(cell);
            }
            grid.ColumnWidthChanged += Arrange;
            grid.ColumnDisplayIndexChanged += Arrange;
            grid.ColumnStateChanged += Arrange;
            grid.Scroll += Arrange;
            grid.Resize += Arrange;
            Arrange(null, EventArgs.Empty);
        }

        /// <summary>The filter cell whose editor has the focus.</summary>
        internal UltraGridFilterCell ActiveCell => _editors.FirstOrDefault(e => e.Value.Focused || e.Value.ContainsFocus).Key;

        private void Arrange(object sender, EventArgs e)
        {
            foreach (KeyValuePair<UltraGridFilterCell, Control> pair in _editors)
            {
                DataGridViewColumn gridColumn = pair.Key.Column.GridColumn;
                System.Drawing.Rectangle header = gridColumn == null ? System.Drawing.Rectangle.Empty : _grid.GetCellDisplayRectangle(gridColumn.Index, -1, false);
                pair.Key.Bounds = new System.Drawing.Rectangle(header.X, header.Y + _headerHeight, header.Width, EditorHeight);
                pair.Value.Bounds = pair.Key.Bounds;
                pair.Value.Visible = gridColumn != null && gridColumn.Visible && header.Width > 0;
            }
        }

        private void Show(UltraGridFilterCell cell)
        {
            Control editor = _editors[cell];
            _showingValue = true;
            editor.Text = cell.Value?.ToString() ?? "";
            _showingValue = false;
            _toolTip.SetToolTip(editor, cell.ToolTipText);
        }

        private void OnEdited(UltraGridFilterCell cell, string text, bool fromDropDown)
        {
            if (_showingValue)
                return;
            cell.SetValueFromEditor(text);
            cell.DroppedDown = fromDropDown;
            _band.FilterRow.Activated = true;
            _grid.OnFilterCellValueChanged(new FilterCellValueChangedEventArgs(cell));
            cell.DroppedDown = false;
        }

        private void OnLeave(UltraGridFilterCell cell)
        {
            _grid.OnBeforeRowFilterChanged(new BeforeRowFilterChangedEventArgs());
            _band.FilterRow.Activated = false;
        }

        private void OnDropDown(UltraGridFilterCell cell, ComboBox combo)
        {
            var valueList = new ValueList();
            foreach (object item in combo.Items)
                valueList.ValueListItems.Add(item);
            cell.DroppedDown = true;
            var args = new BeforeRowFilterDropDownEventArgs(cell.Column, valueList);
            _grid.OnBeforeRowFilterDropDown(args);
            if (args.Cancel)
            {
                cell.DroppedDown = false;
                combo.BeginInvoke((Action)(() => combo.DroppedDown = false));
            }
            combo.Items.Clear();
            foreach (ValueListItem item in valueList.ValueListItems)
                combo.Items.Add(item);
            Show(cell);
        }

        public void Dispose()
        {
            _grid.ColumnWidthChanged -= Arrange;
            _grid.ColumnDisplayIndexChanged -= Arrange;
            _grid.ColumnStateChanged -= Arrange;
            _grid.Scroll -= Arrange;
            _grid.Resize -= Arrange;
            foreach (KeyValuePair<UltraGridFilterCell, Control> pair in _editors)
            {
                pair.Key.Changed = null;
                pair.Value.Dispose();
            }
            _toolTip.Dispose();
            _grid.ColumnHeadersHeight = _headerHeight;
            _grid.ColumnHeadersDefaultCellStyle.Padding = Padding.Empty;
        }
    }
}
