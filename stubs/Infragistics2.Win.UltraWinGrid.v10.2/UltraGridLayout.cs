// Stand-in for the layout of an Infragistics.Win.UltraWinGrid.UltraGrid: its bands of columns (a
// column's caption and width go to the grid's column that shows it) and the look that designer
// code sets.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridLayout
    {
        private AutoFitStyle _autoFitStyle;

        private DataGridView _grid;

        internal DataGridView Grid
        {
            get { return _grid; }
            set { _grid = value; Override.Grid = value; }
        }

        /// <summary>NextControl: the Tab key leaves the grid instead of moving to the next cell.</summary>
        public TabNavigation TabNavigation
        {
            get { return _grid != null && _grid.StandardTab ? TabNavigation.NextControl : TabNavigation.NextCell; }
            set { if (_grid != null) _grid.StandardTab = value != TabNavigation.NextCell; }
        }

        public AddNewBox AddNewBox { get; } = new AddNewBox();

        public LoadStyle LoadStyle { get; set; }

        /// <summary>The named appearances that the layout's parts take (ActiveRowAppearance and the like).</summary>
        public AppearancesCollection Appearances { get; } = new AppearancesCollection();

        public Infragistics.Win.UltraWinScrollBar.ScrollBarLook ScrollBarLook { get; } = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();

        public bool PriorityScrolling { get; set; }

        /// <summary>The regions that show rows (the stand-in has one).</summary>
        public RowScrollRegionsCollection RowScrollRegions => _rowScrollRegions ?? (_rowScrollRegions = new RowScrollRegionsCollection(this));

        private RowScrollRegionsCollection _rowScrollRegions;

        /// <summary>The grid's rows (none before the layout is a grid's).</summary>
        public RowsCollection Rows => (_grid as UltraGrid)?.Rows ?? new RowsCollection(Enumerable.Empty<UltraGridRow>());

        public Appearance CaptionAppearance { get; set; }

        public System.Drawing.Color RowConnectorColor { get; set; }

        /// <summary>ResizeAllColumns makes the columns fill the grid's width.</summary>
        public AutoFitStyle AutoFitStyle
        {
            get { return _autoFitStyle; }
            set
            {
                _autoFitStyle = value;
                if (Grid != null)
                    Grid.AutoSizeColumnsMode = value == AutoFitStyle.ResizeAllColumns ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            }
        }

        public BandsCollection Bands => _bands ?? (_bands = new BandsCollection { Layout = this });

        private BandsCollection _bands;

        /// <summary>The grid's area; ElementFromPoint gives the element of the row at a point.</summary>
        public UIElement UIElement => new GridUIElement((UltraGrid)Grid);

        /// <summary>The value lists that the layout's columns offer, by key.</summary>
        public ValueListsCollection ValueLists { get; } = new ValueListsCollection();

        /// <summary>The bands of the designer's layout.</summary>
        public BandsCollection BandsSerializer => Bands;

        public Appearance Appearance { get; set; }

        public UIElementBorderStyle BorderStyle { get; set; }

        public DefaultableBoolean CaptionVisible { get; set; }

        public List<ColScrollRegion> ColScrollRegions { get; } = new List<ColScrollRegion>();

        public GroupByBox GroupByBox { get; } = new GroupByBox();

        public int MaxColScrollRegions { get; set; }

        public int MaxRowScrollRegions { get; set; }

        public UltraGridOverride Override { get; } = new UltraGridOverride();

        public ScrollBounds ScrollBounds { get; set; }

        public ScrollStyle ScrollStyle { get; set; }

        public Scrollbars Scrollbars { get; set; }

        public ViewStyle ViewStyle { get; set; }
    }

    public class BandsCollection : Collection<UltraGridBand>
    {
        internal UltraGridLayout Layout { get; set; }

        protected override void InsertItem(int index, UltraGridBand item)
        {
            item.Layout = Layout;
            base.InsertItem(index, item);
        }
    }

    internal class GridUIElement : UIElement
    {
        private readonly UltraGrid _grid;

        internal GridUIElement(UltraGrid grid)
            : base(grid.ClientRectangle)
        {
            _grid = grid;
        }

        public override UIElement ElementFromPoint(System.Drawing.Point point)
        {
            DataGridView.HitTestInfo hit = _grid.HitTest(point.X, point.Y);
            if (hit.RowIndex < 0 || _grid.Rows.Count <= hit.RowIndex)
                return base.ElementFromPoint(point);
            return _grid.Rows[hit.RowIndex].GetUIElement();
        }
    }

    public class ValueListsCollection : Collection<ValueList>
    {
        /// <summary>The list of the key; null when none has it.</summary>
        public ValueList this[string key] => this.FirstOrDefault(v => v.Key == key);

        /// <summary>Adds a new, empty list of the key.</summary>
        public ValueList Add(string key)
        {
            var valueList = new ValueList(key);
            Add(valueList);
            return valueList;
        }

        public void AddRange(ValueList[] valueLists)
        {
            foreach (ValueList valueList in valueLists)
                Add(valueList);
        }
    }

    public class UltraGridBand
    {
        public UltraGridBand(string key, int parentIndex)
        {
            Key = key;
            Columns = new ColumnsCollection { Band = this };
            ColumnFilters = new ColumnFiltersCollection(this);
            SortedColumns = new SortedColumnsCollection(this);
            FilterRow = new UltraGridFilterRow(this);
        }

        public string Key { get; }

        public ColumnsCollection Columns { get; }

        /// <summary>The filter conditions of each column.</summary>
        public ColumnFiltersCollection ColumnFilters { get; }

        /// <summary>The columns the band is sorted by.</summary>
        public SortedColumnsCollection SortedColumns { get; }

        internal UltraGridFilterRow FilterRow { get; }

        public UltraGridOverride Override { get; } = new UltraGridOverride();

        public RowLayoutStyle RowLayoutStyle { get; set; }

        public int LevelCount { get; set; } = 1;

        internal UltraGridLayout Layout { get; set; }

        /// <summary>Adds a row to the grid of the band (see UltraGrid's AddNewRow).</summary>
        public UltraGridRow AddNew() => ((UltraGrid)Layout.Grid).AddNewRow();

        public int ColHeaderLines { get; set; }

        /// <summary>The band's named row layouts, as the designer saves them (kept, not applied).</summary>
        public RowLayoutsCollection RowLayouts { get; } = new RowLayoutsCollection();
    }

    public class RowLayoutsCollection : Collection<RowLayout>
    {
        public void AddRange(RowLayout[] rowLayouts)
        {
            foreach (RowLayout rowLayout in rowLayouts)
                Add(rowLayout);
        }
    }

    /// <summary>A named row layout: its style and the place of each column.</summary>
    public class RowLayout
    {
        public RowLayout(string key)
        {
            Key = key;
        }

        public string Key { get; }

        public RowLayoutStyle RowLayoutStyle { get; set; }

        public RowLayoutColumnInfosCollection ColumnInfos { get; } = new RowLayoutColumnInfosCollection();
    }

    public class RowLayoutColumnInfosCollection : Collection<RowLayoutColumnInfo>
    {
        public void AddRange(RowLayoutColumnInfo[] columnInfos)
        {
            foreach (RowLayoutColumnInfo columnInfo in columnInfos)
                Add(columnInfo);
        }
    }

    public class AddNewBox
    {
        public string Prompt { get; set; }
    }

    public class ColumnsCollection : Collection<UltraGridColumn>
    {
        internal UltraGridBand Band { get; set; }

        protected override void InsertItem(int index, UltraGridColumn item)
        {
            item.Band = Band;
            base.InsertItem(index, item);
        }

        public UltraGridColumn this[string key]
        {
            get
            {
                foreach (UltraGridColumn column in this)
                {
                    if (column.Key == key)
                        return column;
                }
                return null;
            }
        }

        public void AddRange(object[] columns)
        {
            foreach (UltraGridColumn column in columns)
                Add(column);
        }
    }

    public class UltraGridColumn
    {
        private int _width;

        public UltraGridColumn(string key)
        {
            Key = key;
            Header = new ColumnHeader(this);
        }

        /// <summary>The designer's forms: the column's key and its band's index, the list it offers.</summary>
        public UltraGridColumn(string key, int bandIndex)
            : this(key)
        {
        }

        public UltraGridColumn(string key, int bandIndex, object valueList)
            : this(key)
        {
            ValueList = valueList as ValueList;
        }

        /// <summary>The designer's form with the sort of the column and whether it is hidden.</summary>
        public UltraGridColumn(string key, int bandIndex, object valueList, int sortIndex, SortIndicator sortIndicator, bool hidden)
            : this(key, bandIndex, valueList)
        {
            SortIndicator = sortIndicator;
            Hidden = hidden;
        }

        /// <summary>The values that the column's cells offer.</summary>
        public ValueList ValueList { get; set; }

        /// <summary>The band the column is in.</summary>
        public UltraGridBand Band { get; internal set; }

        /// <summary>The type of the column's data (that of the bound data; string before it is bound).</summary>
        public System.Type DataType => GridColumn?.ValueType ?? typeof(string);

        private string _format;

        /// <summary>The format that the column's values are shown in.</summary>
        public string Format
        {
            get { return _format; }
            set { _format = value; Apply(); }
        }

        public FilterOperatorDropDownItems FilterOperatorDropDownItems { get; set; }

        /// <summary>The operator of the column's filter cell until the user picks another.</summary>
        public FilterOperatorDefaultValue FilterOperatorDefaultValue { get; set; }

        public DefaultableBoolean FilterClearButtonVisible { get; set; }

        public FilterOperandStyle FilterOperandStyle { get; set; }

        public FilterOperatorLocation FilterOperatorLocation { get; set; }

        /// <summary>True: the column chooser does not list the column.</summary>
        public ExcludeFromColumnChooser ExcludeFromColumnChooser { get; set; }

        public CellClickAction CellClickAction { get; set; }

        public object DefaultCellValue { get; set; }

        public object FormulaErrorValue { get; set; }

        public string MaskInput { get; set; }

        public string RegexPattern { get; set; }

        public Nullable Nullable { get; set; }

        public DefaultableBoolean CellMultiLine { get; set; }

        public bool ProportionalResize { get; set; }

        public DefaultableBoolean AutoSizeEdit { get; set; }

        public string Key { get; }

        public ColumnHeader Header { get; }

        public AutoCompleteMode AutoCompleteMode { get; set; }

        public string ForceApplyResources { get; set; }

        public RowLayoutColumnInfo RowLayoutColumnInfo { get; } = new RowLayoutColumnInfo();

        private bool _hidden;
        private Activation _cellActivation;
        private int _minWidth;
        private ColumnAutoSizeMode _autoSizeMode;
        private SortIndicator _sortIndicator;

        /// <summary>A hidden column is not shown.</summary>
        public bool Hidden
        {
            get { return _hidden; }
            set { _hidden = value; Apply(); }
        }

        /// <summary>Cells of a column that is not AllowEdit cannot be edited.</summary>
        public Activation CellActivation
        {
            get { return _cellActivation; }
            set { _cellActivation = value; Apply(); }
        }

        public int MinWidth
        {
            get { return _minWidth; }
            set { _minWidth = value; Apply(); }
        }

        /// <summary>VisibleRows: the column is as wide as the widest cell shown.</summary>
        public ColumnAutoSizeMode AutoSizeMode
        {
            get { return _autoSizeMode; }
            set { _autoSizeMode = value; Apply(); }
        }

        /// <summary>The sort glyph of the header; Disabled: the user cannot sort by the column.</summary>
        public SortIndicator SortIndicator
        {
            get { return _sortIndicator; }
            set { _sortIndicator = value; Apply(); }
        }

        public int Index => GridColumn?.Index ?? -1;

        public Appearance CellAppearance { get; set; }

        public ButtonDisplayStyle ButtonDisplayStyle { get; set; }

        public ColumnStyle Style { get; set; }

        public CellDisplayStyle CellDisplayStyle { get; set; }

        public bool TabStop { get; set; } = true;

        private void Apply()
        {
            if (GridColumn == null)
                return;
            GridColumn.Visible = !_hidden;
            if (_format != null)
                GridColumn.DefaultCellStyle.Format = _format;
            GridColumn.ReadOnly = _cellActivation != Activation.AllowEdit;
            if (_minWidth > 0)
                GridColumn.MinimumWidth = _minWidth;
            GridColumn.AutoSizeMode = _autoSizeMode == ColumnAutoSizeMode.VisibleRows ? DataGridViewAutoSizeColumnMode.DisplayedCells
                : _autoSizeMode == ColumnAutoSizeMode.AllRowsInBand ? DataGridViewAutoSizeColumnMode.AllCells : DataGridViewAutoSizeColumnMode.NotSet;
            GridColumn.SortMode = _sortIndicator == SortIndicator.Disabled ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Automatic;
            if (_sortIndicator != SortIndicator.Disabled)
                GridColumn.HeaderCell.SortGlyphDirection = _sortIndicator == SortIndicator.Ascending ? SortOrder.Ascending
                    : _sortIndicator == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None;
        }

        public int Width
        {
            get { return _width; }
            set
            {
                _width = value;
                if (GridColumn != null && value > 0)
                    GridColumn.Width = value;
            }
        }

        internal DataGridViewColumn GridColumn { get; private set; }

        internal void Attach(DataGridViewColumn gridColumn)
        {
            GridColumn = gridColumn;
            Apply();
            Width = _width;
            Header.Caption = Header.Caption;
            if (Header.VisiblePositionSet && Header.VisiblePosition >= 0 && Header.VisiblePosition < gridColumn.DataGridView.ColumnCount)
                gridColumn.DisplayIndex = Header.VisiblePosition;
        }
    }

    // A column's place in the row layout, as the designer sets it (the DataGridView shows one row of cells).
    public class RowLayoutColumnInfo
    {
        public RowLayoutColumnInfo()
        {
        }

        /// <summary>The designer's form: what the info is for and its column's (or group's) key; the
        /// designer's last two values are not used by the stand-in.</summary>
        public RowLayoutColumnInfo(RowLayoutColumnInfoContext context, string key, int designerIndex, DefaultableBoolean designerFlag)
        {
            Context = context;
            Key = key;
        }

        public RowLayoutColumnInfoContext Context { get; }

        public string Key { get; }

        public int OriginX { get; set; }
        public int OriginY { get; set; }
        public int SpanX { get; set; }
        public int SpanY { get; set; }
        public System.Drawing.Size PreferredCellSize { get; set; }
        public LabelPosition LabelPosition { get; set; }
    }

    public enum LabelPosition
    {
        Default,
        LabelOnly
    }

    public class ColumnHeader
    {
        private readonly UltraGridColumn _column;
        private string _caption;

        internal ColumnHeader(UltraGridColumn column)
        {
            _column = column;
        }

        public UltraGridColumn Column => _column;

        /// <summary>The header's size as shown: its column's width and the grid's header height.</summary>
        public System.Drawing.Size SizeResolved => new System.Drawing.Size(_column.GridColumn?.Width ?? 0, _column.GridColumn?.DataGridView?.ColumnHeadersHeight ?? 0);

        public string Caption
        {
            get { return _caption ?? _column.Key; }
            set
            {
                _caption = value;
                if (_column.GridColumn != null)
                    _column.GridColumn.HeaderText = Caption;
            }
        }

        private int _visiblePosition;

        /// <summary>The column's place among the shown columns; until set, where the grid shows it.</summary>
        public int VisiblePosition
        {
            get { return VisiblePositionSet ? _visiblePosition : _column.GridColumn?.DisplayIndex ?? 0; }
            set { _visiblePosition = value; VisiblePositionSet = true; }
        }

        internal bool VisiblePositionSet { get; private set; }

        public Appearance Appearance { get; set; }

        /// <summary>A fixed header's column stays in view when the grid scrolls sideways.</summary>
        public bool Fixed
        {
            get { return _column.GridColumn?.Frozen ?? false; }
            set { if (_column.GridColumn != null) _column.GridColumn.Frozen = value; }
        }
    }

    public class ColScrollRegion
    {
        public ColScrollRegion(int width)
        {
            Width = width;
        }

        public int Width { get; }
    }

    public class GroupByBox
    {
        public Appearance Appearance { get; set; }

        public Appearance BandLabelAppearance { get; set; }

        public Appearance PromptAppearance { get; set; }

        public UIElementBorderStyle BorderStyle { get; set; }

        public bool Hidden { get; set; }

        public string Prompt { get; set; }
    }

    public class UltraGridOverride
    {
        private DefaultableBoolean _allowDelete;
        private DefaultableBoolean _allowUpdate;
        private AllowAddNew _allowAddNew;
        private SelectType _selectTypeRow;

        internal DataGridView Grid { get; set; }

        /// <summary>False: the user cannot delete rows.</summary>
        public DefaultableBoolean AllowDelete
        {
            get { return _allowDelete; }
            set { _allowDelete = value; if (Grid != null) Grid.AllowUserToDeleteRows = value != DefaultableBoolean.False; }
        }

        /// <summary>False: the cells cannot be edited.</summary>
        public DefaultableBoolean AllowUpdate
        {
            get { return _allowUpdate; }
            set { _allowUpdate = value; if (Grid != null) Grid.ReadOnly = value == DefaultableBoolean.False; }
        }

        /// <summary>Yes: the grid has a row where a new row is typed.</summary>
        public AllowAddNew AllowAddNew
        {
            get { return _allowAddNew; }
            set { _allowAddNew = value; if (Grid != null) Grid.AllowUserToAddRows = value == AllowAddNew.Yes; }
        }

        /// <summary>How many rows the user selects: none, one, or several (Extended).</summary>
        public SelectType SelectTypeRow
        {
            get { return _selectTypeRow; }
            set
            {
                _selectTypeRow = value;
                if (Grid == null)
                    return;
                Grid.MultiSelect = value == SelectType.Extended || value == SelectType.ExtendedAutoDrag || value == SelectType.Default;
                if (value != SelectType.None)
                    Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            }
        }

        public SelectType SelectTypeCol { get; set; }

        public SelectType SelectTypeCell { get; set; }

        public HeaderClickAction HeaderClickAction { get; set; }

        private DefaultableBoolean _allowRowFiltering;
        private FilterUIType _filterUIType;

        /// <summary>True: the band shows its filter UI (FilterUIType), whose conditions the RowFilterAction applies.</summary>
        public DefaultableBoolean AllowRowFiltering
        {
            get { return _allowRowFiltering; }
            set { _allowRowFiltering = value; (Grid as UltraGrid)?.UpdateFilterRow(); }
        }

        /// <summary>FilterRow: a row of editors under the column headers takes each column's filter operand.</summary>
        public FilterUIType FilterUIType
        {
            get { return _filterUIType; }
            set { _filterUIType = value; (Grid as UltraGrid)?.UpdateFilterRow(); }
        }

        public RowFilterAction RowFilterAction { get; set; }

        public FilterEvaluationTrigger FilterEvaluationTrigger { get; set; }

        /// <summary>The operator of the filter cells of the columns that set none.</summary>
        public FilterOperatorDefaultValue FilterOperatorDefaultValue { get; set; }

        public RowSelectorNumberStyle RowSelectorNumberStyle { get; set; }

        public TipStyle TipStyleScroll { get; set; }

        public RowLayoutSizing AllowRowLayoutLabelSizing { get; set; }

        public DefaultableBoolean CellMultiLine { get; set; }

        public Appearance SelectedRowAppearance { get; set; }

        public RowSizingArea RowSizingArea { get; set; }

        public HeaderStyle HeaderStyle { get; set; }

        public int MaxSelectedRows { get; set; }

        public DefaultableBoolean WrapHeaderText { get; set; }

        private RowSelectorHeaderStyle _rowSelectorHeaderStyle;

        /// <summary>ColumnChooserButton: the row selectors show, and their header opens the column chooser.</summary>
        public RowSelectorHeaderStyle RowSelectorHeaderStyle
        {
            get { return _rowSelectorHeaderStyle; }
            set
            {
                _rowSelectorHeaderStyle = value;
                if (Grid != null && value == RowSelectorHeaderStyle.ColumnChooserButton)
                    Grid.RowHeadersVisible = true;
            }
        }

        public Appearance RowSelectorHeaderAppearance { get; set; }

        public FixedRowIndicator FixedRowIndicator { get; set; }

        public ColumnSizingArea ColumnSizingArea { get; set; }

        public DefaultableBoolean ActiveAppearancesEnabled { get; set; }

        public Appearance ActiveCellAppearance { get; set; }

        public Appearance ActiveRowAppearance { get; set; }

        public Appearance CardAreaAppearance { get; set; }

        public Appearance CellAppearance { get; set; }

        public Appearance GroupByRowAppearance { get; set; }

        public Appearance HeaderAppearance { get; set; }

        public Appearance RowAppearance { get; set; }

        public Appearance TemplateAddRowAppearance { get; set; }

        public AllowColMoving AllowColMoving { get; set; }

        public AllowColSizing AllowColSizing { get; set; }

        public AllowColSwapping AllowColSwapping { get; set; }

        public UIElementBorderStyle BorderStyleCell { get; set; }

        public UIElementBorderStyle BorderStyleRow { get; set; }

        public CellClickAction CellClickAction { get; set; }

        public int CellPadding { get; set; }

        public DefaultableBoolean RowSelectors { get; set; }

        public RowSizing RowSizing { get; set; }
    }

    public enum UltraGridAction
    {
        EnterEditMode,
        ExitEditMode,
        AboveCell,
        BelowCell,
        FirstRowInGrid,
        LastRowInGrid,
        NextCellByTab
    }

    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }

    public enum AllowColMoving { Default, NotAllowed, WithinBand }

    public enum AllowColSizing { Default, None, Free, Synchronized }

    public enum AllowColSwapping { Default, NotAllowed, WithinBand }

    public enum CellClickAction { Default, Edit, EditAndSelectText, RowSelect, CellSelect }

    public enum RowSizing { Default, Fixed, Free, AutoFixed, AutoFree }

    public enum Scrollbars { Default, None, Horizontal, Vertical, Both, Automatic }

    public enum ScrollBounds { ScrollToLastItem, ScrollToFill, Scroll }

    public enum ScrollStyle { Deferred, Immediate }

    public enum ViewStyle { MultiBand, SingleBand }
}

