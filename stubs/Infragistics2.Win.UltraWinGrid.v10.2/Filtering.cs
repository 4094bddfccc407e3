// Stand-in for the row filtering of Infragistics.Win.UltraWinGrid: the conditions of each column
// of a band (ColumnFilters), the filter row whose cells hold the operand typed for a column and its
// operator, and the events a grid raises around them. The stand-in keeps the conditions for the
// grid's owner to apply (the alert list sends them to its server as SQL); it hides no rows itself
// and draws no filter row.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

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

        public override object Value { get; set; }

        public override UltraGridColumn Column => _column;

        public override UltraGridRow Row => _row;

        public override bool IsFilterRowCell => true;

        public override bool Activated
        {
            get { return _row.Activated; }
            set { _row.Activated = value; }
        }

        public override EmbeddableEditorBase EditorResolved => new EmbeddableEditorBase(Value, Value?.ToString() ?? string.Empty, Activated, true);

        public string ToolTipText { get; set; }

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

    public delegate void FilterRowEventHandler(object sender, FilterRowEventArgs e);

    public class FilterRowEventArgs : EventArgs
    {
        public FilterRowEventArgs(UltraGridRow row, bool rowFilteredOut)
        {
            Row = row;
            RowFilteredOut = rowFilteredOut;
        }

        public UltraGridRow Row { get; }

        public bool RowFilteredOut { get; set; }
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
        public BeforeRowFilterChangedEventArgs(ColumnFilter newColumnFilter)
        {
            NewColumnFilter = newColumnFilter;
        }

        public ColumnFilter NewColumnFilter { get; }
    }
}