namespace Infragistics.Win.UltraWinGrid
{
    public enum TabNavigation { NextCell, NextControl, NextControlOnLastCell }

    public enum ColumnAutoSizeMode { Default, None, VisibleRows, AllRowsInBand }

    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }

    public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }

    public enum SortIndicator { Default, None, Ascending, Descending, Disabled }

    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti, ExternalSortSingle }

    public enum AllowAddNew { Default, No, Yes }

    public enum ButtonDisplayStyle { Default, Always, OnMouseEnter, OnCellActivate, Never }

    public enum ColumnStyle { Default, Edit, DropDown, DropDownList }

    public enum CellDisplayStyle { Default, FullEditorDisplay, FormattedText, PlainText }

    public enum RowSizingArea { Default, RowSelectorsOnly, RowBordersOnly, EntireRow }

    public enum RowLayoutStyle { None, ColumnLayout, GroupLayout }

    public enum RowLayoutColumnInfoContext { Column, Group }

    public enum RowSelectorHeaderStyle { Default, None, ExtendFirstColumn, SeparateElement, ColumnChooserButton }

    public enum FixedRowIndicator { Default, None, Button }

    public enum ColumnSizingArea { Default, HeadersOnly, CellsOnly, EntireColumn }

    public enum UpdateMode { Default, OnUpdate, OnCellChange, OnRowChange }

    public enum Nullable { Automatic, Null, EmptyString, Nothing, Disallow }

    public enum RowLayoutSizing { None, Horizontal, Vertical, Both }
}
